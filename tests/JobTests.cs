/*
 * Walks the add-in's user journeys against the seeded portal: logging in and out, choosing a
 * company, making, opening and uploading templates, viewing and saving company data, help and
 * switching away from an open document. Each test runs through Harness.Run, queues its dialog
 * answers with Then before the click that opens them, and asserts on ribbon labels, open
 * documents, collected messages and portal data. Outages are simulated with Break, which redirects
 * requests whose URL holds a given fragment to an error page or an unreachable port, and mended
 * with Break(null, null) before the next step.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace WelbeLio.Tests
{
    public class JobTests
    {
        /// <summary>
        /// A fresh add-in offers only login; all other actions wait for a signed-in user.
        /// </summary>
        [Fact]
        public void J01_StartShowsTabWithOnlyLoginEnabled() => Harness.Run(h =>
        {
            Assert.Equal("tabTornelor", h.Ribbon.Tabs.Single().Name);
            Assert.True(h.Ribbon.btnLogin.Enabled);
            Assert.False(h.Ribbon.btnCompanySelection.Enabled || h.Ribbon.btnTemplateMake.Enabled || h.Ribbon.btnTemplateUpload.Enabled
                || h.Ribbon.btnViewCompanyData.Enabled || h.Ribbon.btnSaveCompanyData.Enabled);
            Assert.Equal("用户: 未登录", h.Ribbon.labelCurrentUser.Label);
            Assert.Equal("公司: 未选择", h.Ribbon.labelCurrentCompanyName.Label);
        });

        /// <summary>
        /// The wrong password's message box is answered first, then the login dialog, still open,
        /// receives the second queued answer.
        /// </summary>
        [Fact]
        public void J02_LoginWrongPasswordStaysThenLogsIn() => Harness.Run(h =>
        {
            h.Then("txt_account", "zhangsan", "txt_password", "wrong", "btn_login", null)
             .Then("txt_password", "zs123456", "btn_login", null);
            h.Click(h.Ribbon.btnLogin);
            Assert.Equal(new[] { "密码错误!" }, h.Messages);
            // The proxy logs the URL even though its host never resolves, since the portal answers
            // for every host.
            Assert.Contains("https://www.templateportal.example/WebApi/User/login", Harness.Asked);
            Assert.Equal("退出", h.Ribbon.btnLogin.Label);
            Assert.Equal("用户: zhangsan", h.Ribbon.labelCurrentUser.Label);
            Assert.Equal("公司: 杭州甲科技有限公司", h.Ribbon.labelCurrentCompanyName.Label);
            // Upload and save stay off until a template or a document is open.
            Assert.True(h.Ribbon.btnCompanySelection.Enabled && h.Ribbon.btnTemplateMake.Enabled && h.Ribbon.btnViewCompanyData.Enabled);
            Assert.False(h.Ribbon.btnTemplateUpload.Enabled || h.Ribbon.btnSaveCompanyData.Enabled);
        });
    
        /// <summary>
        /// The second click of the login button, now in logout mode, opens no dialog; Click would
        /// fail on one.
        /// </summary>
        [Fact]
        public void J03_Logout() => Harness.Run(h =>
        {
            h.Login();
            h.Click(h.Ribbon.btnLogin);
            Assert.Equal("登录", h.Ribbon.btnLogin.Label);
            Assert.Equal("用户: 未登录", h.Ribbon.labelCurrentUser.Label);
            Assert.Equal("公司: 未选择", h.Ribbon.labelCurrentCompanyName.Label);
            Assert.False(h.Ribbon.btnCompanySelection.Enabled || h.Ribbon.btnTemplateMake.Enabled || h.Ribbon.btnViewCompanyData.Enabled);
        });

        /// <summary>
        /// The second seed company's access allows viewing data but not making templates.
        /// </summary>
        [Fact]
        public void J04_ChooseAnotherCompany() => Harness.Run(h =>
        {
            h.Login();
            h.Then("cmb_company", "杭州乙贸易有限公司", "btn_confirm", null);
            h.Click(h.Ribbon.btnCompanySelection);
            Assert.Equal("公司: 杭州乙贸易有限公司", h.Ribbon.labelCurrentCompanyName.Label);
            Assert.False(h.Ribbon.btnTemplateMake.Enabled);
            Assert.True(h.Ribbon.btnViewCompanyData.Enabled);
        });

        /// <summary>
        /// After a blank template is made, the template button switches to add-field mode and
        /// upload becomes available.
        /// </summary>
        [Fact]
        public void J05_MakeNewBlankTemplate() => Harness.Run(h =>
        {
            h.Login();
            h.Then("rdo_new_local", null, "btn_confirm", null);
            h.Click(h.Ribbon.btnTemplateMake);
            Assert.Equal(1, h.Word.Documents.Count);
            Assert.Empty(h.Fields);
            Assert.Equal("添加字段", h.Ribbon.btnTemplateMake.Label);
            Assert.True(h.Ribbon.btnTemplateUpload.Enabled);
        });

        [Fact]
        public void J06_OpenLocalTemplate() => Harness.Run(h =>
        {
            h.Login();
            string path = h.OpenLocalTemplate();
            Assert.Equal(path, h.Doc.FullName);
            Assert.Equal("【公司名称】", h.Fields.Single()[0]);
            Assert.Equal("模板: 本地.docx", h.Ribbon.labelCurrentTemplateName.Label);
        });

        /// <summary>
        /// The first part answers the template index with an HTML page, which must lead to the
        /// no-templates message rather than an error.
        /// </summary>
        [Fact]
        public void J07_OpenPortalTemplate() => Harness.Run(h =>
        {
            h.Login();
            h.Break("WordMuban/Index", Harness.ErrorPage);
            h.Then("rdo_open_remote", null, "btn_confirm", null);
            h.Click(h.Ribbon.btnTemplateMake);
            Assert.Equal(new[] { "无可用模板!" }, h.Messages);

            h.Break(null, null);
            h.OpenPortalTemplate();
            // The template file is fetched from storage through the proxy, using the seed record's
            // muban_url.
            Assert.Contains("https://storage.example/aliyun/word_muban/seed-license.docx", Harness.Asked);
            Assert.Equal(new[] { "【公司名称】", "【社会信用代码】" }, h.Fields.Select(f => f[0]));
            Assert.Equal("模板: 营业执照信息", h.Ribbon.labelCurrentTemplateName.Label);
            Assert.Equal("添加字段", h.Ribbon.btnTemplateMake.Label);

            // a refused query is no success, and the templates of the last one are not offered again
            Harness.Portal.Data["keys"]["YOUR_API_KEY"] = "rotated";
            // Changing the portal's stored value for the key the add-in sends makes this direct
            // query be refused.
            Assert.False(new TemplateQueryConnector().queryTemplateNames());
        });

        /// <summary>
        /// A new field takes the title that goes with its display name and starts with empty text.
        /// </summary>
        [Fact]
        public void J08_AddFieldToOpenTemplate() => Harness.Run(h =>
        {
            h.Login();
            h.NewTemplateWithField();
            Assert.Equal(new[] { "【法定代表人】", "fddbr", "" }, h.Fields.Single());
        });

        /// <summary>
        /// A successful upload stores the document's lines, closes it and puts the template button
        /// back to making mode.
        /// </summary>
        [Fact]
        public void J09_UploadNewTemplate() => Harness.Run(h =>
        {
            h.Login();
            h.NewTemplateWithField();
            h.Then("txt_name", "股东信息", "btn_confirm", null);
            h.Click(h.Ribbon.btnTemplateUpload);
            Assert.Equal(new[] { "上传成功！" }, h.Messages);
            Assert.Equal("【法定代表人】\tfddbr\t\n", Harness.StoredFile("股东信息"));
            Assert.Equal(0, h.Word.Documents.Count);
            Assert.Equal("制作模板", h.Ribbon.btnTemplateMake.Label);

            // storage down: no record of the template, and its only copy stays
            h.NewTemplateWithField();
            // Only requests to the storage bucket fail, so the portal record step is never
            // reached.
            h.Break("templatebucket.", Harness.Unreachable);
            // A snapshot of the run directory, so the one file the failed upload leaves behind is
            // found by difference; Single asserts there is exactly one.
            string[] before = Directory.GetFiles(".");
            h.Then("txt_name", "董事信息", "btn_confirm", null);
            h.Click(h.Ribbon.btnTemplateUpload);
            Assert.Equal("上传失败！", h.Messages.Last());
            Assert.Null(Harness.Template("董事信息"));
            Assert.Equal("【法定代表人】\tfddbr\t\n", File.ReadAllText(Directory.GetFiles(".").Except(before).Single()));
        });

        /// <summary>
        /// Uploading a template opened from disk also writes the uploaded content back to that
        /// file.
        /// </summary>
        [Fact]
        public void J10_UploadOpenedLocalTemplate() => Harness.Run(h =>
        {
            h.Login();
            string path = h.OpenLocalTemplate();
            h.AddField("【法定代表人】");
            h.Then("txt_name", "本地模板", "btn_confirm", null);
            h.Click(h.Ribbon.btnTemplateUpload);
            Assert.Equal(new[] { "上传成功！" }, h.Messages);
            Assert.Equal("【公司名称】\tgsmc\t\n【法定代表人】\tfddbr\t\n", Harness.StoredFile("本地模板"));
            Assert.Equal(Harness.StoredFile("本地模板"), File.ReadAllText(path));
        });

        /// <summary>
        /// The first upload fails at storage, so the template record keeps its old file and the
        /// edited copy on disk keeps the new field.
        /// </summary>
        [Fact]
        public void J11_UploadOpenedPortalTemplateReplacesIt() => Harness.Run(h =>
        {
            h.Login();
            // storage down: the portal's template is kept, and so is the edited copy
            h.OpenPortalTemplate();
            string kept = h.Doc.FullName;
            h.AddField("【法定代表人】");
            h.Break("template-bucket.", Harness.Unreachable);
            h.Click(h.Ribbon.btnTemplateUpload);
            Assert.Equal("上传失败！", h.Messages.Last());
            Assert.Equal("seed-license.docx", (string)Harness.Template("营业执照信息")["muban_url"]);
            Assert.Contains("【法定代表人】", File.ReadAllText(kept));
            h.Messages.Clear();

            h.Break(null, null);
            h.OpenPortalTemplate();
            string downloaded = h.Doc.FullName;
            h.AddField("【法定代表人】");
            h.Click(h.Ribbon.btnTemplateUpload);
            Assert.Equal(new[] { "上传成功！" }, h.Messages);
            Assert.Equal("【公司名称】\tgsmc\t\n【社会信用代码】\tshxydm\t\n【法定代表人】\tfddbr\t\n", Harness.StoredFile("营业执照信息"));
            // A successful upload of a downloaded template removes the downloaded copy.
            Assert.False(File.Exists(downloaded));
        });

        /// <summary>
        /// Values come from the first seed company's data and fill the fields by display name; the
        /// label switches from the template prefix to the document prefix.
        /// </summary>
        [Fact]
        public void J12_ViewCompanyDataFillsDocument() => Harness.Run(h =>
        {
            h.Login();
            h.ViewDocument();
            Assert.Contains("https://storage.example/aliyun/word_muban/seed-license.docx", Harness.Asked);
            Assert.Equal(new[] { "杭州甲科技有限公司", "91330100MA27XY0001" }, h.Fields.Select(f => f[2]));
            Assert.Equal("文档: 营业执照信息", h.Ribbon.labelCurrentTemplateName.Label);
            Assert.True(h.Ribbon.btnSaveCompanyData.Enabled);
        });

        /// <summary>
        /// A failure at either step, fetching values or saving, must leave the edited document
        /// open; only the save failure shows a message.
        /// </summary>
        [Fact]
        public void J13_SaveCompanyData() => Harness.Run(h =>
        {
            h.Login();
            h.ViewDocument();
            h.Type("【社会信用代码】", "91330100MA27XY0009");
            // the values or the save fail: the edited document stays open
            h.Break("WordField/getFieldValue", Harness.Unreachable);
            h.Click(h.Ribbon.btnSaveCompanyData);
            Assert.Equal(1, h.Word.Documents.Count);
            h.Break("WordField/save", Harness.Unreachable);
            h.Click(h.Ribbon.btnSaveCompanyData);
            Assert.Equal("保存失败", h.Messages.Last());
            // The typed value survives the failed save, in the document and in its file.
            Assert.Equal("91330100MA27XY0009", h.Fields[1][2]);
            Assert.True(File.Exists(h.Doc.FullName));
            h.Messages.Clear();

            h.Break(null, null);
            h.Click(h.Ribbon.btnSaveCompanyData);
            Assert.Equal(new[] { "保存成功" }, h.Messages);
            // The portal stores values per company id, keyed by the display name without its
            // brackets.
            Assert.Equal("91330100MA27XY0009", (string)Harness.Portal.Data["field_values"]["1"]["社会信用代码"]);
            Assert.Equal(0, h.Word.Documents.Count);
            Assert.False(h.Ribbon.btnSaveCompanyData.Enabled);

            // As in J07, changing the portal's value for the app key makes this direct save be
            // refused.
            Harness.Portal.Data["keys"]["YOUR_APP_KEY"] = "rotated";
            Assert.False(new FieldValueSaveConnector().SaveFieldValues(1, new List<string> { "公司名称" }, new List<string> { "杭州甲" }));
        });

        /// <summary>
        /// The help dialog is answered by a custom action that reads its text before closing it.
        /// </summary>
        [Fact]
        public void J14_Help() => Harness.Run(h =>
        {
            string help = null;
            h.Then(f => { help = f.Controls.Find("lbl_help", true)[0].Text; Harness.Set(f, "btn_close", null); });
            h.Click(h.Ribbon.btnHelp);
            Assert.Contains("制作模板", help);
        });

        /// <summary>
        /// Cancel at the prompt keeps the document; No discards it, deleting the downloaded copy,
        /// and then the company dialog is cancelled.
        /// </summary>
        [Fact]
        public void J15_SwitchingAwayAsksFirst() => Harness.Run(h =>
        {
            h.Login();
            h.OpenPortalTemplate();
            string downloaded = h.Doc.FullName;
            h.Then("btn_cancel", null);
            h.Click(h.Ribbon.btnCompanySelection);
            Assert.Equal(1, h.Word.Documents.Count);

            h.Then("btn_no", null).Then("btn_cancel", null);
            h.Click(h.Ribbon.btnCompanySelection);
            Assert.Equal(0, h.Word.Documents.Count);
            Assert.False(File.Exists(downloaded));
            Assert.Equal("制作模板", h.Ribbon.btnTemplateMake.Label);

            h.ViewDocument();
            h.Type("【公司名称】", "杭州甲科技股份有限公司");
            // a save that fails stops the switch
            h.Break("WordField/save", Harness.Unreachable);
            h.Then("btn_yes", null);
            h.Click(h.Ribbon.btnViewCompanyData);
            Assert.Equal("保存失败", h.Messages.Last());
            Assert.Equal(1, h.Word.Documents.Count);
            h.Messages.Clear();

            h.Break(null, null);
            // Yes now saves, then the template list that follows is cancelled, leaving no document
            // open.
            h.Then("btn_yes", null).Then("btn_cancel", null);
            h.Click(h.Ribbon.btnViewCompanyData);
            Assert.Equal(new[] { "保存成功" }, h.Messages);
            Assert.Equal("杭州甲科技股份有限公司", (string)Harness.Portal.Data["field_values"]["1"]["公司名称"]);
            Assert.Equal(0, h.Word.Documents.Count);
        });

        /// <summary>
        /// Connectors called directly, with no ribbon click behind them.
        /// </summary>
        [Fact]
        public void J16_ConnectorsWithoutRibbonCaller() => Harness.Run(h =>
        {
            string path = Path.GetFullPath("校验.docx");
            File.WriteAllText(path, "【法定代表人】\tfddbr\t\n");
            Assert.True(new TemplateValidateConnector().ValidateTemplate(path));
            // Validation uploads the file to storage under its own file name.
            Assert.Equal(File.ReadAllBytes(path), Harness.Portal.Files["/aliyun/word_muban/校验.docx"]);
            Assert.True(new TemplateGetByIdConnector().TemplateGetById());

            // A missing file and a refused key both give false.
            Assert.False(new TemplateValidateConnector().ValidateTemplate(Path.GetFullPath("缺失.docx")));
            Harness.Portal.Data["keys"]["YOUR_API_KEY"] = "rotated";
            Assert.False(new TemplateValidateConnector().ValidateTemplate(path));
        });
    }
}
