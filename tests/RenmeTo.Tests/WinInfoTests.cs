/*
 * Seeds three documents into shop.items, then drives the shared properties window through two
 * LoadDetails calls and reads back the name/value grids on its tabs. Collection statistics, the
 * Connection tab's Server row and the _id_ index details are checked against the seeded data and
 * against each other.
 */
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using MongoDB.Bson;
using RenmeTo;
using Xunit;

// The properties window shows a node's statistics from the in-memory server.
public class WinInfoTests
{
    /// <summary>
    /// Maps each row's first cell to its second; the page's first control must be the grid, and a
    /// repeated name makes ToDictionary throw.
    /// </summary>
    static System.Collections.Generic.Dictionary<string, string> Rows(KryptonPage page) =>
        ((DataGridView)page.Controls[0]).Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells[0].Value, r => (string)r.Cells[1].Value);

    [Fact]
    public void CollectionStatisticsAndIndexDetails()
    {
        var conn = new MConnection(DBServer.Mongo, "info", "wininfo-test", 27017);
        // The using covers only the loop, so all three inserts finish before the window reads the
        // count.
        using (MMongo m = new MMongo(conn).Open())
            for (int i = 0; i < 3; i++) m.Collections.Insert("shop", "items", new BsonDocument("n", i));
        WinInfo info = WinInfo.Instance;
        try
        {
            info.LoadDetails(conn, "shop", MongoTreeItem.Collection, "items", "Collections", "Statistics");
            Assert.True(info.Visible);
            var tabs = info.Controls.OfType<KryptonNavigator>().Single();
            Assert.Equal("Statistics", tabs.SelectedPage.Text);
            var stats = Rows(tabs.SelectedPage);
            Assert.Equal("shop.items", stats["ns"]);
            Assert.Equal("3", stats["count"]);
            Assert.True(stats.ContainsKey("indexSizes._id_"));
            Assert.Equal("wininfo-test", Rows(tabs.Pages.Cast<KryptonPage>().Single(p => p.Text == "Connection"))["Server"]);

            info.LoadDetails(conn, "shop", MongoTreeItem.Index, "_id_", "items", "Index details");
            Assert.Equal("Index details", tabs.SelectedPage.Text);
            var index = Rows(tabs.SelectedPage);
            Assert.Equal("items", index["collection"]);
            // Index details and collection statistics must report the same _id_ size.
            Assert.Equal(stats["indexSizes._id_"], index["size"]);
        }
        finally { info.Close(); }
    }
}
