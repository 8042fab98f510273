/*
 * Asks for the path of a local Word template and hands it back through local_template_name. The
 * path can come from the browse dialog or be typed in. Confirm only checks that the box is not
 * empty, so the caller receives the text exactly as entered.
 */
using System;
using System.Windows.Forms;

namespace WelbeLio
{
    public class FormLocalFileSelection : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lbl_path;
        private System.Windows.Forms.TextBox txt_path;
        private System.Windows.Forms.Button btn_browse;
        private System.Windows.Forms.Button btn_confirm;
        private System.Windows.Forms.Button btn_cancel;

        /// <summary>
        /// Stays empty unless the dialog closed with OK.
        /// </summary>
        public string local_template_name = "";

        public FormLocalFileSelection()
        {
            InitializeComponent();
        }

        private void btn_browse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Word 模板 (*.docx;*.doc)|*.docx;*.doc|所有文件 (*.*)|*.*";
            // A cancelled file dialog leaves the current text unchanged.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.txt_path.Text = dlg.FileName;
            }
        }

        private void btn_confirm_Click(object sender, System.EventArgs e)
        {
            if (this.txt_path.Text == "")
            {
                MessageBox.Show("请选择本地模板文件!");
                return;
            }

            local_template_name = this.txt_path.Text;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lbl_path = new System.Windows.Forms.Label();
            this.txt_path = new System.Windows.Forms.TextBox();
            this.btn_browse = new System.Windows.Forms.Button();
            this.btn_confirm = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.lbl_path.Location = new System.Drawing.Point(20, 23);
            this.lbl_path.Size = new System.Drawing.Size(60, 20);
            this.lbl_path.Text = "模板文件:";

            this.txt_path.Location = new System.Drawing.Point(90, 20);
            this.txt_path.Name = "txt_path";
            this.txt_path.Size = new System.Drawing.Size(260, 21);
            this.txt_path.TabIndex = 0;

            this.btn_browse.Location = new System.Drawing.Point(360, 19);
            this.btn_browse.Name = "btn_browse";
            this.btn_browse.Size = new System.Drawing.Size(75, 23);
            this.btn_browse.TabIndex = 1;
            this.btn_browse.Text = "浏览...";
            this.btn_browse.Click += new System.EventHandler(this.btn_browse_Click);

            this.btn_confirm.Location = new System.Drawing.Point(265, 60);
            this.btn_confirm.Name = "btn_confirm";
            this.btn_confirm.Size = new System.Drawing.Size(75, 23);
            this.btn_confirm.TabIndex = 2;
            this.btn_confirm.Text = "确定";
            this.btn_confirm.Click += new System.EventHandler(this.btn_confirm_Click);

            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(360, 60);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = "取消";

            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(454, 100);
            this.Controls.Add(this.lbl_path);
            this.Controls.Add(this.txt_path);
            this.Controls.Add(this.btn_browse);
            this.Controls.Add(this.btn_confirm);
            this.Controls.Add(this.btn_cancel);
            this.Name = "FormLocalFileSelection";
            this.Text = "打开本地模板";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
