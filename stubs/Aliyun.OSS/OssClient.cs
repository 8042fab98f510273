// Stand-in for Aliyun's OSS client (Aliyun.OSS), which NuGet does not serve here: PutObject is an
// HTTP PUT of the file's bytes to http://BUCKET.ENDPOINT-HOST/KEY.
using System.IO;
using System.Net;

namespace Aliyun.OSS
{
    public class OssClient
    {
        private readonly string endpointHost;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
            endpointHost = endpoint.StartsWith("http://") ? endpoint.Substring("http://".Length) : endpoint;
        }

        public void PutObject(string bucketName, string key, string fileToUpload)
        {
            using (WebClient client = new WebClient())
            {
                client.UploadData("http://" + bucketName + "." + endpointHost + "/" + key, "PUT", File.ReadAllBytes(fileToUpload));
            }
        }
    }
}
