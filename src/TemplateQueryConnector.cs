/*
 * Fetches the template list from the WordMuban index action and stores each template's name and
 * URL in the shared UserTemplateInfo. queryTemplateNames posts a signed body from getRequestBody
 * and deserializes the reply into ResponseObject. On the success message it hands that reply to
 * getAllTemplateNameAndUrl. If anything in the try throws, the catch reparses the same text as
 * NoTemplateResponseObject, whose data is an array, and reads the count from that array. Either
 * path returns true only when msg equals the success text.
 */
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
    class TemplateQueryConnector
    {
        private Serializer serializer;
        Utils __utils = new Utils();
        private Hashtable ht = new Hashtable();

        /// <summary>
        /// Mirrors one entry of data.list. Only muban_name and muban_url are copied out.
        /// </summary>
        public class ListItem
        {
            public string id { get; set; }
            public string muban_name { get; set; }
            public string muban_url { get; set; }
            public string create_type { get; set; }
            public string company_id { get; set; }
            public string create_user_id { get; set; }
            public string create_time { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Envelope for the object-shaped data, holding a server-side count and the list itself.
        /// </summary>
        public class Data
        {
            public int count { get; set; }
            public List<ListItem> list { get; set; }
            public object listRows { get; set; }
        }

        public class ResponseObject
        {
            public string dataType { get; set; }
            public int status { get; set; }
            public string msg { get; set; }
            public Data data { get; set; }
            public string url { get; set; }
        }

        /// <summary>
        /// Same envelope, but with data as a list, so a reply whose data is a JSON array can still
        /// be parsed in the fallback path.
        /// </summary>
        public class NoTemplateResponseObject
        {
            public string dataType { get; set; }
            public int status { get; set; }
            public string msg { get; set; }
            public List<object> data { get; set; }
            public string url { get; set; }
        }


        public TemplateQueryConnector()
        {
            this.serializer = new Serializer();                                 // json serializer
        }

        /// <summary>
        /// No requestData key is set here, so only ts, action, format and key (plus the transient
        /// secret) feed the signature.
        /// </summary>
        private String getRequestBody()
        {
            String nowTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            ht["ts"] = nowTime;
            ht["action"] = "WebApi:WordMuban:index";
            ht["format"] = 2;
            ht["key"] = "YOUR_API_KEY";
            ht["secret"] = "YOUR_API_SECRET";
            String sign = __utils.CalcSignature(ht);
            ht["sign"] = sign.ToLower();                        //portal need to convert all lower case to do MD5 sign calculation
            // Removed after signing, so the serialized body carries the sign but not the secret.
            ht.Remove("secret");

            String strJsonRequest = this.serializer.Serialize(ht);
            return strJsonRequest;
        }

        /// <summary>
        /// Replaces UserTemplateInfo.templates with one entry per list item. template_cnt is taken
        /// from the server's count field, not from how many items were added. A null list throws
        /// back into the caller.
        /// </summary>
        public bool getAllTemplateNameAndUrl(ResponseObject response)
        {
             int currentTemplateCount = response.data.count;
             // The count only sets the initial capacity; the loop below adds one entry per item
             // actually present.
             UserTemplateInfo.templates= new List<UserTemplateField>(currentTemplateCount);
             foreach (var item in response.data.list)
             {
                 UserTemplateField usrTemplate= new UserTemplateField();
                 usrTemplate.template_name= item.muban_name;
                 usrTemplate.template_url= item.muban_url;
                 String msg = string.Format("<- Template Query Response: The current template_name is {0}", item.muban_name);
                 __utils.outputDebug(msg);
                 msg = string.Format("<- Template Query Response: The current template_url is {0}", item.muban_url);
                 __utils.outputDebug(msg);
                 UserTemplateInfo.templates.Add(usrTemplate);
             }
             UserTemplateInfo.template_cnt = currentTemplateCount;
             return true;
        }
       
        public bool queryTemplateNames()
        {
            __utils.outputDebug("-> queryTemplateNames Request: begin");
            String responseFromServer = "";
            try
            {
                // Create a request using a URL that can receive a post.   
                WebRequest request = WebRequest.Create("http://www.templateportal.example/WebApi/WordMuban/Index");
                /**     BEGIN to encode request as base 64    **/
                String strJsonRequest = getRequestBody();
                // The encoded JSON becomes the requestData value, followed by apiFrom=2.
                String strBase64 = __utils.UrlEncode(strJsonRequest);
                StringBuilder strPost = new StringBuilder();
                strPost.Append("requestData=");                 // First key: requestData
                strPost.Append(strBase64);                               // Append as second value: strBase64(JSON Format)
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
                responseFromServer = reader.ReadToEnd();
                // The body is fully read before the response is closed, and the catch below can
                // reuse it.
                response.Close();
                ResponseObject templateInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseObject>(responseFromServer);
                // Exact comparison with "查询成功" (query succeeded). Any other msg returns false and
                // leaves UserTemplateInfo untouched.
                if (templateInfo.msg == "查询成功")
                {
                    // An exception here also lands in the catch below, which reparses the same
                    // reply.
                    getAllTemplateNameAndUrl(templateInfo);
                }
                else
                {
                    __utils.outputDebug("-> queryTemplateNames Request: end");
                    return false;
                }
                __utils.outputDebug("-> queryTemplateNames Request: end");
                return true;
            }
            catch (Exception)
            {
                // If no reply was read, responseFromServer is still empty and this parse gives
                // nothing usable, so the method returns false.
                NoTemplateResponseObject templateInfo = null;
                try
                {
                    templateInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<NoTemplateResponseObject>(responseFromServer);
                }
                catch (Exception)
                {
                }
                // A reply that parses in neither shape ends here as false.
                if (templateInfo == null || templateInfo.data == null)
                {
                    __utils.outputDebug("-> queryTemplateNames Request: end");
                    return false;
                }
                // The count is updated before msg is checked. Example: "data": [] with the success
                // msg sets template_cnt to 0 and returns true, leaving templates as they were.
                UserTemplateInfo.template_cnt = templateInfo.data.Count;
                if (templateInfo.msg == "查询成功")
                {
                    __utils.outputDebug("-> queryTemplateNames Request: end");
                    return true;
                }
                __utils.outputDebug("-> queryTemplateNames Request: end");
                return false;
            }
        }
        
    }

}
