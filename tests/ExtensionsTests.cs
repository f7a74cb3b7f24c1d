/*
 * Checks three helpers: Shuffle on an array, JpDigit, which writes a digit string in groups of
 * four with 亿 and 万, and the SubstringAtCount splitters.
 */
using System;
using System.Linq;
using Xunit;

public class ExtensionsTests
{
    [Fact]
    public void ShuffleReturnsAShuffledCopyAndLeavesTheArray()
    {
        var array = Enumerable.Range(1, 20).ToArray();
        var shuffled = array.Shuffle(new Random(1));

        Assert.Equal(Enumerable.Range(1, 20), array);
        // With seed 1 the 20 values come back reordered, yet sorting them gives the input again.
        Assert.NotEqual(array, shuffled);
        Assert.Equal(array, shuffled.OrderBy(value => value));
    }

    [Fact]
    public void JpDigitUnitsEachFourDigitsAndDropsOnlyLeadingZeroGroups()
    {
        Assert.Equal("1亿2345万6789", "123456789".JpDigit());
        // A middle group of zeros is kept as 0000, while the final all-zero group of 10000 is left
        // out.
        Assert.Equal("1亿0000万0001", "100000001".JpDigit());
        Assert.Equal("1万", "10000".JpDigit());
    }

    [Fact]
    public void SubstringAtCountCutsFromTheFrontOrFromTheBack()
    {
        Assert.Equal(new[] { "12", "34", "5" }, "12345".SubstringAtCountRetString(2));
        // With true the string is cut from its end, so 12345 by 2 gives 45, 23, then the leftover
        // 1.
        Assert.Equal(new[] { "45", "23", "1" }, "12345".SubstringAtCountRetString(2, true));
        Assert.Equal(new[] { 12, 34, 5 }, "12345".SubstringAtCountRetInt(2));
        Assert.Equal(new[] { 45, 23, 1 }, "12345".SubstringAtCountRetInt(2, true));
    }
}
