/*
 * Drives Xt_Authorization_Del as a user would, through its tree, grid cells and toolbar buttons,
 * then checks the result in the rights tables and in Grid.ini. Each test makes its own user or
 * group first, so none of its rights exist yet. The expected ids follow from the form's tree:
 * granting 系统管理 gives ids 1 to 4, and 过滤方案 gives 5 and 6.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ObriRen.ERP.Tests
{
    public class AuthorizationFormTests : TestBase
    {
        private static Xt_Authorization_Del Open(string sDisplay, string sCzybm, long lGroupID)
        {
            Xt_Authorization_Del oForm = new Xt_Authorization_Del();
            oForm.sDisplay = sDisplay;
            oForm.czybm = sCzybm;
            oForm.HGroupID = lGroupID;
            oForm.sDataBase = DataBase;
            // Show raises the form's Load event, which is why the four fields are filled before
            // it.
            oForm.Show();
            return oForm;
        }

        private static void Press(Form oForm, string sButton)
        {
            Get<ToolStrip>(oForm, "ToolBar").Items[sButton].PerformClick();
        }

        private static TreeNode ClickNode(Form oForm, string sName)
        {
            TreeView oTree = Get<TreeView>(oForm, "tv");
            TreeNode oNode = oTree.Nodes.Find(sName, true).Single();
            // OnNodeMouseClick is protected, so it is called through reflection to raise
            // NodeMouseClick as a left click on the node would.
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(oTree, new object[] { new TreeNodeMouseClickEventArgs(oNode, MouseButtons.Left, 1, 0, 0) });
            return oNode;
        }

        private static DataGridView Grid(Form oForm)
        {
            return Get<DataGridView>(oForm, "grdMain");
        }

        private static string[] Rows(Form oForm)
        {
            // Each row becomes "功能说明=是否权限"; an empty or DBNull flag prints as nothing, as in
            // "系统管理=".
            return Grid(oForm).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["功能说明"].Value + "=" + r.Cells["是否权限"].Value).ToArray();
        }

        private static void SetFlag(Form oForm, int iRow, object oFlag)
        {
            // A value of 1 marks the row to be granted by the next sq; DBNull unmarks it, and sq
            // then removes those rights, as the first test checks.
            Grid(oForm).Rows[iRow].Cells["是否权限"].Value = oFlag;
        }

        private static void SelectOnly(Form oForm, int iRow)
        {
            Grid(oForm).ClearSelection();
            Grid(oForm).Rows[iRow].Selected = true;
        }

        [Fact]
        public void UserRightsTreeGridAndButtons()
        {
            string sUser = NewUser(NewCode());
            string sGranted = "select HItemID from Xt_CzyQuanX where Czybm=@p0 and useflag=1";
            using (Xt_Authorization_Del oForm = Open("用户", sUser, 0))
            {
                // The root's key is "T " with a trailing blank, and ClickNode finds it by that
                // same name.
                TreeNode oRoot = Get<TreeView>(oForm, "tv").Nodes["T "];
                Assert.Equal(new[] { "系统管理", "过滤方案" }, oRoot.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "系统管理=", "过滤方案=" }, Rows(oForm));
                Assert.False(Grid(oForm).Columns["hid"].Visible);

                TreeNode oNode = ClickNode(oForm, "T01");
                Assert.Equal(new[] { "T0101", "T0102", "T0103" }, oNode.Nodes.Cast<TreeNode>().Select(n => n.Name));
                // Clicking T01 lists its three children in the grid, one row each.
                Assert.Equal(3, Grid(oForm).Rows.Count);

                ClickNode(oForm, "T ");
                SetFlag(oForm, 0, 1);
                Press(oForm, "sq");
                Assert.Equal(new[] { "1", "2", "3", "4" }, Column(sGranted, sUser));

                ClickNode(oForm, "T ");
                Assert.Equal(new[] { "系统管理=1", "过滤方案=" }, Rows(oForm));
                SetFlag(oForm, 0, DBNull.Value);
                Press(oForm, "sq");
                Assert.Empty(Column(sGranted, sUser));

                SelectOnly(oForm, 1);
                // Only row 1, 过滤方案, is selected and nothing is flagged, so qx grants exactly ids 5
                // and 6.
                Press(oForm, "qx");
                Assert.Equal(new[] { "5", "6" }, Column(sGranted, sUser));

                // sc removes every right of the user and also clears the flags the grid shows.
                Press(oForm, "sc");
                Assert.Empty(Column(sGranted, sUser));
                Assert.Equal(new[] { "系统管理=", "过滤方案=" }, Rows(oForm));

                Press(oForm, "tc");
                Assert.True(oForm.IsDisposed || !oForm.Visible);
            }
        }

        [Fact]
        public void GroupRightsAreGrantedAndRemovedThroughTheGroupTable()
        {
            long lGroup = NewGroup(NewCode());
            string sGranted = "select HItemID from Xt_GroupQuanX where HGroupID=@p0 and useflag=1";
            using (Xt_Authorization_Del oForm = Open("用户组", null, lGroup))
            {
                ClickNode(oForm, "T01");
                SetFlag(oForm, 1, 1);
                Press(oForm, "sq");
                // Only row 1 under T01 is flagged, so id 3 alone is granted to the group.
                Assert.Equal(new[] { "3" }, Column(sGranted, (int)lGroup));

                ClickNode(oForm, "T ");
                SelectOnly(oForm, 0);
                Press(oForm, "qx");
                // Granting the whole 系统管理 row adds ids 1, 2 and 4 beside the existing 3, with no
                // second 3.
                Assert.Equal(new[] { "1", "2", "3", "4" }, Column(sGranted, (int)lGroup));

                Press(oForm, "sc");
                Assert.Empty(Column(sGranted, (int)lGroup));
            }
        }

        [Fact]
        public void ColumnWidthsAreKeptAndResetThroughClsPub()
        {
            string sIni = Path.Combine(ClsPub.AppPath, "Grid.ini");
            using (Xt_Authorization_Del oForm = Open("用户", NewUser(NewCode()), 0))
            {
                DataGridViewColumn oCol = Grid(oForm).Columns["功能说明"];
                oCol.Width = 180;
                // The width is read back instead of being taken as 180, so the checks follow what
                // the grid actually keeps.
                int iWidth = oCol.Width;
                Press(oForm, "bclk");
                // bclk saves under a section named after the form, with one key per column name.
                Assert.Equal(iWidth.ToString(), Pub_Class.ClsIni.ReadIni(oForm.Name, "功能说明", sIni));
                ClickNode(oForm, "T ");
                // Reloading the grid by clicking the root keeps the saved width.
                Assert.Equal(iWidth, Grid(oForm).Columns["功能说明"].Width);

                Press(oForm, "mrlk");
                // mrlk stores the default 100 for every column, not only the one that was changed.
                Assert.Equal("100", Pub_Class.ClsIni.ReadIni(oForm.Name, "功能说明", sIni));
                Assert.Equal("100", Pub_Class.ClsIni.ReadIni(oForm.Name, "是否权限", sIni));
            }
        }
    }
}
