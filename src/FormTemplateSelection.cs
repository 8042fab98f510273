/*
 * Lists the templates the platform reports and records the one the user confirms in the static
 * UserTemplateInfo fields. LoadTemplatesAvailable must run before the form is shown, because the
 * constructor leaves the list empty. The list box is filled in UserTemplateInfo.templates order,
 * so its selected index is used directly on that collection. setSelected is the single point that
 * subclasses override to store the choice elsewhere.
 */
using System;
using System.Windows.Forms;

namespace WelbeLio
{
    public class FormTemplateSelection : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListBox lst_template;
        private System.Windows.Forms.Button btn_confirm;
        private System.Windows.Forms.Button btn_cancel;

        public FormTemplateSelection()
        {
            InitializeComponent();
        }

        public bool LoadTemplatesAvailable()
        {
            TemplateQueryConnector connector = new TemplateQueryConnector();
            // A failed query and an empty result give the same message and the same false, so the
            // caller cannot tell them apart.
            if (!connector.queryTemplateNames() || UserTemplateInfo.template_cnt == 0)
            {
                MessageBox.Show("无可用模板!");
                return false;
            }

            foreach (UserTemplateField template in UserTemplateInfo.templates)
            {
                this.lst_template.Items.Add(template.template_name);
            }
            return true;
        }

        public string GetTemplateSelected()
        {
            return UserTemplateInfo.template_name_selected;
        }

        protected virtual void setSelected(UserTemplateField template)
        {
            UserTemplateInfo.template_name_selected = template.template_name;
            UserTemplateInfo.template_url_selected = template.template_url;
        }

        private void btn_confirm_Click(object sender, System.EventArgs e)
        {
            if (this.lst_template.SelectedIndex < 0)
            {
                MessageBox.Show("请在列表中选择!");
                return;
            }

            setSelected(UserTemplateInfo.templates[this.lst_template.SelectedIndex]);
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lst_template = new System.Windows.Forms.ListBox();
            this.btn_confirm = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.lst_template.Location = new System.Drawing.Point(20, 20);
            this.lst_template.Name = "lst_template";
            this.lst_template.Size = new System.Drawing.Size(290, 160);
            this.lst_template.TabIndex = 0;

            this.btn_confirm.Location = new System.Drawing.Point(140, 195);
            this.btn_confirm.Name = "btn_confirm";
            this.btn_confirm.Size = new System.Drawing.Size(75, 23);
            this.btn_confirm.TabIndex = 1;
            this.btn_confirm.Text = "确定";
            this.btn_confirm.Click += new System.EventHandler(this.btn_confirm_Click);

            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(235, 195);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.Text = "取消";

            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(334, 235);
            this.Controls.Add(this.lst_template);
            this.Controls.Add(this.btn_confirm);
            this.Controls.Add(this.btn_cancel);
            this.Name = "FormTemplateSelection";
            this.Text = "选择模板";
            this.ResumeLayout(false);
        }
    }
}
