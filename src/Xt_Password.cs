/*
 * Changes one user's password. OK requires the two boxes to match after trimming, then updates
 * Czmm of the Gy_Czygl row with that Czybm in the database named by sDataBase. The caller must set
 * Czybm and sDataBase before OK, and every outcome is shown in lblError while the form stays open.
 */
using System;
using System.Windows.Forms;

namespace ObriRen.ERP
{
    public partial class Xt_Password : Form
    {
        public string Czybm;
        public string sDataBase;

        public Xt_Password()
        {
            InitializeComponent();
        }

        private void Xt_Password_Load(object sender, EventArgs e)
        {
            this.lblError.Text = "";
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Stores the new password through ClsPub.StrToPsd, as Xt_UserNew does on insert.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (txtCzymm.Text.Trim() != txtCzyyz.Text.Trim())
            {
                lblError.Text = "* 密码验证错误！";
                return;
            }
            ClsCN myClsCN = new ClsCN();
            int iRows = myClsCN.RunProc("update " + sDataBase + ".dbo.Gy_Czygl set Czmm=@p0 where Czybm=@p1", ClsPub.StrToPsd(txtCzymm.Text), Czybm);
            // No row touched means no Gy_Czygl row has this Czybm.
            lblError.Text = iRows > 0 ? "* 修改成功！" : "* 用户不存在！";
        }
    }
}
