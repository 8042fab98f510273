/*
 * Uploads a local template to OSS under its own file name, then asks the validateWordMubanData
 * action to check it, passing the file name and the stored object's host-style URL.
 * ValidateTemplate does the upload, builds a signed body with getRequestBody, posts it, and
 * returns true only when the parsed reply has status 1. An upload failure returns false before any
 * portal call. Exceptions from the portal request or from parsing the reply are not caught here
 * and reach the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Aliyun.OSS;


namespace WelbeLio
{
    class TemplateValidateConnector
    {
        private Serializer serializer;
        private Hashtable ht = new Hashtable();

        /// <summary>
        /// Describes one field entry in the reply's data array.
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

        public class RootObject
        {
            public string dataType { get; set; }
            public int status { get; set; }
            public string msg { get; set; }
            public List<Datum> data { get; set; }
            public string url { get; set; }
        }
        public TemplateValidateConnector()
        {
            this.serializer = new Serializer();                                 // json serializer
        }

        /// <summary>
        /// Builds the requestData table from the name and URL, signs the whole table with a fresh
        /// Utils, and removes "secret" before serializing.
        /// </summary>
        private string getRequestBody(string templateName, string template_url)
        {
            /**    拼接请求参数    **/
            Hashtable temp_ht = new Hashtable();    // Sub hash table
            temp_ht["muban_name"] = templateName;
            temp_ht["muban_url"] = template_url;
            ht["requestData"] = temp_ht;
            String nowTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            ht["ts"] = nowTime;
            ht["action"] = "WebApi:WordMuban:validateWordMubanData";
            ht["format"] = 2;
            ht["key"] = "YOUR_API_KEY";
            ht["secret"] = "YOUR_API_SECRET";
            Utils utils = new Utils();
            String sign = utils.CalcSignature(ht);
            ht["sign"] = sign.ToLower();                        //portal need to convert all lower case to do MD5 sign calculation
            // Removed after signing, so the serialized body carries the sign but not the secret.
            ht.Remove("secret");

            String strJsonRequest = this.serializer.Serialize(ht);
            return strJsonRequest;
        }

        public bool ValidateTemplate(string fileToUpload)
        {
            {
                // No scheme here, because the endpoint is also concatenated into template_url
                // below.
                String endpoint = "oss-cn-hangzhou.aliyuncs.com";
                String accessKeyId = "YOUR_OSS_ACCESS_KEY_ID";
                String accessKeySecret = "YOUR_OSS_ACCESS_KEY_SECRET";
                String bucketName = "templatebucket";
                // The key uses the file name as is, so files with the same name share one key, and
                // a later upload replaces the earlier object.
                var key_to_upload = "aliyun/word_muban/" + System.IO.Path.GetFileName(fileToUpload);   //Note that key has sth to do with the URL format of new uploaded file on OSS Server.
                var template_url = "";
                {
                    // create client    
                    OssClient client = new OssClient(endpoint, accessKeyId, accessKeySecret);
                    {
                        {
                            try
                            {
                                template_url = String.Concat(bucketName, ".", endpoint, "/", key_to_upload);
                                client.PutObject(bucketName, key_to_upload, fileToUpload);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Put object failed, {0}", ex.Message);
                                // Returns false directly, with no message field to report the
                                // reason, unlike the other connectors.
                                return false;
                            }
                        }
                    }

                    WebRequest request = WebRequest.Create("http://www.templateportal.example/WebApi/WordMuban/validateWordMubanData");
                    /**     BEGIN to encode request as base 64    **/
                    var templateName = System.IO.Path.GetFileName(fileToUpload);
                    // The template name sent is the file name with its extension, for example
                    // "a.docx".
                    String strJsonRequest = getRequestBody(templateName, template_url);
                    Utils utils = new Utils();
                    // The encoded JSON becomes the requestData value, followed by apiFrom=2.
                    String strBase64 = utils.UrlEncode(strJsonRequest);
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
                    // The body is fully read before the response is closed.
                    response.Close();
                    RootObject templateInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(responseFromServer);
                    // Any status other than 1 returns false, and data is not looked at.
                    if (templateInfo.status != 1)
                    {
                        return false;
                    }
                    // With status 1 but no data array, this throws to the caller.
                    int FieldCount = templateInfo.data.Count;
                    List<string> FieldNames = new List<string>(FieldCount);
                    // Collects each field's field_title in reply order. The return value does not
                    // depend on how many fields come back.
                    foreach (var field in templateInfo.data)
                    {
                        FieldNames.Add(field.field_title);
                    }
                    return true;
                }
            }
        }
    }

}
