/*
 * Delegate type turning one string argument into an object result.
 */
namespace BELVORO.Importers
{
    delegate object InvocationProccesorImporter(string args);
}
