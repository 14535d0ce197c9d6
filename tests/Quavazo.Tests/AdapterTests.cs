/*
 * Runs the favourite, message, comment, spider contact, statistics and banned word adapters
 * against the shared test database. Each test makes its own rows distinct through Db.Name or a
 * random user id, so rows left by earlier runs can't collide. Where other rows may also match, the
 * asserts look only at the test's own ids or at the last rows. Only the comment test builds a
 * Site, which also resets Core's static adapters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quavazo;
using Quavazo.AntiSpam;
using Quavazo.Data;
using Quavazo.Favo;
using Quavazo.Item;
using Quavazo.Message;
using Quavazo.Slate;
using Quavazo.Spider;
using Quavazo.Stat;
using Quavazo.User;
using Xunit;

public class AdapterTests
{
    readonly DBProvider provider = new DBProvider();

    [Fact]
    public void FavouritesAreAddedCheckedListedAndDeleted()
    {
        FavoAdapter favos = new FavoAdapter(provider);
        // Math.Abs of the hash modulo 90000 is 0 to 89999, so the user id falls between 900000 and
        // 989999.
        int user = 900000 + Math.Abs(Guid.NewGuid().GetHashCode() % 90000);
        Assert.True(favos.InsertFavo(user, 2, 3));
        // The same user, first and second value again is refused as a duplicate.
        Assert.False(favos.InsertFavo(user, 2, 3));
        Assert.True(favos.InsertFavo(user, 2, 4));
        Assert.True(favos.CheckFavo(user, 2, 3));
        // The arguments match by position: swapping 2 and 3 finds nothing.
        Assert.False(favos.CheckFavo(user, 3, 2));
        Assert.Equal(2, favos.GetFavoList(user).Rows.Count);

        List<Favo> list = favos.GetFavos(user);
        // GetFavos returns them in insertion order here, and the third InsertFavo argument comes
        // back as Category_ID.
        Assert.Equal(new[] { 3, 4 }, list.Select(f => f.Category_ID));
        Assert.All(list, f => Assert.Equal(user, f.User_ID));
        Assert.True(favos.DeleteFavo(list[0].Favo_ID));
        // Deleting an id that is already gone returns false.
        Assert.False(favos.DeleteFavo(list[0].Favo_ID));
        Assert.False(favos.CheckFavo(user, 2, 3));
        Assert.Single(favos.GetFavos(user));
    }

    [Fact]
    public void MessagesGoFromTheSentBoxToTheInboxAndAreHiddenOnOneSide()
    {
        UserAdapter ua = new UserAdapter(provider);
        Assert.True(ua.Initialize());
        User sender = Db.NewUser(ua), receiver = Db.NewUser(ua);
        MessageAdapter messages = new MessageAdapter(provider);
        string text = "Hello, is the bicycle still for sale? " + new string('x', 40);
        // Messages are addressed by receiver name, and an unknown name makes PostMessage fail.
        Assert.True(messages.PostMessage(sender.User_ID, receiver.User_Name, text));
        Assert.False(messages.PostMessage(sender.User_ID, Db.Name("nobody"), text));

        // The second argument selects the box: 0 is the inbox and 1 the sent box, so the sender's
        // inbox stays empty.
        DataTable inbox = messages.GetMessageList(receiver.User_ID, 0);
        int id = (int)inbox.Rows.Cast<DataRow>().Single()["Message_ID"];
        Assert.Equal(id, (int)messages.GetMessageList(sender.User_ID, 1).Rows.Cast<DataRow>().Single()["Message_ID"]);
        Assert.Empty(messages.GetMessageList(sender.User_ID, 0).Rows);
        // Reading through the sent box (1) leaves the message unopened; reading it as the receiver
        // (0) marks it opened.
        Assert.False(messages.GetMessageDetail(id, 1).Message_OpenOf);

        Message message = messages.GetMessageDetail(id, 0);
        Assert.Equal(text, message.Message_Text);
        // The expected start comes first: the title must be a prefix of the text.
        Assert.StartsWith(message.Message_Title, text);
        Assert.Equal(sender.User_ID, message.Message_Sender_ID);
        Assert.True(message.Message_OpenOf);
        Assert.Null(messages.GetMessageDetail(int.MaxValue, 0));

        // Deleting on the receiver side hides the message there only; the sender still lists it,
        // with Message_Receiver_Visuable false.
        Assert.True(messages.DeleteMessage(id, 0));
        Assert.Empty(messages.GetMessageList(receiver.User_ID, 0).Rows);
        Assert.Single(messages.GetMessageList(sender.User_ID, 1).Rows);
        Assert.False(messages.GetMessageDetail(id, 1).Message_Receiver_Visuable);
        Assert.False(messages.DeleteMessage(int.MaxValue, 1));
    }

    [Fact]
    public void SlatesOfAnItemAndOfAUser()
    {
        Site site = new Site();
        Item item = site.Post(site.Category(null), site.Region(), 10, 1);
        User writer = Db.NewUser(Core.UserAdapter);
        SlateAdapter slates = new SlateAdapter(provider, Core.UserAdapter);
        int first = slates.PostSlate(writer.User_ID, item.Item_ID, "good", 1);
        int second = slates.PostSlate(writer.User_ID, item.Item_ID, "cheap", 2);
        // Comment ids grow with each post.
        Assert.True(second > first);
        // An unknown item or an unknown user both make PostSlate return -1.
        Assert.Equal(-1, slates.PostSlate(writer.User_ID, int.MaxValue, "lost", 1));
        Assert.Equal(-1, slates.PostSlate(int.MaxValue, item.Item_ID, "lost", 1));

        // The comments on an item come newest first: "cheap" was posted last.
        Assert.Equal(new[] { "cheap", "good" }, slates.GetSlateListOfItem(item.Item_ID).Select(s => s.Slate_Text));
        // With 0 the list holds comments the user wrote, newest first, so Last() is the first one
        // posted. With 1 it holds comments on the user's items, which is why the owner gets both
        // there and none with 0.
        Slate written = slates.GetSlateListOfUser(writer.User_ID, 0).Last();
        Assert.Equal(first, written.Slate_ID);
        Assert.Equal(1, written.Slate_Opinion);
        Assert.Equal(item.Item_ID, written.Slate_Item_ID);
        Assert.Equal(writer.User_ID, written.Slate_User_ID);
        Assert.Equal(item.Item_Creation_DateTime, written.Item_Creation_DateTime);
        Assert.Equal(new[] { second, first }, slates.GetSlateListOfUser(site.Owner.User_ID, 1).Select(s => s.Slate_ID));
        Assert.Empty(slates.GetSlateListOfUser(site.Owner.User_ID, 0));
        Assert.Equal(2, slates.GetSlateListOfUser_a(site.Owner.User_ID).Count);
        Assert.Equal("good", slates.GetSlateDetail(first).Slate_Text);
        Assert.Null(slates.GetSlateDetail(int.MaxValue));
    }

    /// <summary>
    /// Stops at the empty string, which GetMail and GetMobile return when nothing is left.
    /// </summary>
    static List<string> Drain(Func<string> take)
    {
        List<string> taken = new List<string>();
        for (string s = take(); s != ""; s = take())
            taken.Add(s);
        return taken;
    }

    [Fact]
    public void SpiderContactsAreTakenOnceOldestFirst()
    {
        CeAdapter contacts = new CeAdapter(provider);
        string mail1 = Db.Name("m") + "@site.test", mail2 = Db.Name("m") + "@site.test";
        string mobile1 = Db.Name("139"), mobile2 = Db.Name("139");
        // The padded address is stored trimmed, which is why adding mail1 again is refused.
        Assert.True(contacts.AddMail(" " + mail1 + " "));
        Assert.False(contacts.AddMail(mail1));
        Assert.True(contacts.AddMail(mail2));
        Assert.True(contacts.AddMobile(mobile1));
        Assert.False(contacts.AddMobile(mobile1));
        Assert.True(contacts.AddMobile(mobile2));

        List<string> mails = Drain(contacts.GetMail);
        // Contacts left untaken by earlier runs come out first, so only the last two are this
        // test's. Oldest comes first.
        Assert.Equal(new[] { mail1, mail2 }, mails.Skip(mails.Count - 2));
        Assert.Equal("", contacts.GetMail());
        List<string> mobiles = Drain(contacts.GetMobile);
        Assert.Equal(new[] { mobile1, mobile2 }, mobiles.Skip(mobiles.Count - 2));
        // A taken contact still counts as a duplicate.
        Assert.False(contacts.AddMail(mail2));
    }

    [Fact]
    public void StatisticsBecomeAnHtmlTable()
    {
        DataTable table = new StatAdapter(provider).GetStatTable();
        Stater stater = new Stater("Name", "Value");
        foreach (DataRow row in table.Rows)
            Assert.Equal(1, stater.AddRow(row[0], row[1]));
        string users = Db.Scalar("SELECT COUNT(*) FROM Lx_User").ToString();
        string items = Db.Scalar("SELECT COUNT(*) FROM Lx_Item WHERE Item_Status").ToString();
        // The Items count includes only rows whose Item_Status is true, and the bgcolor attribute
        // is rendered empty.
        Assert.Contains("<tr bgcolor=><td>Users</td><td>" + users + "</td></tr><tr bgcolor=><td>Items</td><td>" + items + "</td></tr>", stater.ToString());
        Assert.Equal(4, table.Rows.Count);
    }

    [Fact]
    public void ContentCheckerRefusesATextWithABannedWord()
    {
        string word = Db.Name("bad");
        Db.Scalar("INSERT INTO Lx_Blockword (Blockword_Text) VALUES (@p0)", word);
        ContentChecker checker = new ContentChecker(provider);
        // Words are read only by Initialize, so before it runs the freshly inserted word is let
        // through.
        Assert.True(checker.Check("a text with " + word));
        Assert.True(checker.Initialize());
        Assert.False(checker.Check("a text with " + word + " in it"));
        Assert.True(checker.Check("a clean text"));
    }
}
