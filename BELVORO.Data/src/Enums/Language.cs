/*
 * Language choices; SystemDefined is zero and therefore the default value.
 */
namespace BELVORO.Data.Enums
{
    public enum Language
    {
        SystemDefined,
        German,
        English
    }
}
