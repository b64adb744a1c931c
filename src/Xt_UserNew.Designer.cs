namespace ObriRen.ERP
{
    partial class Xt_UserNew
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmdPassWord = new System.Windows.Forms.Button();
            this.lblError = new System.Windows.Forms.Label();
            this.txtExplain = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCzyyz = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtCzymm = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCzybm = new System.Windows.Forms.TextBox();
            this.txtCzymc = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.LbNo = new System.Windows.Forms.ListBox();
            this.LbYes = new System.Windows.Forms.ListBox();
            this.cmdAllRight = new System.Windows.Forms.Button();
            this.cmdRight = new System.Windows.Forms.Button();
            this.cmdAllLeft = new System.Windows.Forms.Button();
            this.cmdLeft = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmdPassWord);
            this.groupBox1.Controls.Add(this.lblError);
            this.groupBox1.Controls.Add(this.txtExplain);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtCzyyz);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtCzymm);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtCzybm);
            this.groupBox1.Controls.Add(this.txtCzymc);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(355, 161);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基本信息";
            // 
            // cmdPassWord
            // 
            this.cmdPassWord.Location = new System.Drawing.Point(231, 103);
            this.cmdPassWord.Name = "cmdPassWord";
            this.cmdPassWord.Size = new System.Drawing.Size(77, 21);
            this.cmdPassWord.TabIndex = 53;
            this.cmdPassWord.Text = "修改密码";
            this.cmdPassWord.UseVisualStyleBackColor = true;
            this.cmdPassWord.Click += new System.EventHandler(this.cmdPassWord_Click);
            // 
            // lblError
            // 
            this.lblError.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(229, 25);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(120, 72);
            this.lblError.TabIndex = 52;
            this.lblError.Text = "* 错误信息";
            // 
            // txtExplain
            // 
            this.txtExplain.Location = new System.Drawing.Point(78, 130);
            this.txtExplain.Name = "txtExplain";
            this.txtExplain.Size = new System.Drawing.Size(262, 21);
            this.txtExplain.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(18, 133);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 51;
            this.label5.Text = "说  明";
            // 
            // txtCzyyz
            // 
            this.txtCzyyz.Location = new System.Drawing.Point(78, 103);
            this.txtCzyyz.Name = "txtCzyyz";
            this.txtCzyyz.PasswordChar = '*';
            this.txtCzyyz.Size = new System.Drawing.Size(145, 21);
            this.txtCzyyz.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 106);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 44;
            this.label4.Text = "验  证";
            // 
            // txtCzymm
            // 
            this.txtCzymm.Location = new System.Drawing.Point(78, 76);
            this.txtCzymm.Name = "txtCzymm";
            this.txtCzymm.PasswordChar = '*';
            this.txtCzymm.Size = new System.Drawing.Size(145, 21);
            this.txtCzymm.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 79);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 33;
            this.label3.Text = "密  码";
            // 
            // txtCzybm
            // 
            this.txtCzybm.Location = new System.Drawing.Point(78, 22);
            this.txtCzybm.Name = "txtCzybm";
            this.txtCzybm.Size = new System.Drawing.Size(145, 21);
            this.txtCzybm.TabIndex = 1;
            // 
            // txtCzymc
            // 
            this.txtCzymc.Location = new System.Drawing.Point(78, 49);
            this.txtCzymc.Name = "txtCzymc";
            this.txtCzymc.Size = new System.Drawing.Size(145, 21);
            this.txtCzymc.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 22;
            this.label2.Text = "用户名";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 12;
            this.label1.Text = "编  码";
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
            this.groupBox2.Location = new System.Drawing.Point(12, 179);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(355, 162);
            this.groupBox2.TabIndex = 54;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "所属组";
            // 
            // LbNo
            // 
            this.LbNo.FormattingEnabled = true;
            this.LbNo.ItemHeight = 12;
            this.LbNo.Location = new System.Drawing.Point(211, 30);
            this.LbNo.Name = "LbNo";
            this.LbNo.Size = new System.Drawing.Size(137, 124);
            this.LbNo.TabIndex = 80;
            // 
            // LbYes
            // 
            this.LbYes.FormattingEnabled = true;
            this.LbYes.ItemHeight = 12;
            this.LbYes.Location = new System.Drawing.Point(10, 30);
            this.LbYes.Name = "LbYes";
            this.LbYes.Size = new System.Drawing.Size(137, 124);
            this.LbYes.TabIndex = 79;
            // 
            // cmdAllRight
            // 
            this.cmdAllRight.Location = new System.Drawing.Point(160, 126);
            this.cmdAllRight.Name = "cmdAllRight";
            this.cmdAllRight.Size = new System.Drawing.Size(38, 22);
            this.cmdAllRight.TabIndex = 9;
            this.cmdAllRight.Text = ">>";
            this.cmdAllRight.UseVisualStyleBackColor = true;
            this.cmdAllRight.Click += new System.EventHandler(this.cmdAllRight_Click);
            // 
            // cmdRight
            // 
            this.cmdRight.Location = new System.Drawing.Point(160, 97);
            this.cmdRight.Name = "cmdRight";
            this.cmdRight.Size = new System.Drawing.Size(38, 22);
            this.cmdRight.TabIndex = 8;
            this.cmdRight.Text = ">";
            this.cmdRight.UseVisualStyleBackColor = true;
            this.cmdRight.Click += new System.EventHandler(this.cmdRight_Click);
            // 
            // cmdAllLeft
            // 
            this.cmdAllLeft.Location = new System.Drawing.Point(160, 68);
            this.cmdAllLeft.Name = "cmdAllLeft";
            this.cmdAllLeft.Size = new System.Drawing.Size(38, 22);
            this.cmdAllLeft.TabIndex = 7;
            this.cmdAllLeft.Text = "<<";
            this.cmdAllLeft.UseVisualStyleBackColor = true;
            this.cmdAllLeft.Click += new System.EventHandler(this.cmdAllLeft_Click);
            // 
            // cmdLeft
            // 
            this.cmdLeft.Location = new System.Drawing.Point(160, 39);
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
            this.label7.Location = new System.Drawing.Point(209, 15);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 77;
            this.label7.Text = "用户不属";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 15);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 66;
            this.label6.Text = "用户所属";
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(307, 347);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(61, 24);
            this.cmdCancel.TabIndex = 11;
            this.cmdCancel.Text = "取消";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(240, 347);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(61, 24);
            this.cmdOK.TabIndex = 10;
            this.cmdOK.Text = "确定";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // Xt_UserNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 376);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Xt_UserNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "新增用户";
            this.Load += new System.EventHandler(this.Xt_UserNew_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.TextBox txtExplain;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtCzyyz;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtCzymm;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCzybm;
        private System.Windows.Forms.TextBox txtCzymc;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button cmdAllRight;
        private System.Windows.Forms.Button cmdRight;
        private System.Windows.Forms.Button cmdAllLeft;
        private System.Windows.Forms.Button cmdLeft;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.ListBox LbYes;
        private System.Windows.Forms.ListBox LbNo;
        private System.Windows.Forms.Button cmdPassWord;
    }
}
