/*
 * Declares an internal delegate type that maps one object to another object.
 */
namespace BELVORO.Collections;

internal delegate object ClassTestsCollection(object instance);
