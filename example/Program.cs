/*
 * Drives the library as the site does. log4net prints Info and above to the console, and Core's
 * static adapters and trees are filled over one DBProvider. A user, a category and a region are
 * then looked up by name and inserted only when missing. An item is posted under them and the
 * first page of all items is printed. The item is read back through Core and counted, and one
 * disposal pass runs on this thread.
 */
using System;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using Quavazo;
using Quavazo.Data;
using Quavazo.Item;
using Quavazo.User;

/// <summary>
/// Does the part of the web site that calls the library: joins Core, registers a user, posts an
/// item and lists what the library gives back. It runs again on the same database.
/// </summary>
static class Program
{
    static void Main()
    {
        ConsoleAppender console = new ConsoleAppender();
        console.Layout = new PatternLayout("%-5level %logger - %message%newline");
        console.Threshold = Level.Info;
        // ActivateOptions applies the layout and threshold set above, so it comes after them and
        // before Configure.
        console.ActivateOptions();
        BasicConfigurator.Configure(console);

        // Core's fields, in the order the constructors need them.
        DBProvider provider = new DBProvider();
        Core.UserAdapter = new UserAdapter(provider);
        // When the user adapter fails to initialize, Main stops before the trees and the item
        // adapter are set.
        if (!Core.UserAdapter.Initialize()) return;
        Core.CategoryTree = new CategoryTree(provider, Core.UserAdapter);
        Core.CategoryTree.Reload();
        Core.RegionTree = new RegionTree(provider, Core.UserAdapter);
        Core.RegionTree.Reload();
        // The comparers are numbered from 1 in the order given here; the last argument of GetItems
        // below picks one by that number.
        Core.ItemAdapter = new ItemAdapter(provider, new ItemComparer.PriceComparerAsc(), new ItemComparer.CreationDateTimeComparerDesc());

        // The indexer gives null for an unknown name, which leads to registering the user.
        User user = Core.UserAdapter["example"];
        if (user == null)
        {
            user = new User();
            user.User_Name = "example";
            user.User_Email = "example@localhost";
            user.User_Password = "example";
            user.User_Msn = "";
            Console.WriteLine("RegisterUser: {0}", Core.UserAdapter.RegisterUser(user));
        }
        Console.WriteLine("User {0}: {1}, score {2}", user.User_ID, user.User_Name, user.User_Score);

        // Id 1 is the root of each tree. A node found but inactive is not revived: a new node of
        // the same name is inserted under the root.
        CategoryTree.CategoryNode category = Core.CategoryTree[1]["Bicycles"];
        if (category == null || !category.IsActive)
        {
            category = new CategoryTree.CategoryNode("Bicycles");
            Console.WriteLine("InsertNode Bicycles: {0}", Core.CategoryTree.InsertNode(category, Core.CategoryTree[1], user.User_ID));
        }
        RegionTree.RegionNode region = Core.RegionTree[1]["Beijing"];
        if (region == null || !region.IsActive)
        {
            region = new RegionTree.RegionNode("Beijing");
            region.Zipcode = "100000";
            Console.WriteLine("InsertNode Beijing: {0}", Core.RegionTree.InsertNode(region, Core.RegionTree[1], user.User_ID));
        }

        Item item = new Item();
        // The sortable "s" timestamp gives each run's item a distinct name.
        item.Item_Name = "Bicycle, posted " + DateTime.Now.ToString("s");
        item.Item_Des = "A red bicycle in good repair.";
        // Next(50, 500) excludes its upper bound, so the price is a whole number from 50 to 499.
        item.Item_Price = new Random().Next(50, 500);
        item.Item_Number = 1;
        item.Item_User = user;
        item.Item_Category_ID = category.ID;
        item.Item_Region_ID = region.ID;
        // Thirty days ahead, so the CheckDispose pass at the end leaves this item in place.
        item.Item_Dispose_DateTime = DateTime.Now.AddDays(30);
        // PostItem sets item.Item_ID, which is printed here and used by Core.GetItem below.
        Console.WriteLine("PostItem: {0}, item {1}", Core.ItemAdapter.PostItem(item), item.Item_ID);

        Console.WriteLine("Items of {0} / {1} by price:", Core.CategoryTree[1].Name, Core.RegionTree[1].Name);
        // Category 1 and region 1 are the roots, so this spans every item: from index 0, at most
        // 10, in the order of comparer 1.
        foreach (Item i in Core.ItemAdapter.GetItems(1, 1, 0, 10, 1))
            Console.WriteLine("  {0,5} {1,8:0.00}  {2}", i.Item_ID, i.Item_Price, i.Item_Name);

        Item detail = Core.GetItem(item.Item_ID);
        Console.WriteLine("Item {0}: {1} - {2} {3:0.00}, {4} in {5} / {6} by {7}, until {8:yyyy-MM-dd}",
            detail.Item_ID, detail.Item_Name, detail.Item_Des, detail.Item_Price, detail.Item_Number,
            Core.GetCategoryNode(detail.Item_Category_ID).Name, Core.GetRegionNode(detail.Item_Region_ID).Name,
            detail.Item_User.User_Name, detail.Item_Dispose_DateTime);
        // A root id on one side counts across that whole tree, so the second count is the category
        // in every region and the third is the region in every category.
        Console.WriteLine("Counts: all {0}, {1} {2}, {3} {4}", Core.ItemAdapter.GetItemsCount(1, 1),
            category.Name, Core.ItemAdapter.GetItemsCount(category.ID, 1),
            region.Name, Core.ItemAdapter.GetItemsCount(1, region.ID));

        // CheckDispose runs one pass on the calling thread without starting the daemon's thread;
        // the count printed next drops by the items it took out.
        new ItemDisposingDeamon(4, 60000, 100).CheckDispose(100);
        Console.WriteLine("After CheckDispose: all {0}", Core.ItemAdapter.GetItemsCount(1, 1));
    }
}
