/*
 * Drives the user form and the group form the way a person would: by typing into named text boxes,
 * choosing list entries and clicking buttons. The results are then checked in the on-screen
 * message label and in the database. The membership lists move entries between LbNo (available)
 * and LbYes (chosen) with four arrow buttons. A save then writes the name, explanation and
 * membership. The tests cover refused entries, saves that fail or find their row deleted, and the
 * modal password dialog, which is answered from an idle handler.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ObriRen.ERP.Tests
{
    public class UserFormTests : TestBase
    {
        private static Xt_UserNew OpenUser(string sCzybm)
        {
            Xt_UserNew oForm = new Xt_UserNew();
            // A null code opens the form to add a user, and any code opens that user for editing.
            oForm.InputMode = sCzybm == null ? Enum_InputMode.InputMode_AddNew : Enum_InputMode.InputMode_Modify;
            oForm.Czybm = sCzybm;
            oForm.sDataBase = DataBase;
            // Show raises the form's Load, which fills the fields and lists that the tests read.
            oForm.Show();
            return oForm;
        }

        private static Xt_UserGroup OpenGroup(long lGroupID, bool bAdd)
        {
            Xt_UserGroup oForm = new Xt_UserGroup();
            oForm.InputMode = bAdd ? Enum_InputMode.InputMode_AddNew : Enum_InputMode.InputMode_Modify;
            oForm.HGroupID = lGroupID;
            oForm.sDataBase = DataBase;
            oForm.Show();
            return oForm;
        }

        private static void Fill(Form oForm, string sCode, string sName, string sPassword, string sCheck)
        {
            Type(oForm, "txtCzybm", sCode);
            Type(oForm, "txtCzymc", sName);
            Type(oForm, "txtCzymm", sPassword);
            Type(oForm, "txtCzyyz", sCheck);
        }

        [Fact]
        public void AddingAUserStoresHisPasswordDigestAndGroups()
        {
            string sCode = NewCode();
            long lGroup = NewGroup(sCode + "组");
            using (Xt_UserNew oForm = OpenUser(null))
            {
                Fill(oForm, sCode, sCode + "名", "secret", "secret");
                Type(oForm, "txtExplain", "会计");
                Choose(oForm, "LbNo", lGroup + "-" + sCode + "组");
                Click(oForm, "cmdLeft");
                // The group is moved from the available list to the chosen list before saving.
                Click(oForm, "cmdOK");

                Assert.Equal("* 新增成功！", Error(oForm));
                // After a successful add the form clears itself for the next entry: the code is
                // blank and the chosen list is empty.
                Assert.Equal("", Get<TextBox>(oForm, "txtCzybm").Text);
                Assert.Empty(Items(oForm, "LbYes"));
            }
            var oRow = Query("select Czymc,Czmm,Explain from Gy_Czygl where Czybm=@p0", sCode).Rows[0];
            Assert.Equal(sCode + "名", oRow["Czymc"]);
            // Only the digest from StrToPsd is stored, never the typed password.
            Assert.Equal(ClsPub.StrToPsd("secret"), oRow["Czmm"]);
            Assert.Equal("会计", oRow["Explain"]);
            Assert.Equal(new[] { lGroup.ToString() }, Column("select GroupID from System_UserGroupInfo where UserID=@p0", sCode));
        }

        [Fact]
        public void AddingAUserRefusesEachFaultAndWritesNothing()
        {
            string sTaken = NewUser(NewCode());
            string sCode = NewCode();
            using (Xt_UserNew oForm = OpenUser(null))
            {
                var cases = new[]
                {
                    new[] { "", "某人", "a", "a", "* 编码不能为空！" },
                    new[] { sCode, " ", "a", "a", "* 用户名不能为空！" },
                    new[] { sCode, "某人", "a", "b", "* 密码验证错误！" },
                    new[] { sTaken, "某人", "a", "a", "* 编码重复！" },
                    new[] { sCode, sTaken + "名", "a", "a", "* 用户名重复！" },
                };
                // The same form is reused for every case, and each refusal replaces the message of
                // the one before.
                foreach (var c in cases)
                {
                    Fill(oForm, c[0], c[1], c[2], c[3]);
                    Click(oForm, "cmdOK");
                    Assert.Equal(c[4], Error(oForm));
                }
                // A 51-character name passes every check on the form, so the failure comes from
                // the database insert.
                Fill(oForm, sCode, new string('长', 51), "a", "a");
                Click(oForm, "cmdOK");
                Assert.StartsWith("* 新增失败！", Error(oForm));
            }
            // Nothing is written for the new code or the name "某人". The taken user's row is still
            // there, exactly once.
            Assert.Empty(Query("select * from Gy_Czygl where Czybm=@p0 or Czymc='某人'", sCode).Rows);
            Assert.Single(Query("select * from Gy_Czygl where Czymc=@p0", sTaken + "名").Rows);
        }

        [Fact]
        public void EditingAUserShowsHimAndSavesNameExplanationAndGroups()
        {
            string sCode = NewUser(NewCode());
            long lOld = NewGroup(sCode + "旧");
            long lNew = NewGroup(sCode + "新");
            new ClsCN().RunProc("insert into System_UserGroupInfo (GroupID,UserID) values (@p0,@p1)", (int)lOld, sCode);
            using (Xt_UserNew oForm = OpenUser(sCode))
            {
                Assert.Equal(sCode + "名", Get<TextBox>(oForm, "txtCzymc").Text);
                // Opening a user puts his groups in the chosen list and leaves them out of the
                // available list.
                Assert.Equal(new[] { lOld + "-" + sCode + "旧" }, Items(oForm, "LbYes"));
                Assert.Contains(lNew + "-" + sCode + "新", Items(oForm, "LbNo"));
                Assert.DoesNotContain(lOld + "-" + sCode + "旧", Items(oForm, "LbNo"));

                Type(oForm, "txtCzymc", sCode + "改");
                Type(oForm, "txtExplain", "出纳");
                // Every current group is moved back first, so only the new group is chosen when
                // saving.
                Click(oForm, "cmdAllRight");
                Choose(oForm, "LbNo", lNew + "-" + sCode + "新");
                Click(oForm, "cmdLeft");
                Click(oForm, "cmdOK");
                Assert.Equal("* 修改成功！", Error(oForm));
            }
            var oRow = Query("select Czymc,Explain from Gy_Czygl where Czybm=@p0", sCode).Rows[0];
            Assert.Equal(sCode + "改", oRow["Czymc"]);
            Assert.Equal("出纳", oRow["Explain"]);
            // Saving replaces the membership: the old group is gone and only the new one is
            // stored.
            Assert.Equal(new[] { lNew.ToString() }, Column("select GroupID from System_UserGroupInfo where UserID=@p0", sCode));
        }

        [Fact]
        public void EditingAUserOrGroupReportsAFailedOrLostSaveAndKeepsTheMembership()
        {
            string sCode = NewUser(NewCode());
            long lGroup = NewGroup(sCode + "组");
            new ClsCN().RunProc("insert into System_UserGroupInfo (GroupID,UserID) values (@p0,@p1)", (int)lGroup, sCode);
            string sTooLong = new string('长', 51);
            using (Xt_UserNew oForm = OpenUser(sCode))
            {
                Type(oForm, "txtCzymc", sTooLong);
                // The chosen list is emptied before a save that then fails.
                Click(oForm, "cmdAllRight");
                Click(oForm, "cmdOK");
                Assert.StartsWith("* 修改失败！", Error(oForm));
                // The failed save changed neither the name nor, as the last assertion shows, the
                // membership.
                Assert.Equal(sCode + "名", Query("select Czymc from Gy_Czygl where Czybm=@p0", sCode).Rows[0][0]);

                // The user row is removed behind the open form, so the next save finds no user.
                new ClsCN().RunProc("delete from Gy_Czygl where Czybm=@p0", sCode);
                Type(oForm, "txtCzymc", sCode + "改");
                Click(oForm, "cmdOK");
                Assert.Equal("* 用户不存在！", Error(oForm));
            }
            using (Xt_UserGroup oForm = OpenGroup(lGroup, false))
            {
                Type(oForm, "txtGroup", sTooLong);
                Click(oForm, "cmdAllRight");
                Click(oForm, "cmdOK");
                Assert.StartsWith("* 修改失败！", Error(oForm));
                Assert.Equal(new[] { sCode }, Column("select UserID from System_UserGroupInfo where GroupID=@p0", (int)lGroup));

                // The same scenario runs on the group form: the group row is deleted while its
                // membership row stays.
                new ClsCN().RunProc("delete from System_UserGroup where GroupID=@p0", (int)lGroup);
                Type(oForm, "txtGroup", sCode + "改");
                Click(oForm, "cmdOK");
                Assert.Equal("* 用户组不存在！", Error(oForm));
            }
            // Neither the failed save nor the save whose row was gone cleared the group's
            // membership.
            Assert.Equal(new[] { sCode }, Column("select UserID from System_UserGroupInfo where GroupID=@p0", (int)lGroup));
        }

        private static void CheckMoves(Form oForm)
        {
            // Needs at least two available entries, so that one can be moved alone before all are
            // moved.
            string[] all = Items(oForm, "LbNo");
            Assert.True(all.Length >= 2);
            Choose(oForm, "LbNo", all[1]);
            Click(oForm, "cmdLeft");
            Assert.Equal(new[] { all[1] }, Items(oForm, "LbYes"));
            Assert.DoesNotContain(all[1], Items(oForm, "LbNo"));
            // The entries are compared sorted, since the order in which moved entries land is not
            // checked.
            Click(oForm, "cmdAllLeft");
            Assert.Empty(Items(oForm, "LbNo"));
            Assert.Equal(all.OrderBy(s => s), Items(oForm, "LbYes").OrderBy(s => s));
            Choose(oForm, "LbYes", all[0]);
            Click(oForm, "cmdRight");
            Assert.Equal(new[] { all[0] }, Items(oForm, "LbNo"));
            Click(oForm, "cmdAllRight");
            Assert.Empty(Items(oForm, "LbYes"));
            Assert.Equal(all.OrderBy(s => s), Items(oForm, "LbNo").OrderBy(s => s));
        }

        [Fact]
        public void ArrowButtonsMoveTheChosenOrAllEntriesOnBothForms()
        {
            string sCode = NewCode();
            // Two groups and two users are created so that each form's available list, groups on
            // one and users on the other, has at least two entries.
            NewGroup(sCode + "甲");
            NewGroup(sCode + "乙");
            NewUser(sCode + "a");
            NewUser(sCode + "b");
            using (Xt_UserNew oForm = OpenUser(null))
                CheckMoves(oForm);
            using (Xt_UserGroup oForm = OpenGroup(0, true))
                CheckMoves(oForm);
        }

        /// <summary>
        /// Answers the modal password dialog from inside its own message loop.
        /// </summary>
        private static string[] ChangePassword(Xt_UserNew oForm, params string[] entries)
        {
            // Clicking cmdPassWord shows a modal dialog and does not return until it closes. The
            // answers are therefore typed from an Application.Idle handler that runs inside the
            // dialog's own message loop.
            var said = new System.Collections.Generic.List<string>();
            EventHandler onIdle = null;
            onIdle = (s, e) =>
            {
                Xt_Password oDialog = Application.OpenForms.OfType<Xt_Password>().FirstOrDefault();
                // Idle can fire before the dialog is shown, so the handler waits until it is
                // visible.
                if (oDialog == null || !oDialog.Visible)
                    return;
                // The handler is removed at once so that it answers only one dialog.
                Application.Idle -= onIdle;
                // Entries come in pairs of password and confirmation. The message after each OK is
                // recorded.
                for (int i = 0; i < entries.Length; i += 2)
                {
                    Type(oDialog, "txtCzymm", entries[i]);
                    Type(oDialog, "txtCzyyz", entries[i + 1]);
                    Click(oDialog, "cmdOK");
                    said.Add(Error(oDialog));
                }
                // Cancel closes the dialog, which lets the Click on the next line return.
                Click(oDialog, "cmdCancel");
            };
            Application.Idle += onIdle;
            Click(oForm, "cmdPassWord");
            return said.ToArray();
        }

        [Fact]
        public void PasswordDialogStoresTheNewPasswordDigest()
        {
            string sCode = NewUser(NewCode());
            using (Xt_UserNew oForm = OpenUser(sCode))
                Assert.Equal(new[] { "* 密码验证错误！", "* 修改成功！" }, ChangePassword(oForm, "new1", "new2", "new1", "new1"));
            Assert.Equal(ClsPub.StrToPsd("new1"), Query("select Czmm from Gy_Czygl where Czybm=@p0", sCode).Rows[0][0]);

            using (Xt_UserNew oForm = OpenUser(null))
                Assert.Equal(new[] { "* 用户不存在！" }, ChangePassword(oForm, "x", "x"));
        }

        [Fact]
        public void GroupFormAddsAndEditsAGroupWithItsMembers()
        {
            string sCode = NewCode();
            string sUser = NewUser(sCode + "u");
            string sOther = NewUser(sCode + "v");
            long lGroup;
            using (Xt_UserGroup oForm = OpenGroup(0, true))
            {
                Type(oForm, "txtGroup", sCode + "组");
                Type(oForm, "txtExplain", "采购");
                Choose(oForm, "LbNo", sUser + "-" + sUser + "名");
                Click(oForm, "cmdLeft");
                Click(oForm, "cmdOK");
                Assert.Equal("* 新增成功！", Error(oForm));
                // After the add, the form holds the new group's id, and the next OK modifies that
                // group instead of adding another.
                lGroup = oForm.HGroupID;
                Choose(oForm, "LbNo", sOther + "-" + sOther + "名");
                Click(oForm, "cmdLeft");
                Click(oForm, "cmdOK");
                Assert.Equal("* 修改成功！", Error(oForm));
            }
            Assert.Equal("采购", Query("select Explain from System_UserGroup where GroupID=@p0 and GroupName=@p1", (int)lGroup, sCode + "组").Rows[0][0]);
            // Both members end up stored, the second through the follow-up modify.
            Assert.Equal(new[] { sUser, sOther }.OrderBy(s => s), Column("select UserID from System_UserGroupInfo where GroupID=@p0", (int)lGroup));

            using (Xt_UserGroup oForm = OpenGroup(lGroup, false))
            {
                Assert.Equal(sCode + "组", Get<TextBox>(oForm, "txtGroup").Text);
                Assert.Contains(sOther + "-" + sOther + "名", Items(oForm, "LbYes"));
                Type(oForm, "txtGroup", sCode + "改");
                Choose(oForm, "LbYes", sOther + "-" + sOther + "名");
                // Moving the member back to the available list removes him from the group when
                // saving.
                Click(oForm, "cmdRight");
                Click(oForm, "cmdOK");
                Assert.Equal("* 修改成功！", Error(oForm));
            }
            Assert.Equal(sCode + "改", Query("select GroupName from System_UserGroup where GroupID=@p0", (int)lGroup).Rows[0][0]);
            Assert.Equal(new[] { sUser }, Column("select UserID from System_UserGroupInfo where GroupID=@p0", (int)lGroup));
        }

        [Fact]
        public void GroupFormRefusesAnEmptyOrTakenNameOrAFailedCheck()
        {
            string sTaken = NewCode();
            NewGroup(sTaken);
            using (Xt_UserGroup oForm = OpenGroup(0, true))
            {
                Type(oForm, "txtGroup", " ");
                Click(oForm, "cmdOK");
                // A name that is only a space counts as empty.
                Assert.Equal("* 组名不能为空！", Error(oForm));
                Type(oForm, "txtGroup", sTaken);
                Click(oForm, "cmdOK");
                Assert.Equal("* 组名重复！", Error(oForm));
                Type(oForm, "txtGroup", new string('长', 51));
                Click(oForm, "cmdOK");
                // Over-long names pass the form checks and fail in the database insert.
                Assert.StartsWith("* 新增失败！", Error(oForm));
                // The account set's database cannot be reached from this connection.
                oForm.sDataBase = "nosuchdb";
                Type(oForm, "txtGroup", sTaken + "新");
                Click(oForm, "cmdOK");
                // Changing sDataBase makes the form's own check query fail, which is reported as a
                // query failure.
                Assert.StartsWith("* 查询失败！", Error(oForm));
            }
            // None of the refused attempts added a row.
            Assert.Single(Query("select * from System_UserGroup where GroupName=@p0", sTaken).Rows);
        }
    }
}
