/*
 * Checks MoneyTypeSelection: it starts on real_money, and Select raises SelectionChanged only when
 * the index differs from the current one.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class DynamicOptionsTests
{
    [Fact]
    public void SelectingAnotherOptionRaisesSelectionChanged()
    {
        EngineLoop.Reset();
        var sel = new GameObject("Money").AddComponent<MoneyTypeSelection>();
        int changes = 0;
        sel.SelectionChanged += () => changes++;
        Assert.Equal("real_money", sel.selectedOption.key);

        sel.Select(1);
        // Index 1 is already selected here, so the repeat raises nothing and the count stays at 1.
        sel.Select(1);
        Assert.Equal(1, changes);
        Assert.Equal("virtual_money", sel.selectedOption.key);
    }
}
