/*
 * Switches the user's current company on the server and copies the reply into process-wide static
 * state. ChangeCompany builds a signed JSON body through getRequestBody, URL-encodes it into a
 * form POST, reads the reply and deserializes it into ResponseObject. It then runs
 * getCurrentCompanyPermission, which rewrites the four UserAccessList flags from the reply's
 * accessList. After that, setCurrentCompany writes the company id, name and creator id into
 * CurrentUserCompanySelection. The instance table ht is reused for every request body this object
 * builds, and any exception along the way is logged and turned into a false result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace WelbeLio
{
    class CompanyChangeConnector
    {
        /// <summary>
        /// Turns the request table into the JSON text that is URL-encoded and posted. It is created
        /// once in the constructor and used for every call.
        /// </summary>
        private Serializer serializer;
        /// <summary>
        /// Supplies the debug output, request signature and URL encoding that every step of this
        /// class relies on.
        /// </summary>
        private Utils __utils = new Utils();
        /// <summary>
        /// Top-level request table shared by every getRequestBody call on this instance. Each call
        /// writes the same keys again, overwriting the values from the previous call rather than
        /// starting from an empty table.
        /// </summary>
        Hashtable ht = new Hashtable();

        public CompanyChangeConnector()
        {
            this.serializer = new Serializer();
        }
        
        // 获得当前用户的权限。
        private bool getCurrentCompanyPermission(ResponseObject response)
        {
            // Clears all four UserAccessList flags first, so a reply with a null accessList, or
            // one naming none of the tokens, leaves every permission off. It returns false only in
            // the null case. A null response or data throws instead, and the exception reaches
            // ChangeCompany's catch.
            __utils.outputDebug("<- ChangeCompany Response: getCurrentCompanyPermission()");

            // 设置所有的权限为不开放
            UserAccessList.template_make_enabled = false;
            UserAccessList.template_upload_enabled = false;
            UserAccessList.view_company_data_enabled = false;
            UserAccessList.save_company_data_enabled = false; 
            
            // 返回的权限值为空
             object obj_accesses = response.data.accessList;
            if (obj_accesses == null)
            {
                return false;
            }

            // 返回的权限值不为空
            String str_accesses = obj_accesses.ToString();

            // accessList is typed object, so Json.NET keeps it as a JSON token, or as a plain
            // value for a scalar, and ToString gives its text. Each check below is a
            // case-sensitive substring search on that text. For accessList
            // ["ADDTEMPLET","READDATA"], only template_make_enabled and view_company_data_enabled
            // become true, and any entry that contains a token grants it.
            if (str_accesses.IndexOf("ADDTEMPLET")>=0)
            {
                UserAccessList.template_make_enabled = true;
            }

            if (str_accesses.IndexOf("UPLOADTEMPLET") >= 0)
            {
                UserAccessList.template_upload_enabled = true;
            }

            if (str_accesses.IndexOf("READDATA") >= 0)
            {
                UserAccessList.view_company_data_enabled = true;
            }

            if (str_accesses.IndexOf("UPDATEDATA") >= 0)
            {
                UserAccessList.save_company_data_enabled = true;
            }
            
            // True only says an accessList was present, even if it granted nothing.
            return true;
        }



        // 设置当前的公司
        private void setCurrentCompany(ResponseObject response)
        {
            // Requires response.data.company to be non-null, otherwise the member access throws
            // and ChangeCompany returns false. In that case the permission flags set just before
            // stay as written.
            __utils.outputDebug("<- ChangeCompany Response: setCurrentCompany()");
            Company company = response.data.company;
            
            // All three selection values come from the same company object in the reply.
            // user_id_selected takes that company's create_user_id, not the user argument passed
            // to ChangeCompany.
            CurrentUserCompanySelection.company_id_selected = company.company_id ;
            CurrentUserCompanySelection.company_name_selected = company.name ;
            CurrentUserCompanySelection.user_id_selected = company.create_user_id;

            String str;
            str = String.Format("<- ChangeCompany Response: The current selected company id is {0}", company.company_id);
            __utils.outputDebug(str);
            str = String.Format("<- ChangeCompany Response: The current selected company name is {0}", company.name);
            __utils.outputDebug(str);
            str = String.Format("<- ChangeCompany Response: The current selected company create_user_id is {0}", company.create_user_id);
            __utils.outputDebug(str);
        }



        // 这个跟加密算法有关
        private string getRequestBody(string user, int company_id)
        {
            // The user id goes in as a string and the company id as an int, nested under ht's
            // requestData key.
            Hashtable requestData = new Hashtable ();

            requestData["user_id"]= user;
            requestData["company_id"] = company_id ;

            ht["requestData"] = requestData;

            // Local time to the second in yyyy-MM-dd HH:mm:ss form, which is 19 characters. It is
            // part of the table handed to CalcSignature.
            string str = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); 
            ht["ts"] = str;

            ht["action"] = "WebApi:User:changeCompany";
            // action selects the server operation and format is the integer 2. Both are in the
            // table when it is signed below.
            ht["format"] = 2;
            ht["key"] = "YOUR_APP_KEY";
            ht["secret"] = "YOUR_APP_SECRET";

            // Signed while secret is still in the table. secret is then removed before
            // serializing, so the posted JSON holds requestData, ts, action, format, key and the
            // lowercased sign, but not secret.
            string signature = __utils.CalcSignature(ht);

            ht["sign"] = signature.ToLower();
            ht.Remove("secret");
            string requestBodyJson = serializer.Serialize(ht);
            return requestBodyJson;
        }

        // Post the request and handle the response.
        public bool ChangeCompany(string user, int company_id )
        {
            // The result depends only on whether an exception was thrown. True means the reply was
            // read, parsed and applied to UserAccessList and CurrentUserCompanySelection.
            __utils.outputDebug("-> ChangeCompany Request: begin");

            try
            {
                WebRequest request = WebRequest.Create("http://www.service-host.example/WebApi/User/changeCompany");

                string strData = getRequestBody(user, company_id);

                // The whole JSON body becomes a single form value. The posted text is requestData=
                // followed by the encoded JSON, then the fixed pair &apiFrom=2.
                string urlEncodedData = __utils.UrlEncode(strData);

                // Preparing to post the data.
                StringBuilder urlParams = new StringBuilder();
                urlParams.Append("requestData=");
                urlParams.Append(urlEncodedData);

                // The fixed field and value.
                urlParams.Append("&apiFrom=2");

                // Convert to the data from string to bits for the post data.
                string postData = urlParams.ToString();
                // The form text is encoded as UTF-8, and the byte array is both the length source
                // and the data written.
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);

                // Set the properties of the request.
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // ContentLength is the byte count, not the character count, and it must be set
                // before GetRequestStream opens the body stream.
                request.ContentLength = byteArray.Length;

                // Disposing the stream completes the request body. GetResponse then waits for the
                // reply and throws a WebException on an HTTP error status, which the catch turns
                // into false.
                using (Stream dataStream = request.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                // Begin to handle the response from the server.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // The body is read to the end before the response is closed. It must be valid JSON
                // shaped like ResponseObject, or DeserializeObject throws.
                String responseContent = new StreamReader(response.GetResponseStream()).ReadToEnd();
                response.Close();

                ResponseObject responseObject = JsonConvert.DeserializeObject<ResponseObject>(responseContent);
                // Permissions are applied before the company. A reply with an accessList but no
                // company therefore updates the flags before setCurrentCompany throws.
                getCurrentCompanyPermission(responseObject);
                setCurrentCompany(responseObject);

                __utils.outputDebug("-> ChangeCompany Request: end");
                return true;
            }
            catch (Exception ex)
            {
                // Failures here only go to debug output; unlike the other connectors, no message
                // box is shown.
                __utils.outputDebug("-> ChangeCompany Request: " + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Deserialization target for the company object in the reply. This class reads only
        /// company_id, name and create_user_id, and members typed object accept whatever JSON value
        /// the server sends, including null.
        /// </summary>
        public class Company
        {
            public string company_id { get; set; }
            public string index_show { get; set; }
            public object account { get; set; }
            public object code { get; set; }
            public object qr_code { get; set; }
            public string name { get; set; }
            public string short_name { get; set; }
            public string is_apply { get; set; }
            public string type { get; set; }
            public string status { get; set; }
            public string license_src { get; set; }
            public string structure_src { get; set; }
            public string tax_src { get; set; }
            public string province { get; set; }
            public string city { get; set; }
            public string district { get; set; }
            public string address { get; set; }
            public string office_call { get; set; }
            public string fax { get; set; }
            public string web_site { get; set; }
            public string zip_code { get; set; }
            public string contact_person { get; set; }
            public string invite_company_id { get; set; }
            public string create_time { get; set; }
            public string create_user_id { get; set; }
            public string update_time { get; set; }
            public string update_user_id { get; set; }
            public string logo { get; set; }
            public string sort { get; set; }
            public string registration_code { get; set; }
            public string zhuce_code { get; set; }
            public string duty_company_type_id { get; set; }
            public string residence { get; set; }
            public string registered_capital { get; set; }
            public string scope_business { get; set; }
            public string registration_authority { get; set; }
            public string approved_date { get; set; }
            public string registration_status { get; set; }
            public string start_run_date { get; set; }
            public string end_run_date { get; set; }
            public string information_sources_id { get; set; }
            public string information_update_date { get; set; }
            public string company_source { get; set; }
            public string is_register { get; set; }
            public string zone_company_id { get; set; }
            public string registration_time { get; set; }
            public string registration_unit { get; set; }
            public object first_tax_year_month { get; set; }
            public string company_status { get; set; }
            public string company_provider_type { get; set; }
            public string revocation_time { get; set; }
            public string annual_inspection_status { get; set; }
            public string total_amount_capital_contribution { get; set; }
            public string establishment_date { get; set; }
            public string complete_time { get; set; }
            public string is_complete { get; set; }
            public string organization_code { get; set; }
            public string approve_applicant_status { get; set; }
            public string approve_applicant_time { get; set; }
            public string approve_applicant_remark { get; set; }
            public string __invalid_name__identity_font_card { get; set; }
            public string __invalid_name__identity_back_card { get; set; }
            public string aoic_id { get; set; }
            public string town_id { get; set; }
            public string ipo_id { get; set; }
            public string syn_from { get; set; }
            public string syn_uid { get; set; }
            public string apply_applicant_time { get; set; }
            public string industry_code { get; set; }
            public string industry_name { get; set; }
            public string version { get; set; }
            public string taxpayer_code { get; set; }
            public string tax { get; set; }
            public string vat_tax_type { get; set; }
            public string is_empty_company { get; set; }
            public string is_delete { get; set; }
            public string delete_date { get; set; }
            public object tenant_id { get; set; }
            public object tenant_name { get; set; }
            public object tenant_admin_email { get; set; }
            public object tenant_admin_phone { get; set; }
            public object tenant_disabled { get; set; }
            public object ser_processing_time { get; set; }
            public object ser_volume { get; set; }
            public string service_tag { get; set; }
            public string service_detail { get; set; }
            public string has_ower { get; set; }
            public string company_user_relation { get; set; }
            public string inviter_user_id { get; set; }
            public string active_code { get; set; }
            public string approve_admin_time { get; set; }
            public string approve_admin_remark { get; set; }
            public string contact { get; set; }
            public string contact_phone { get; set; }
            public object contact_email { get; set; }
            public object contact_qq { get; set; }
            public object contact_wechat { get; set; }
            public object pid { get; set; }
            public string is_zone_company { get; set; }
            public string is_complete_gongshang_information { get; set; }
            public string manual_audit_status { get; set; }
            public object old_name { get; set; }
            public object modify_time { get; set; }
            public object modify_user_id { get; set; }
            public string verify_status { get; set; }
            public object verify_time { get; set; }
            public object verify_user_id { get; set; }
            public string business_information_complete { get; set; }
            public string create_zone_company_id { get; set; }
            public string add_reason { get; set; }
            public string has_requirement { get; set; }
            public string belong_company_id { get; set; }
            public string development_area_id { get; set; }
            public string fengxianfenqu_id { get; set; }
        }

        /// <summary>
        /// Payload of the reply. It carries the company to select and the raw accessList that is
        /// scanned for permission tokens.
        /// </summary>
        public class Data
        {
            public object companyUser { get; set; }
            public Company company { get; set; }
            public List<object> group_ids { get; set; }
            public object group_id { get; set; }
            public object accessList { get; set; }
        }

        /// <summary>
        /// Top-level reply shape; data is the part the two update methods consume.
        /// </summary>
        public class ResponseObject
        {
            public string dataType { get; set; }
            public int status { get; set; }
            public string msg { get; set; }
            public Data data { get; set; }
            public string url { get; set; }
        }

        


    }
}
