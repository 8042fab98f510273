/*
 * Asks how to start making a template: create a new one, open a local one, or open one from the
 * platform. Confirm turns the checked radio button into one of three fixed strings in
 * templateOperationType and closes the dialog with OK.
 */
using System;
using System.Windows.Forms;

namespace WelbeLio
{
    public class FormTypeSelectionTemplateMake : System.Windows.Forms.Form
    {
        private System.Windows.Forms.RadioButton rdo_new_local;
        private System.Windows.Forms.RadioButton rdo_open_local;
        private System.Windows.Forms.RadioButton rdo_open_remote;
        private System.Windows.Forms.Button btn_confirm;
        private System.Windows.Forms.Button btn_cancel;

        /// <summary>
        /// Empty until confirm; after OK it holds NEW_LOCAL_TEMPLATE, OPEN_LOCAL_TEMPLATE or
        /// OPEN_REMOTE_TEMPLATE.
        /// </summary>
        public string templateOperationType = "";

        public FormTypeSelectionTemplateMake()
        {
            InitializeComponent();
        }

        private void btn_confirm_Click(object sender, System.EventArgs e)
        {
            if (this.rdo_new_local.Checked)
            {
                templateOperationType = "NEW_LOCAL_TEMPLATE";
            }
            else if (this.rdo_open_local.Checked)
            {
                templateOperationType = "OPEN_LOCAL_TEMPLATE";
            }
            else if (this.rdo_open_remote.Checked)
            {
                templateOperationType = "OPEN_REMOTE_TEMPLATE";
            }
            else
            {
                // Reached when no option is checked, and the form stays open.
                MessageBox.Show("请选择制作模板的类型!");
                return;
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.rdo_new_local = new System.Windows.Forms.RadioButton();
            this.rdo_open_local = new System.Windows.Forms.RadioButton();
            this.rdo_open_remote = new System.Windows.Forms.RadioButton();
            this.btn_confirm = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.rdo_new_local.Location = new System.Drawing.Point(30, 20);
            this.rdo_new_local.Name = "rdo_new_local";
            this.rdo_new_local.Size = new System.Drawing.Size(200, 20);
            this.rdo_new_local.TabIndex = 0;
            this.rdo_new_local.Text = "新建模板";

            this.rdo_open_local.Location = new System.Drawing.Point(30, 50);
            this.rdo_open_local.Name = "rdo_open_local";
            this.rdo_open_local.Size = new System.Drawing.Size(200, 20);
            this.rdo_open_local.TabIndex = 1;
            this.rdo_open_local.Text = "打开本地模板";

            this.rdo_open_remote.Location = new System.Drawing.Point(30, 80);
            this.rdo_open_remote.Name = "rdo_open_remote";
            this.rdo_open_remote.Size = new System.Drawing.Size(200, 20);
            this.rdo_open_remote.TabIndex = 2;
            this.rdo_open_remote.Text = "打开平台模板";

            this.btn_confirm.Location = new System.Drawing.Point(60, 120);
            this.btn_confirm.Name = "btn_confirm";
            this.btn_confirm.Size = new System.Drawing.Size(75, 23);
            this.btn_confirm.TabIndex = 3;
            this.btn_confirm.Text = "确定";
            this.btn_confirm.Click += new System.EventHandler(this.btn_confirm_Click);

            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(155, 120);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 4;
            this.btn_cancel.Text = "取消";

            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(284, 160);
            this.Controls.Add(this.rdo_new_local);
            this.Controls.Add(this.rdo_open_local);
            this.Controls.Add(this.rdo_open_remote);
            this.Controls.Add(this.btn_confirm);
            this.Controls.Add(this.btn_cancel);
            this.Name = "FormTypeSelectionTemplateMake";
            this.Text = "制作模板";
            this.ResumeLayout(false);
        }
    }
}
