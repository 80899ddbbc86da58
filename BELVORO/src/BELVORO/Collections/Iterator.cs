/*
 * Declares an internal delegate type taking one object and returning an object.
 */
namespace BELVORO.Collections;

internal delegate object Iterator(object instance);
