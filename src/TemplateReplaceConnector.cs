/*
 * Uploads a local template file to object storage and then tells the server to replace the named
 * template with it. ReplaceRemoteTemplate derives the file extension and uploads the file under a
 * new GUID-based key with an OSS client. Only after a successful upload does it post a signed
 * request pairing the template name with the uploaded file name. The result is true when the
 * reply's status equals 1; any failure shows a message box and returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

using Aliyun.OSS;

namespace WelbeLio
{
    class TemplateReplaceConnector
    {
        private Serializer serializer;
        private Utils __utils = new Utils();
        
        /// <summary>
        /// Top-level request table shared by calls on this instance.
        /// </summary>
        Hashtable ht = new Hashtable();
        
        public TemplateReplaceConnector()
        {
            this.serializer = new Serializer();
        }

        private string getRequestBody(string templateName, string template_url )
        {
            Hashtable requestData = new Hashtable();
            // requestData pairs the template name with the stored file name passed in by
            // ReplaceRemoteTemplate.
            requestData["muban_name"] = templateName;
            requestData["muban_url"] = template_url;
            
            ht["requestData"] = requestData;

            string str = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            ht["ts"] = str;

            ht["action"] = "WebApi:WordMuban:replaceMuban";
            ht["format"] = 2;
            ht["key"] = "YOUR_APP_KEY";
            ht["secret"] = "YOUR_APP_SECRET";

            string signature = __utils.CalcSignature(ht);

            // Signed with secret present; secret is removed before serialization, so only sign is
            // posted.
            ht["sign"] = signature.ToLower();
            ht.Remove("secret");
            string requestBodyJson = serializer.Serialize(ht);

            serializer.Deserialize(requestBodyJson);
                        
            return requestBodyJson;
        }



        // Post the request and handle the response.
        public bool ReplaceRemoteTemplate(string fileToUpload, string templateName)
        {
            __utils.outputDebug("-> ReplaceRemoteTemplate Request: begin");
            try
            {
                // Upload the file to the OSS, and get the URL.

                string uploadRegion = "http://oss-cn-hangzhou.aliyuncs.com"; 
                string accessKeyID = "YOUR_OSS_ACCESS_KEY_ID";
                string accessKeySecret = "YOUR_OSS_ACCESS_KEY_SECRET";
                string bucketName = "template-bucket";

                //set the file type
                int index = fileToUpload.LastIndexOf(".");
                // Takes everything after the last dot as the extension. For a.docx, index is 1 and
                // fileNameLen is 5, so Substring(2, 4) gives docx. With no dot, index is -1 and
                // the whole path becomes the extension.
                int fileNameLen = fileToUpload.Length - fileToUpload.LastIndexOf("."); 
                String strFileType = fileToUpload.Substring(index + 1, fileNameLen-1);

                //generate the file name in OSS.
                String fileNameInOSS = Guid.NewGuid().ToString()+"."+strFileType ;
                // A fresh GUID per call gives each upload its own key under the word_muban folder
                // instead of reusing an earlier one.
                String key = "aliyun/word_muban/"+fileNameInOSS;

                String tmpStr = String.Format("TemplateReplaceConnector-> ReplaceRemoteTemplate: the short OSS Template URL is {0}", fileNameInOSS);
                __utils.outputDebug(tmpStr);
                
                // This bare file name, without the folder prefix that key carries, is what the
                // server request sends as muban_url.
                string strRemoteFileSave = fileNameInOSS; // 指定在Server端的保留文件名。

                //建立OSS的客户端。
                OssClient client = new OssClient(uploadRegion, accessKeyID, accessKeySecret);

                // Upload the file
                try
                {
                    // Uploads from the local path. A failure is printed to the console and
                    // rethrown, so the outer catch reports it and no POST is made.
                    client.PutObject(bucketName, key, fileToUpload);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Put object failed, {0}", ex.Message);
                    throw;
                }
                
                // Done the uploading.
                // Begin to the Post.

                WebRequest request = WebRequest.Create("http://www.service-host.example/WebApi/WordMuban/replaceMuban");

                // If the POST or parsing fails after this point, the object already uploaded stays
                // in the bucket.
                string strData = getRequestBody(templateName, strRemoteFileSave);

                string urlEncodedData = __utils.UrlEncode(strData);

                // Preparing to post the data.
                StringBuilder urlParams = new StringBuilder();
                urlParams.Append("requestData=");
                urlParams.Append(urlEncodedData);

                // The fixed field and value.
                urlParams.Append("&apiFrom=2");

                // Convert to the data from string to bits for the post data.
                string postData = urlParams.ToString();
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);

                // Set the properties of the request.
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = byteArray.Length;
                
                using (Stream dataStream = request.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                // Begin to handle the response from the server.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                String responseContent = new StreamReader(response.GetResponseStream()).ReadToEnd();
                response.Close();

                RootObject responseObject = JsonConvert.DeserializeObject<RootObject>(responseContent);

                __utils.outputDebug("-> ReplaceRemoteTemplate Request: end");
                
                // True only when the reply's status is exactly 1; a missing status deserializes to
                // 0 and gives false.
                return (responseObject.status==1);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "系统错误");
                return false;
            }
        }
        
        /// <summary>
        /// One entry of the reply's data array; ReplaceRemoteTemplate does not read it.
        /// </summary>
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
        /// Top-level reply shape; only status decides the result.
        /// </summary>
        public class RootObject
        {
            public string dataType { get; set; }
           
            public int status { get; set; }
            
            public string msg { get; set; }
            
            public List<Datum> data { get; set; }
            
            public string url { get; set; }
        }

    }
}
