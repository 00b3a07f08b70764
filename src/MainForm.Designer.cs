namespace kintone_sql_editor
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.lblDomain = new System.Windows.Forms.Label();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.lblSpaceId = new System.Windows.Forms.Label();
            this.txtSpaceId = new System.Windows.Forms.TextBox();
            this.lblAppId = new System.Windows.Forms.Label();
            this.txtAppId = new System.Windows.Forms.TextBox();
            this.lblApiToken = new System.Windows.Forms.Label();
            this.txtApiToken = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblTableName = new System.Windows.Forms.Label();
            this.txtTableName = new System.Windows.Forms.TextBox();
            this.lblKeyField = new System.Windows.Forms.Label();
            this.txtKeyField = new System.Windows.Forms.TextBox();
            this.btnGet = new System.Windows.Forms.Button();
            this.btnUpsert = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.txtRecordJson = new System.Windows.Forms.TextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(12, 15);
            this.lblDomain.Text = "ドメイン";
            this.txtDomain.Location = new System.Drawing.Point(230, 12);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(250, 22);
            this.lblSpaceId.AutoSize = true;
            this.lblSpaceId.Location = new System.Drawing.Point(12, 43);
            this.lblSpaceId.Text = "スペースID (0: ゲストスペース以外)";
            this.txtSpaceId.Location = new System.Drawing.Point(230, 40);
            this.txtSpaceId.Name = "txtSpaceId";
            this.txtSpaceId.Size = new System.Drawing.Size(250, 22);
            this.txtSpaceId.Text = "0";
            this.lblAppId.AutoSize = true;
            this.lblAppId.Location = new System.Drawing.Point(12, 71);
            this.lblAppId.Text = "アプリID";
            this.txtAppId.Location = new System.Drawing.Point(230, 68);
            this.txtAppId.Name = "txtAppId";
            this.txtAppId.Size = new System.Drawing.Size(250, 22);
            this.lblApiToken.AutoSize = true;
            this.lblApiToken.Location = new System.Drawing.Point(12, 99);
            this.lblApiToken.Text = "APIトークン";
            this.txtApiToken.Location = new System.Drawing.Point(230, 96);
            this.txtApiToken.Name = "txtApiToken";
            this.txtApiToken.Size = new System.Drawing.Size(250, 22);
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(12, 127);
            this.lblUser.Text = "ユーザー";
            this.txtUser.Location = new System.Drawing.Point(230, 124);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(250, 22);
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 155);
            this.lblPassword.Text = "パスワード";
            this.txtPassword.Location = new System.Drawing.Point(230, 152);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(250, 22);
            this.txtPassword.UseSystemPasswordChar = true;
            this.lblTableName.AutoSize = true;
            this.lblTableName.Location = new System.Drawing.Point(12, 183);
            this.lblTableName.Text = "テーブル名";
            this.txtTableName.Location = new System.Drawing.Point(230, 180);
            this.txtTableName.Name = "txtTableName";
            this.txtTableName.Size = new System.Drawing.Size(250, 22);
            this.lblKeyField.AutoSize = true;
            this.lblKeyField.Location = new System.Drawing.Point(12, 211);
            this.lblKeyField.Text = "キー項目";
            this.txtKeyField.Location = new System.Drawing.Point(230, 208);
            this.txtKeyField.Name = "txtKeyField";
            this.txtKeyField.Size = new System.Drawing.Size(250, 22);
            this.btnGet.Location = new System.Drawing.Point(12, 368);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(120, 28);
            this.btnGet.Text = "取得";
            this.btnGet.Click += new System.EventHandler(this.btnGet_Click);
            this.btnUpsert.Location = new System.Drawing.Point(142, 368);
            this.btnUpsert.Name = "btnUpsert";
            this.btnUpsert.Size = new System.Drawing.Size(120, 28);
            this.btnUpsert.Text = "追加・更新";
            this.btnUpsert.Click += new System.EventHandler(this.btnUpsert_Click);
            this.btnUpdate.Location = new System.Drawing.Point(272, 368);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(120, 28);
            this.btnUpdate.Text = "更新";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            this.txtRecordJson.Location = new System.Drawing.Point(12, 240);
            this.txtRecordJson.Multiline = true;
            this.txtRecordJson.Name = "txtRecordJson";
            this.txtRecordJson.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRecordJson.Size = new System.Drawing.Size(468, 120);
            this.txtRecordJson.Text = "{\"app\":1,\"record\":{\"code\":{\"value\":\"A-1\"}}}";
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 408);
            this.lblStatus.Text = "";
            this.ClientSize = new System.Drawing.Size(492, 436);
            this.Controls.Add(this.lblDomain);
            this.Controls.Add(this.txtDomain);
            this.Controls.Add(this.lblSpaceId);
            this.Controls.Add(this.txtSpaceId);
            this.Controls.Add(this.lblAppId);
            this.Controls.Add(this.txtAppId);
            this.Controls.Add(this.lblApiToken);
            this.Controls.Add(this.txtApiToken);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblTableName);
            this.Controls.Add(this.txtTableName);
            this.Controls.Add(this.lblKeyField);
            this.Controls.Add(this.txtKeyField);
            this.Controls.Add(this.btnGet);
            this.Controls.Add(this.btnUpsert);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.txtRecordJson);
            this.Controls.Add(this.lblStatus);
            this.Name = "MainForm";
            this.Text = "kintone SQL Editor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.TextBox txtDomain;
        private System.Windows.Forms.Label lblSpaceId;
        private System.Windows.Forms.TextBox txtSpaceId;
        private System.Windows.Forms.Label lblAppId;
        private System.Windows.Forms.TextBox txtAppId;
        private System.Windows.Forms.Label lblApiToken;
        private System.Windows.Forms.TextBox txtApiToken;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblTableName;
        private System.Windows.Forms.TextBox txtTableName;
        private System.Windows.Forms.Label lblKeyField;
        private System.Windows.Forms.TextBox txtKeyField;
        private System.Windows.Forms.Button btnGet;
        private System.Windows.Forms.Button btnUpsert;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.TextBox txtRecordJson;
        private System.Windows.Forms.Label lblStatus;
    }
}
