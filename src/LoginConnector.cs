/*
 * Logs a user in and, on success, fills the shared permission flags and the company selection that
 * TemplateSaveConnector later reads. Login builds a signed JSON body in getRequestBody, passes it
 * through __utils.UrlEncode into a form field and posts it. It checks the raw reply for a
 * wrong-password marker before deserializing into ResponseObject. The three private steps then run
 * in a fixed order: getCurrentCompanyPermission gates the rest, getAllCompaniesUnderCurrentUser
 * rebuilds the company list, and setCurrentCompany records the selected company. Every failure
 * path returns false and leaves a readable message in rspErrorString.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections;
using System.Collections.Generic;

namespace WelbeLio
{
    internal class LoginConnector
    {
        Serializer serializer;
        /// <summary>
        /// Top-level request table. getRequestBody writes its keys and removes "secret", and the
        /// table keeps its other entries after the call.
        /// </summary>
        private Hashtable ht = new Hashtable();
        /// <summary>
        /// Holds the reason after Login returns false: a fixed Chinese text for no permission,
        /// wrong password or no network, otherwise the exception message. It is never cleared on
        /// success, so read it only after a false result.
        /// </summary>
        public String rspErrorString = "";
        Utils __utils = new Utils();

        // *
        // * Constructor
        // *
        public LoginConnector()
        {
            this.serializer = new Serializer();                                 // json serializer
        }

        /// <summary>
        /// Returns false only when the reply lists no companies. A missing or empty permission list
        /// still lets login go on, with all four features switched off.
        /// </summary>
        private bool getCurrentCompanyPermission(ResponseObject response)
        {
            __utils.outputDebug("<- Login Response: getCurrentCompanyPermission()");
            List<AllCompany> allCompany = response.data.allCompany;
            // A reply without allCompany throws here, and Login's catch turns that into
            // rspErrorString.
            int currentCompanyCount = allCompany.Count;
            if (currentCompanyCount == 0)
            {
                // Message reads "no corresponding permission!".
                this.rspErrorString = "无对应权限!";
                UserAccessList.template_make_enabled = false;
                UserAccessList.template_upload_enabled = false;
                UserAccessList.view_company_data_enabled = false;
                UserAccessList.save_company_data_enabled = false;
                return false;
            }
            // All four flags are reset before the list is read, so permissions from an earlier
            // login never carry over. Each flag is then switched on only if its word appears.
            UserAccessList.template_make_enabled = false;
            UserAccessList.template_upload_enabled = false;
            UserAccessList.view_company_data_enabled = false;
            UserAccessList.save_company_data_enabled = false;
            object accessList = response.data.accessList;
            if (accessList == null) { return true; }
            // Matching is a case-sensitive substring search over the token's text. Example: text
            // containing "READDATA" and "UPDATEDATA" but neither template word turns on view and
            // save and leaves both template flags false.
            String str = accessList.ToString();
            if (str.IndexOf("ADDTEMPLET") >= 0)
            {
                UserAccessList.template_make_enabled = true;
            }
            if (str.IndexOf("UPLOADTEMPLET") >= 0)
            {
                UserAccessList.template_upload_enabled = true;
            }
            if (str.IndexOf("READDATA") >= 0)
            {
                UserAccessList.view_company_data_enabled = true;
            }
            if (str.IndexOf("UPDATEDATA") >= 0)
            {
                UserAccessList.save_company_data_enabled = true;
            }
            return true;
        }

        /// <summary>
        /// Copies every company in the reply into the shared list. user_id is filled from each
        /// company's create_user_id.
        /// </summary>
        private void getAllCompaniesUnderCurrentUser(ResponseObject response)
        {
            __utils.outputDebug("<- Login Response: getAllCompaniesUnderCurrentUser()");
            List<AllCompany> allCompany = response.data.allCompany;
            int currentCompanyCount = allCompany.Count;
            // The list is replaced, not appended to, so a second login drops the companies from
            // the first. The count only sets the initial capacity.
            CurrentUserCompanySelection.companies = new List<UserCompanyInfo>(currentCompanyCount);
            foreach (var com in allCompany)
            {
                UserCompanyInfo usrCompany = new UserCompanyInfo();
                usrCompany.company_id = com.company_id;
                usrCompany.name = com.name;
                usrCompany.user_id = com.create_user_id;
                String msg = string.Format("<- Login Response: The current company id is {0}", com.company_id);
                __utils.outputDebug(msg);
                msg = string.Format("<- Login Response: The current company name is {0}", com.name);
                __utils.outputDebug(msg);
                msg = string.Format("<- Login Response: The current company create_user_id is {0}", com.create_user_id);
                __utils.outputDebug(msg);
                CurrentUserCompanySelection.companies.Add(usrCompany);
            }
        }

        /// <summary>
        /// The selected company comes from data.company, separate from allCompany. If it is absent,
        /// this throws and Login reports the exception message. TemplateSaveConnector later
        /// converts these ids to unsigned integers.
        /// </summary>
        private void setCurrentCompany(ResponseObject response)
        {
            __utils.outputDebug("<- Login Response: setCurrentCompany()");
            Company com = response.data.company;
            CurrentUserCompanySelection.company_id_selected = com.company_id;
            CurrentUserCompanySelection.company_name_selected = com.name;
            CurrentUserCompanySelection.user_id_selected = com.create_user_id;
            String msg = string.Format("<- Login Response: The current selected company id is {0}", com.company_id);
            __utils.outputDebug(msg);
            msg = string.Format("<- Login Response: The current selected company name is {0}", com.name);
            __utils.outputDebug(msg);
            msg = string.Format("<- Login Response: The current selected company create_user_id is {0}", com.create_user_id);
            __utils.outputDebug(msg);
        }

        private String getRequestBody(string user, string password)
        {
            /**    拼接请求参数    **/
            Hashtable temp_ht = new Hashtable();    // Sub hash table
            temp_ht["account"] = user;      // Send user
            temp_ht["password"] = password;      // Send password
            // Credentials go in a nested table under requestData, beside the top-level routing
            // fields.
            ht["requestData"] = temp_ht;
            // Local time, second precision, for example "2024-01-05 09:30:00".
            String nowTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            ht["ts"] = nowTime;
            ht["action"] = "WebApi:User:login";
            ht["format"] = 2;
            ht["key"] = "YOUR_API_KEY";
            ht["secret"] = "YOUR_API_SECRET";
            // The signature is computed while "secret" is still in the table, then "secret" is
            // removed before serializing, so the posted JSON carries the sign but not the secret.
            String sign = __utils.CalcSignature(ht);
            ht["sign"] = sign.ToLower();                        //portal need to convert all lower case to do MD5 sign calculation
            ht.Remove("secret");

            String strJsonRequest = this.serializer.Serialize(ht);
            return strJsonRequest;
        }

        // *
        // * The login method - need to call the /user/login/ URL.
        // *
        public bool Login(String user, String password)
        {
            // Create a request using a URL that can receive a post.   
            __utils.outputDebug("-> Login Request: begin");
            try
            {
                WebRequest request = WebRequest.Create("https://www.templateportal.example/WebApi/User/login");
                String strJsonRequest = getRequestBody(user, password);
                // The encoded JSON becomes the requestData form value, and a second field is
                // appended, giving requestData=<encoded>&apiFrom=2 as the body.
                String strBase64 = __utils.UrlEncode(strJsonRequest);
                StringBuilder strPost = new StringBuilder();
                strPost.Append("requestData=");                 // First key: requestData
                strPost.Append(strBase64);                               // Append as second value: strBase64(json)
                strPost.Append("&apiFrom=2");                              // Third key: Append format data type
                String postData = strPost.ToString();
                // Create POST data and convert it to a byte array.  
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                // Set the ContentType property of the WebRequest.  
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // Set the ContentLength property of the WebRequest.  
                request.ContentLength = byteArray.Length;
                // Get the request stream.  
                using (Stream dataStream = request.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    // Close the Stream object.  
                }
                // Get the response.  
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                {
                    // Get the stream containing content returned by the server.  
                    Stream dataStream = response.GetResponseStream();
                    // Open the stream using a StreamReader for easy access.  
                    StreamReader reader = new StreamReader(dataStream);
                    // Read the content.  
                    string responseFromServer = reader.ReadToEnd();
                    // The whole body has been read into a string before the response is closed.
                    response.Close();
                    // The wrong-password text is checked on the raw reply before deserialization.
                    // Such a reply returns false without building a ResponseObject, and the
                    // message reads "wrong password!".
                    if (responseFromServer.IndexOf("密码错误") >= 0)
                    {
                        rspErrorString = "密码错误!";
                        return false;
                    }
                    ResponseObject responseObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseObject>(responseFromServer);

                    // The permission check runs first. If it fails, the company list and the
                    // selection keep the values from before this call.
                    if (!getCurrentCompanyPermission(responseObject)) { return false; }
                    getAllCompaniesUnderCurrentUser(responseObject);
                    // Runs after the list is rebuilt, so both reflect the same reply.
                    setCurrentCompany(responseObject);

                    __utils.outputDebug("-> Login Request: end");
                    return true;
                }
            }
            catch (Exception e)
            {
                rspErrorString = e.Message;
                // Matches the Chinese text of an unresolvable-remote-name error and replaces it
                // with "not connected to the network, please connect and try again". Any other
                // exception message passes through unchanged.
                if (rspErrorString.IndexOf("未能解析此远程名称") >= 0)
                {
                    rspErrorString = "未连接网络,请连接网络后再试";
                }
                return false;
            }
        }
    }

}
