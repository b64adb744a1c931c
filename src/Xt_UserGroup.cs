/*
 * A dialog that creates or edits one user group and its member list. Before the form is shown,
 * callers set InputMode, HGroupID and sDataBase, because Load reads them. Load loads the group's
 * name and description in edit mode, then fills the two lists. LbYes holds the operators in the
 * group and LbNo holds the rest, each shown as a "code-name" string. The arrow buttons move these
 * strings between the lists. OK validates the input, then inserts or updates the group row and
 * rebuilds its membership rows from LbYes, using Get_Code to recover each operator code.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ObriRen.ERP
{
    public class Xt_UserGroup : Form
    {
        /// <summary>新增状态 标志</summary>
        public Enum_InputMode InputMode;
        /// <summary>
        /// Key of the group being edited. In add mode it is filled in after the insert succeeds.
        /// </summary>
        public long HGroupID;
        /// <summary>
        /// Database name that every query places before ".dbo.", so it must be set before the form
        /// loads.
        /// </summary>
        public string sDataBase;

        private Button cmdCancel;
        private Button cmdOK;
        private GroupBox groupBox2;
        private Button cmdAllRight;
        private Button cmdRight;
        private Button cmdAllLeft;
        private Button cmdLeft;
        private Label label7;
        private Label label6;
        private GroupBox groupBox1;
        private Label lblError;
        private TextBox txtExplain;
        private Label label5;
        private TextBox txtGroup;
        private Label label2;
        private ListBox LbNo;
        private ListBox LbYes;

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Xt_UserGroup()
        {
            InitializeComponent();
        }
        #region 填充窗体数据方法
        /// <summary>
        /// 填充窗体数据
        /// </summary>
        private void Xt_UserGroup_Load(object sender, EventArgs e)
        {
            // Clears the designer's placeholder error text so the label starts blank.
            lblError.Text = "";
            LbYes.Items.Clear();
            LbNo.Items.Clear();
            // Init runs before Display so the name and description boxes are filled before the
            // member lists.
            Init();
            Display();
        }
        private void Display()
        {
            // A new group has no members yet, so every operator goes into the "not in group" list.
            if (InputMode == Enum_InputMode.InputMode_AddNew)
            {
                try
                {
                    ClsCN oCN = new ClsCN();
                    // On failure the call returns null and leaves the reason in
                    // ClsPub.sExeReturnInfo, which the next check shows.
                    DataSet ds = oCN.RunProcReturn("select Czybm,Czymc from " + sDataBase + ".dbo.Gy_Czygl order by Czymc",
                        "Gy_Czygl", ref ClsPub.sExeReturnInfo);

                    if (ds == null)
                    {
                        MessageBox.Show("显示失败！原因：" + ClsPub.sExeReturnInfo);
                        return;
                    }

                    for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                    {
                        // Items are stored as "code-name", for example "1001-Zhang", and Get_Code
                        // later splits them back to the code.
                        LbNo.Items.Add(ds.Tables[0].Rows[i][0].ToString().Trim()
                            + "-" + ds.Tables[0].Rows[i][1].ToString().Trim());
                    }
                }
                catch (Exception Ex)
                {
                    MessageBox.Show(Ex.Message, "提示");
                }
            }
            else
            {
                try
                {
                    #region 显示 用户组 外用户
                    ClsCN oCN = new ClsCN();
                    // Operators whose code has no membership row for this group, which fills the
                    // "not in group" list.
                    DataSet ds = oCN.RunProcReturn("select Czybm,Czymc from " + sDataBase + ".dbo.Gy_Czygl where Czybm not IN (select userid  from " + sDataBase + ".dbo.system_UserGroupInfo where Groupid=" + HGroupID.ToString() + ")"
                        , "Gy_Czygl", ref ClsPub.sExeReturnInfo);

                    if (ds == null)
                    {
                        MessageBox.Show("显示失败！原因：" + ClsPub.sExeReturnInfo);
                        return;
                    }
                    if (ds.Tables[0].Rows.Count != 0)
                    {
                        for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                        {
                            LbNo.Items.Add(ds.Tables[0].Rows[i][0].ToString().Trim()
                                + "-" + ds.Tables[0].Rows[i][1].ToString().Trim());
                        }
                    }
                    #endregion
                    #region 显示 用户组 内用户
                    // Operators that do have a membership row for this group, which fills the "in
                    // group" list.
                    DataSet ds1 = oCN.RunProcReturn("select Czybm,Czymc from " + sDataBase + ".dbo.Gy_Czygl where Czybm IN (select userid  from " + sDataBase + ".dbo.system_UserGroupInfo where Groupid='" + HGroupID.ToString() + "')",
                        "Gy_Czygl", ref ClsPub.sExeReturnInfo);

                    if (ds1 == null)
                    {
                        MessageBox.Show("显示失败！原因：" + ClsPub.sExeReturnInfo);
                        return;
                    }
                    if (ds1.Tables[0].Rows.Count != 0)
                    {
                        for (int i = 0; i <= ds1.Tables[0].Rows.Count - 1; i++)
                        {
                            LbYes.Items.Add(ds1.Tables[0].Rows[i][0].ToString().Trim()
                                + "-" + ds1.Tables[0].Rows[i][1].ToString().Trim());
                        }
                    }
                    #endregion
                }
                catch (Exception Ex)
                {
                    MessageBox.Show(Ex.Message, "提示");
                }
            }
        }
        /// <summary>
        /// In add mode the text boxes stay empty.
        /// </summary>
        private void Init()
        {
            if (InputMode == Enum_InputMode.InputMode_AddNew)
            {
            }
            else
            {
                // In edit mode the group's name and description are loaded into the text boxes.
                ShowData(HGroupID);
            }
        }
        /// <summary>
        /// 装载该 HGroupID下 组的信息
        /// </summary>
        private void ShowData(long HGroupID)
        {
            DataSet ds;
            ClsCN oCN = new ClsCN();
            try
            {
                ds = oCN.RunProcReturn("select GroupName,Explain from " + sDataBase + ".dbo.System_UserGroup where GroupID=" + HGroupID.ToString(), "System_UserGroup", ref ClsPub.sExeReturnInfo);

                if (ds == null)
                {
                    MessageBox.Show("显示失败！原因：" + ClsPub.sExeReturnInfo);
                    return;
                }

                // If no row has this GroupID, the text boxes keep their current contents and no
                // message appears.
                if (ds.Tables[0].Rows.Count != 0)
                {
                    #region  将信息显示在客户端上
                    txtGroup.Text = ds.Tables[0].Rows[0]["GroupName"].ToString().Trim();
                    txtExplain.Text = ds.Tables[0].Rows[0]["Explain"].ToString().Trim();
                    #endregion
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "提示");
            }
        }
        #endregion

        /// <summary>
        /// "&lt;" moves the selected operator from the "not in group" list into the group. Only the
        /// item at SelectedIndex is moved.
        /// </summary>
        private void cmdLeft_Click(object sender, EventArgs e)
        {
            if (LbNo.SelectedItems.Count > 0)
            {
                int d = LbNo.SelectedIndex;
                // The item is added to LbYes before it is removed, so d still points to the right
                // row in LbNo.
                LbYes.Items.Add(LbNo.SelectedItem.ToString());
                LbNo.Items.RemoveAt(d);
            }
        }

        private void cmdAllLeft_Click(object sender, EventArgs e)
        {
            if (LbNo.Items.Count > 0)
            {
                // Moves every item. Each RemoveAt(0) shifts the list up, and i = i - 1 keeps i at
                // 0. With 3 items the loop runs three times and stops when the count reaches 0.
                for (int i = 0; i <= LbNo.Items.Count - 1; i++)
                {
                    LbYes.Items.Add(LbNo.Items[i].ToString());
                    LbNo.Items.RemoveAt(i);
                    i = i - 1;
                }
            }
        }

        /// <summary>
        /// "&gt;" moves the selected member out of the group, mirroring cmdLeft_Click.
        /// </summary>
        private void cmdRight_Click(object sender, EventArgs e)
        {
            if (LbYes.SelectedItems.Count > 0)
            {
                int d = LbYes.SelectedIndex;
                LbNo.Items.Add(LbYes.SelectedItem.ToString());
                LbYes.Items.RemoveAt(d);
            }
        }

        /// <summary>
        /// Empties the group list into the "not in group" list by the same index-0 loop as
        /// cmdAllLeft_Click.
        /// </summary>
        private void cmdAllRight_Click(object sender, EventArgs e)
        {
            if (LbYes.Items.Count > 0)
            {
                for (int i = 0; i <= LbYes.Items.Count - 1; i++)
                {
                    LbNo.Items.Add(LbYes.Items[i].ToString());
                    LbYes.Items.RemoveAt(i);
                    i = i - 1;
                }
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            lblError.Text = "";
            DataSet ds;
            ClsCN oCN = new ClsCN();
            // Nothing is written unless the name passes validation.
            if (!Sub_AllowSave()) return;
            if (InputMode == Enum_InputMode.InputMode_AddNew)
            {
                #region 新增 用户组
                try
                {
                    // Quotes in the text are doubled so they stay inside the SQL string literals.
                    oCN.RunProc("insert into " + sDataBase + ".dbo.System_UserGroup (GroupName,Explain) values ('"
                        + txtGroup.Text.Replace("'", "''") + "','"
                        + txtExplain.Text.Replace("'", "''") + "')");
                }
                catch (Exception Ex)
                {
                    lblError.Text = "* 新增失败！原因：" + Ex.Message;
                    return;
                }
                /////获取GroupID
                ds = oCN.RunProcReturn("Select * from " + sDataBase + ".dbo.System_UserGroup where GroupName='"
                    + txtGroup.Text.Replace("'", "''") + "'", "System_UserGroup");
                // The new GroupID is looked up by name. Sub_AllowSave has already rejected
                // duplicate names, so this lookup finds the row just inserted.
                if (ds == null || ds.Tables[0].Rows.Count == 0)
                {
                    MessageBox.Show("新增失败！", "提示");
                    return;
                }
                HGroupID = ClsPub.isLong(ds.Tables[0].Rows[0]["GroupID"]);
                // Clears any membership rows already stored under this id before the current list
                // is written.
                oCN.RunProc("delete from " + sDataBase + ".dbo.System_UserGroupInfo where GroupId=" + HGroupID.ToString());

                // Each LbYes item becomes one membership row keyed by the code before the dash.
                for (int i = 0; i <= LbYes.Items.Count - 1; i++)
                {
                    oCN.RunProc("insert into " + sDataBase + ".dbo.System_UserGroupInfo (GroupId,UserId) values ("
                        + HGroupID.ToString() + ",'" + Get_Code(LbYes.Items[i].ToString()).Replace("'", "''") + "')");
                }
                #endregion
                lblError.Text = "* 新增成功！";
                // The group now exists, so a further OK on this form saves it as an edit.
                InputMode = Enum_InputMode.InputMode_Modify;
            }
            else
            {
                #region  修改 用户组
                try
                {
                    // The group update, the membership delete and the membership inserts all run
                    // in one transaction, so any failure leaves the stored group unchanged.
                    oCN.BeginTran();
                    // A result of 0 from the update means no row matched HGroupID. The transaction
                    // is then rolled back and nothing else is written.
                    if (oCN.RunProc("update " + sDataBase + ".dbo.System_UserGroup set GroupName='"
                        + txtGroup.Text.Replace("'", "''") + "',Explain='"
                        + txtExplain.Text.Replace("'", "''") + "' "
                        + "where GroupId=" + HGroupID.ToString()) == 0)
                    {
                        oCN.RollBack();
                        lblError.Text = "* 用户组不存在！";
                        return;
                    }
                    // Membership is replaced wholesale: all old rows are deleted, then one row is
                    // inserted for each current LbYes item.
                    oCN.RunProc("delete from " + sDataBase + ".dbo.System_UserGroupInfo where GroupId=" + HGroupID.ToString());
                    for (int i = 0; i <= LbYes.Items.Count - 1; i++)
                    {
                        oCN.RunProc("insert into " + sDataBase + ".dbo.System_UserGroupInfo (GroupId,UserId) values ("
                            + HGroupID.ToString() + ",'" + Get_Code(LbYes.Items[i].ToString()).Replace("'", "''") + "')");
                    }
                    // The transaction is committed only after every member insert has run.
                    oCN.Commit();
                }
                catch (Exception Ex)
                {
                    // Any exception during the update undoes the whole transaction before the
                    // reason is shown.
                    oCN.RollBack();
                    lblError.Text = "* 修改失败！原因：" + Ex.Message;
                    return;
                }
                #endregion
                lblError.Text = "* 修改成功！";
            }
        }

        /// <summary>
        /// Returns false and sets lblError when the save must not go ahead.
        /// </summary>
        private bool Sub_AllowSave()
        {
            // A name made only of spaces counts as empty.
            if (txtGroup.Text.Trim() == "")
            {
                lblError.Text = "* 组名不能为空！";
                return false;
            }

            // The duplicate-name check runs only when adding. When editing, a group may be renamed
            // to any non-empty name.
            if (InputMode == Enum_InputMode.InputMode_AddNew)
            {
                DataSet ds;
                ClsCN oCN = new ClsCN();

                ds = oCN.RunProcReturn("select * from " + sDataBase + ".dbo.System_UserGroup where GroupName='"
                    + txtGroup.Text.Replace("'", "''") + "'", "System_UserGroup", ref ClsPub.sExeReturnInfo);
                if (ds == null)
                {
                    lblError.Text = "* 查询失败！原因：" + ClsPub.sExeReturnInfo;
                    return false;
                }
                if (ds.Tables[0].Rows.Count != 0)
                {
                    lblError.Text = "* 组名重复！";
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the text before the first '-', trimmed. For example, "A01 - Li" gives "A01". A
        /// string with no '-' gives "0".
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
        /// Releases the designer components and then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 窗体设计器生成的代码
        /// <summary>
        /// Designer layout. LbYes sits on the left under the "属于该组" (in group) label and LbNo on
        /// the right, so "&lt;" adds members to the group and "&gt;" removes them. The Load and
        /// Click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.LbNo = new System.Windows.Forms.ListBox();
            this.LbYes = new System.Windows.Forms.ListBox();
            this.cmdAllRight = new System.Windows.Forms.Button();
            this.cmdRight = new System.Windows.Forms.Button();
            this.cmdAllLeft = new System.Windows.Forms.Button();
            this.cmdLeft = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblError = new System.Windows.Forms.Label();
            this.txtExplain = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtGroup = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(307, 347);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(61, 24);
            this.cmdCancel.TabIndex = 57;
            this.cmdCancel.Text = "取消";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(240, 347);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(61, 24);
            this.cmdOK.TabIndex = 56;
            this.cmdOK.Text = "确定";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.LbNo);
            this.groupBox2.Controls.Add(this.LbYes);
            this.groupBox2.Controls.Add(this.cmdAllRight);
            this.groupBox2.Controls.Add(this.cmdRight);
            this.groupBox2.Controls.Add(this.cmdAllLeft);
            this.groupBox2.Controls.Add(this.cmdLeft);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(12, 117);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(355, 224);
            this.groupBox2.TabIndex = 58;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "用户成员";
            // 
            // LbNo
            // 
            this.LbNo.FormattingEnabled = true;
            this.LbNo.ItemHeight = 12;
            this.LbNo.Location = new System.Drawing.Point(211, 34);
            this.LbNo.Name = "LbNo";
            this.LbNo.Size = new System.Drawing.Size(137, 184);
            this.LbNo.TabIndex = 79;
            // 
            // LbYes
            // 
            this.LbYes.FormattingEnabled = true;
            this.LbYes.ItemHeight = 12;
            this.LbYes.Location = new System.Drawing.Point(10, 32);
            this.LbYes.Name = "LbYes";
            this.LbYes.Size = new System.Drawing.Size(137, 184);
            this.LbYes.TabIndex = 78;
            // 
            // cmdAllRight
            // 
            this.cmdAllRight.Location = new System.Drawing.Point(160, 167);
            this.cmdAllRight.Name = "cmdAllRight";
            this.cmdAllRight.Size = new System.Drawing.Size(38, 22);
            this.cmdAllRight.TabIndex = 9;
            this.cmdAllRight.Text = ">>";
            this.cmdAllRight.UseVisualStyleBackColor = true;
            this.cmdAllRight.Click += new System.EventHandler(this.cmdAllRight_Click);
            // 
            // cmdRight
            // 
            this.cmdRight.Location = new System.Drawing.Point(160, 130);
            this.cmdRight.Name = "cmdRight";
            this.cmdRight.Size = new System.Drawing.Size(38, 22);
            this.cmdRight.TabIndex = 8;
            this.cmdRight.Text = ">";
            this.cmdRight.UseVisualStyleBackColor = true;
            this.cmdRight.Click += new System.EventHandler(this.cmdRight_Click);
            // 
            // cmdAllLeft
            // 
            this.cmdAllLeft.Location = new System.Drawing.Point(160, 93);
            this.cmdAllLeft.Name = "cmdAllLeft";
            this.cmdAllLeft.Size = new System.Drawing.Size(38, 22);
            this.cmdAllLeft.TabIndex = 7;
            this.cmdAllLeft.Text = "<<";
            this.cmdAllLeft.UseVisualStyleBackColor = true;
            this.cmdAllLeft.Click += new System.EventHandler(this.cmdAllLeft_Click);
            // 
            // cmdLeft
            // 
            this.cmdLeft.Location = new System.Drawing.Point(160, 56);
            this.cmdLeft.Name = "cmdLeft";
            this.cmdLeft.Size = new System.Drawing.Size(38, 22);
            this.cmdLeft.TabIndex = 6;
            this.cmdLeft.Text = "<";
            this.cmdLeft.UseVisualStyleBackColor = true;
            this.cmdLeft.Click += new System.EventHandler(this.cmdLeft_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(209, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 77;
            this.label7.Text = "不属于该组";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 17);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 66;
            this.label6.Text = "属于该组";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblError);
            this.groupBox1.Controls.Add(this.txtExplain);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtGroup);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(355, 99);
            this.groupBox1.TabIndex = 55;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基本信息";
            // 
            // lblError
            // 
            this.lblError.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(229, 30);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(120, 34);
            this.lblError.TabIndex = 52;
            this.lblError.Text = "* 错误信息";
            // 
            // txtExplain
            // 
            this.txtExplain.Location = new System.Drawing.Point(78, 67);
            this.txtExplain.Name = "txtExplain";
            this.txtExplain.Size = new System.Drawing.Size(262, 21);
            this.txtExplain.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(18, 70);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 12);
            this.label5.TabIndex = 51;
            this.label5.Text = "说   明";
            // 
            // txtGroup
            // 
            this.txtGroup.Location = new System.Drawing.Point(78, 30);
            this.txtGroup.Name = "txtGroup";
            this.txtGroup.Size = new System.Drawing.Size(145, 21);
            this.txtGroup.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 12);
            this.label2.TabIndex = 22;
            this.label2.Text = "组   名";
            // 
            // Xt_UserGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 376);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Xt_UserGroup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "新增用户组";
            this.Load += new System.EventHandler(this.Xt_UserGroup_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
