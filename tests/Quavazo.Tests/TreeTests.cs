/*
 * Tests build CategoryTree and RegionTree over the database through a DBProvider and an
 * initialized UserAdapter. They insert nodes owned by a fresh user and compare the in-memory tree
 * with one reloaded from the tables. Covered are path building, insert results, cascading
 * activation, protected node type 1, name search, recent and per-user node lists, and flag
 * inheritance. Node 1 is the root named "root", and each test builds its own nodes under it.
 */
using System.Linq;
using Quavazo.Data;
using Quavazo.User;
using Xunit;
using CategoryNode = Quavazo.Data.CategoryTree.CategoryNode;
using RegionNode = Quavazo.Data.RegionTree.RegionNode;

public class TreeTests
{
    readonly DBProvider provider = new DBProvider();
    readonly UserAdapter ua;
    readonly User owner;
    readonly CategoryTree tree;

    public TreeTests()
    {
        ua = new UserAdapter(provider);
        Assert.True(ua.Initialize());
        owner = Db.NewUser(ua);
        tree = Reloaded();
    }

    /// <summary>
    /// Builds a second tree straight from the tables, so assertions on it show what was written to
    /// the database rather than what the shared tree holds.
    /// </summary>
    CategoryTree Reloaded()
    {
        CategoryTree t = new CategoryTree(provider, ua);
        t.Reload();
        return t;
    }

    CategoryNode Insert(CategoryNode parent, string name = null)
    {
        CategoryNode node = new CategoryNode(name ?? Db.Name("c"));
        // With no parent given the node goes under the root, and any result other than Added fails
        // the test.
        Assert.Equal(Tree.InsertNodeResult.Added, tree.InsertNode(node, parent ?? tree[1], owner.User_ID));
        return node;
    }

    [Fact]
    public void ReloadBuildsTheTree()
    {
        CategoryNode a = Insert(null);
        CategoryNode b = Insert(a);
        // The direct update changes a's flag and status in the table only; the shared tree in
        // memory is not told.
        Db.Scalar("UPDATE Lx_Category SET Category_Flag = 1, Category_Status = FALSE WHERE Category_ID = @p0", a.ID);

        CategoryTree t = Reloaded();
        Assert.Equal(new[] { "root", a.Name, b.Name }, t[b.ID].GetPath().Select(n => n.Name));
        Assert.Same(t[b.ID], t[a.ID][b.Name]);
        Assert.True(t[1].IsActive);
        // After reload, a is inactive from its status. Its child b is also inactive and hides
        // prices, though only a's row was changed.
        Assert.False(t[a.ID].IsActive);
        Assert.False(t[b.ID].IsActive);
        Assert.True(t[b.ID].IsHidePrice);
        Assert.Equal(owner.User_ID, t[b.ID].user.User_ID);

        // GetAllNodes(true) on a gives b alone, so a itself is not among the nodes. The element
        // carries b's ID, name, owner and state.
        CategoryElement[] elements = CategoryElement.GetMany(t[a.ID].GetAllNodes(true));
        Assert.Equal(b.ID, elements.Single().ID);
        Assert.Equal(b.Name, elements.Single().Name);
        Assert.Equal(owner.User_ID, elements.Single().UserID);
        Assert.False(elements.Single().IsActive);
    }

