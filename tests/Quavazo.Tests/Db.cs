using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using MySqlConnector;
using Quavazo;
using Quavazo.Data;
using Quavazo.Item;
using Quavazo.User;
using Xunit;
using Xunit.Abstractions;

// Core is static and the tests share one database: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("WebLast", "Quavazo.Tests")]

/// <summary>
/// Once Mono's System.Web starts (an HttpContext, HttpUtility), it swaps the configuration system
/// and the appSettings of the test config are gone: the collections named "System.Web ..." run
/// last, in the order of their names.
/// </summary>
public class WebLast : ITestCollectionOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
    {
        return collections.OrderBy(c => c.DisplayName.StartsWith("System.Web")).ThenBy(c => c.DisplayName);
    }
}

/// <summary>
/// The test database: raw SQL for setting up rows that no procedure writes, and unique names so
/// that rows of earlier runs never get in the way.
/// </summary>
static class Db
{
    public static string Name(string prefix)
    {
        return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
    }

    public static object Scalar(string sql, params object[] values)
    {
        using (MySqlConnection conn = new MySqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
        using (MySqlCommand command = new MySqlCommand(sql, conn))
        {
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            conn.Open();
            return command.ExecuteScalar();
        }
    }

    public static User NewUser(UserAdapter ua)
    {
        string name = Name("u");
        User user = new User();
        user.User_Name = name;
        user.User_Email = name + "@mail.test";
        user.User_Password = "secret";
        user.User_Msn = name + "@msn.test";
        Assert.Equal(UserAdapter.RegisterResult.Success, ua.RegisterUser(user));
        return user;
    }
}

/// <summary>
/// Joins Core as the site does: users, both trees, then the item cache sorted by price ascending
/// (comparer 1) and by id descending (comparer 2).
/// </summary>
class Site
{
    public readonly DBProvider Provider = new DBProvider();
    public readonly User Owner;

    public Site()
    {
        Core.UserAdapter = new UserAdapter(Provider);
        Assert.True(Core.UserAdapter.Initialize());
        Core.CategoryTree = new CategoryTree(Provider, Core.UserAdapter);
        Core.CategoryTree.Reload();
        Core.RegionTree = new RegionTree(Provider, Core.UserAdapter);
        Core.RegionTree.Reload();
        Core.ItemAdapter = NewItemAdapter();
        Owner = Db.NewUser(Core.UserAdapter);
    }

    public ItemAdapter NewItemAdapter()
    {
        return new ItemAdapter(Provider, new ItemComparer.PriceComparerAsc(), new ItemComparer.ComparerDesc());
    }

    public CategoryTree.CategoryNode Category(CategoryTree.CategoryNode parent)
    {
        CategoryTree.CategoryNode node = new CategoryTree.CategoryNode(Db.Name("c"));
        Assert.Equal(Tree.InsertNodeResult.Added, Core.CategoryTree.InsertNode(node, parent ?? Core.CategoryTree[1], Owner.User_ID));
        return node;
    }

    public RegionTree.RegionNode Region()
    {
        RegionTree.RegionNode node = new RegionTree.RegionNode(Db.Name("r"));
        Assert.Equal(Tree.InsertNodeResult.Added, Core.RegionTree.InsertNode(node, Core.RegionTree[1], Owner.User_ID));
        return node;
    }

    public Item Post(CategoryTree.CategoryNode category, RegionTree.RegionNode region, decimal price, int disposeDays)
    {
        Item item = new Item();
        item.Item_Name = Db.Name("item");
        item.Item_Des = "des";
        item.Item_Number = 3;
        item.Item_Price = price;
        item.Item_User = Owner;
        item.Item_Category_ID = category.ID;
        item.Item_Region_ID = region.ID;
        item.Item_Dispose_DateTime = DateTime.Now.AddDays(disposeDays);
        Assert.True(Core.ItemAdapter.PostItem(item));
        return item;
    }
}
