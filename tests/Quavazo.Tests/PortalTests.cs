/*
 * Tests store Lx_Portal rows with padded text and check how PortalMapper finds them by name and
 * maps columns onto Portal properties. They also check that Portal and News wrap only rows of
 * their own table.
 */
using System;
using System.Data;
using Quavazo.Advertising;
using Quavazo.EntityModel.NewsModel;
using Quavazo.EntityModel.PortalModel;
using Quavazo.Portal;
using Xunit;

public class PortalTests
{
    static void Store(string name, string logo)
    {
        // Banner and click values carry spaces on both sides, so the tests can see which
        // properties trim them.
        Db.Scalar("INSERT INTO Lx_Portal (Portal_Name, Portal_Logo_Url, Portal_Banner_Url, Portal_Banner_Click, Portal_LeftRegionID, "
            + "Portal_RightRegionID, Portal_LeftCategoryID, Portal_RightCategoryID, Portal_InfoBoxRID, Portal_InfoBoxCID) "
            + "VALUES (@p0, @p1, ' banner.png ', ' click ', 1, 2, 3, 4, 5, 6)", name, logo);
    }

    [Fact]
    public void GetPortalByNameGivesTheFirstStoredRow()
    {
        string name = Db.Name("portal");
        Store(" " + name + " ", " first.png ");
        Store(" " + name + " ", "second.png");
        // Both rows share the padded name, and the lookup with that name returns the first
        // inserted row. Name, LogoUrl and BannerUrl come back trimmed, while BannerNevUrl keeps
        // its spaces.
        Portal portal = new PortalMapper().GetPortalByName(" " + name + " ");
        Assert.Equal(name, portal.Name);
        Assert.Equal("first.png", portal.LogoUrl);
        Assert.Equal("banner.png", portal.BannerUrl);
        Assert.Equal(" click ", portal.BannerNevUrl);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { portal.LeftRegionID, portal.RightRegionID, portal.LeftCategoryID,
            portal.RightCategoryID, portal.InfoBoxRID, portal.InfoBoxCID });
        Assert.True(portal.ID > 0);
        // A name with no row gives null rather than an exception.
        Assert.Null(new PortalMapper().GetPortalByName(Db.Name("none")));
    }

    [Fact]
    public void ANameWithAnApostropheIsFound()
    {
        // The apostrophe inside the name must not stop the lookup from finding the stored row.
        string name = "O'" + Db.Name("portal");
        Store(name, "logo.png");
        Assert.Equal("logo.png", new PortalMapper().GetPortalByName(name).LogoUrl);
    }

    [Fact]
    public void NewPortalWritesThroughToItsRow()
    {
        Portal portal = new PortalMapper().NewPortal();
        portal.Name = " new ";
        portal.InfoBoxCID = 7;
        // The setter writes the raw value into the Portal_Name column, and only the getter trims
        // it.
        Assert.Equal(" new ", portal.Data["Portal_Name"]);
        Assert.Equal("new", portal.Name);
        Assert.Equal(7, (int)portal.Data["Portal_InfoBoxCID"]);
    }

    [Fact]
    public void NewsAndPortalRefuseARowOfAnotherTable()
    {
        DataRow portalRow = new Lx_PortalDataTable().NewRow();
        DataRow newsRow = new Lx_NewsDataTable().NewRow();
        Assert.Same(newsRow, new News(newsRow).Data);
        // Each wrapper rejects a row from the other table with InvalidCastException, and News
        // keeps the very row it was given.
        Assert.Throws<InvalidCastException>(() => new News(portalRow));
        Assert.Throws<InvalidCastException>(() => new Portal(newsRow));
    }
}
