/*
 * Uploads a local template file to OSS under a fresh GUID-based name, then registers it with the
 * WordMuban save action, tagged with the selected user and company ids. UploadLocalTemplate does
 * the storage upload first. A PutObject failure is rethrown into the outer catch, so the portal
 * request runs only after a successful upload. It then builds the signed body with getRequestBody
 * and posts it. A duplicate-name reply is recognised by its text and reported through
 * rspErrorString; otherwise success means status 1 in the parsed reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;

using Aliyun.OSS;


namespace WelbeLio
{
    class TemplateSaveConnector
    {
        private Serializer serializer;
        /// <summary>
        /// After a false result this holds "模板名称已存在" (template name already exists) or "系统错误"
        /// (system error). A false caused by a status other than 1 leaves it unchanged.
        /// </summary>
        public String rspErrorString = "";
        Utils __utils = new Utils();
        private Hashtable ht = new Hashtable();

        public class Datum
        {
            public string field_id { get; set; }
            public string field_name { get; set; }
            public string field_title { get; set; }
            public string field_type { get; set; }
            public string field_status { get; set; }
            public string field_sort { get; set; }
        }

        /// <summary>
        /// Only status is read from the parsed reply.
        /// </summary>
        public class RootObject
        {
            public string dataType { get; set; }
            public int status { get; set; }
            public string msg { get; set; }
            public List<Datum> data { get; set; }
            public string url { get; set; }
        }

        public TemplateSaveConnector()
        {
            this.serializer = new Serializer();                                 // json serializer
        }

        /// <summary>
        /// The unsigned ids are cast to int before going into the table.
        /// </summary>
        private string getRequestBody(string templateName, string template_url, uint create_type, uint create_user_id, uint company_id )
        {
            /**    拼接请求参数    **/
            Hashtable temp_ht = new Hashtable();    // Sub hash table
            temp_ht["muban_name"] = templateName;
            temp_ht["muban_url"] = template_url;
            // In an unchecked context, values above int.MaxValue wrap to negative numbers; for
            // example 3000000000 becomes -1294967296.
            temp_ht["create_type"] = (int)create_type;
            temp_ht["create_user_id"] = (int)create_user_id;
            temp_ht["company_id"] = (int)company_id;
            ht["requestData"] = temp_ht;
            String nowTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            ht["ts"] = nowTime;
            ht["action"] = "WebApi:WordMuban:save";
            ht["format"] = 2;
            ht["key"] = "YOUR_API_KEY";
            ht["secret"] = "YOUR_API_SECRET";
            String sign = __utils.CalcSignature(ht);
            ht["sign"] = sign.ToLower();                        //portal need to convert all lower case to do MD5 sign calculation
            // Removed after signing, so the serialized body carries the sign but not the secret.
            ht.Remove("secret");

            String strJsonRequest = this.serializer.Serialize(ht);
            /**    Verify request     **/
             this.serializer.Deserialize(strJsonRequest);
            return strJsonRequest;
        }

        /// <summary>
        /// fileToUpload is a local path. templateName is sent as muban_name and need not match the
        /// file name.
        /// </summary>
        public bool UploadLocalTemplate(string fileToUpload, string templateName)
        {
            __utils.outputDebug("-> UploadLocalTemplate Request: begin");
            try
            {
                String endpoint = "http://oss-cn-hangzhou.aliyuncs.com";
                String accessKeyId = "YOUR_OSS_ACCESS_KEY_ID";
                String accessKeySecret = "YOUR_OSS_ACCESS_KEY_SECRET";
                String bucketName = "templatebucket";
                // Takes the text after the last '.'; for example "report.v2.docx" gives "docx". A
                // path with no dot yields the whole path, because LastIndexOf returns -1 and the
                // substring starts at 0.
                string extention = fileToUpload.Substring(fileToUpload.LastIndexOf(".") + 1, fileToUpload.Length - fileToUpload.LastIndexOf(".") - 1);
                // Guid.NewGuid gives each upload a new object key.
                var filename_to_upload = Guid.NewGuid().ToString() + "." + extention;   //formed like this: 31d332cb-3a50-46f5-abca-9df51ddedc71.doc
                var key_to_upload = "aliyun/word_muban/" + filename_to_upload;
                var message = string.Format("TemplateSaveConnector-> UploadLocalTemplate: the short OSS Template URL is {0}", filename_to_upload);
                __utils.outputDebug(message);
                // The portal receives only the short name such as "<guid>.docx", without the
                // storage prefix or host.
                var template_url = filename_to_upload;
                {
                    // create client    
                    OssClient client = new OssClient(endpoint, accessKeyId, accessKeySecret);

                    {
                        try
                        {
                            // This overload reads the file from the local path and stores it under
                            // key_to_upload in the bucket.
                            client.PutObject(bucketName, key_to_upload, fileToUpload);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Put object failed, {0}", ex.Message);
                            // Rethrowing sends control to the outer catch, so no portal request is
                            // made and the caller sees "system error".
                            throw;
                        }
                    }

                    WebRequest request = WebRequest.Create("http://www.templateportal.example/WebApi/WordMuban/save");
                    /**     BEGIN to encode request as base 64    **/
                    uint create_type = 2;
                    // Both ids come from the selection made at login. A value that cannot be
                    // converted to an unsigned integer throws and ends as "system error".
                    var create_user_id = Convert.ToUInt32(CurrentUserCompanySelection.user_id_selected);
                    var company_id = Convert.ToUInt32(CurrentUserCompanySelection.company_id_selected);
                    message = string.Format("TemplateSaveConnector-> UploadLocalTemplate: The current user id, {0}", create_user_id);
                    __utils.outputDebug(message);
                    message = string.Format("TemplateSaveConnector-> UploadLocalTemplate: The current company id, {0}", company_id);
                    __utils.outputDebug(message);
                    String strJsonRequest = getRequestBody(templateName, template_url, create_type, create_user_id, company_id);
                    String strBase64 = __utils.UrlEncode(strJsonRequest);
                    StringBuilder strPost = new StringBuilder();
                    strPost.Append("requestData=");                 // First key: requestData
                    strPost.Append(strBase64);                               // Append as second value: strBase64(json)
                    strPost.Append("&apiFrom=2");                              // Third key: Append format data type
                    String postData = strPost.ToString();
                    // Create POST data and convert it to a byte array.  
                    byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                    /**     END    **/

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
                    // Get the stream containing content returned by the server.  
                    Stream responseStream = response.GetResponseStream();
                    // Open the stream using a StreamReader for easy access.  
                    StreamReader reader = new StreamReader(responseStream);
                    // Read the content.  
                    string responseFromServer = reader.ReadToEnd();
                    response.Close();
                    // Duplicate names are found by searching the raw text before parsing. The same
                    // text titles the Operation dialog.
                    if (responseFromServer.IndexOf("模板名称已存在") >= 0)
                    {
                        this.rspErrorString = "模板名称已存在";
                        return false;
                    }
                    RootObject templateInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(responseFromServer);

                    __utils.outputDebug("-> UploadLocalTemplate Request: end");
                    // Any status other than 1 returns false and leaves rspErrorString as it was.
                    return templateInfo.status == 1;
                }
            }
            catch (Exception)
            {
                // Every failure, including upload, conversion, network and parsing, collapses into
                // this one message.
                this.rspErrorString = "系统错误";
                return false;
            }
        }
    }

}
