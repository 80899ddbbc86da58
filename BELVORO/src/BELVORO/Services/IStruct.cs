/*
 * Declares an internal delegate type taking three objects and returning nothing.
 */
namespace BELVORO.Services
{
    internal delegate void Struct(object instance, object key, object item);
}
