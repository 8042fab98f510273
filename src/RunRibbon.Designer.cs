namespace WelbeLio
{
    partial class RunRibbon
    {
        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabTornelor;

        private void InitializeComponent()
        {
            this.tabTornelor = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.btnLogin = this.Factory.CreateRibbonButton();
            this.btnCompanySelection = this.Factory.CreateRibbonButton();
            this.btnTemplateMake = this.Factory.CreateRibbonButton();
            this.btnTemplateUpload = this.Factory.CreateRibbonButton();
            this.separator1 = this.Factory.CreateRibbonSeparator();
            this.separator2 = this.Factory.CreateRibbonSeparator();
            this.separator3 = this.Factory.CreateRibbonSeparator();
            this.btnViewCompanyData = this.Factory.CreateRibbonButton();
            this.btnSaveCompanyData = this.Factory.CreateRibbonButton();
            this.separator4 = this.Factory.CreateRibbonSeparator();
            this.labelCurrentUser = this.Factory.CreateRibbonLabel();
            this.labelCurrentCompanyName = this.Factory.CreateRibbonLabel();
            this.btnHelp = this.Factory.CreateRibbonButton();
            this.separator5 = this.Factory.CreateRibbonSeparator();
            this.labelCurrentTemplateName = this.Factory.CreateRibbonLabel();

            this.tabTornelor.Groups.Add(this.group1);
            this.tabTornelor.Label = "WelbeLio";
            this.tabTornelor.Name = "tabTornelor";

            this.group1.Label = "模板平台";
            this.group1.Name = "group1";
            this.group1.Items.Add(this.btnLogin);
            this.group1.Items.Add(this.btnCompanySelection);
            this.group1.Items.Add(this.btnTemplateMake);
            this.group1.Items.Add(this.btnTemplateUpload);
            this.group1.Items.Add(this.separator1);
            this.group1.Items.Add(this.separator2);
            this.group1.Items.Add(this.separator3);
            this.group1.Items.Add(this.btnViewCompanyData);
            this.group1.Items.Add(this.btnSaveCompanyData);
            this.group1.Items.Add(this.separator4);
            this.group1.Items.Add(this.labelCurrentUser);
            this.group1.Items.Add(this.labelCurrentCompanyName);
            this.group1.Items.Add(this.btnHelp);
            this.group1.Items.Add(this.separator5);
            this.group1.Items.Add(this.labelCurrentTemplateName);

            this.btnLogin.Label = "登录";
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnLogin_Click);

            this.btnCompanySelection.Label = "选择公司";
            this.btnCompanySelection.Name = "btnCompanySelection";
            this.btnCompanySelection.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCompanySelection_Click);

            this.btnTemplateMake.Label = "制作模板";
            this.btnTemplateMake.Name = "btnTemplateMake";
            this.btnTemplateMake.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnTemplateMake_Click);

            this.btnTemplateUpload.Label = "上传模板";
            this.btnTemplateUpload.Name = "btnTemplateUpload";
            this.btnTemplateUpload.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnTemplateUpload_Click);

            this.separator1.Name = "separator1";

            this.separator2.Name = "separator2";

            this.separator3.Name = "separator3";

            this.btnViewCompanyData.Label = "查看公司数据";
            this.btnViewCompanyData.Name = "btnViewCompanyData";
            this.btnViewCompanyData.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnViewCompanyData_Click);

            this.btnSaveCompanyData.Label = "保存公司数据";
            this.btnSaveCompanyData.Name = "btnSaveCompanyData";
            this.btnSaveCompanyData.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnSaveCompanyData_Click);

            this.separator4.Name = "separator4";

            this.labelCurrentUser.Label = "用户: 未登录";
            this.labelCurrentUser.Name = "labelCurrentUser";

            this.labelCurrentCompanyName.Label = "公司: 未选择";
            this.labelCurrentCompanyName.Name = "labelCurrentCompanyName";

            this.btnHelp.Label = "帮助";
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnHelp_Click);

            this.separator5.Name = "separator5";

            this.labelCurrentTemplateName.Label = "模板/文档: 未选择";
            this.labelCurrentTemplateName.Name = "labelCurrentTemplateName";

            this.Name = "RunRibbon";
            this.Tabs.Add(this.tabTornelor);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.RunRibbon_Load);
        }
    }
}
