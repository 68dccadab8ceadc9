/// <summary>
/// Array search extensions and string helpers. The jagged-array IndexOf reuses the flat one row by
/// row, and both return the first match, with -1 meaning not found. The string helpers return null
/// or empty input unchanged.
/// </summary>
public static class Utils
{
    public static int IndexOf<T>(this T[] array, T instance)
    {
        for (int i = 0; i < array.Length; ++i)
        {
            if (!array[i].Equals(instance))
            {
                continue;
            }

            return i;
        }

        return -1;
    }

    public static int[] IndexOf<T>(this T[][] array, T instance)
    {
        for (int i = 0; i < array.Length; ++i)
        {
            int index = IndexOf(array[i], instance);
            if (index != -1)
            {
                // Returns {row, column}: for example, {1, 0} when the value first appears at the
                // start of the second row.
                return new[] { i, index };
            }
        }

        return new[] { -1, -1 };
    }

    public static string ReplaceEveryNonAlphaNumericCharacter(string source, char charReplacement)
    {
        if (string.IsNullOrEmpty(source))
        {
            return source;
        }

        char[] chars = source.ToCharArray();

        for (int i = 0; i < chars.Length; ++i)
        {
            if (char.IsLetterOrDigit(chars[i]))
            {
                continue;
            }

            // Unicode letters and digits are kept, so "a-b é" with '_' gives "a_b_é".
            chars[i] = charReplacement;
        }

        return new string(chars);
    }

    public static string Truncate(string source, int maxLength)
    {
        if (string.IsNullOrEmpty(source))
        {
            return source;
        }

        return source.Length <= maxLength ? source : source.Substring(0, maxLength);
    }
}
