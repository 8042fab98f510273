using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace WelbeLio
{
    /* *
     * Template_GetById Response Under Debug
     * "data": [
            {
                "field_id": "2131640",
                "field_name": "公司名称",
                "field_title": "gsmc",
                "field_type": "text",
                "field_status": "1",
                "field_sort": "1"
            },
            {
                "field_id": "2131641",
                "field_name": "社会信用代码",
                "field_title": "shxydm",
                "field_type": "text",
                "field_status": "1",
                "field_sort": "1"
            },
            {
                "field_id": "2131642",
                "field_name": "法定代表人",
                "field_title": "fddbr",
                "field_type": "date",
                "field_status": "1",
                "field_sort": "6"
            },
            {
                "field_id": "2131643",
                "field_name": "企业负责人",
                "field_title": "qyfzr",
                "field_type": "file",
                "field_status": "1",
                "field_sort": "1"
            },
            {
                "field_id": "2131644",
                "field_name": "文本1",
                "field_title": "text-1",
                "field_type": "text",
                "field_status": "1",
                "field_sort": "1"
            },
            {
                "field_id": "2131645",
                "field_name": "文本2",
                "field_title": "text-2",
                "field_type": "text",
                "field_status": "1",
                "field_sort": "1"
            },
            {
                "field_id": "2131646",
                "field_name": "文本3",
                "field_title": "text-3",
                "field_type": "text",
                "field_status": "1",
                "field_sort": "1"
            },
            {
                "field_id": "2131647",
                "field_name": "文本4",
                "field_title": "text-4",
                "field_type": "text",
                "field_status": "1",
                "field_sort": "1"
            }
        ],

     * */
    class TemplateGetByIdConnector
    {
        /// <summary>
        /// Instances are one per connector. The request table keeps its keys between calls on the
        /// same instance.
        /// </summary>
        private Serializer serializer;
        private Hashtable ht = new Hashtable();
        Utils __utils = new Utils();


        /// <summary>
        /// Every field is a string, ids and sort numbers included, matching the quoted values in
        /// the sample reply.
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
        /// Differs from the login ResponseObject: msg is text and data is a list of fields.
        /// </summary>
        public class RootObject
        {
            public string dataType { get; set; }
            public int status { get; set; }
            public string msg { get; set; }
            public List<Datum> data { get; set; }
            public string url { get; set; }
        }

        public TemplateGetByIdConnector()
        {
            this.serializer = new Serializer();                                 // json serializer
        }

        /// <summary>
        /// Same signing sequence as the other connectors: add secret, sign, lowercase the sign,
        /// then drop secret before serializing.
        /// </summary>
        private String getRequestBody()
        {
            /**    拼接请求参数    **/
            Hashtable temp_ht = new Hashtable();    // Sub hash table
            // The id is fixed, so this call always asks for the same template.
            temp_ht["id"] = 4;
            ht["requestData"] = temp_ht;
            String nowTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            ht["ts"] = nowTime;
            ht["action"] = "WebApi:WordMuban:getDataById";
            ht["format"] = 2;
            ht["key"] = "YOUR_API_KEY";
            ht["secret"] = "YOUR_API_SECRET";
            String sign = __utils.CalcSignature(ht);
            ht["sign"] = sign.ToLower();                        //portal need to convert all lower case to do MD5 sign calculation
            ht.Remove("secret");

            String strJsonRequest = this.serializer.Serialize(ht);
            return strJsonRequest;
        }

        public bool TemplateGetById()
        {
            __utils.outputDebug("-> TemplateGetById Request: begin");
            try
            {
                // Create a request using a URL that can receive a post.   
                WebRequest request = WebRequest.Create("http://www.templateportal.example/WebApi/WordMuban/getDataById");
                /**     BEGIN to encode request as base 64    **/
                String strJsonRequest = getRequestBody();
                // The serialized JSON is URL-encoded into requestData; apiFrom=2 is sent as a
                // separate form field.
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
                // A reply without data throws on Count and ends in the message box below. Success
                // means only that the reply parsed with a list; status and msg are not read.
                RootObject templateInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(responseFromServer);
                int FieldCount = templateInfo.data.Count;
                List<string> FieldNames = new List<string>(FieldCount);
                foreach (var field in templateInfo.data)
                {
                    FieldNames.Add(field.field_title);
                }
                __utils.outputDebug("-> TemplateGetById Request: end");
                return true;
            }
            catch (Exception e)
            {
                // Unlike the other connectors, errors are shown directly in a blocking message box
                // rather than stored for the caller.
                System.Windows.Forms.MessageBox.Show(e.Message, "系统错误");
                return false;
            }
        }
    }

}
