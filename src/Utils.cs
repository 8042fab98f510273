/*
 * Offers three unrelated stateless helpers: debug output, an MD5 signature over a table of fields,
 * and a Base64-then-URL encoding of text.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace WelbeLio
{
    public class Utils
    {
        public void outputDebug(string strInfo)
        {
            System.Diagnostics.Debug.WriteLine(strInfo);
        }

        // 请求签名: 按字段名排序的 "字段=值&" (requestData 为其 JSON) 的 MD5, 大写十六进制
        public string CalcSignature(Hashtable ht)
        {
            Serializer serializer = new Serializer();
            StringBuilder strFields = new StringBuilder();
            // Ordinal order compares UTF-16 code units: keys action, key, requestData sort that
            // way, and each pair, the last too, ends with &.
            foreach (string key in ht.Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal))
            {
                object value = ht[key];
                strFields.Append(key).Append('=');
                // Convert.ToString turns a null value into an empty string.
                strFields.Append(key == "requestData" ? serializer.Serialize(value) : Convert.ToString(value));
                strFields.Append('&');
            }

            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(strFields.ToString()));
                return string.Concat(hash.Select(b => b.ToString("X2")));
            }
        }

        // 请求编码: 文本的 Base64, 再做 URL 编码
        public string UrlEncode(string strText)
        {
            // Escapes Base64's +, / and = as %2B, %2F and %3D.
            return WebUtility.UrlEncode(Convert.ToBase64String(Encoding.UTF8.GetBytes(strText)));
        }
    }
}
