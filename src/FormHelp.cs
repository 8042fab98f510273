/*
 * Shows a fixed help text that describes each ribbon button, and closes with one OK button that
 * Enter also triggers.
 */
using System;
using System.Windows.Forms;

namespace WelbeLio
{
    public class FormHelp : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lbl_help;
        private System.Windows.Forms.Button btn_close;

        public FormHelp()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbl_help = new System.Windows.Forms.Label();
            this.btn_close = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.lbl_help.Location = new System.Drawing.Point(20, 20);
            this.lbl_help.Name = "lbl_help";
            this.lbl_help.Size = new System.Drawing.Size(400, 150);
            this.lbl_help.Text = "登录: 用平台账号登录, 再点一次退出。\n"
                + "选择公司: 切换当前公司, 按钮随该公司的权限开启。\n"
                + "制作模板: 新建模板、打开本地模板或平台模板; 之后该按钮为\"添加字段\", 在光标处插入公司数据字段。\n"
                + "上传模板: 把当前模板上传到平台, 同名模板可选择覆盖。\n"
                + "查看公司数据: 打开一份文档, 字段填入当前公司的数据。\n"
                + "保存公司数据: 把文档中修改后的字段值保存到平台, 并关闭文档。";

            this.btn_close.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_close.Location = new System.Drawing.Point(345, 180);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(75, 23);
            this.btn_close.TabIndex = 0;
            this.btn_close.Text = "关闭";

            this.AcceptButton = this.btn_close;
            this.ClientSize = new System.Drawing.Size(444, 220);
            this.Controls.Add(this.lbl_help);
            this.Controls.Add(this.btn_close);
            this.Name = "FormHelp";
            this.Text = "帮助";
            this.ResumeLayout(false);
        }
    }
}
