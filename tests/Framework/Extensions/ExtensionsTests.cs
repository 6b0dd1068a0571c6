/*
 * Checks the helpers that read SFSObject values, parse strings and sort or tag values. Getters
 * fall back to a default when a key is missing or holds another type. Array getters truncate or
 * pad to the length asked, and parsers return a fallback instead of throwing, both for single
 * values and element by element. The remaining tests cover index sorting with the biggest first
 * and rich-text colour tags.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ExtensionsTests
{
    [Fact]
    public void SafeGettersGiveDefaultsAndArraysTheLengthAsked()
    {
        EngineLoop.Reset();
        var o = new SFSObject();
        o.PutInt("count", 5);
        o.PutIntArray("ids", new[] { 1, 2 });
        o.PutUtfStringArray("names", new[] { "a", "b", "c" });

        Assert.Equal(5, SFSExt.GetIntSafe(o, "count"));
        Assert.Equal(0, o.GetIntSafe("missing"));
        Assert.Equal("", o.GetUtfStringSafe("missing"));
        // "count" holds an int, so the string getter gives "" even though the key exists: the
        // stored type decides, not just whether the key is there.
        Assert.Equal("", o.GetUtfStringSafe("count"));
        Assert.False(o.GetBoolSafe("missing"));

        Assert.Empty(o.GetDoubleArraySafe("missing"));
        // A length of 0 leaves the stored array as it is, while 4 pads the two stored ids with
        // zeros to {1,2,0,0}.
        Assert.Equal(new[] { 1, 2 }, o.GetIntArraySafe("ids", 0));
        Assert.Equal(new[] { 1, 2, 0, 0 }, o.GetIntArraySafe("ids", 4));
        // A shorter length truncates, so three stored names asked as two keep only the first two;
        // a missing key pads with the type's default.
        Assert.Equal(new[] { "a", "b" }, o.GetUtfStringArraySafe("names", 2));
        Assert.Equal(new[] { "", "" }, o.GetUtfStringArraySafe("missing", 2));
        Assert.Equal(new[] { false, false, false }, o.GetBoolArraySafe("missing", 3));
    }

    [Fact]
    public void ParsingHelpersFallBackToTheDefault()
    {
        Assert.Equal(12.5, "12.5".ParseToDouble());
        // "n/a" fails to parse, so the given default -1 comes back, and a null string on the next
        // line gives the parameterless default 0.
        Assert.Equal(-1, "n/a".ParseToDouble(-1));
        Assert.Equal(0, ((string)null).ParseToDouble());
        // The array overload parses each element on its own, so the empty string becomes 0 beside
        // the parsed 1000.
        Assert.Equal(new[] { 1000d, 0d }, new[] { "1000", "" }.ParseToDouble());
        Assert.Equal(-1, Extensions.ParseToInt("x", -1));

        // The fallback applies per element: "x" becomes -1 while its neighbours still parse,
        // giving {100,-1,2.5}.
        Assert.Equal(new[] { 100d, -1d, 2.5d }, "100,x,2.5".SplitToDoubleArray(-1, ','));
        Assert.Equal(new[] { 3, 14, 25 }, "3,14,25".SplitToIntArray());
        Assert.Equal(new[] { "Full House", "Pair" }, "Full House!Pair".SplitToStringArray('!'));
        // An empty input gives an empty array, not one default element.
        Assert.Empty("".SplitToIntArray());
    }

    [Fact]
    public void SortedIndexesPutTheBiggestFirst()
    {
        // TopTournamentItems shows the first entries (biggest prize first); TournamentPlayersSorting
        // moves each entry to the top in turn, so rank 1 must come last.
        Assert.Equal(new[] { 1, 3, 0, 2 }, CollectionExt.SortedIndexes(new double[] { 300, 900, 100, 900 }));
        // The values {2,1,3} rank as index 2 (3), then 0 (2), then 1 (1); with equal values, as in
        // the 900s above, the lower index comes first.
        Assert.Equal(new[] { 2, 0, 1 }, new[] { 2, 1, 3 }.SortedIndexes());
    }

    [Fact]
    public void WithColorTagWrapsTheTextInRichTextColour()
    {
        Assert.Equal("<color=#FF0000>lost</color>", "lost".WithColorTag(Color.red));
        Assert.Equal("<color=#FF8C00>5</color>", Extensions.WithColorTag("5", new Color(1, 0.55f, 0)));
    }
}
