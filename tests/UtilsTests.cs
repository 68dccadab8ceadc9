/*
 * Pins the helpers' results on small inputs, including misses and strings shorter than the limit.
 */
using Xunit;

/// <summary>
/// The array and string helpers that callers share.
/// </summary>
public class UtilsTests
{
    [Fact]
    public void IndexOfReplaceAndTruncate()
    {
        Assert.Equal(1, new[] { "a", "b", "b" }.IndexOf("b"));
        Assert.Equal(-1, new[] { "a", "b" }.IndexOf("c"));
        var grid = new[] { new[] { 1, 2 }, new[] { 3, 4, 5 } };
        // On a jagged array, IndexOf returns the outer and inner index of the first match, or -1,
        // -1.
        Assert.Equal(new[] { 1, 2 }, grid.IndexOf(5));
        Assert.Equal(new[] { -1, -1 }, grid.IndexOf(6));

        // Spaces and punctuation become the fill character, while accented letters are kept.
        Assert.Equal("Crème_brûlée__2_", Utils.ReplaceEveryNonAlphaNumericCharacter("Crème brûlée, 2!", '_'));

        Assert.Equal("abc", Utils.Truncate("abcdef", 3));
        Assert.Equal("ab", Utils.Truncate("ab", 3));
    }
}
