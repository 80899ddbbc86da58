/*
 * Delegate type taking one object instance and returning an object.
 */
namespace BELVORO.Candidates
{
    delegate object Config(object instance);
}
