/*
 * Tests ItemAdapter's cache and the disposal daemon against the test database. Each test builds a
 * fresh Site, so Core points at new adapters and a new owner. Items go under fresh category and
 * region nodes, so per-node lists and counts hold only this test's items. Lists under root id 1
 * also hold rows of other runs, so they are checked with Contains. Several tests build a second
 * ItemAdapter to check what reached the database rather than what sits in the cache.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Quavazo;
using Quavazo.Favo;
using Quavazo.Item;
using Xunit;
using CategoryNode = Quavazo.Data.CategoryTree.CategoryNode;
using RegionNode = Quavazo.Data.RegionTree.RegionNode;

public class ItemTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts with its own Site.
    /// </summary>
    readonly Site site = new Site();

    [Fact]
    public void PostItemCachesTheItemUnderEveryAncestor()
    {
        CategoryNode parent = site.Category(null);
        CategoryNode category = site.Category(parent);
        RegionNode region = site.Region();
        Item item = site.Post(category, region, 10, 5);

        Assert.True(item.Item_ID > 0);
        // After one post, the new owner's score reads 10.
        Assert.Equal(10, site.Owner.User_Score);
        Assert.Same(item, Core.ItemAdapter.GetItems(category.ID, region.ID).Single());
        // The item is also cached under its parent category, paired with root region 1.
        Assert.Same(item, Core.ItemAdapter.GetItems(parent.ID, 1).Single());
        Assert.Contains(item, Core.ItemAdapter.GetItems(1, 1));
        Assert.Same(item, Core.GetItem(item.Item_ID));
        // A region with no items has a count of 0 even under a category that has items.
        Assert.Equal(0, Core.ItemAdapter.GetItemsCount(parent.ID, site.Region().ID));

        System.Collections.Generic.ICollection<Item> all = Core.ItemAdapter.GetAllItems();
        Item later = site.Post(category, region, 20, 5);
        Assert.Contains(later, Core.ItemAdapter.GetAllItems());
        // GetAllItems returns a snapshot: an item posted later shows up only in a new call.
        Assert.DoesNotContain(later, all);
    }

    [Fact]
    public void GetItemsPagesInTheOrderOfEachComparer()
    {
        CategoryNode category = site.Category(null);
        RegionNode region = site.Region();
        Item a = site.Post(category, region, 30, 3);
        Item b = site.Post(category, region, 10, 1);
        Item c = site.Post(category, region, 20, 2);

        // Without a comparer number the order is by price: b at 10, c at 20, a at 30.
        Assert.Equal(new[] { b, c, a }, Core.ItemAdapter.GetItems(category.ID, region.ID));
        // Start 1 with count 5 is cut to the two items left.
        Assert.Equal(new[] { c, a }, Core.ItemAdapter.GetItems(category.ID, region.ID, 1, 5));
        Assert.Equal(new[] { b, c, a }, Core.ItemAdapter.GetItems(category.ID, region.ID, 0, 10, 1));
        Assert.Equal(new[] { c }, Core.ItemAdapter.GetItems(category.ID, region.ID, 1, 1, 1));
        // Comparer 2 puts the highest id first, and c was posted last.
        Assert.Equal(new[] { c, b, a }, Core.ItemAdapter.GetItems(category.ID, region.ID, 0, 10, 2));
        // A start at or past the end gives an empty result.
        Assert.Empty(Core.ItemAdapter.GetItems(category.ID, region.ID, 3, 10, 2));
        Assert.Equal(3, Core.ItemAdapter.GetItemsCount(category.ID, region.ID));
    }

    [Fact]
    public void TheConstructorLoadsActiveItemsUnderActiveNodes()
    {
        CategoryNode parent = site.Category(null);
        CategoryNode category = site.Category(parent);
        CategoryNode dropped = site.Category(null);
        RegionNode region = site.Region();
        Item a = site.Post(category, region, 20, 1);
        Item b = site.Post(category, region, 10, 2);
        Item hidden = site.Post(dropped, region, 10, 2);
        Item unknown = site.Post(dropped, region, 10, 2);
        Assert.True(Core.CategoryTree.InactiveNode(dropped));
        // No category has this id, so the loading adapter skips the item.
        Db.Scalar("UPDATE Lx_Item SET Item_Category_ID = 2000000000 WHERE Item_ID = @p0", unknown.Item_ID);

        ItemAdapter loaded = site.NewItemAdapter();
        // For a freshly loaded adapter the test expects a before b without a comparer number, but
        // b (price 10) first under comparer 1.
        Assert.Equal(new[] { a.Item_ID, b.Item_ID }, loaded.GetItems(parent.ID, region.ID).Select(i => i.Item_ID));
        Assert.Equal(new[] { b.Item_ID, a.Item_ID }, loaded.GetItems(parent.ID, 1, 0, 5, 1).Select(i => i.Item_ID));
        Assert.Equal(0, loaded.GetItemsCount(dropped.ID, region.ID));
        Assert.DoesNotContain(hidden.Item_ID, loaded.GetAllItems().Select(i => i.Item_ID));
        Assert.DoesNotContain(unknown.Item_ID, loaded.GetAllItems().Select(i => i.Item_ID));
        // The times are compared as "s" strings, to the second, so sub-second parts don't count.
        Assert.Equal(a.Item_Dispose_DateTime.ToString("s"), loaded[a.Item_ID].Item_Dispose_DateTime.ToString("s"));
    }

    [Fact]
    public void RemoveAndTheIndexerReadingTheDatabase()
    {
        CategoryNode category = site.Category(null);
        RegionNode region = site.Region();
        Item item = site.Post(category, region, 10, 1);
        // UpdateItemHit moves the day hits into the total and zeroes them: 7 day hits become
        // Item_Hit_Number 7 and day hits 0.
        item.item_Day_Hit_Number = 7;
        Assert.True(Core.ItemAdapter.UpdateItemHit(item));
        Assert.Equal(7, item.Item_Hit_Number);
        Assert.Equal(0, item.item_Day_Hit_Number);

        Core.ItemAdapter.Remove(item);
        Assert.Empty(Core.ItemAdapter.GetItems(category.ID, region.ID));
        Assert.DoesNotContain(item, Core.ItemAdapter.GetItems(1, 1));
        Assert.DoesNotContain(item.Item_ID, site.NewItemAdapter().GetAllItems().Select(i => i.Item_ID));

        // After Remove the indexer reads the database and gives a new object with Item_Status
        // false.
        Item stored = Core.ItemAdapter[item.Item_ID];
        Assert.NotSame(item, stored);
        Assert.Equal(item.Item_Name, stored.Item_Name);
        Assert.Equal(7, stored.Item_Hit_Number);
        Assert.Equal(3, stored.Item_Number);
        Assert.Equal(10m, stored.Item_Price);
        Assert.False(stored.Item_Status);
        Assert.Null(Core.ItemAdapter[int.MaxValue]);
    }

    [Fact]
    public void TheItemsOfAUserNewestFirst()
    {
        CategoryNode category = site.Category(null);
        RegionNode region = site.Region();
        Item a = site.Post(category, region, 10, 1);
        Item b = site.Post(category, region, 20, 1);

        DataTable table = Core.ItemAdapter.GetUserItems(site.Owner.User_ID);
        // GetUserItems lists the user's items newest first.
        Assert.Equal(new[] { b.Item_ID, a.Item_ID }, table.Rows.Cast<DataRow>().Select(r => (int)r["Item_ID"]));
        Item[] newest = Core.ItemAdapter.GetUserItemArray(site.Owner.User_ID, 1);
        Assert.Equal(b.Item_ID, newest.Single().Item_ID);
        Assert.Equal(b.Item_Name, newest.Single().Item_Name);
        Assert.Equal(2, Core.ItemAdapter.GetUserItems(site.Owner.User_ID).Rows.Count);
    }

    [Fact]
    public void SortNodesByLocalGlobalAndGeneralCounts()
    {
        CategoryNode a = site.Category(null);
        CategoryNode b = site.Category(null);
        RegionNode near = site.Region();
        RegionNode far = site.Region();
        site.Post(a, near, 1, 1);
        for (int i = 0; i < 3; i++) site.Post(a, far, 1, 1);
        for (int i = 0; i < 2; i++) site.Post(b, near, 1, 1);

        ItemAdapter items = Core.ItemAdapter;
        // In the near region a has 1 item and b has 2, so Local puts b first. Globally a has 4 and
        // b has 2, so Global and General put a first.
        Assert.Equal(new[] { b, a }, items.SortCategoryNodes(new[] { a, b }, near.ID, ItemAdapter.SortTypes.Local));
        Assert.Equal(new[] { a, b }, items.SortCategoryNodes(new[] { b, a }, near.ID, ItemAdapter.SortTypes.Global));
        Assert.Equal(new[] { a, b }, items.SortCategoryNodes(new[] { b, a }, near.ID, ItemAdapter.SortTypes.General));
        // For category a the far region has 3 items and the near one 1; for b, near has 2 and far
        // has none.
        Assert.Equal(new[] { far, near }, items.SortRegionNodes(new[] { near, far }, a.ID, ItemAdapter.SortTypes.Local));
        Assert.Equal(new[] { near, far }, items.SortRegionNodes(new[] { far, near }, b.ID, ItemAdapter.SortTypes.Local));
        Assert.Equal(new[] { near, far }, items.SortRegionNodes(new[] { far, near }, b.ID, ItemAdapter.SortTypes.General));
    }

    [Fact]
    public void CheckDisposeRemovesTheItemsPastTheirTime()
    {
        CategoryNode category = site.Category(null);
        RegionNode region = site.Region();
        // A dispose time one day back is already past.
        Item due = site.Post(category, region, 10, -1);
        Item kept = site.Post(category, region, 10, 1);

        new ItemDisposingDeamon(25, 1000, int.MaxValue).CheckDispose(int.MaxValue);
        Assert.Equal(new[] { kept }, Core.ItemAdapter.GetItems(category.ID, region.ID));
        Assert.False(Core.ItemAdapter[due.Item_ID].Item_Status);
    }

    [Fact]
    public void CheckEmptiesStampsAndInactivatesEmptyNodesAndStoresTheHits()
    {
        CategoryNode empty = site.Category(null);
        CategoryNode old = site.Category(null);
        CategoryNode recent = site.Category(null);
        RegionNode oldRegion = site.Region();
        RegionNode region = site.Region();
        // The empty times are set by hand. The category empty for 40 days is inactivated and the
        // one for 20 is not. RegionTimeOutDays 10 makes a 20-day region inactive.
        old.EmptyTime = DateTime.Now.AddDays(-40);
        recent.EmptyTime = DateTime.Now.AddDays(-20);
        oldRegion.EmptyTime = DateTime.Now.AddDays(-20);
        Item item = site.Post(site.Category(null), region, 10, 1);
        item.item_Day_Hit_Number = 5;
        Thread.Sleep(1000); // the stamp of the empty node falls in a later second than its creation

        ItemDisposingDeamon deamon = new ItemDisposingDeamon(25, 1000, 100);
        deamon.RegionTimeOutDays = 10;
        deamon.CheckEmpties();

        // A node with no items is stamped empty but stays active.
        Assert.True(empty.IsEmpty);
        Assert.True(empty.IsActive);
        Assert.False(old.IsActive);
        Assert.True(recent.IsActive);
        Assert.False(oldRegion.IsActive);
        Assert.True(region.IsActive);
        // A new Site reloads the trees and the item cache from the database, so these asserts see
        // what CheckEmpties stored.
        Site reloaded = new Site();
        Assert.True(Core.CategoryTree[empty.ID].IsEmpty);
        Assert.False(Core.CategoryTree[old.ID].IsActive);
        Assert.False(Core.RegionTree[oldRegion.ID].IsActive);
        Assert.Equal(5, Core.ItemAdapter[item.Item_ID].Item_Hit_Number);

        DateTime today = DateTime.Now.Date;
        // On Windows Path.Combine keeps only the rooted second path; elsewhere backslashes are not
        // separators and the name lands in the current directory.
        string file = Path.Combine(Environment.CurrentDirectory, string.Format(@"D:\minetro\data\item_hit_{0:yyyyMMdd}", today));
        // Each line starts with the owner's email, name and item name, separated by tabs.
        Assert.Contains(File.ReadAllLines(file), l => l.StartsWith(site.Owner.User_Email + "\t" + site.Owner.User_Name + "\t" + item.Item_Name));
    }

    [Fact]
    public void TheDeamonDisposesOnItsThreadUntilStopped()
    {
        CategoryNode category = site.Category(null);
        RegionNode region = site.Region();
        ItemDisposingDeamon deamon = new ItemDisposingDeamon(25, 20, int.MaxValue);
        site.Post(category, region, 10, -1);
        deamon.Start();
        // Polls up to 250 times at 20 ms, about 5 seconds, for the daemon's thread to take the
        // overdue item.
        for (int i = 0; i < 250 && Core.ItemAdapter.GetItemsCount(category.ID, region.ID) > 0; i++)
            Thread.Sleep(20);
        Assert.Equal(0, Core.ItemAdapter.GetItemsCount(category.ID, region.ID));

        // After NotifyStop and a pause, an overdue item stays for 200 ms, showing the thread no
        // longer disposes.
        deamon.NotifyStop();
        Thread.Sleep(500);
        site.Post(category, region, 10, -1);
        Thread.Sleep(200);
        Assert.Equal(1, Core.ItemAdapter.GetItemsCount(category.ID, region.ID));
    }
}

/// <summary>
/// WebLast runs collections whose names start with "System.Web" after all others.
/// </summary>
[Collection("System.Web 1")]
public class FavoScriptTests
{
    readonly Site site = new Site();

    [Fact]
    public void FavoScriptRendersAFavouriteAsALink()
    {
        // The < and & in the name check HTML encoding; Substring(4) then strips "a<b&" to leave
        // the unique part.
        CategoryNode category = new CategoryNode("a<b&" + Db.Name("c"));
        Core.CategoryTree.InsertNode(category, Core.CategoryTree[1], site.Owner.User_ID);
        RegionNode region = site.Region();
        FavoScript script = new FavoScript();
        Assert.Equal(string.Format("<a href=\"?rid={0}&cid={1}\">{2} a&lt;b&amp;{3}</a>", region.ID, category.ID, region.Name, category.Name.Substring(4)),
            script.Render(region.ID, category.ID));
        // An unknown id on either side renders an empty string.
        Assert.Equal("", script.Render(region.ID, int.MaxValue));
        Assert.Equal("", script.Render(int.MaxValue, category.ID));
    }
}
