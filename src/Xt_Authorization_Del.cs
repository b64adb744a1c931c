/*
 * Lets an operator grant or revoke feature permissions stored in Xt_Xtgnb, either for one operator
 * code (czybm, tables Xt_CzyQuanX) or for one group (HGroupID, tables Xt_GroupQuanX), chosen by
 * sDisplay. The left tree is built lazily from Xt_Xtgnb by parent code (sjgnbm). Clicking a node
 * fills the grid with that node's direct children, left-joined to the permission table so that
 * 是否权限 shows each child's useflag. The toolbar handlers write permission rows back and cascade
 * each change to rows whose sjgnbm begins with the item's gnbm. The caller must set sDataBase,
 * sDisplay and either czybm or HGroupID before the form loads, because Load reads them straight
 * away.
 */
namespace ObriRen.ERP
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class Xt_Authorization_Del : Form
    {
        /// <summary>
        /// Only LoadAllNodes uses this connection; the other methods each create their own ClsCN.
        /// </summary>
        private ClsCN oCn = new ClsCN();
        private ToolStrip ToolBar;
        private ToolStripButton sq;
        private ToolStripButton sc;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton mrlk;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton bclk;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton tc;
        private ToolStripSeparator toolStripSeparator5;
        private Panel panel1;
        private ToolStripButton qx;
        private ImageList imageList1;
        private SplitContainer splitContainer1;
        private TreeView tv;
        private DataGridView grdMain;
        private IContainer components = null;
        /// <summary>
        /// Replaced on every tree click with the clicked node; nothing else reads it.
        /// </summary>
        private TreeNode CurNode = new TreeNode();
        /// <summary>
        /// Operator code used when sDisplay is "用户". Every query calls Trim on it, so it must be
        /// non-null in that mode; SqlText escapes it before it goes into a quoted literal.
        /// </summary>
        public string czybm;
        /// <summary>
        /// Group key used in every mode other than "用户". It is written into SQL as a bare number
        /// without quotes.
        /// </summary>
        public long HGroupID;
        /// <summary>
        /// Database name placed verbatim in front of ".dbo.&lt;table&gt;" in every query.
        /// </summary>
        public string sDataBase;
        /// <summary>
        /// Mode switch: only the exact string "用户" selects operator mode, and any other value,
        /// including null, selects group mode.
        /// </summary>
        public string sDisplay;

        public Xt_Authorization_Del()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Persists the current column layout under the form's Name, the same key that Display1 and
        /// Display2 read back through GetGridView.
        /// </summary>
        private void bclk_Click(object sender, EventArgs e)
        {
            ClsPub.SaveGridView(this.grdMain, base.Name);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' SQL literal, and turns null
        /// into an empty string. For example, ab'c becomes ab''c.
        /// </summary>
        private string SqlText(string value)
        {
            return (value == null) ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Finds a column by header text, ignoring case and surrounding spaces. Display1 aliases
        /// the id column as "hid" and Display2 as "Hid", and both match either spelling. If no
        /// header matches, it returns 0, so the caller then reads the first column.
        /// </summary>
        private int Fun_GetCol(string sCol)
        {
            for (int i = 0; i < this.grdMain.ColumnCount; i++)
            {
                if (ClsPub.isStrNull(this.grdMain.Columns[i].HeaderText).ToUpper().Trim() == sCol.Trim().ToUpper())
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Runs once from Load, before the first Display call. It clears any columns and rows and
        /// replaces several designer settings.
        /// </summary>
        private void initGrid()
        {
            this.grdMain.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdMain.ColumnHeadersVisible = true;
            this.grdMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grdMain.RowTemplate.Height = 18;
            this.grdMain.RowTemplate.MinimumHeight = 18;
            this.grdMain.ColumnHeadersHeight = 35;
            this.grdMain.RowHeadersVisible = false;
            this.grdMain.AllowUserToAddRows = false;
            this.grdMain.AllowUserToDeleteRows = false;
            this.grdMain.ColumnCount = 0;
            this.grdMain.RowCount = 0;
            this.grdMain.AllowUserToResizeColumns = true;
            this.grdMain.AllowUserToResizeRows = false;
            // The designer set the grid read-only. Here it is made editable so the 是否权限 checkboxes
            // can be ticked, and Display1 and Display2 then lock 功能说明 again.
            this.grdMain.ReadOnly = false;
            this.grdMain.BackgroundColor = Color.White;
            this.grdMain.GridColor = Color.LightGray;
            this.grdMain.DefaultCellStyle.SelectionBackColor = Color.Black;
            this.grdMain.EnableHeadersVisualStyles = false;
        }

        /// <summary>
        /// Builds the toolbar, the split view (tree on the left, grid on the right) and the image
        /// list, and wires the button and tree handlers. Items from toolStripSeparator8 onward are
        /// right-aligned.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Xt_Authorization_Del));
            this.ToolBar = new System.Windows.Forms.ToolStrip();
            this.sq = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.qx = new System.Windows.Forms.ToolStripButton();
            this.sc = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.mrlk = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.bclk = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tc = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tv = new System.Windows.Forms.TreeView();
            this.grdMain = new System.Windows.Forms.DataGridView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.ToolBar.SuspendLayout();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
            this.SuspendLayout();
            this.ToolBar.AutoSize = false;
            this.ToolBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ToolBar.BackgroundImage")));
            this.ToolBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ToolBar.ImageScalingSize = new System.Drawing.Size(22, 22);
            this.ToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sq,
            this.toolStripSeparator3,
            this.qx,
            this.sc,
            this.toolStripSeparator2,
            this.toolStripSeparator8,
            this.mrlk,
            this.toolStripSeparator7,
            this.bclk,
            this.toolStripSeparator9,
            this.tc,
            this.toolStripSeparator5});
            this.ToolBar.Location = new System.Drawing.Point(0, 0);
            this.ToolBar.Name = "ToolBar";
            this.ToolBar.Padding = new System.Windows.Forms.Padding(0);
            this.ToolBar.Size = new System.Drawing.Size(779, 50);
            this.ToolBar.Stretch = true;
            this.ToolBar.TabIndex = 15;
            this.ToolBar.Text = "toolStrip1";
            this.sq.AutoSize = false;
            this.sq.Image = ((System.Drawing.Image)(resources.GetObject("sq.Image")));
            this.sq.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.sq.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sq.ImageTransparentColor = System.Drawing.Color.White;
            this.sq.Name = "sq";
            this.sq.Size = new System.Drawing.Size(35, 47);
            this.sq.Text = "授权";
            this.sq.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.sq.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sq.Click += new EventHandler(this.sq_Click);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 50);
            this.qx.AutoSize = false;
            this.qx.Image = ((System.Drawing.Image)(resources.GetObject("qx.Image")));
            this.qx.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.qx.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.qx.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.qx.Name = "qx";
            this.qx.Size = new System.Drawing.Size(35, 47);
            this.qx.Text = "全选";
            this.qx.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.qx.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.qx.Click += new EventHandler(this.qx_Click);
            this.sc.AutoSize = false;
            this.sc.Image = ((System.Drawing.Image)(resources.GetObject("sc.Image")));
            this.sc.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.sc.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sc.ImageTransparentColor = System.Drawing.Color.White;
            this.sc.Name = "sc";
            this.sc.Size = new System.Drawing.Size(35, 47);
            this.sc.Text = "全销";
            this.sc.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.sc.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sc.Click += new EventHandler(this.sc_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 50);
            this.toolStripSeparator8.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 50);
            this.mrlk.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mrlk.Image = ((System.Drawing.Image)(resources.GetObject("mrlk.Image")));
            this.mrlk.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mrlk.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mrlk.ImageTransparentColor = System.Drawing.Color.White;
            this.mrlk.Name = "mrlk";
            this.mrlk.Size = new System.Drawing.Size(60, 47);
            this.mrlk.Text = "默认列宽";
            this.mrlk.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mrlk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mrlk.Click += new EventHandler(this.mrlk_Click);
            this.toolStripSeparator7.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 50);
            this.bclk.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.bclk.Image = ((System.Drawing.Image)(resources.GetObject("bclk.Image")));
            this.bclk.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.bclk.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.bclk.ImageTransparentColor = System.Drawing.Color.White;
            this.bclk.Name = "bclk";
            this.bclk.Size = new System.Drawing.Size(60, 47);
            this.bclk.Text = "保存列宽";
            this.bclk.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.bclk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.bclk.Click += new EventHandler(this.bclk_Click);
            this.toolStripSeparator9.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 50);
            this.tc.AutoSize = false;
            this.tc.Image = ((System.Drawing.Image)(resources.GetObject("tc.Image")));
            this.tc.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tc.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tc.ImageTransparentColor = System.Drawing.Color.White;
            this.tc.Name = "tc";
            this.tc.Size = new System.Drawing.Size(35, 47);
            this.tc.Text = "退出";
            this.tc.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tc.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tc.Click += new EventHandler(this.tc_Click);
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 50);
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(779, 470);
            this.panel1.TabIndex = 16;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tv);
            this.splitContainer1.Panel2.Controls.Add(this.grdMain);
            this.splitContainer1.Size = new System.Drawing.Size(779, 470);
            this.splitContainer1.SplitterDistance = 259;
            this.splitContainer1.TabIndex = 18;
            this.tv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tv.Location = new System.Drawing.Point(0, 0);
            this.tv.Name = "tv";
            this.tv.Size = new System.Drawing.Size(259, 470);
            this.tv.TabIndex = 1;
            this.tv.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tv_NodeMouseClick);
            this.grdMain.AllowUserToAddRows = false;
            this.grdMain.AllowUserToDeleteRows = false;
            this.grdMain.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdMain.BackgroundColor = System.Drawing.Color.White;
            this.grdMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.Location = new System.Drawing.Point(0, 0);
            this.grdMain.Name = "grdMain";
            this.grdMain.ReadOnly = true;
            this.grdMain.RowHeadersVisible = false;
            this.grdMain.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
            this.grdMain.RowTemplate.Height = 23;
            this.grdMain.Size = new System.Drawing.Size(516, 470);
            this.grdMain.TabIndex = 18;
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "文件夹.bmp");
            this.imageList1.Images.SetKeyName(1, "文件夹2.bmp");
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(779, 520);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.ToolBar);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            base.Name = "Xt_Authorization_Del";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "权限管理";
            base.Load += new EventHandler(this.Xt_Authorization_Del_Load);
            this.ToolBar.ResumeLayout(false);
            this.ToolBar.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Reloads the children of one tree node. A node's Name is "T" followed by its gnbm, so
        /// dropping the first character gives the parent code to query. Only rows with useflag=1
        /// and rightflag=1 are loaded, and rows whose gnbm starts with 99 are excluded. Any failure
        /// is shown in a message box and is not rethrown.
        /// </summary>
        private void LoadAllNodes(TreeNode sNode)
        {
            if (sNode != null)
            {
                try
                {
                    // "T0102" gives "0102". The root is named "T ", which gives " "; SQL Server
                    // ignores trailing spaces in = comparisons, so the root loads the rows whose
                    // sjgnbm is empty.
                    string gnbm = sNode.Name.Substring(1, sNode.Name.Length - 1);
                    // Clearing first means a repeated load replaces the children instead of adding
                    // them twice.
                    sNode.Nodes.Clear();
                    DataSet ds = this.oCn.RunProcReturn("select * from " + this.sDataBase + ".dbo.Xt_Xtgnb where useflag=1 and rightflag=1 and (gnbm NOT LIKE '99%') and sjgnbm='" + this.SqlText(gnbm) + "' order by gnbm ", "Xt_Xtgnb");
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Image 0 is the normal folder and image 1 the selected one. The key keeps
                        // the "T"+gnbm naming that the click handler depends on.
                        sNode.Nodes.Add("T" + ds.Tables[0].Rows[i]["gnbm"].ToString().Trim(), ds.Tables[0].Rows[i]["gnmc"].ToString().Trim(), 0, 1);
                    }
                    sNode.Expand();
                }
                catch (Exception exception)
                {
                    MessageBox.Show("加载子项目失败！" + exception.Message, "提示");
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole tree under a single root named "T" plus a space, whose label copies
        /// the form's current Text. It then loads the root's children at once.
        /// </summary>
        private void LoadTree()
        {
            try
            {
                this.tv.Nodes.Clear();
                this.tv.ImageList = this.imageList1;
                LoadAllNodes(this.tv.Nodes.Add("T ", this.Text, 0, 1));
            }
            catch (Exception exception)
            {
                MessageBox.Show("加载树型失败！" + exception.Message, "提示");
            }
        }

        /// <summary>
        /// Resets the grid to its default layout and then saves that layout, so the default is also
        /// what later loads restore.
        /// </summary>
        private void mrlk_Click(object sender, EventArgs e)
        {
            ClsPub.DefaultGridView(this.grdMain);
            ClsPub.SaveGridView(this.grdMain, base.Name);
        }

        /// <summary>
        /// Grants permission for every selected grid row, whether or not it is ticked. Each grant
        /// also covers the item's descendants, and the tick is set in the grid at once. Rows are
        /// handled in turn, so an early return leaves the rows already granted in place.
        /// </summary>
        private void qx_Click(object sender, EventArgs e)
        {
            this.tv.Focus();
            ClsCN cn = new ClsCN();
            for (int i = 0; i <= (this.grdMain.SelectedRows.Count - 1); i++)
            {
                // The feature id comes from the hidden hid column, looked up again for each row.
                long lngItemID = ClsPub.isLong(this.grdMain.SelectedRows[i].Cells[this.Fun_GetCol("hid")].Value);
                if (this.sDisplay == "用户")
                {
                    DataSet ds;
                    this.grdMain.SelectedRows[i].Cells[this.Fun_GetCol("是否权限")].Value = true;
                    // Deleting before inserting leaves exactly one row for this operator and item,
                    // with useflag=1, whatever was there before.
                    cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_CzyQuanX where Czybm='" + this.SqlText(this.czybm.Trim()) + "' and hitemid=" + lngItemID.ToString());
                    cn.RunProc("insert into " + this.sDataBase + ".dbo.Xt_CzyQuanX(Czybm,Hitemid,useflag) values ('" + this.SqlText(this.czybm.Trim()) + "'," + lngItemID.ToString() + ",1)");
                    // Reads the item's gnbm so its descendants can be found. A null result stops
                    // the whole loop with a message.
                    ds = cn.RunProcReturn("select id,gnbm from " + this.sDataBase + ".dbo.Xt_Xtgnb where id=" + lngItemID.ToString(), "Xt_Xtgnb");
                    if (ds == null)
                    {
                        MessageBox.Show("授权失败！", "提示");
                        return;
                    }
                    for (int k = 0; k <= (ds.Tables[0].Rows.Count - 1); k++)
                    {
                        // The prefix match covers any row whose parent code begins with this gnbm:
                        // for "01" it matches both sjgnbm "01" and "0105", so grandchildren are
                        // included. Unlike the tree query, no useflag, rightflag or 99 filter is
                        // applied. The delete runs first so the insert does not duplicate rows.
                        cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_CzyQuanX where Czybm='" + this.SqlText(this.czybm.Trim()) + "' and hitemid in (select id from " + this.sDataBase + ".dbo.Xt_Xtgnb where sjgnbm like '" + this.SqlText(ds.Tables[0].Rows[k]["gnbm"].ToString().Trim()) + "%')");
                        cn.RunProc("insert into " + this.sDataBase + ".dbo.Xt_CzyQuanX(Czybm,Hitemid,useflag) select '" + this.SqlText(this.czybm.Trim()) + "',id,1 from " + this.sDataBase + ".dbo.Xt_Xtgnb where sjgnbm like '" + this.SqlText(ds.Tables[0].Rows[k]["gnbm"].ToString().Trim()) + "%'");
                    }
                    continue;
                }
                else
                {
                    // The same steps as operator mode, applied to Xt_GroupQuanX and keyed by
                    // HGroupID.
                    DataSet ds;
                    this.grdMain.SelectedRows[i].Cells[this.Fun_GetCol("是否权限")].Value = true;
                    cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_GroupQuanX where HGroupID=" + this.HGroupID.ToString() + " and hitemid=" + lngItemID.ToString());
                    cn.RunProc("insert into " + this.sDataBase + ".dbo.Xt_GroupQuanX(HGroupID,Hitemid,useflag) values (" + this.HGroupID.ToString() + "," + lngItemID.ToString() + ",1)");
                    ds = cn.RunProcReturn("select id,gnbm from " + this.sDataBase + ".dbo.Xt_Xtgnb where id=" + lngItemID.ToString(), "Xt_Xtgnb");
                    if (ds == null)
                    {
                        MessageBox.Show("授权失败！", "提示");
                        return;
                    }
                    for (int k = 0; k <= (ds.Tables[0].Rows.Count - 1); k++)
                    {
                        cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_GroupQuanX where HGroupID=" + this.HGroupID.ToString() + " and hitemid in (select id from " + this.sDataBase + ".dbo.Xt_Xtgnb where sjgnbm like '" + this.SqlText(ds.Tables[0].Rows[k]["gnbm"].ToString().Trim()) + "%')");
                        cn.RunProc("insert into " + this.sDataBase + ".dbo.Xt_GroupQuanX(HGroupID,Hitemid,useflag) select " + this.HGroupID.ToString() + ",id,1 from " + this.sDataBase + ".dbo.Xt_Xtgnb where sjgnbm like '" + this.SqlText(ds.Tables[0].Rows[k]["gnbm"].ToString().Trim()) + "%'");
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every permission row for the current operator or group, across all features and
        /// not just those in the grid. It then rebuilds the tree and shows the top level.
        /// </summary>
        private void sc_Click(object sender, EventArgs e)
        {
            ClsCN cn = new ClsCN();
            if (this.sDisplay == "用户")
            {
                cn.RunProc("delete from  " + this.sDataBase + ".dbo.Xt_CzyQuanX where Czybm='" + this.SqlText(this.czybm.Trim()) + "'");
                this.LoadTree();
                this.Display1("");
            }
            else
            {
                cn.RunProc("delete from  " + this.sDataBase + ".dbo.Xt_GroupQuanX where HGroupID=" + this.HGroupID.ToString());
                this.LoadTree();
                this.Display2("");
            }
        }

        /// <summary>
        /// Writes the grid's checkbox state back for every row. A ticked row is upserted with
        /// useflag=1 and all its descendants are granted; an unticked row has its own record and
        /// every descendant's record deleted. A null lookup stops processing with "保存失败！", and rows
        /// already handled keep their changes.
        /// </summary>
        private void sq_Click(object sender, EventArgs e)
        {
            ClsCN cn = new ClsCN();
            // Both column indexes are resolved once, before the loop, since the columns do not
            // change inside it.
            int iFlagCol = this.Fun_GetCol("是否权限");
            int iIdCol = this.Fun_GetCol("Hid");
            // Moving focus to the tree takes it off the grid, which ends any checkbox edit in
            // progress before the values are read.
            this.tv.Focus();
            for (int i = 0; i <= (this.grdMain.Rows.Count - 1); i++)
            {
                long lngItemID = ClsPub.isLong(this.grdMain.Rows[i].Cells[iIdCol].Value);
                if (this.sDisplay == "用户")
                {
                    DataSet ds;
                    // A feature with no permission record arrives from the left join with an empty
                    // useflag; this branch runs only when ClsPub.isBool returns true for the cell.
                    if (ClsPub.isBool(this.grdMain.Rows[i].Cells[iFlagCol].Value))
                    {
                        cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_CzyQuanX where Czybm='" + this.SqlText(this.czybm.Trim()) + "' and hitemid=" + lngItemID.ToString());
                        cn.RunProc("insert into " + this.sDataBase + ".dbo.Xt_CzyQuanX(Czybm,Hitemid,useflag) values ('" + this.SqlText(this.czybm.Trim()) + "'," + lngItemID.ToString() + ",1)");
                        ds = cn.RunProcReturn("select id,gnbm from " + this.sDataBase + ".dbo.Xt_Xtgnb where id=" + lngItemID.ToString(), "Xt_Xtgnb");
                        if (ds == null)
                        {
                            MessageBox.Show("保存失败！", "提示");
                            return;
                        }
                        for (int k = 0; k <= (ds.Tables[0].Rows.Count - 1); k++)
                        {
                            cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_CzyQuanX where Czybm='" + this.SqlText(this.czybm.Trim()) + "' and hitemid in (select id from " + this.sDataBase + ".dbo.Xt_Xtgnb where sjgnbm like '" + this.SqlText(ds.Tables[0].Rows[k]["gnbm"].ToString().Trim()) + "%')");
                            cn.RunProc("insert into " + this.sDataBase + ".dbo.Xt_CzyQuanX(Czybm,Hitemid,useflag) select '" + this.SqlText(this.czybm.Trim()) + "',id,1 from " + this.sDataBase + ".dbo.Xt_Xtgnb where sjgnbm like '" + this.SqlText(ds.Tables[0].Rows[k]["gnbm"].ToString().Trim()) + "%'");
                        }
                        continue;
                    }
                    // Unticked row: only deletes are issued, for the item itself and then, below,
                    // for every row under its gnbm prefix.
                    cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_CzyQuanX where Czybm='" + this.SqlText(this.czybm.Trim()) + "' and hitemid=" + lngItemID.ToString());
                    ds = cn.RunProcReturn("select id,gnbm from " + this.sDataBase + ".dbo.Xt_Xtgnb where id=" + lngItemID.ToString(), "Xt_Xtgnb");
                    if (ds == null)
                    {
                        MessageBox.Show("保存失败！", "提示");
                        return;
                    }
                    for (int k = 0; k <= (ds.Tables[0].Rows.Count - 1); k++)
                    {
                        cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_CzyQuanX where Czybm='" + this.SqlText(this.czybm.Trim()) + "' and hitemid in (select id from " + this.sDataBase + ".dbo.Xt_Xtgnb where sjgnbm like '" + this.SqlText(ds.Tables[0].Rows[k]["gnbm"].ToString().Trim()) + "%')");
                    }
                    continue;
                }
                else
                {
                    // The group branch repeats the operator logic against Xt_GroupQuanX, with
                    // HGroupID as a numeric key.
                    DataSet ds;
                    if (ClsPub.isBool(this.grdMain.Rows[i].Cells[iFlagCol].Value))
                    {
                        cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_GroupQuanX where HGroupID=" + this.HGroupID.ToString() + " and hitemid=" + lngItemID.ToString());
                        cn.RunProc("insert into " + this.sDataBase + ".dbo.Xt_GroupQuanX(HGroupID,Hitemid,useflag) values (" + this.HGroupID.ToString() + "," + lngItemID.ToString() + ",1)");
                        ds = cn.RunProcReturn("select id,gnbm from " + this.sDataBase + ".dbo.Xt_Xtgnb where id=" + lngItemID.ToString(), "Xt_Xtgnb");
                        if (ds == null)
                        {
                            MessageBox.Show("保存失败！", "提示");
                            return;
                        }
                        for (int k = 0; k <= (ds.Tables[0].Rows.Count - 1); k++)
                        {
                            cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_GroupQuanX where HGroupID=" + this.HGroupID.ToString() + " and hitemid in (select id from " + this.sDataBase + ".dbo.Xt_Xtgnb where sjgnbm like '" + this.SqlText(ds.Tables[0].Rows[k]["gnbm"].ToString().Trim()) + "%')");
                            cn.RunProc("insert into " + this.sDataBase + ".dbo.Xt_GroupQuanX(HGroupID,Hitemid,useflag) select " + this.HGroupID.ToString() + ",id,1 from " + this.sDataBase + ".dbo.Xt_Xtgnb where sjgnbm like '" + this.SqlText(ds.Tables[0].Rows[k]["gnbm"].ToString().Trim()) + "%'");
                        }
                        continue;
                    }
                    // Unticked group row: the item's record and all descendant records are
                    // removed, and nothing is inserted.
                    cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_GroupQuanX where HGroupID=" + this.HGroupID.ToString() + " and hitemid=" + lngItemID.ToString());
                    ds = cn.RunProcReturn("select id,gnbm from " + this.sDataBase + ".dbo.Xt_Xtgnb where id=" + lngItemID.ToString(), "Xt_Xtgnb");
                    if (ds == null)
                    {
                        MessageBox.Show("保存失败！", "提示");
                        return;
                    }
                    for (int k = 0; k <= (ds.Tables[0].Rows.Count - 1); k++)
                    {
                        cn.RunProc("delete from " + this.sDataBase + ".dbo.Xt_GroupQuanX where HGroupID=" + this.HGroupID.ToString() + " and hitemid in (select id from " + this.sDataBase + ".dbo.Xt_Xtgnb where sjgnbm like '" + this.SqlText(ds.Tables[0].Rows[k]["gnbm"].ToString().Trim()) + "%')");
                    }
                }
            }
        }

        /// <summary>
        /// Closes the form; unsaved checkbox changes in the grid are not written.
        /// </summary>
        private void tc_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Loads a node's children only while it has none. A node that stays childless is queried
        /// again on every click. The grid then shows the clicked node's children; the root uses an
        /// empty parent code.
        /// </summary>
        private void tv_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            this.CurNode = e.Node;
            if (this.CurNode != null)
            {
                if (this.CurNode.Nodes.Count == 0)
                {
                    this.LoadAllNodes(this.CurNode);
                }
                if (this.CurNode.Name != "T ")
                {
                    // Strips the leading "T" to recover the gnbm that Display1 or Display2 uses as
                    // the parent code.
                    string sGnbm = this.CurNode.Name.Substring(1, this.CurNode.Name.Length - 1);
                    if (this.sDisplay == "用户")
                    {
                        this.Display1(sGnbm);
                    }
                    else
                    {
                        this.Display2(sGnbm);
                    }
                }
                else if (this.sDisplay == "用户")
                {
                    this.Display1("");
                }
                else
                {
                    this.Display2("");
                }
            }
        }

        /// <summary>
        /// The order matters. Text is set first because LoadTree copies it into the root label, and
        /// initGrid runs before the first Display so the binding starts from an empty grid.
        /// </summary>
        private void Xt_Authorization_Del_Load(object sender, EventArgs e)
        {
            this.Text = "权限管理 -- " + this.sDisplay;
            this.LoadTree();
            this.initGrid();
            if (this.sDisplay == "用户")
            {
                this.Display1("");
            }
            else
            {
                this.Display2("");
            }
        }


        /// <summary>
        /// Shows operator-mode permissions for the direct children of sGnbm. The left join lists
        /// every qualifying feature, and 是否权限 holds the Xt_CzyQuanX useflag, or is empty when the
        /// operator has no record. When the query returns no rows, the grid is not rebound and
        /// keeps its previous contents. Exceptions are shown in a message box.
        /// </summary>
        private void Display1(string sGnbm)
        {
            try
            {
                ClsCN cn = new ClsCN();
                // Passing ClsPub.sExeReturnInfo by ref lets the failure message below show the
                // reason recorded by the call.
                DataSet ds = cn.RunProcReturn("select b.Czybm HCzybm,b.useflag 是否权限,a.id hid,a.gnms 功能说明 from " + this.sDataBase + ".dbo.Xt_Xtgnb a left join (select * from " + this.sDataBase + ".dbo.Xt_CzyQuanX where Czybm='" + this.SqlText(this.czybm.Trim()) + "') as b on a.id=b.hitemid where a.useflag=1 and a.rightflag=1 and (a.gnbm NOT LIKE '99%') and a.sjgnbm='" + this.SqlText(sGnbm) + "'  order by a.gnbm", "Xt_Xtgnb", ref ClsPub.sExeReturnInfo);
                if (ds == null)
                {
                    MessageBox.Show("显示失败！原因：" + ClsPub.sExeReturnInfo);
                }
                else if (ds.Tables[0].Rows.Count != 0)
                {
                    // Binding to the table's DefaultView generates one column per selected alias:
                    // HCzybm, 是否权限, hid and 功能说明.
                    this.grdMain.DataSource = ds.Tables[0].DefaultView;
                    for (int i = 0; i < this.grdMain.ColumnCount; i++)
                    {
                        this.grdMain.Columns[i].Width = 100;
                        this.grdMain.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                        // Any header starting with h or H is hidden, which here hides HCzybm and
                        // hid and leaves 是否权限 and 功能说明 visible. Every alias is non-empty, so
                        // Substring(0, 1) has a character to read.
                        if (this.grdMain.Columns[i].HeaderText.Substring(0, 1).ToLower() == "h")
                        {
                            this.grdMain.Columns[i].Visible = false;
                        }
                        else
                        {
                            this.grdMain.Columns[i].Visible = true;
                        }
                    }
                    // Applies the saved layout after the default widths and visibility are set, so
                    // a saved layout takes precedence.
                    ClsPub.GetGridView(this.grdMain, base.Name);
                    // Only the description is locked, so the permission checkbox stays the single
                    // editable column.
                    this.grdMain.Columns[this.Fun_GetCol("功能说明")].ReadOnly = true;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "提示");
            }
        }

        /// <summary>
        /// Group-mode counterpart of Display1, joining Xt_GroupQuanX on HGroupID. Its key aliases
        /// HGroupID and Hid both begin with H, so both are hidden the same way.
        /// </summary>
        private void Display2(string sGnbm)
        {
            try
            {
                ClsCN cn = new ClsCN();
                DataSet ds = cn.RunProcReturn("select b.HGroupID HGroupID,b.useflag 是否权限,a.id Hid,a.gnms 功能说明 from " + this.sDataBase + ".dbo.Xt_Xtgnb a left join (select * from " + this.sDataBase + ".dbo.Xt_GroupQuanX where HGroupID=" + this.HGroupID.ToString() + ") as b on a.id=b.hitemid where a.useflag=1 and a.rightflag=1 and (a.gnbm NOT LIKE '99%') and a.sjgnbm='" + this.SqlText(sGnbm) + "' order by a.gnbm", "Xt_Xtgnb", ref ClsPub.sExeReturnInfo);
                if (ds == null)
                {
                    MessageBox.Show("显示失败！原因：" + ClsPub.sExeReturnInfo);
                }
                else if (ds.Tables[0].Rows.Count != 0)
                {
                    this.grdMain.DataSource = ds.Tables[0].DefaultView;
                    for (int i = 0; i < this.grdMain.ColumnCount; i++)
                    {
                        this.grdMain.Columns[i].Width = 100;
                        this.grdMain.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                        if (this.grdMain.Columns[i].HeaderText.Substring(0, 1).ToLower() == "h")
                        {
                            this.grdMain.Columns[i].Visible = false;
                        }
                        else
                        {
                            this.grdMain.Columns[i].Visible = true;
                        }
                    }
                    ClsPub.GetGridView(this.grdMain, base.Name);
                    this.grdMain.Columns[this.Fun_GetCol("功能说明")].ReadOnly = true;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "提示");
            }
        }
    }
}
