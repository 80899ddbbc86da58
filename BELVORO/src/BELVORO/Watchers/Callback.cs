/*
 * Delegate type with no parameters that returns an object.
 */
namespace BELVORO.Watchers
{
    delegate object Callback();
}
