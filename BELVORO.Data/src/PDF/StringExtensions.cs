/*
 * Returns the name with every brace, quote, pipe, angle bracket, slash, backslash, NUL and listed
 * control character removed, so "a/b|c" becomes "abc".
 */
namespace BELVORO.Data.PDF;

public static class StringExtensions
{
    public static string SanitizeName(this string name)
    {
        string invalidChars = "{}\"\0|<>\n\r\t\a\b\\/";

        for (int i = 0; i < invalidChars.Length; i++)
        {
            name = name.Replace(invalidChars[i].ToString(), "");
        }

        return name;
    }
}
