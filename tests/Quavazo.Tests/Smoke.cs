using System.Data;
using Quavazo.Data;
using Xunit;

public class Smoke
{
    [Fact]
    public void Users()
    {
        DBProvider p = new DBProvider();
        IDataParameters para = p.PrepareCommandParamaters("P_Get_Users");
        DataTable t = new DataTable();
        p.ExecuteCommand("P_Get_Users", para, t);
        Assert.True((bool)para["@P_Result"]);
        Assert.Equal(1, (int)t.Rows[0]["User_ID"]);
        Assert.IsType<bool>(t.Rows[0]["User_Status"]);
    }
}
