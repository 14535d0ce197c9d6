/*
 * Tests run UserAdapter, FriendAdapter and DBProvider against the database. They cover loading
 * users and contract names into memory, recovering after a failed connection, registration checks,
 * login, score changes, updates, name search and friend lists. A fresh adapter is used to see what
 * reached the tables.
 */
using System;
using System.Configuration;
using System.Data;
using MySqlConnector;
using Quavazo.Data;
using Quavazo.Friend;
using Quavazo.User;
using Xunit;

public class UserTests
{
    readonly DBProvider provider = new DBProvider();

    /// <summary>
    /// Every adapter is initialized from the database before the test uses it.
    /// </summary>
    UserAdapter NewAdapter()
    {
        UserAdapter ua = new UserAdapter(provider);
        Assert.True(ua.Initialize());
        return ua;
    }

    [Fact]
    public void InitializeLoadsUsersAndContractNames()
    {
        // The upsert keeps contract 28 present with a known name however often the test runs.
        Db.Scalar("INSERT INTO Au_User_Contract VALUES (28, @p0) ON DUPLICATE KEY UPDATE Au_User_Contract_Name_C = @p0", "contract 28");
        User user = Db.NewUser(NewAdapter());

        UserAdapter ua = NewAdapter();
        Assert.Equal(user.User_Name, ua[user.User_ID].User_Name);
        Assert.Equal(user.User_Email, ua[user.User_ID].User_Email);
        Assert.Equal(user.User_ID, ua[user.User_Name].User_ID);
        Assert.Equal(user.User_ID, ua.GetUserByMsn(user.User_Msn).User_ID);
        Assert.Equal(user.User_Name, ua.GetUserName(user.User_ID));
        Assert.Equal("contract 28", ua.ContractTable[28]);
        // User 1 is a robot and a newly registered user is not; ID 2 has no name in the adapter.
        Assert.True(ua[1].IsRobot);
        Assert.False(ua[user.User_ID].IsRobot);
        Assert.Null(ua.GetUserName(2));
        // Initializing the same adapter again succeeds, and lookups by MSN still work.
        Assert.True(ua.Initialize());
        Assert.Equal(user.User_ID, ua.GetUserByMsn(user.User_Msn).User_ID);
    }