    [Fact]
    public void InsertNodeAddsRefusesOrReactivates()
    {
        CategoryNode a = Insert(null);
        CategoryNode b = Insert(a);
        Assert.Equal(a.ID, Reloaded()[b.ID].Parent.ID);
        // An upper-case copy of a's name under b is refused with Error, while the same name again
        // under the root gives ExistNode.
        Assert.Equal(Tree.InsertNodeResult.Error, tree.InsertNode(new CategoryNode(a.Name.ToUpper()), b, owner.User_ID));
        Assert.Equal(Tree.InsertNodeResult.ExistNode, tree.InsertNode(new CategoryNode(a.Name), tree[1], owner.User_ID));

        Assert.True(tree.InactiveNode(a));
        CategoryNode again = new CategoryNode(a.Name);
        // Inserting a's name after a was inactivated reuses a's row. The result is Updated, and
        // the new object takes a's ID, replaces a in the index and in search, and adopts b as its
        // child.
        Assert.Equal(Tree.InsertNodeResult.Updated, tree.InsertNode(again, tree[1], owner.User_ID));
        Assert.Equal(a.ID, again.ID);
        Assert.Same(again, tree[a.ID]);
        Assert.Same(b, again[b.Name]);
        Assert.Same(again, b.Parent);
        Assert.Same(again, tree.SearchNodes(a.Name).Single());
        Assert.True(Reloaded()[a.ID].IsActive);

        // A name too long for its column fails in the database, and the next insert still runs.
        Assert.Equal(Tree.InsertNodeResult.Failed, tree.InsertNode(new CategoryNode(new string('n', 150)), tree[1], owner.User_ID));
        CategoryNode c = Insert(a);
        Assert.Equal(a.ID, Reloaded()[c.ID].Parent.ID);
    }

    [Fact]
    public void InactiveNodeAndActiveNodeWalkTheTree()
    {
        CategoryNode a = Insert(null);
        CategoryNode b = Insert(a);
        // Inactivating a also inactivates its child b, both in memory and in the table.
        Assert.True(tree.InactiveNode(a));
        Assert.False(b.IsActive);
        Assert.False(Reloaded()[b.ID].IsActive);

        // Activating b reactivates its inactive parent a as well, so the path up to the root is
        // active again.
        Assert.True(tree.ActiveNode(b, owner.User_ID));
        Assert.True(a.IsActive);
        Assert.True(b.IsActive);
        CategoryTree t = Reloaded();
        Assert.True(t[a.ID].IsActive);
        Assert.True(t[b.ID].IsActive);
    }

    [Fact]
    public void ANodeOfType1CannotBeReplacedOrInactivated()
    {
        CategoryNode a = Insert(null);
        Assert.True(tree.SetNodeType(a, 1));
        Assert.Equal(1, Reloaded()[a.ID].NodeType);
        // Once a has node type 1, reinserting its name gives NoPower, and both InactiveNode and
        // ActiveNode refuse it and leave it active.
        Assert.Equal(Tree.InsertNodeResult.NoPower, tree.InsertNode(new CategoryNode(a.Name), tree[1], owner.User_ID));
        Assert.False(tree.InactiveNode(a));
        Assert.False(tree.ActiveNode(a, owner.User_ID));
        Assert.True(a.IsActive);
    }

    [Fact]
    public void SearchNodesFindsActiveNamesAfterEveryReload()
    {
        string word = Db.Name("s");
        CategoryNode a = Insert(null, "x" + word + "y");
        CategoryNode b = Insert(a, word + "z");
        // Search matches part of a name, ignores case and finds both nodes. A word with no match
        // gives null, not an empty array.
        Assert.Equal(2, tree.SearchNodes(word.ToUpper()).Length);
        Assert.Null(tree.SearchNodes(Db.Name("none")));

        int count;
        // SearchNodesRoot returns a copy of the root, not the root itself, through which the match
        // is reached by its path root, a, b. The match count comes back in count.
        CategoryNode copy = tree.SearchNodesRoot(b.Name, out count);
        Assert.Equal(1, count);
        Assert.Equal(1, copy.ID);
        Assert.NotSame(tree[1], copy);
        Assert.Equal(b.ID, copy[a.Name][b.Name].ID);

        tree.Reload();
        // After Reload the results are nodes of the rebuilt tree, and a row deleted from the table
        // is no longer found.
        Assert.All(tree.SearchNodes(word), n => Assert.Same(tree[n.ID], n));
        Assert.Equal(2, tree.SearchNodes(word).Length);
        Db.Scalar("DELETE FROM Lx_Category WHERE Category_ID = @p0", b.ID);
        tree.Reload();
        Assert.Null(tree.SearchNodes(b.Name));
    }

