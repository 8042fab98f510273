/*
 * Builds the template-switch prompt by passing the base a question containing the template name
 * plus an upload label.
 */
namespace WelbeLio
{
    // 切换前询问已打开的模板: 是 = 上传, 否 = 关闭, 取消 = 留在当前模板
    public class FormOpenedTemplateOperation : FormOpenedDocumentOperation
    {
        public FormOpenedTemplateOperation(string templateName)
            : base("模板 " + templateName + " 已打开, 是否上传?", "上传")
        {
            this.Name = "FormOpenedTemplateOperation";
            this.Text = "当前模板";
        }
    }
}
