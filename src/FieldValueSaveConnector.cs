/*
 * Saves a company's field values to the server. SaveFieldValues builds a signed request through
 * getRequestBody, whose requestData holds the company id and one single-entry table per non-empty
 * value. It posts this as a form and reports success when the reply's status equals 1. Any
 * exception shows a message box and returns false.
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
    class FieldValueSaveConnector
    {
        private Serializer serializer;

        /// <summary>
        /// Top-level request table shared by calls on this instance.
        /// </summary>
        Hashtable ht = new Hashtable();

        private Utils __utils = new Utils();

        public FieldValueSaveConnector()
        {
            this.serializer = new Serializer();
        }

        private string getRequestBody(uint company_id, List<string> fieldNameList, List<string> fieldValueList)
        {
            // requestData.
            Hashtable requestData_fieldValue = new Hashtable();

            // The same unchecked uint-to-int cast as in the value query, so ids above int.MaxValue
            // become negative.
            requestData_fieldValue["company_id"] = (int)company_id;

            // Form the table for field_name and field_value.
            ArrayList arrayList_fieldValue = new ArrayList();

            // Walks the names by index and reads the value at the same index, so fieldValueList
            // must be at least as long as fieldNameList. A shorter list throws
            // ArgumentOutOfRangeException, caught as false, and extra values are ignored.
            for (int i = 0; i < fieldNameList.Count; i++)
            {
                string currValue = fieldValueList[i];
                // Only the empty string is skipped; null values pass this test and are sent. For
                // names a, b, c and values x, empty, z, the data list gets two tables, a mapped to
                // x and c mapped to z.
                if (currValue != "")
                {
                    Hashtable fieldValue = new Hashtable();
                    fieldValue[fieldNameList[i]] = fieldValueList[i];
                    arrayList_fieldValue.Add(fieldValue);
                }
            }

            // If every value is empty, data is an empty list and the request is still sent.
            requestData_fieldValue["data"] = arrayList_fieldValue;

            ht["requestData"] = requestData_fieldValue;

            string str = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            ht["ts"] = str;

            ht["action"] = "WebApi:WordField:save";
            ht["format"] = 2;
            ht["key"] = "YOUR_APP_KEY";
            ht["secret"] = "YOUR_APP_SECRET";

            string signature = __utils.CalcSignature(ht);

            ht["sign"] = signature.ToLower();
            ht.Remove("secret");
            string requestBodyJson = serializer.Serialize(ht);
            return requestBodyJson;
        }

        /*
         保存与公司相关的各个字段的值。
         */
        public bool SaveFieldValues(uint company_id, List<string> fieldNameList, List<string> fieldValueList)
        {
            __utils.outputDebug("-> SaveFieldValues Request: begin");
            try
            {
                WebRequest request = WebRequest.Create("http://www.service-host.example/WebApi/WordField/save");

                string strData = getRequestBody(company_id, fieldNameList, fieldValueList);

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
                __utils.outputDebug("-> SaveFieldValues Request: end");
                // Success needs status exactly 1. Any other value, including a missing status that
                // deserializes to 0, gives false.
                return (responseObject.status == 1);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "系统错误");
                return false;
            }
        }

        /// <summary>
        /// One entry of the reply's data array; SaveFieldValues does not read it.
        /// </summary>
        public class Datum
        {
            public string field_title { get; set; }
            
            public string field_name { get; set; }
            
            public string field_value { get; set; }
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
