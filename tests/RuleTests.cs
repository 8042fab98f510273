/*
 * Checks rules below the journeys: request signing and encoding directly on Utils and Serializer,
 * and through the ribbon how a company's access turns buttons on and off, an empty template list,
 * a template name that is already taken, and matching field values to content controls by display
 * name.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WelbeLio.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// The timestamp is fixed so the same account gives the same signature; the password holds
        /// +, / and = so an encoding that mishandles them would show.
        /// </summary>
        private static Hashtable Request(string account)
        {
            Hashtable ht = new Hashtable();
            ht["requestData"] = new Hashtable { ["account"] = account, ["password"] = "密码+/=" };
            ht["ts"] = "2026-12-14 12:00:00";
            ht["action"] = "WebApi:User:login";
            ht["format"] = 2;
            ht["key"] = "YOUR_API_KEY";
            ht["secret"] = "YOUR_API_SECRET";
            return ht;
        }

        [Fact]
        public void SignCoversEveryFieldAndEncodingDecodesBack()
        {
            Utils utils = new Utils();
            string sign = utils.CalcSignature(Request("张三"));
            // 32 uppercase hex digits; changing the nested account or the secret changes it, so
            // both are part of what is signed.
            Assert.Matches("^[0-9A-F]{32}$", sign);
            Assert.NotEqual(sign, utils.CalcSignature(Request("张四")));
            Hashtable otherSecret = Request("张三");
            otherSecret["secret"] = "OTHER";
            Assert.NotEqual(sign, utils.CalcSignature(otherSecret));

            string json = new Serializer().Serialize(Request("张三"));
            string encoded = utils.UrlEncode(json);
            Assert.DoesNotContain("+", encoded);
            // Decoding as URL, then Base64, then UTF-8 gives the JSON back, so UrlEncode is Base64
            // of the UTF-8 text, URL-escaped, with no + left in it.
            Assert.Equal(json, Encoding.UTF8.GetString(Convert.FromBase64String(WebUtility.UrlDecode(encoded))));
        }

        [Fact]
        public void AccessCodesOfTheChosenCompanyTurnButtonsOnAndOff() => Harness.Run(h =>
        {
            h.Login();
            h.Then("cmb_company", "杭州乙贸易有限公司", "btn_confirm", null);
            h.Click(h.Ribbon.btnCompanySelection);
            h.ViewDocument();
            Assert.False(h.Ribbon.btnSaveCompanyData.Enabled);
            Assert.False(h.Ribbon.btnTemplateMake.Enabled);

            // No at the leave prompt closes the viewed document, so save is off again while the
            // first company's access turns making and viewing on.
            h.Then("btn_no", null).Then("cmb_company", "杭州甲科技有限公司", "btn_confirm", null);
            h.Click(h.Ribbon.btnCompanySelection);
            Assert.True(h.Ribbon.btnTemplateMake.Enabled && h.Ribbon.btnViewCompanyData.Enabled);
            Assert.False(h.Ribbon.btnSaveCompanyData.Enabled);
        });

        [Fact]
        public void NoTemplatesOnThePortalOpensNothing() => Harness.Run(h =>
        {
            h.Login();
            h.Then("btn_cancel", null);
            // The first view, cancelled at the list, shows the list opens while the seed templates
            // exist, so the later message comes from the emptied list.
            h.Click(h.Ribbon.btnViewCompanyData);
            ((JArray)Harness.Portal.Data["templates"]).Clear();
            h.Click(h.Ribbon.btnViewCompanyData);
            Assert.Equal(new[] { "无可用模板!" }, h.Messages);
            Assert.Equal(0, UserTemplateInfo.template_cnt);
            Assert.Equal(0, h.Word.Documents.Count);
        });

        [Fact]
        public void TakenTemplateNameIsKeptOnCancelAndOverwrittenOnConfirm() => Harness.Run(h =>
        {
            h.Login();
            h.NewTemplateWithField();
            // A taken name brings a confirmation prompt: cancel stores nothing and shows no
            // message, while confirm replaces the file and keeps a single template record.
            h.Then("txt_name", "营业执照信息", "btn_confirm", null).Then("btn_cancel", null);
            h.Click(h.Ribbon.btnTemplateUpload);
            Assert.Empty(h.Messages);
            Assert.Equal("seed-license.docx", (string)Harness.Template("营业执照信息")["muban_url"]);

            h.NewTemplateWithField();
            h.Then("txt_name", "营业执照信息", "btn_confirm", null).Then("btn_confirm", null);
            h.Click(h.Ribbon.btnTemplateUpload);
            Assert.Equal(new[] { "上传成功！" }, h.Messages);
            Assert.Equal("【法定代表人】\tfddbr\t\n", Harness.StoredFile("营业执照信息"));
            Assert.Single(Harness.Portal.Data["templates"]);
        });

        [Fact]
        public void FieldValuesMatchContentControlsByDisplayNameBothWays() => Harness.Run(h =>
        {
            // A template holding a field unknown to the company data, whose stored text is cleared
            // on viewing.
            Harness.Portal.Files["/aliyun/word_muban/match.docx"] =
                Encoding.UTF8.GetBytes("【法定代表人】\tfddbr\t\n【未知字段】\tx\t旧\n【公司名称】\tgsmc\t\n");
            ((JArray)Harness.Portal.Data["templates"]).Add(new JObject { ["id"] = "9", ["muban_name"] = "匹配", ["muban_url"] = "match.docx" });
            h.Login();
            h.ViewDocument("匹配");
            Assert.Equal(new[] { "张三", "", "杭州甲科技有限公司" }, h.Fields.Select(f => f[2]));

            h.Type("【公司名称】", "杭州甲科技股份有限公司");
            h.Type("【未知字段】", "新");
            h.Click(h.Ribbon.btnSaveCompanyData);
            JObject values = (JObject)Harness.Portal.Data["field_values"]["1"];
            // Only known display names are saved, and a value absent from the document, the credit
            // code, keeps its stored value.
            Assert.Equal(new JObject { ["公司名称"] = "杭州甲科技股份有限公司", ["社会信用代码"] = "91330100MA27XY0001", ["法定代表人"] = "张三" }, values,
                JToken.EqualityComparer);
        });
    }
}
