/*
 * A three-way prompt whose answer is read from DialogResult. Each button carries Yes, No or
 * Cancel, so clicking one closes the form without any handler code.
 */
using System;
using System.Windows.Forms;

namespace WelbeLio
{
    // 切换前询问已打开的公司文档: 是 = 保存数据, 否 = 不保存关闭, 取消 = 留在当前文档
    public class FormOpenedDocumentOperation : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lbl_message;
        private System.Windows.Forms.Button btn_yes;
        private System.Windows.Forms.Button btn_no;
        private System.Windows.Forms.Button btn_cancel;

        public FormOpenedDocumentOperation()
            : this("公司文档已打开, 是否保存公司数据?", "保存")
        {
        }

        /// <summary>
        /// Derived forms pass their own message and Yes caption, while the No and Cancel captions
        /// stay fixed.
        /// </summary>
        protected FormOpenedDocumentOperation(string strMessage, string strYes)
        {
            InitializeComponent();
            this.lbl_message.Text = strMessage;
            this.btn_yes.Text = strYes;
        }

        private void InitializeComponent()
        {
            this.lbl_message = new System.Windows.Forms.Label();
            this.btn_yes = new System.Windows.Forms.Button();
            this.btn_no = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.lbl_message.Location = new System.Drawing.Point(20, 20);
            this.lbl_message.Name = "lbl_message";
            this.lbl_message.Size = new System.Drawing.Size(300, 40);

            this.btn_yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btn_yes.Location = new System.Drawing.Point(50, 70);
            this.btn_yes.Name = "btn_yes";
            this.btn_yes.Size = new System.Drawing.Size(75, 23);
            this.btn_yes.TabIndex = 0;

            this.btn_no.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btn_no.Location = new System.Drawing.Point(140, 70);
            this.btn_no.Name = "btn_no";
            this.btn_no.Size = new System.Drawing.Size(75, 23);
            this.btn_no.TabIndex = 1;
            this.btn_no.Text = "关闭";

            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(230, 70);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.Text = "取消";

            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(344, 110);
            this.Controls.Add(this.lbl_message);
            this.Controls.Add(this.btn_yes);
            this.Controls.Add(this.btn_no);
            this.Controls.Add(this.btn_cancel);
            this.Name = "FormOpenedDocumentOperation";
            this.Text = "当前文档";
            this.ResumeLayout(false);
        }
    }
}
