// Stand-in for the template portal's web API and its object storage, which can't be had here.
// One HTTP server: paths under /WebApi/ are the API (form requestData=<URL-encoded Base64 JSON>, signed);
// any other path is storage (PUT stores the body, GET returns it or 404). Data lives in memory,
// seeded from seed.json beside the program. It is the clients' proxy: an https URL comes as a CONNECT,
// and its tunnel is served with portal.pfx, a certificate for the portal's and storage's .example hosts
// that the machine trusts with `cert-sync --user portal.crt`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Portal
{
    public class PortalServer
    {
        private readonly string seedPath;
        private HttpListener listener;
        private TcpListener front;
        private X509Certificate2 certificate;

        public JObject Data { get; private set; }
        public Dictionary<string, byte[]> Files { get; private set; }

        public PortalServer(string seedPath)
        {
            this.seedPath = seedPath;
            Reset();
        }

        public void Reset()
        {
            Data = JObject.Parse(File.ReadAllText(seedPath, Encoding.UTF8));
            Files = ((JObject)Data["files"]).Properties().ToDictionary(p => p.Name, p => Encoding.UTF8.GetBytes((string)p.Value));
        }

        public void Start(int port)
        {
            certificate = new X509Certificate2(Path.Combine(Path.GetDirectoryName(seedPath), "portal.pfx"), "");
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int inner = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + inner + "/");
            listener.Start();
            front = new TcpListener(IPAddress.Any, port);
            front.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            new Thread(() => Accept(inner)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            front.Stop();
            listener.Close();
        }

        private void Accept(int inner)
        {
            while (true)
            {
                TcpClient client;
                try { client = front.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Relay(client, inner)) { IsBackground = true }.Start();
            }
        }

        // Relays a connection to the listener; a CONNECT is answered and its tunnel decrypted first.
        private void Relay(TcpClient client, int inner)
        {
            try
            {
                using (client)
                using (TcpClient server = new TcpClient("127.0.0.1", inner))
                {
                    Stream from = client.GetStream();
                    Stream to = server.GetStream();
                    List<byte> head = new List<byte>();
                    while (head.Count < 4 || Encoding.ASCII.GetString(head.Skip(head.Count - 4).ToArray()) != "\r\n\r\n")
                    {
                        int b = from.ReadByte();
                        if (b < 0) return;
                        head.Add((byte)b);
                    }
                    if (Encoding.ASCII.GetString(head.ToArray()).StartsWith("CONNECT "))
                    {
                        byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                        from.Write(established, 0, established.Length);
                        SslStream tunnel = new SslStream(from);
                        tunnel.AuthenticateAsServer(certificate);
                        from = tunnel;
                    }
                    else
                    {
                        to.Write(head.ToArray(), 0, head.Count);
                    }
                    Task.WaitAny(from.CopyToAsync(to), to.CopyToAsync(from));
                }
            }
            catch (Exception) { }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Handle(context); }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
            byte[] body;
            using (MemoryStream stream = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(stream);
                body = stream.ToArray();
            }

            if (!path.StartsWith("/WebApi/"))
            {
                if (context.Request.HttpMethod == "PUT")
                {
                    Files[path] = body;
                    return;
                }
                if (!Files.TryGetValue(path, out body))
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                context.Response.OutputStream.Write(body, 0, body.Length);
                return;
            }

            string form = Encoding.UTF8.GetString(body);
            string encoded = form.Split('&').First(p => p.StartsWith("requestData=")).Substring("requestData=".Length);
            string json = Encoding.UTF8.GetString(Convert.FromBase64String(WebUtility.UrlDecode(encoded)));
            JObject request = JsonConvert.DeserializeObject<JObject>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });

            JObject answer = IsSigned(request)
                ? Answer((string)request["action"], request["requestData"] as JObject ?? new JObject())
                : Reply(0, "签名错误", null);
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        // The sign: MD5 of "name=value&" for every field but sign, the key's secret added, in ordinal
        // order of the names; requestData as its JSON text.
        private bool IsSigned(JObject request)
        {
            string secret = (string)Data["keys"][(string)request["key"] ?? ""];
            if (secret == null || request["sign"] == null)
            {
                return false;
            }
            SortedDictionary<string, string> fields = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (JProperty field in request.Properties().Where(p => p.Name != "sign"))
            {
                fields[field.Name] = field.Value.Type == JTokenType.String ? (string)field.Value : field.Value.ToString(Formatting.None);
            }
            fields["secret"] = secret;
            string text = string.Concat(fields.Select(f => f.Key + "=" + f.Value + "&"));
            using (MD5 md5 = MD5.Create())
            {
                string sign = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
                return sign == (string)request["sign"];
            }
        }

        private static JObject Reply(int status, object msg, object data)
        {
            return new JObject { ["dataType"] = "json", ["status"] = status, ["msg"] = JToken.FromObject(msg),
                ["data"] = data == null ? JValue.CreateNull() : JToken.FromObject(data), ["url"] = "" };
        }

        private JObject Answer(string action, JObject q)
        {
            switch (action)
            {
                case "WebApi:User:login":
                    {
                        JToken user = Data["users"].FirstOrDefault(u =>
                            (string)u["account"] == (string)q["account"] && (string)u["password"] == (string)q["password"]);
                        if (user == null)
                        {
                            return Reply(0, "账号或密码错误", null);
                        }
                        string userId = (string)user["user_id"];
                        List<JObject> companies = Data["memberships"].Where(m => (string)m["user_id"] == userId)
                            .Select(m => CompanyOf(userId, (string)m["company_id"])).ToList();
                        // msg is a number here: LoginConnector's answer binds it as int
                        return Reply(1, 1, new JObject
                        {
                            ["allCompany"] = new JArray(companies),
                            ["company"] = companies.FirstOrDefault(),
                            ["authInfo"] = new JObject { ["user_id"] = userId, ["account"] = user["account"], ["nickname"] = user["nickname"] },
                            ["accessList"] = companies.Count == 0 ? null : AccessOf(userId, (string)companies[0]["company_id"])
                        });
                    }
                case "WebApi:User:changeCompany":
                    {
                        string userId = (string)q["user_id"];
                        string companyId = (string)q["company_id"];
                        JObject access = AccessOf(userId, companyId);
                        if (access == null)
                        {
                            return Reply(0, "无此公司", null);
                        }
                        return Reply(1, "切换成功", new JObject { ["company"] = CompanyOf(userId, companyId), ["accessList"] = access });
                    }
                case "WebApi:WordField:index":
                    return Reply(1, "查询成功", new JObject { ["count"] = Data["fields"].Count(), ["list"] = Data["fields"] });
                case "WebApi:WordField:getFieldValue":
                    {
                        JObject values = ValuesOf((string)q["company_id"]);
                        return Reply(1, "查询成功", new JArray(q["field_name"].Select(name =>
                        {
                            JToken field = Data["fields"].FirstOrDefault(f => (string)f["field_name"] == (string)name);
                            return values[(string)name] == null ? null : new JObject
                            {
                                ["field_title"] = field == null ? null : field["field_title"],
                                ["field_name"] = name,
                                ["field_value"] = values[(string)name]
                            };
                        })));
                    }
                case "WebApi:WordField:save":
                    {
                        JObject values = ValuesOf((string)q["company_id"]);
                        foreach (JProperty pair in q["data"].Children<JObject>().SelectMany(o => o.Properties()))
                        {
                            values[pair.Name] = pair.Value;
                        }
                        return Reply(1, "保存成功", new JArray());
                    }
                case "WebApi:WordMuban:index":
                    {
                        JArray templates = (JArray)Data["templates"];
                        if (templates.Count == 0)
                        {
                            return Reply(1, "查询成功", new JArray());
                        }
                        return Reply(1, "查询成功", new JObject { ["count"] = templates.Count, ["list"] = templates });
                    }
                case "WebApi:WordMuban:save":
                    {
                        JArray templates = (JArray)Data["templates"];
                        if (TemplateNamed((string)q["muban_name"]) != null)
                        {
                            return Reply(0, "模板名称已存在", null);
                        }
                        JObject template = (JObject)q.DeepClone();
                        template["id"] = (templates.Select(t => (int)t["id"]).DefaultIfEmpty(0).Max() + 1).ToString();
                        template["create_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        templates.Add(template);
                        return Reply(1, "保存成功", new JArray());
                    }
                case "WebApi:WordMuban:replaceMuban":
                    {
                        JToken template = TemplateNamed((string)q["muban_name"]);
                        if (template == null)
                        {
                            return Reply(0, "模板不存在", null);
                        }
                        template["muban_url"] = q["muban_url"];
                        return Reply(1, "替换成功", new JArray());
                    }
                case "WebApi:WordMuban:validateWordMubanData":
                    return Reply(1, "查询成功", FieldsIn((string)q["muban_url"]));
                case "WebApi:WordMuban:getDataById":
                    {
                        JToken template = Data["templates"].FirstOrDefault(t => (string)t["id"] == (string)q["id"]);
                        if (template == null)
                        {
                            return Reply(0, "模板不存在", null);
                        }
                        return Reply(1, "查询成功", FieldsIn((string)template["muban_url"]));
                    }
                default:
                    return Reply(0, "未知接口", null);
            }
        }

        // A company as the client sees it: create_user_id is the member the client sends as user_id.
        private JObject CompanyOf(string userId, string companyId)
        {
            JObject company = (JObject)Data["companies"].First(c => (string)c["company_id"] == companyId).DeepClone();
            company["create_user_id"] = userId;
            return company;
        }

        private JObject AccessOf(string userId, string companyId)
        {
            JToken membership = Data["memberships"].FirstOrDefault(m =>
                (string)m["user_id"] == userId && (string)m["company_id"] == companyId);
            return membership == null ? null : new JObject(membership["access"].Select(code => new JProperty((string)code, "1")));
        }

        private JObject ValuesOf(string companyId)
        {
            JObject all = (JObject)Data["field_values"];
            if (all[companyId] == null)
            {
                all[companyId] = new JObject();
            }
            return (JObject)all[companyId];
        }

        private JToken TemplateNamed(string name)
        {
            return Data["templates"].FirstOrDefault(t => (string)t["muban_name"] == name);
        }

        // The fields whose display name stands as a placeholder in a stored template: muban_url is a
        // file name under aliyun/word_muban/, or HOST/KEY.
        private JArray FieldsIn(string mubanUrl)
        {
            string key = mubanUrl.Contains("/") ? mubanUrl.Substring(mubanUrl.IndexOf('/')) : "/aliyun/word_muban/" + mubanUrl;
            byte[] file;
            if (!Files.TryGetValue(key, out file))
            {
                return new JArray();
            }
            HashSet<string> placeholders = new HashSet<string>(Encoding.UTF8.GetString(file).Split('\n').Select(l => l.Split('\t')[0]));
            return new JArray(Data["fields"].Where(f => placeholders.Contains((string)f["display_name"])));
        }
    }
}
