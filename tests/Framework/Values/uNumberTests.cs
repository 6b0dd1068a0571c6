/*
 * Checks uNumber: setting Value writes it to its texts with the current format and raises
 * ValueChanged only when the value differs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class uNumberTests
{
    [Fact]
    public void ShowsWithItsFormatAndRaisesOnlyOnChange()
    {
        EngineLoop.Reset();
        var n = new uNumber { texts = new[] { new GameObject("T").AddComponent<Text>() } };
        int changes = 0;
        n.ValueChanged += () => changes++;

        n.Value = 1234.5;
        n.Value = 1234.5;
        // The default format groups thousands, and setting the same value a second time changed
        // nothing.
        Assert.Equal("1,234.5", n.texts[0].text);
        n.format = "00";
        n.Value = 7;
        Assert.Equal("07", n.texts[0].text);
        // Only the first 1234.5 and the 7 count as changes.
        Assert.Equal(2, changes);
    }
}
