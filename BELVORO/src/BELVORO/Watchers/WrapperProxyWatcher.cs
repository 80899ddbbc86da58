/*
 * Delegate type for a void callback given an instance, key and item.
 */
namespace BELVORO.Watchers
{
    delegate void WrapperProxyWatcher(
        object instance,
        object key,
        object item);
}