    [Fact]
    public void LatestNodesAndTheNodesOfAUser()
    {
        CategoryNode a = Insert(null);
        CategoryNode b = Insert(a);
        // Latest nodes come newest first, and the per-user list is ordered the same way and cut to
        // the given count.
        Assert.Equal(new[] { b, a }, tree.GetLatestNodes(2));
        Assert.Equal(new[] { b.ID, a.ID }, tree.getCategoryListOfUser(owner.User_ID, 10).Select(n => n.ID));
        Assert.Equal(new[] { b.ID }, tree.getCategoryListOfUser(owner.User_ID, 1).Select(n => n.ID));
    }

    [Fact]
    public void FlagsAreSetRecursivelyAndInheritedOnInsert()
    {
        CategoryNode a = Insert(null);
        CategoryNode b = Insert(a);
        // The second argument makes the setting reach the descendants: hide-price reaches b, while
        // publish-forbidden stays on a.
        a.SetHidePrice(true, true);
        a.SetPublishForbidden(true, false);
        Assert.True(b.IsHidePrice);
        Assert.True(a.IsPublishForbidden);
        Assert.False(b.IsPublishForbidden);

        // A node inserted under a inherits a's hide-price but not its publish-forbidden flag,
        // though a has both set.
        CategoryNode c = Insert(a);
        Assert.True(c.IsHidePrice);
        Assert.False(c.IsPublishForbidden);
        // Recursive calls override the children's own values in both directions.
        a.SetPublishForbidden(true, true);
        a.SetHidePrice(false, true);
        Assert.True(c.IsPublishForbidden);
        Assert.False(c.IsHidePrice);
    }

    [Fact]
    public void RegionTreeKeepsZipcodesAndWalksAsTheCategoryTree()
    {
        RegionTree regions = new RegionTree(provider, ua);
        regions.Reload();
        RegionNode a = new RegionNode(Db.Name("r"));
        // The zipcode is stored with the node and read back after a reload.
        a.Zipcode = "100000";
        Assert.Equal(Tree.InsertNodeResult.Added, regions.InsertNode(a, regions[1], owner.User_ID));
        RegionNode b = new RegionNode(Db.Name("r"));
        Assert.Equal(Tree.InsertNodeResult.Added, regions.InsertNode(b, a, owner.User_ID));
        Assert.Equal(new[] { b, a }, regions.GetLatestNodes(2));
        Assert.Equal(new[] { b.ID, a.ID }, regions.getRegionListOfUser(owner.User_ID, 10).Select(n => n.ID));
        Assert.Same(b, regions.SearchNodes(b.Name).Single());
        Assert.Equal(Tree.InsertNodeResult.ExistNode, regions.InsertNode(new RegionNode(a.Name), regions[1], owner.User_ID));

        // Inactivating a and then activating its child b makes a active again, as in the category
        // tree.
        Assert.True(regions.InactiveNode(a));
        Assert.True(regions.ActiveNode(b, owner.User_ID));
        Assert.True(regions.SetNodeType(b, 1));
        RegionTree t = new RegionTree(provider, ua);
        t.Reload();
        Assert.Equal("100000", t[a.ID].Zipcode);
        Assert.Equal(new[] { "root", a.Name, b.Name }, t[b.ID].GetPath().Select(n => n.Name));
        Assert.True(t[a.ID].IsActive);
        Assert.Equal(1, t[b.ID].NodeType);
        // NodeType 1 is read back from the table, so the reloaded tree also answers NoPower.
        Assert.Equal(Tree.InsertNodeResult.NoPower, t.InsertNode(new RegionNode(b.Name), t[a.ID], owner.User_ID));
    }
}
