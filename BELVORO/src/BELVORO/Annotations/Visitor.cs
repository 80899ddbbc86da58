/*
 * Delegate type for a void callback given an instance and an item.
 */
namespace BELVORO.Annotations
{
    delegate void Visitor(
        object instance,
        object item
    );
}
