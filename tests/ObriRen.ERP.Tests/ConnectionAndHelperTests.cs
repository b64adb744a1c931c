/*
 * Checks the start-up helpers against the test database. An account-set text such as "01-总公司" is
 * resolved to its database and sets the current account number and name. Each connection class
 * opens the database its own settings name. Permission checks combine a user's own rights with his
 * groups' rights and write log rows. The remaining facts cover logging, bill-code lookup, grid
 * colour mapping, ini round trips and list-item ordering.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Pub_Class;
using Xunit;

namespace ObriRen.ERP.Tests
{
    public class ConnectionAndHelperTests : TestBase
    {
        [Fact]
        public void AccountSetNumberGivesItsDatabase()
        {
            // The call splits the text at the dash, and that split is what sets AccNumber and
            // AccName checked next. An account set that is not found gives an empty database name
            // instead of an exception.
            Assert.Equal("hxerp", new ClsCNmaster().GetDataBase("01-总公司"));
            Assert.Equal("01", ClsPub.AccNumber);
            Assert.Equal("总公司", ClsPub.AccName);
            Assert.Equal("", new ClsCNmaster().GetDataBase("99-无此帐套"));
        }

        private static string CurrentDataBase(ClsSqlHelper oCn)
        {
            // current_database() is a PostgreSQL function, so this reads the name of the database
            // the connection actually opened, not the name it was given.
            return oCn.RunProcReturn("select current_database()", "db").Tables[0].Rows[0][0].ToString();
        }

        [Fact]
        public void EachConnectionUsesItsOwnSettings()
        {
            ClsIni oIni = new ClsIni();
            // The static constructor in TestBase writes hxerp_test into both the Erp and K32Erp
            // sections. Both expectations are therefore read back from the ini rather than written
            // out, while the master connection keeps its fixed name.
            Assert.Equal(oIni.ReadIni("Erp", "DataBase", "HXErp.ini"), CurrentDataBase(new ClsCN()));
            Assert.Equal("master", CurrentDataBase(new ClsCNmaster()));
            Assert.Equal(oIni.ReadIni("K32Erp", "DataBase", "HXErp.ini"), CurrentDataBase(new ClsCNK32()));
        }

        private static int LogRows(string sUser)
        {
            // Counts only rows where the user is both the subject and the operator, so log rows
            // written for other users in the shared table are not counted.
            return Query("select * from Xt_SystemLog where HUserID=@p0 and HOperator=@p0", sUser).Rows.Count;
        }

        [Fact]
        public void PermissionCheckFollowsTheUsersOwnAndHisGroupsRights()
        {
            string sDirect = NewUser(NewCode());
            string sMember = NewUser(NewCode());
            long lGroup = NewGroup(NewCode());
            ClsCN oCn = new ClsCN();
            // The direct user gets item 2 through his own rights. The group gets item 3, and only
            // the member reaches it through group membership.
            oCn.RunProc("insert into Xt_CzyQuanX (Czybm,HItemID,useflag) values (@p0,2,1)", sDirect);
            oCn.RunProc("insert into Xt_GroupQuanX (HGroupID,HItemID,useflag) values (@p0,3,1)", (int)lGroup);
            oCn.RunProc("insert into System_UserGroupInfo (GroupID,UserID) values (@p0,@p1)", (int)lGroup, sMember);

            ClsPub.CurUserName = sDirect;
            Assert.True(ClsPub.Security_Log("Xt_UserNew", 0, false));
            // One check is granted and one is refused, but only one log row follows. The count
            // therefore shows that a refused check writes nothing.
            Assert.False(ClsPub.Security_Log("Xt_UserGroup", 1, false));
            Assert.Equal(1, LogRows(sDirect));

            ClsPub.CurUserName = sMember;
            Assert.True(ClsPub.Security_Log("Xt_UserGroup", 0, false));
            Assert.False(ClsPub.Security_Log("Xt_UserNew", 0, false));
            // The member passes one check through his group, yet no row carries his code in both
            // columns.
            Assert.Equal(0, LogRows(sMember));

            ClsPub.CurUserName = sDirect;
            // The module name has a trailing space, and it still leads to a second logged row for
            // the direct user.
            new ClsShowMod().Zxxymk("Xt_UserNew ", "0101", new Form());
            Assert.Equal(2, LogRows(sDirect));
        }

        [Fact]
        public void AddLogWritesOneRow()
        {
            ClsPub.CurUserName = NewCode();
            Assert.True(ClsPub.Add_Log(ClsPub.CurUserName, "新增用户"));
            var oRow = Query("select HWorkList,HDate from Xt_SystemLog where HOperator=@p0", ClsPub.CurUserName).Rows[0];
            Assert.Equal("新增用户", oRow["HWorkList"]);
            // Allows five minutes either way between HDate and the local clock, so a small clock
            // gap between the server and this machine does not fail the test.
            Assert.True(Math.Abs((DateTime.Now - (DateTime)oRow["HDate"]).TotalMinutes) < 5);
        }

        [Fact]
        public void BillCodeIsKnownOnlyWhenNumbered()
        {
            Assert.True(ClsPub.BillCode("0001"));
            // A number with a quote in it is simply not found.
            Assert.False(ClsPub.BillCode("9999'"));
        }

        [Fact]
        public void GridToColorMapsTheListedNumbers()
        {
            Assert.Equal(Enum_Color.hx_Write, ClsPub.GridToColor(16777215));
            Assert.Equal(Enum_Color.hx_Yellow, ClsPub.GridToColor("65535"));
            Assert.Equal(Enum_Color.hx_Red, ClsPub.GridToColor(255));
            Assert.Equal(Enum_Color.hx_Blue, ClsPub.GridToColor(16711680));
            Assert.Equal(Enum_Color.hx_Control, ClsPub.GridToColor(13425104));
            Assert.Equal(Enum_Color.hx_Green, ClsPub.GridToColor(65280));
            Assert.Equal(Enum_Color.hx_Black, ClsPub.GridToColor(0));
            // Any number not in the list falls back to hx_Black, and so does text that is not a
            // number. The string "65535" is mapped like the integer.
            Assert.Equal(Enum_Color.hx_Black, ClsPub.GridToColor(12345));
            Assert.Equal(Enum_Color.hx_Black, ClsPub.GridToColor("红"));
        }

        [Fact]
        public void IniFileBesideTheProgramIsWrittenAndRead()
        {
            string sFile = NewCode() + ".ini";
            ClsIni oIni = new ClsIni();
            Assert.True(oIni.WriteIni("Erp", "Server", "db1", sFile));
            // Writing the same key twice leaves only the second value. The bare file name is
            // placed under ClsPub.AppPath, which is why the file is looked for and deleted there.
            Assert.True(oIni.WriteIni("Erp", "Server", "db2", sFile));
            Assert.True(File.Exists(Path.Combine(ClsPub.AppPath, sFile)));
            Assert.Equal("db2", oIni.ReadIni("Erp", "Server", sFile));
            File.Delete(Path.Combine(ClsPub.AppPath, sFile));
        }

        [Fact]
        public void ListItemsSortByTabIndexOnly()
        {
            var items = new[] { new ClsListItem(3, "a", "1"), new ClsListItem(1, "c", "2"), new ClsListItem(2, "b", "3") };
            Array.Sort(items);
            // Sorting follows the first constructor argument only. The texts come out as c, b, a,
            // although their own order would be a, b, c.
            Assert.Equal(new[] { "c", "b", "a" }, Array.ConvertAll(items, i => i.Text));
            // CompareTo throws for anything that is not a list item, null included. Sorting mixed
            // arrays therefore fails.
            Assert.Throws<NotImplementedException>(() => items[0].CompareTo("a"));
            Assert.Throws<NotImplementedException>(() => items[0].CompareTo(null));
        }
    }
}
