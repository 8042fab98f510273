/*
 * Shows the fields the platform reports and returns the one the user picks. The constructor
 * queries once and keeps two parallel lists, titles and display names. The list box shows the
 * display names in order, so one selected index reads from both lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelbeLio
{
    public class FormFieldSelection : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListBox lst_field;
        private System.Windows.Forms.Button btn_confirm;
        private System.Windows.Forms.Button btn_cancel;

        private List<string> fieldTitleList;
        private List<string> fieldDisplayNameList;

        public FormFieldSelection()
        {
            InitializeComponent();

            FieldNameConnector connector = new FieldNameConnector();
            connector.QueryFieldsInfo();
            fieldTitleList = connector.getFieldTitles();
            fieldDisplayNameList = connector.getFieldDisplayNames();
            // Items follow fieldDisplayNameList order, and fieldTitleList has to line up with it
            // entry for entry for the getters to agree.
            foreach (string strDisplayName in fieldDisplayNameList)
            {
                this.lst_field.Items.Add(strDisplayName);
            }
        }

        public string GetFieldTitleSelected()
        {
            // Call only after an OK result, because with nothing selected the index is -1, which
            // is out of range for the list.
            return fieldTitleList[this.lst_field.SelectedIndex];
        }

        public string GetFieldDisplayNameSelected()
        {
            return fieldDisplayNameList[this.lst_field.SelectedIndex];
        }

        private void btn_confirm_Click(object sender, System.EventArgs e)
        {
            if (this.lst_field.SelectedIndex < 0)
            {
                MessageBox.Show("请选择字段!");
                return;
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lst_field = new System.Windows.Forms.ListBox();
            this.btn_confirm = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.lst_field.Location = new System.Drawing.Point(20, 20);
            this.lst_field.Name = "lst_field";
            this.lst_field.Size = new System.Drawing.Size(290, 160);
            this.lst_field.TabIndex = 0;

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
            this.Controls.Add(this.lst_field);
            this.Controls.Add(this.btn_confirm);
            this.Controls.Add(this.btn_cancel);
            this.Name = "FormFieldSelection";
            this.Text = "添加字段";
            this.ResumeLayout(false);
        }
    }
}
