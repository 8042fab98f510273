/*
 * Plain data holders: a company entry with its id, name and user id, and a template entry with its
 * name and storage URL.
 */
namespace WelbeLio
{
    public class UserCompanyInfo
    {
        public string company_id { get; set; }

        public string name { get; set; }

        public string user_id { get; set; }
    }

    public class UserTemplateField
    {
        public string template_name { get; set; }// 这是模板上传的时候，模板的文件名
       
        public string template_url { get; set; }// 这个是OSS服务器上该模板的Url 
    }

}
