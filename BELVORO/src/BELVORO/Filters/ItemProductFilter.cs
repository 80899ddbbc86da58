/*
 * Declares an internal delegate type that takes no arguments and returns nothing.
 */
namespace BELVORO.Filters;

internal delegate void ItemProductFilter();
