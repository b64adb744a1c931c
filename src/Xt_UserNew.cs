/*
 * Lets the user add a new operator or edit an existing one, and choose which user groups that
 * operator belongs to. The caller sets InputMode, Czybm and sDataBase before the form loads. On
 * load, Init fills or clears the text boxes, and Display fills LbYes with the operator's groups
 * and LbNo with the rest, each item as "GroupID-GroupName". The arrow buttons move items between
 * the two lists. cmdOK checks the input through Sub_AllowSave, writes the Gy_Czygl row, and
 * rebuilds the System_UserGroupInfo rows from LbYes, using Get_Code to take each group id back out
 * of its item.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace ObriRen.ERP
{
    public partial class Xt_UserNew : Form
    {
        /// <summary>
        /// InputMode_AddNew selects add mode; any other value makes the form edit the operator
        /// whose code is in Czybm.
        /// </summary>
        public Enum_InputMode InputMode;

        /// <summary>
        /// Code of the operator being edited. In add mode cmdOK overwrites it with the code read
        /// back from the new row, and cmdPassWord passes it on.
        /// </summary>
        public string Czybm;
        /// <summary>
        /// Database name placed before every table as sDataBase.dbo.Table, so it must be set before
        /// the form loads.
        /// </summary>
        public string sDataBase;

        public Xt_UserNew()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, and turns
        /// null into an empty string; for example O'Neil becomes O''Neil.
        /// </summary>
        private static string SqlEscape(string sValue)
        {
            return sValue == null ? "" : sValue.Replace("'", "''");
        }

        private void Xt_UserNew_Load(object sender, EventArgs e)
        {
            // Clears the placeholder text set in the designer.
            this.lblError.Text = "";

            // Both lists start empty. Init runs before Display, so the move-all click Init makes
            // in add mode acts on the already emptied LbYes.
            this.LbYes.Items.Clear();
            this.LbNo.Items.Clear();

            Init();
            Display();
        }

        private void Display()
        {
            ClsCN myClsCN;
            DataSet myDataSet;

            // In add mode every group starts in LbNo. Both parts of each item are trimmed and
            // joined with '-', the form that Get_Code later splits.
            if (InputMode == Enum_InputMode.InputMode_AddNew)
            {
                try
                {
                    myClsCN = new ClsCN();
                    // A null result counts as failure, and the message shows the reason left in
                    // ClsPub.sExeReturnInfo.
                    myDataSet = myClsCN.RunProcReturn("select GroupID,GroupName from " + sDataBase + ".dbo.System_UserGroup order by GroupName", "System_UserGroup", ref ClsPub.sExeReturnInfo);
                    if (myDataSet == null)
                    {
                        MessageBox.Show("显示失败！原因：" + ClsPub.sExeReturnInfo);
                        return;
                    }
                    for (int i = 0; i <= myDataSet.Tables[0].Rows.Count - 1; i++)
                    {
                        LbNo.Items.Add(myDataSet.Tables[0].Rows[i][0].ToString().Trim() + "-" + myDataSet.Tables[0].Rows[i][1].ToString().Trim());
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "提示");
                }
            }
            else
            {
                try
                {
                    myClsCN = new ClsCN();
                    DataSet myDataSet2;

                    // In edit mode two queries split the groups by whether a System_UserGroupInfo
                    // row links them to Czybm. Unlinked groups go to LbNo and linked ones to
                    // LbYes. If the second query fails, LbNo stays filled and LbYes stays empty.
                    myDataSet = myClsCN.RunProcReturn("select GroupID,GroupName from " + sDataBase + ".dbo.System_UserGroup where Groupid not IN (select Groupid  from " + sDataBase + ".dbo.system_UserGroupInfo where userid='" + SqlEscape(Czybm) + "')", "System_UserGroup", ref ClsPub.sExeReturnInfo);
                    if (myDataSet == null)
                    {
                        MessageBox.Show("显示失败！原因：" + ClsPub.sExeReturnInfo);
                        return;
                    }
                    if (myDataSet.Tables[0].Rows.Count != 0)
                    {
                        for (int i = 0; i <= myDataSet.Tables[0].Rows.Count - 1; i++)
                        {
                            LbNo.Items.Add(myDataSet.Tables[0].Rows[i][0].ToString().Trim() + "-" + myDataSet.Tables[0].Rows[i][1].ToString().Trim());
                        }
                    }

                    myDataSet2 = myClsCN.RunProcReturn("select GroupID,GroupName from " + sDataBase + ".dbo.System_UserGroup where Groupid IN (select Groupid  from " + sDataBase + ".dbo. system_UserGroupInfo where userid='" + SqlEscape(Czybm) + "')", "System_UserGroup", ref ClsPub.sExeReturnInfo);
                    if (myDataSet2 == null)
                    {
                        MessageBox.Show("显示失败！原因：" + ClsPub.sExeReturnInfo);
                        return;
                    }
                    if (myDataSet2.Tables[0].Rows.Count != 0)
                    {
                        for (int i = 0; i <= myDataSet2.Tables[0].Rows.Count - 1; i++)
                        {
                            LbYes.Items.Add(myDataSet2.Tables[0].Rows[i][0].ToString().Trim() + "-" + myDataSet2.Tables[0].Rows[i][1].ToString().Trim());
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "提示");
                }
            }
        }

        /// <summary>
        /// Edit mode makes the code and both password boxes read-only, because the update in cmdOK
        /// writes only the name and explanation. The password is changed through cmdPassWord
        /// instead.
        /// </summary>
        private void Init()
        {
            if (InputMode == Enum_InputMode.InputMode_AddNew)
            {
                txtCzybm.Text = "";
                txtCzymc.Text = "";
                txtCzymm.Text = "";
                txtCzyyz.Text = "";
                txtExplain.Text = "";
                this.cmdAllRight.PerformClick();
            }
            else
            {
                txtCzybm.ReadOnly = true;
                txtCzymm.ReadOnly = true;
                txtCzyyz.ReadOnly = true;
                ShowData(Czybm);
            }
        }

        /// <summary>
        /// Loads one operator by code. Both password boxes get the same fixed mask, so
        /// Sub_AllowSave's match check passes in edit mode. If no row matches, the boxes keep their
        /// current text.
        /// </summary>
        private void ShowData(string sCzybm)
        {
            DataSet myDataSet;
            ClsCN myClsCN = new ClsCN();

            try
            {
                myDataSet = myClsCN.RunProcReturn("select Czybm,Czymc,Explain from " + sDataBase + ".dbo.Gy_Czygl where Czybm='" + SqlEscape(sCzybm) + "'", "Gy_Czygl", ref ClsPub.sExeReturnInfo);
                if (myDataSet == null)
                {
                    MessageBox.Show("显示失败！原因：" + ClsPub.sExeReturnInfo);
                    return;
                }
                if (myDataSet.Tables[0].Rows.Count != 0)
                {
                    txtCzybm.Text = myDataSet.Tables[0].Rows[0]["Czybm"].ToString().Trim();
                    txtCzymc.Text = myDataSet.Tables[0].Rows[0]["Czymc"].ToString().Trim();
                    txtCzymm.Text = "*****";
                    txtCzyyz.Text = "*****";
                    txtExplain.Text = myDataSet.Tables[0].Rows[0]["Explain"].ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示");
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Moves only the item at SelectedIndex. The index is saved before the add so that LbNo can
        /// then remove the item by position.
        /// </summary>
        private void cmdLeft_Click(object sender, EventArgs e)
        {
            if (LbNo.SelectedItems.Count > 0)
            {
                int i = LbNo.SelectedIndex;
                LbYes.Items.Add(LbNo.SelectedItem.ToString());
                LbNo.Items.RemoveAt(i);
            }
        }

        /// <summary>
        /// Each pass removes index i and then decrements it, so the loop keeps reading index 0
        /// until LbNo is empty. For example, with three items it moves item 0 three times and keeps
        /// their order.
        /// </summary>
        private void cmdAllLeft_Click(object sender, EventArgs e)
        {
            if (LbNo.Items.Count > 0)
            {
                for (int i = 0; i <= LbNo.Items.Count - 1; i++)
                {                    
                    LbYes.Items.Add(LbNo.Items[i].ToString());
                    LbNo.Items.RemoveAt(i);

                    i--;
                }                
            }
        }

        /// <summary>
        /// Mirror of cmdLeft_Click: moves the selected LbYes item to LbNo.
        /// </summary>
        private void cmdRight_Click(object sender, EventArgs e)
        {
            if (LbYes.SelectedItems.Count > 0)
            {
                int i = LbYes.SelectedIndex;
                LbNo.Items.Add(LbYes.SelectedItem.ToString());
                LbYes.Items.RemoveAt(i);
            }
        }

        /// <summary>
        /// Same index-0 loop as cmdAllLeft_Click, emptying LbYes into LbNo.
        /// </summary>
        private void cmdAllRight_Click(object sender, EventArgs e)
        {
            if (LbYes.Items.Count > 0)
            {
                for (int i = 0; i <= LbYes.Items.Count - 1; i++)
                {
                    LbNo.Items.Add(LbYes.Items[i].ToString());
                    LbYes.Items.RemoveAt(i);

                    i--;
                }
            }            
        }

        /// <summary>
        /// Sub_AllowSave runs first. If it fails, its message is already in lblError and nothing is
        /// written.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            this.lblError.Text = "";

            DataSet myDataSet;
            ClsCN myClsCN = new ClsCN();

            if (!Sub_AllowSave()) return;
            if (InputMode == Enum_InputMode.InputMode_AddNew)
            {
                try
                {
                    // The password is stored as ClsPub.StrToPsd of the typed text, then escaped. A
                    // blank password passes validation and still goes through StrToPsd.
                    myClsCN.RunProc("insert into " + sDataBase + ".dbo.Gy_Czygl (Czybm,Czymc,Czmm,Explain)values ('" + SqlEscape(txtCzybm.Text) + "','" + SqlEscape(txtCzymc.Text) + "','" + SqlEscape(ClsPub.StrToPsd(txtCzymm.Text)) + "','" + SqlEscape(txtExplain.Text) + "')");
                }
                catch (Exception ex)
                {
                    lblError.Text = "* 新增失败！原因：" + ex.Message;
                    return;
                }

                myDataSet = myClsCN.RunProcReturn("Select * from " + sDataBase + ".dbo.Gy_Czygl where Czybm='" + SqlEscape(txtCzybm.Text) + "'", "Gy_Czygl");
                // A failed insert is reported above; re-reading the row by code also confirms
                // that it was written, and Czybm is taken from that row so later group rows use
                // the stored value.
                if (myDataSet == null || myDataSet.Tables[0].Rows.Count == 0)
                {
                    MessageBox.Show("新增失败！", "提示");
                    return;
                }
                Czybm = myDataSet.Tables[0].Rows[0]["Czybm"].ToString();

                // In add mode the delete and each insert run as separate statements with no
                // transaction. The delete removes any existing links for this code before LbYes is
                // written.
                myClsCN.RunProc("delete from " + sDataBase + ".dbo.System_UserGroupInfo where UserId='" + SqlEscape(Czybm) + "'");
                for (int i = 0; i <= LbYes.Items.Count - 1; i++)
                {
                    // Get_Code returns the id before the first '-', and ClsPub.isLong converts it.
                    // An item with no '-' yields "0".
                    myClsCN.RunProc("insert into " + sDataBase + ".dbo.System_UserGroupInfo (GroupId,UserId) values (" + ClsPub.isLong(this.Get_Code(LbYes.Items[i].ToString())) + ",'" + SqlEscape(Czybm) + "')");
                }

                lblError.Text = "* 新增成功！";
                // After success, Init clears the text boxes and moves everything in LbYes back to
                // LbNo, ready for the next user; Czybm keeps the new code.
                Init();
            }
            else
            {
                try
                {
                    myClsCN.BeginTran();
                    // A RunProc result of zero means no row matched Czybm, so the transaction is
                    // rolled back before anything else runs.
                    if (myClsCN.RunProc("update " + sDataBase + ".dbo.Gy_Czygl set Czymc='" + SqlEscape(txtCzymc.Text) + "',Explain='" + SqlEscape(txtExplain.Text) + "'where Czybm='" + SqlEscape(Czybm) + "'") == 0)
                    {
                        myClsCN.RollBack();
                        lblError.Text = "* 用户不存在！";
                        return;
                    }
                    // Same delete-then-insert rebuild as in add mode, in one transaction with the
                    // update, so a failed statement leaves the user and his groups as they were.
                    myClsCN.RunProc("delete from " + sDataBase + ".dbo.System_UserGroupInfo where UserId='" + SqlEscape(Czybm) + "'");

                    for (int i = 0; i <= LbYes.Items.Count - 1; i++)
                    {
                        myClsCN.RunProc("insert into " + sDataBase + ".dbo.System_UserGroupInfo (GroupId,UserId) values (" + ClsPub.isLong(this.Get_Code(LbYes.Items[i].ToString())) + ",'" + SqlEscape(Czybm) + "')");
                    }
                    myClsCN.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception from the update, delete or inserts rolls back all of them
                    // together.
                    myClsCN.RollBack();
                    lblError.Text = "* 修改失败！原因：" + ex.Message;
                    return;
                }
                lblError.Text = "* 修改成功！";
            }
        }

        /// <summary>
        /// Checks in this order and stops at the first failure, writing the reason to lblError.
        /// Code and name must not be blank after trimming. A typed password must match the
        /// confirmation box after trimming. In add mode only, neither the code nor the name may
        /// already exist in Gy_Czygl.
        /// </summary>
        private bool Sub_AllowSave()
        {
            DataSet myDataSet, myDataSet1;
            ClsCN myClsCN;

            if (txtCzybm.Text.Trim() == "")
            {
                lblError.Text = "* 编码不能为空！";
                return false;
            }
            if (txtCzymc.Text.Trim() == "")
            {
                lblError.Text = "* 用户名不能为空！";
                return false;
            }
            if (txtCzymm.Text.Trim() != "")
            {
                if (txtCzymm.Text.Trim() != txtCzyyz.Text.Trim())
                {
                    lblError.Text = "* 密码验证错误！";
                    return false;
                }
            }
            if (InputMode == Enum_InputMode.InputMode_AddNew)
            {
                myClsCN = new ClsCN();

                myDataSet = myClsCN.RunProcReturn("select * from " + sDataBase + ".dbo.Gy_Czygl where Czybm='" + SqlEscape(txtCzybm.Text) + "'", "Gy_Czygl", ref ClsPub.sExeReturnInfo);              
                myDataSet1 = myClsCN.RunProcReturn("select * from " + sDataBase + ".dbo.Gy_Czygl where Czymc='" + SqlEscape(txtCzymc.Text) + "'", "Gy_Czygl", ref ClsPub.sExeReturnInfo);
                               
                if (myDataSet == null || myDataSet1 == null)
                {
                    lblError.Text = "* 查询失败！原因：" + ClsPub.sExeReturnInfo;
                    return false;
                }
                if (myDataSet.Tables[0].Rows.Count != 0)
                {
                    lblError.Text = "* 编码重复！";
                    return false;
                }

                if (myDataSet1.Tables[0].Rows.Count != 0)
                {
                    lblError.Text = "* 用户名重复！";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Trims the item, splits it on '-', and returns the first piece trimmed when there are at
        /// least two pieces. For example "12-Sales" gives "12", and "Sales" gives "0". A group name
        /// containing '-' still gives the right id, because only the first piece is used.
        /// </summary>
        private string Get_Code(string sCode)
        {
            sCode = sCode.Trim();
            string[] sParts = sCode.Split('-');
            if (sParts.Length > 1)
            {
                return sParts[0].Trim();
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Opens Xt_Password modally for the current Czybm. In add mode before saving, that is
        /// still whatever value the caller set.
        /// </summary>
        private void cmdPassWord_Click(object sender, EventArgs e)
        {
            Xt_Password myXt_Password = new Xt_Password();

            myXt_Password.sDataBase = sDataBase;
            myXt_Password.Czybm = Czybm;
            myXt_Password.ShowDialog();
        }
    }
}