    [Fact]
    public void TheProviderRecoversFromAFailureAndReadsNullFields()
    {
        string good = ConfigurationManager.AppSettings["ConnectionString"];
        // The same settings with a wrong password make the connection fail, and
        // PrepareCommandParamaters then gives null instead of throwing.
        DBProvider failing = new DBProvider(new MySqlConnectionStringBuilder(good) { Password = "wrong" }.ConnectionString);
        Assert.Null(failing.PrepareCommandParamaters("P_Get_Users"));
        // Restoring the connection string on the same provider is enough. A missing procedure
        // still gives null, but a full initialize then succeeds.
        failing.Connection.ConnectionString = good;
        Assert.Null(failing.PrepareCommandParamaters("P_Missing"));
        Assert.True(new UserAdapter(failing).Initialize());

        DataTable table = new DataTable();
        table.Columns.Add("s", typeof(string));
        table.Columns.Add("i", typeof(int));
        table.Columns.Add("b", typeof(bool));
        DataRow row = table.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value);
        // DBNull fields read as an empty string, 0 and false.
        Assert.Equal("", provider.GetStringField(row, "s"));
        Assert.Equal(0, provider.GetIntField(row, "i"));
        Assert.False(provider.GetBoolField(row, "b"));
    }

    [Fact]
    public void RegisterUserRefusesATakenNameEmailOrMsn()
    {
        UserAdapter ua = NewAdapter();
        User user = Db.NewUser(ua);
        // The test expects registered IDs above 300, and the adapter indexes the very object that
        // was registered.
        Assert.True(user.User_ID > 300);
        Assert.Same(user, ua[user.User_ID]);

        User other = new User();
        other.User_Name = user.User_Name.ToUpper();
        other.User_Email = Db.Name("e");
        other.User_Msn = "";
        // Each conflict on its own gives its own result: the upper-cased name is taken, and so are
        // the copied e-mail and MSN.
        Assert.Equal(UserAdapter.RegisterResult.NameError, ua.RegisterUser(other));
        other.User_Name = Db.Name("u");
        other.User_Email = user.User_Email;
        Assert.Equal(UserAdapter.RegisterResult.EmailError, ua.RegisterUser(other));
        other.User_Email = Db.Name("e");
        other.User_Msn = user.User_Msn;
        Assert.Equal(UserAdapter.RegisterResult.MsnError, ua.RegisterUser(other));
        // A null MSN passes the check, and registration then leaves User_IP_Safe as an empty
        // string.
        other.User_Msn = null;
        Assert.True(ua.CheckUserName(other.User_Name, other.User_Email, null));
        Assert.Equal(UserAdapter.RegisterResult.Success, ua.RegisterUser(other));
        Assert.Equal("", other.User_IP_Safe);
    }

    [Fact]
    public void NamesAreLookedUpWhateverTheirCase()
    {
        UserAdapter ua = NewAdapter();
        User user = Db.NewUser(ua);
        string upper = user.User_Name.ToUpper();
        // CheckUserName gives false when the name, in any case, or the e-mail is taken, and true
        // when all three values are free.
        Assert.False(ua.CheckUserName(upper, Db.Name("e"), Db.Name("m")));
        Assert.Same(user, ua[upper]);
        Assert.True(ua.CheckUserName(Db.Name("u"), Db.Name("e"), Db.Name("m")));
        Assert.False(ua.CheckUserName(Db.Name("u"), user.User_Email, Db.Name("m")));
    }

    [Fact]
    public void AuthenticateUserStampsTheLogin()
    {
        User user = Db.NewUser(NewAdapter());
        UserAdapter ua = NewAdapter();
        // A wrong password gives -1. The test expects "secret" to be the new user's password and
        // login to return the user's ID.
        Assert.Equal(-1, ua.AuthenticateUser(user.User_Email, "wrong", "10.0.0.1"));
        Assert.Equal(user.User_ID, ua.AuthenticateUser(user.User_Email, "secret", "10.0.0.2"));

        User loaded = NewAdapter()[user.User_ID];
        Assert.Equal(1, loaded.User_Login_Times);
        Assert.Equal("10.0.0.2", loaded.User_IP);
        Assert.Equal("10.0.*.*", loaded.User_IP_Safe);
    }

    [Fact]
    public void AdjustUserScoreAddsInMemoryAndInTheDatabase()
    {
        UserAdapter ua = NewAdapter();
        User user = Db.NewUser(ua);
        // Adjustments add up: 5 then -2 gives 3, both on the cached object and in the table. ID 0
        // and an ID with no user give false.
        Assert.True(ua.AdjustUserScore(user.User_ID, 5));
        Assert.True(ua.AdjustUserScore(user.User_ID, -2));
        Assert.Equal(3, user.User_Score);
        Assert.Equal(3, NewAdapter()[user.User_ID].User_Score);
        Assert.False(ua.AdjustUserScore(0, 5));
        Assert.False(ua.AdjustUserScore(user.User_ID + 100000, 5));
    }

    [Fact]
    public void UpdateUserAndItsStatusSurviveANewInitialize()
    {
        UserAdapter ua = NewAdapter();
        User user = Db.NewUser(ua);
        user.User_QQ = "12345";
        user.User_Signature = "hello";
        user.User_Other = "www.site.test";
        user.User_Msn_Active = true;
        Assert.True(ua.UpdateUser(user));
        Assert.Equal(user.User_ID, ua.AuthenticateUser(user.User_Email, "secret", "10.0.0.3"));
        user.User_Status = false;
        Assert.True(ua.UpdateUserStatus(user));

        User loaded = NewAdapter()[user.User_ID];
        Assert.Equal("12345", loaded.User_QQ);
        Assert.Equal("hello", loaded.User_Signature);
        Assert.Equal("http://www.site.test", loaded.User_Other);
        Assert.True(loaded.User_Msn_Active);
        Assert.False(loaded.User_Status);

        User unknown = new User();
        unknown.User_ID = user.User_ID + 100000;
        // An ID with no row makes both updates give false.
        Assert.False(ua.UpdateUser(unknown));
        Assert.False(ua.UpdateUserStatus(unknown));
    }

    [Fact]
    public void SearchUserbyNameFindsThePartOfAName()
    {
        UserAdapter ua = NewAdapter();
        User user = Db.NewUser(ua);
        // Dropping the first three characters still matches exactly one user, so the search
        // matches part of a name.
        DataTable found = ua.Search_UserbyName(user.User_Name.Substring(3));
        Assert.Single(found.Rows);
        Assert.Equal(user.User_ID, (int)found.Rows[0]["User_ID"]);
    }

    [Fact]
    public void AddFriendFillsBothFriendLists()
    {
        UserAdapter ua = NewAdapter();
        User user = Db.NewUser(ua);
        User friend = Db.NewUser(ua);
        Assert.True(ua.AddFriend(user.User_ID, friend.User_ID));
        // Adding the same friend again gives false, as does a friend ID with no user.
        Assert.False(ua.AddFriend(user.User_ID, friend.User_ID));
        Assert.False(ua.AddFriend(user.User_ID, friend.User_ID + 100000));

        // UserAdapter and FriendAdapter both give the same single row with the friend's ID and
        // name.
        foreach (DataTable friends in new DataTable[] { ua.GetFriendList(user.User_ID), new FriendAdapter(provider).GetFriendList(user.User_ID) })
        {
            Assert.Single(friends.Rows);
            Assert.Equal(friend.User_ID, (int)friends.Rows[0]["Friend_ID"]);
            Assert.Equal(friend.User_Name, (string)friends.Rows[0]["Friend_Name"]);
        }
        // The link goes one way: the friend's own list stays empty.
        Assert.Empty(ua.GetFriendList(friend.User_ID).Rows);
    }

    [Fact]
    public void GetRegionFriendListGivesTheUsersOfARegion()
    {
        UserAdapter ua = NewAdapter();
        User user = new User();
        user.User_Name = Db.Name("u");
        user.User_Email = user.User_Name;
        user.User_Msn = "";
        // String.GetHashCode % 100000 lies between -99999 and 99999, so the region ID falls
        // between 400001 and 599999. The test expects this user to be the region's only member.
        user.User_Region_ID = 500000 + user.User_Name.GetHashCode() % 100000;
        Assert.Equal(UserAdapter.RegisterResult.Success, ua.RegisterUser(user));

        DataTable friends = new FriendAdapter(provider).GetRegionFriendList(user.User_Region_ID);
        // GetRegionFriendList lists the users registered with that region ID.
        Assert.Single(friends.Rows);
        Assert.Equal(user.User_Name, (string)friends.Rows[0]["Friend_Name"]);
    }
}
