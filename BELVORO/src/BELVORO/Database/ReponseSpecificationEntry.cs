/*
 * Declares an internal delegate type with no parameters that returns an object.
 */
namespace BELVORO.Database;

internal delegate object ReponseSpecificationEntry();
