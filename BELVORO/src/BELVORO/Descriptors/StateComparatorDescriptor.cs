/*
 * Declares an internal delegate type that takes a string and returns an object.
 */
namespace BELVORO.Descriptors;

internal delegate object StateComparatorDescriptor(string args);
