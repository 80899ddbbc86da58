/*
 * Delegate type that receives an instance and a value, returning nothing.
 */
namespace BELVORO.Candidates
{
    delegate void Mapper(object instance, object value);
}
