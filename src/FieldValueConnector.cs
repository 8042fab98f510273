/*
 * Asks the server for a company's values of the named fields and returns them as a list of
 * strings. QueryFieldValues sends a signed request whose requestData holds the company id and the
 * field names. It deserializes the reply into RootObject and copies each entry's field_value in
 * reply order. A null entry becomes an empty string, and any exception shows a message box and
 * returns null instead of a list.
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
    class FieldValueConnector
    {
        private Serializer serializer;
        private Utils __utils = new Utils();

        /// <summary>
        /// Top-level request table shared by calls on this instance and rewritten each time.
        /// </summary>
        Hashtable ht = new Hashtable();
        
        public FieldValueConnector()
        {
            this.serializer = new Serializer();
        }

        private string getRequestBody(uint company_id, List<string> fieldNameList )
        {
            Hashtable requestData_fieldValue = new Hashtable();

            // Under the default unchecked arithmetic, ids above int.MaxValue wrap when cast, so
            // 4294967295 would be sent as -1.
            requestData_fieldValue["company_id"] = (int) company_id;
            
            // The field name list.
            ArrayList arrayList_fieldName = new ArrayList();
                 
            // Copies the names in the caller's order. A null fieldNameList throws here, and the
            // catch turns that into a null result.
            foreach (string fieldName in fieldNameList)
            {
                arrayList_fieldName.Add(fieldName);
            }

            requestData_fieldValue["field_name"] = arrayList_fieldName;

            ht["requestData"] = requestData_fieldValue;

            string str = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            ht["ts"] = str;

            ht["action"] = "WebApi:WordField:getFieldValue";
            ht["format"] = 2;
            ht["key"] = "YOUR_APP_KEY";
            ht["secret"] = "YOUR_APP_SECRET";

            // secret is in the table while the signature is computed and is removed before the
            // JSON is produced.
            string signature = __utils.CalcSignature(ht);

            ht["sign"] = signature.ToLower();
            ht.Remove("secret");
            string requestBodyJson = serializer.Serialize(ht);
            return requestBodyJson;
        }

        /*
         获得与公司相关的各个字段的值。
         */
        public List<string> QueryFieldValues(uint company_id, List<string> fieldNameList )
        {
            __utils.outputDebug("-> QueryFieldValues Request: begin");
            try
            {

                WebRequest request = WebRequest.Create("http://www.service-host.example/WebApi/WordField/getFieldValue");

                string strData = getRequestBody( company_id, fieldNameList);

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

                // data.Count only presizes the result list. A null data array throws here and ends
                // in the null return.
                int fieldSize = responseObject.data.Count;

                List<string> fieldValueList = new List<string>(fieldSize);

                // Results follow the order of the reply's data array. A null entry adds an empty
                // string, while an entry whose field_value is null adds null.
                foreach (Datum data in responseObject.data)
                {
                    string tmpFieldValue;
                    if (data == null)
                    {
                        fieldValueList.Add(""); 
                        tmpFieldValue = "";
                    }
                    else
                    {
                        fieldValueList.Add(data.field_value);
                        tmpFieldValue = data.field_value;
                    }
                    
                    string str;
                    str = String.Format("<- QueryFieldValues Response: The current field value is {0}", tmpFieldValue);
                    __utils.outputDebug(str);
                }

                __utils.outputDebug("-> QueryFieldValues Request: end");
                return fieldValueList;

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "系统错误");
                // Null, not an empty list, signals failure, so a caller must check for it before
                // using the result.
                return null;
            }
        }

        /// <summary>
        /// One returned field; only field_value is copied into the result.
        /// </summary>
        public class Datum
        {
            public string field_title { get; set; }
          
            public string field_name { get; set; }

            public string field_value { get; set; }
        }
        
        /// <summary>
        /// Top-level reply shape; only the data array is read.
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
