/*
 * Only setSelected differs from the base form, so a confirmed choice fills the document name and
 * URL instead of the template ones, while loading and the list are inherited.
 */
namespace WelbeLio
{
    // 公司文档即平台上的模板: 列表与选择同 FormTemplateSelection, 选中的记为文档
    public class FormDocumentSelection : FormTemplateSelection
    {
        public FormDocumentSelection()
        {
            this.Name = "FormDocumentSelection";
            this.Text = "选择文档";
        }

        public bool LoadDocumentsAvailable()
        {
            return LoadTemplatesAvailable();
        }

        public string GetDocumentSelected()
        {
            // Still holds the previous choice if this dialog was cancelled.
            return UserTemplateInfo.document_name_selected;
        }

        protected override void setSelected(UserTemplateField template)
        {
            UserTemplateInfo.document_name_selected = template.template_name;
            UserTemplateInfo.document_url_selected = template.template_url;
        }
    }
}
