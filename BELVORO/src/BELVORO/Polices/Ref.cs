/*
 * Delegate type taking one object instance and returning an object.
 */
namespace BELVORO.Polices
{
    delegate object Ref(object instance);
}
