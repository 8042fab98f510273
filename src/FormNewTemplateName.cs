/*
 * Asks for a name for a new template and returns it in new_template_name when the dialog closes
 * with OK; Enter confirms and Escape cancels.
 */
using System;
using System.Windows.Forms;

namespace WelbeLio
{
    public class FormNewTemplateName : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lbl_name;
        private System.Windows.Forms.TextBox txt_name;
        private System.Windows.Forms.Button btn_confirm;
        private System.Windows.Forms.Button btn_cancel;

        public string new_template_name = "";

        public FormNewTemplateName()
        {
            InitializeComponent();
        }

        private void btn_confirm_Click(object sender, System.EventArgs e)
        {
            // Only an empty box is rejected, so a name made only of spaces passes.
            if (this.txt_name.Text == "")
            {
                MessageBox.Show("请输入模板名称!");
                return;
            }

            new_template_name = this.txt_name.Text;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lbl_name = new System.Windows.Forms.Label();
            this.txt_name = new System.Windows.Forms.TextBox();
            this.btn_confirm = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.lbl_name.Location = new System.Drawing.Point(20, 23);
            this.lbl_name.Size = new System.Drawing.Size(60, 20);
            this.lbl_name.Text = "模板名称:";

            this.txt_name.Location = new System.Drawing.Point(90, 20);
            this.txt_name.Name = "txt_name";
            this.txt_name.Size = new System.Drawing.Size(220, 21);
            this.txt_name.TabIndex = 0;

            this.btn_confirm.Location = new System.Drawing.Point(140, 60);
            this.btn_confirm.Name = "btn_confirm";
            this.btn_confirm.Size = new System.Drawing.Size(75, 23);
            this.btn_confirm.TabIndex = 1;
            this.btn_confirm.Text = "确定";
            this.btn_confirm.Click += new System.EventHandler(this.btn_confirm_Click);

            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(235, 60);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.Text = "取消";

            this.AcceptButton = this.btn_confirm;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(334, 100);
            this.Controls.Add(this.lbl_name);
            this.Controls.Add(this.txt_name);
            this.Controls.Add(this.btn_confirm);
            this.Controls.Add(this.btn_cancel);
            this.Name = "FormNewTemplateName";
            this.Text = "新模板名称";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
