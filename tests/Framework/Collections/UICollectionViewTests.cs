/*
 * Checks that a UICollectionViewBase keeps one item view per entry of a UICollectionBase as
 * entries are added, updated, removed, filtered, sorted and selected. NumberData carries one int
 * and NumberView copies it into shown when populated. Shown reads those values in the view's item
 * order, so each assertion compares what the views display. Filter and sort classes join the view
 * as extra components on its object, added by type in MakeView.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class UICollectionViewTests
{
    public class NumberData : UICollectionItemDataBase { public int n; }

    public class NumberView : UICollectionItemViewBase
    {
        public int shown;
        protected override void PopulateData() { shown = ((NumberData)data).n; }
    }

    public class OddFilter : UICollectionViewFiterMethod
    {
        public override bool FilterItem(UICollectionItemDataBase data, UICollectionItemViewBase view) { return ((NumberData)data).n % 2 == 1; }
    }

    public class DescendingSort : UICollectionViewSortMethod
    {
        public override void Sort(UICollectionViewBase view)
        {
            // Moving each item to the front in ascending order leaves the largest first: for 1, 2,
            // 3, 4 the order grows as 1, then 2 1, then 3 2 1, then 4 3 2 1.
            foreach (var item in view.items.OrderBy(x => ((NumberData)x.data).n))
                item.view.transform.SetAsFirstSibling();
        }
    }

    static UICollectionViewBase MakeView(UICollectionBase collection, params System.Type[] methods)
    {
        var go = new GameObject("View");
        // The object stays inactive until collection, template and content are assigned, and is
        // switched on last so activation finds the setup complete.
        go.SetActive(false);
        var view = go.AddComponent<UICollectionViewBase>();
        foreach (var m in methods) go.AddComponent(m);
        view.collection = collection;
        view.itemTemplate = new GameObject("Item").AddComponent<NumberView>();
        view.itemTemplate.transform.SetParent(go.transform);
        view.content = new GameObject("Content").transform;
        go.SetActive(true);
        return view;
    }

    static int[] Shown(UICollectionViewBase view) => view.items.Select(x => ((NumberView)x.view).shown).ToArray();

    [Fact]
    public void ViewsFollowAddsUpdatesAndRemoves()
    {
        EngineLoop.Reset();
        var collection = new GameObject("Numbers").AddComponent<UICollectionBase>();
        var view = MakeView(collection);
        for (int i = 1; i <= 4; i++) collection.AddItem(new NumberData { n = i });
        Assert.Equal(new[] { 1, 2, 3, 4 }, Shown(view));
        Assert.Equal(4, view.content.childCount);

        // The three overloads take (data, index), (index, data) and (index, edit action), and each
        // changes the item at that index.
        collection.UpdateItem(new NumberData { n = 20 }, 1);
        collection.UpdateItem(2, new NumberData { n = 30 });
        collection.UpdateItem<NumberData>(3, d => d.n = 40);
        Assert.Equal(new[] { 1, 20, 30, 40 }, Shown(view));

        // Removing index 1 renumbers the remaining data 0, 1, 2 and drops the view showing 20.
        collection.RemoveItem(1);
        Assert.Equal(new[] { 0, 1, 2 }, collection.list.Select(d => d.index).ToArray());
        Assert.Equal(new[] { 1, 30, 40 }, Shown(view));
        Assert.Same(collection, view.items[2].view.dataCollection);
        view.items[2].view.Delete();
        Assert.Equal(new[] { 1, 30 }, Shown(view));
    }

    [Fact]
    public void FilterHidesAndSortOrdersSiblings()
    {
        EngineLoop.Reset();
        var collection = new GameObject("Numbers").AddComponent<UICollectionBase>();
        var view = MakeView(collection, typeof(OddFilter), typeof(DescendingSort));
        collection.UpdateList(new[] { 3, 1, 4, 2 }.Select(n => (UICollectionItemDataBase)new NumberData { n = n }).ToList());

        // A true FilterItem result hides the item. Here 3 and 1 pass the odd test and end
        // inactive, while 4 and 2 stay active.
        Assert.Equal(new[] { false, false, true, true }, view.items.Select(x => x.view.gameObject.activeSelf).ToArray());
        // Sibling order under content includes the hidden items, so all four are sorted.
        var order = Enumerable.Range(0, view.content.childCount).Select(i => view.content.GetChild(i).GetComponent<NumberView>().shown);
        Assert.Equal(new[] { 4, 3, 2, 1 }, order.ToArray());
    }

    [Fact]
    public void SelectionKeepsOneItem()
    {
        EngineLoop.Reset();
        var collection = new GameObject("Numbers").AddComponent<UICollectionBase>();
        var view = MakeView(collection);
        for (int i = 0; i < 3; i++) collection.AddItem(new NumberData { n = i });
        int updates = 0;
        view.selectedItem.Updated += () => updates++;

        // Selecting item 2 after item 0 clears item 0, and the two selections raise Updated twice
        // in all.
        view.items[0].view.Select();
        view.items[2].view.Select();
        Assert.Same(view.items[2], view.selectedItem.Value);
        Assert.False(view.items[0].view.isSelected.Value);
        Assert.Equal(2, updates);

        // Removing the selected item's data leaves no selection.
        collection.RemoveItem(2);
        Assert.Null(view.selectedItem.Value);
    }
}
