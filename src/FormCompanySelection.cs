/*
 * Lets the user pick one company from the shared CurrentUserCompanySelection list and asks the
 * platform to switch to it. Combo items are added in list order, so a combo index is also an index
 * into that list, and the list must stay unchanged while the dialog is open. The dialog ends with
 * OK only when the switch succeeds; otherwise it shows an error and stays open.
 */
using System;
using System.Windows.Forms;

namespace WelbeLio
{
    public class FormCompanySelection : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lbl_company;
        private System.Windows.Forms.ComboBox cmb_company;
        private System.Windows.Forms.Button btn_confirm;
        private System.Windows.Forms.Button btn_cancel;

        public FormCompanySelection()
        {
            InitializeComponent();

            foreach (UserCompanyInfo company in CurrentUserCompanySelection.companies)
            {
                this.cmb_company.Items.Add(company.name);
                if (company.company_id == CurrentUserCompanySelection.company_id_selected)
                {
                    // Count - 1 is the index of the item just added, so if several companies match
                    // the stored id, the last one stays selected.
                    this.cmb_company.SelectedIndex = this.cmb_company.Items.Count - 1;
                }
            }
        }

        private void btn_confirm_Click(object sender, System.EventArgs e)
        {
            if (this.cmb_company.SelectedIndex < 0)
            {
                MessageBox.Show("请选择公司!");
                return;
            }

            UserCompanyInfo company = CurrentUserCompanySelection.companies[this.cmb_company.SelectedIndex];
            CompanyChangeConnector connector = new CompanyChangeConnector();
            if (connector.ChangeCompany(company.user_id, Int32.Parse(company.company_id)))
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show("切换公司失败!", "ERROR");
            }
        }

        private void InitializeComponent()
        {
            this.lbl_company = new System.Windows.Forms.Label();
            this.cmb_company = new System.Windows.Forms.ComboBox();
            this.btn_confirm = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.lbl_company.Location = new System.Drawing.Point(20, 23);
            this.lbl_company.Size = new System.Drawing.Size(60, 20);
            this.lbl_company.Text = "公司:";

            this.cmb_company.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_company.Location = new System.Drawing.Point(90, 20);
            this.cmb_company.Name = "cmb_company";
            this.cmb_company.Size = new System.Drawing.Size(220, 20);
            this.cmb_company.TabIndex = 0;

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

            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(334, 100);
            this.Controls.Add(this.lbl_company);
            this.Controls.Add(this.cmb_company);
            this.Controls.Add(this.btn_confirm);
            this.Controls.Add(this.btn_cancel);
            this.Name = "FormCompanySelection";
            this.Text = "选择公司";
            this.ResumeLayout(false);
        }
    }
}
