/*
 * Collects an account and password and logs in through LoginConnector. On success the account name
 * goes to current_user and the dialog returns OK. On failure the connector's error text is shown
 * and the form stays open for another try.
 */
using System;
using System.Windows.Forms;

namespace WelbeLio
{
    public class FormLogin : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lbl_account;
        private System.Windows.Forms.TextBox txt_account;
        private System.Windows.Forms.Label lbl_password;
        private System.Windows.Forms.TextBox txt_password;
        private System.Windows.Forms.Button btn_login;
        private System.Windows.Forms.Button btn_cancel;

        /// <summary>
        /// Set only after a successful login, and stays empty on cancel.
        /// </summary>
        public string current_user = "";

        public FormLogin()
        {
            InitializeComponent();
        }

        private void btn_login_Click(object sender, System.EventArgs e)
        {
            // Both fields must be non-empty before any request is sent.
            if (this.txt_account.Text == "" || this.txt_password.Text == "")
            {
                MessageBox.Show("请输入账号和密码!");
                return;
            }

            LoginConnector connector = new LoginConnector();
            if (connector.Login(this.txt_account.Text, this.txt_password.Text))
            {
                current_user = this.txt_account.Text;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show(connector.rspErrorString, "ERROR");
            }
        }

        private void InitializeComponent()
        {
            this.lbl_account = new System.Windows.Forms.Label();
            this.txt_account = new System.Windows.Forms.TextBox();
            this.lbl_password = new System.Windows.Forms.Label();
            this.txt_password = new System.Windows.Forms.TextBox();
            this.btn_login = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.lbl_account.Location = new System.Drawing.Point(20, 23);
            this.lbl_account.Size = new System.Drawing.Size(60, 20);
            this.lbl_account.Text = "账号:";

            this.txt_account.Location = new System.Drawing.Point(90, 20);
            this.txt_account.Name = "txt_account";
            this.txt_account.Size = new System.Drawing.Size(170, 21);
            this.txt_account.TabIndex = 0;

            this.lbl_password.Location = new System.Drawing.Point(20, 53);
            this.lbl_password.Size = new System.Drawing.Size(60, 20);
            this.lbl_password.Text = "密码:";

            this.txt_password.Location = new System.Drawing.Point(90, 50);
            this.txt_password.Name = "txt_password";
            this.txt_password.PasswordChar = '*';
            this.txt_password.Size = new System.Drawing.Size(170, 21);
            this.txt_password.TabIndex = 1;

            this.btn_login.Location = new System.Drawing.Point(90, 90);
            this.btn_login.Name = "btn_login";
            this.btn_login.Size = new System.Drawing.Size(75, 23);
            this.btn_login.TabIndex = 2;
            this.btn_login.Text = "登录";
            this.btn_login.Click += new System.EventHandler(this.btn_login_Click);

            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(185, 90);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = "取消";

            this.AcceptButton = this.btn_login;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(284, 130);
            this.Controls.Add(this.lbl_account);
            this.Controls.Add(this.txt_account);
            this.Controls.Add(this.lbl_password);
            this.Controls.Add(this.txt_password);
            this.Controls.Add(this.btn_login);
            this.Controls.Add(this.btn_cancel);
            this.Name = "FormLogin";
            this.Text = "登录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
