using System.Linq;
using Xunit;

namespace WelbeLio.Tests
{
    public class JobTests
    {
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

        [Fact]
        public void J02_LoginWrongPasswordStaysThenLogsIn() => Harness.Run(h =>
        {
            h.Then("txt_account", "zhangsan", "txt_password", "wrong", "btn_login", null)
             .Then("txt_password", "zs123456", "btn_login", null);
            h.Click(h.Ribbon.btnLogin);
            Assert.Equal(new[] { "密码错误!" }, h.Messages);
            Assert.Equal("退出", h.Ribbon.btnLogin.Label);
            Assert.Equal("用户: zhangsan", h.Ribbon.labelCurrentUser.Label);
            Assert.Equal("公司: 杭州甲科技有限公司", h.Ribbon.labelCurrentCompanyName.Label);
            Assert.True(h.Ribbon.btnCompanySelection.Enabled && h.Ribbon.btnTemplateMake.Enabled && h.Ribbon.btnViewCompanyData.Enabled);
            Assert.False(h.Ribbon.btnTemplateUpload.Enabled || h.Ribbon.btnSaveCompanyData.Enabled);
        });
    }
}
