/*
 * Declares an internal delegate type that takes two objects and returns nothing.
 */
namespace BELVORO.Objects;

internal delegate void ProccesorConnectionObject(object instance, object item);
