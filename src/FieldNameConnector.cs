/*
 * Fetches the list of template fields from the server and keeps them as three parallel lists of
 * titles, names and display names. QueryFieldsInfo posts a signed request built by getRequestBody,
 * parses the reply into ResponseObject and refills the lists. The getters hand out those same list
 * objects, so callers see each refill. Errors are shown to the user in a message box and reported
 * as false.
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
    class FieldNameConnector
    {
        private Serializer serializer;

        /// <summary>
        /// Returns the live list, not a copy, so its contents change whenever QueryFieldsInfo runs
        /// again.
        /// </summary>
        public List<string> getFieldTitles()
        {
            return fieldTitleList;
        }

        public List<string> getFieldNames()
        {
            return fieldNameList;
        }

        public List<string> getFieldDisplayNames()
        {
            return fieldDisplayNameList;
        }

        // The output variables.
        private List<string> fieldTitleList = new List<string>();
        /// <summary>
        /// The three lists are cleared together and appended together on each loop pass, so index i
        /// refers to the same field in each.
        /// </summary>
        private List<string> fieldNameList = new List<string>();
        private List<string> fieldDisplayNameList = new List<string>();

        private Utils __utils = new Utils();
                
        /// <summary>
        /// Top-level request table reused on each call. This request has no requestData entry, only
        /// the common signed fields.
        /// </summary>
        Hashtable ht = new Hashtable();
        
        public FieldNameConnector()
        {
            this.serializer = new Serializer();
        }

        /**
         * 这段代码跟加密算法有关。
         */ 
        private string getRequestBody()
        {
                // Same order as the other connectors: ts, action, format, key and secret go in,
                // and sign is computed and lowercased. secret is then removed before serializing,
                // so it is not posted.
                string str = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                ht["ts"] = str;

                ht["action"] = "WebApi:WordField:index";
                ht["format"] = 2;
                ht["key"] = "YOUR_APP_KEY";
                ht["secret"] = "YOUR_APP_SECRET";

                string signature = __utils.CalcSignature(ht);

                ht["sign"] = signature.ToLower();
                ht.Remove("secret");
                string requestBodyJson = serializer.Serialize(ht);
                return requestBodyJson;
        }

        // 发送请求，请求word字段
        public bool QueryFieldsInfo()
        {
            __utils.outputDebug("-> QueryFieldsInfo Request: begin");
            try
            {
                // Calculate the Request format.
                WebRequest request = WebRequest.Create("http://www.service-host.example/WebApi/WordField/Index");
                // The JSON body is URL-encoded and sent as the requestData form value, followed by
                // the fixed apiFrom=2 pair.
                string strData = getRequestBody();
                
                string urlEncodedData = __utils.UrlEncode(strData);

                // Request Post URL format.
                StringBuilder urlParams = new StringBuilder();
                urlParams.Append("requestData=");
                urlParams.Append(urlEncodedData);
                urlParams.Append("&apiFrom=2");

                // Convert to the data from string to bits for the post data.
                string postData = urlParams.ToString();
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);

                // Set the properties of the request.
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // Byte count of the UTF-8 form, set before the request stream is opened.
                request.ContentLength = byteArray.Length;

                using (Stream dataStream = request.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                // Begin to handle the response from the server.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                String responseContent = new StreamReader(response.GetResponseStream()).ReadToEnd();
                response.Close();

                // Parse the response
                ResponseObject responseObject = JsonConvert.DeserializeObject<ResponseObject>(responseContent);
                // The lists are emptied before the reply is walked. A reply whose data or list is
                // null throws after clearing and leaves all three empty. A null entry throws
                // partway, keeping only the fields before it.
                fieldTitleList.Clear();
                fieldNameList.Clear();
                fieldDisplayNameList.Clear();
                // Fields are appended in the order the server lists them.
                foreach (List field in responseObject.data.list)
                {
                    fieldTitleList.Add(field.field_title);
                    fieldNameList.Add(field.field_name);
                    fieldDisplayNameList.Add(field.display_name);
                    
                    string str;
                    str = String.Format("<- QueryFieldsInfo Response: The current field title is {0}", field.field_title);
                    __utils.outputDebug(str);
                    str = String.Format("<- QueryFieldsInfo Response: The current field name is {0}", field.field_name);
                    __utils.outputDebug(str);
                    str = String.Format("<- QueryFieldsInfo Response: The current display name is {0}", field.display_name);
                    __utils.outputDebug(str);
                }

                __utils.outputDebug("-> QueryFieldsInfo Request: end");
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, from the network or from parsing, is shown with its message in a
                // message box and ends in a false result.
                System.Windows.Forms.MessageBox.Show(ex.Message, "系统错误");
                return false;
            }
        }


        /// <summary>
        /// One field entry from the reply's list; every value arrives as a string.
        /// </summary>
        public class List
        {
            public string field_id { get; set; }
            
            public string field_name { get; set; }
            
            public string field_title { get; set; }
            
            public string field_type { get; set; }
            
            public string field_status { get; set; }
            
            public string field_sort { get; set; }
            
            public string display_name { get; set; }
        }
        
        /// <summary>
        /// Reply payload. Only list is read, and count and listRows are deserialized alongside it.
        /// </summary>
        public class Data
        {
            public int count { get; set; }
            
            public List<List> list { get; set; }
            
            public object listRows { get; set; }
        }
        
        /// <summary>
        /// Top-level reply shape; QueryFieldsInfo reads only data.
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
