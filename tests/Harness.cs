/*
 * Routes every web request the add-in makes through a proxy that sends it to the in-process
 * portal, or to a chosen failing gateway when Break names a fragment of its URL, and logs each URL
 * in Asked. Run hands a test to the single work thread and rethrows any failure on the caller's
 * thread. Each Harness it creates resets the portal and the add-in's static properties, then
 * builds and loads the ribbon. A test queues its dialog answers with Then before calling Click,
 * and Click checks afterwards that each queued answer was used and no dialog went unanswered;
 * WaitUntil covers work the add-in finishes on other threads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Newtonsoft.Json.Linq;
using Portal;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelbeLio.Tests
{
    // Starts the stand-in portal in this process, runs every test on one WinForms thread, and answers
    // the modal dialogs from a timer that finds them in Application.OpenForms.
    public class Harness
    {
        /// <summary>
        /// Shared by every test and never restarted; each Harness constructor resets it instead.
        /// </summary>
        public static readonly PortalServer Portal;
        // the URLs the add-in asked for; Break sends those holding a part to another gateway
        public static readonly List<string> Asked = new List<string>();
        /// <summary>
        /// Port 1 on loopback, used as the gateway for requests a test wants to fail to connect.
        /// </summary>
        public static readonly Uri Unreachable = new Uri("http://127.0.0.1:1");
        public static readonly Uri ErrorPage;
        /// <summary>
        /// Static and read by Proxy on whichever thread sends a request, so Break affects requests
        /// from every thread, not just this Harness's.
        /// </summary>
        private static string broken;
        private static Uri brokenGateway;
        /// <summary>
        /// Drained by one background thread, so every test runs on that same thread and its Word,
        /// forms and timer all belong to it.
        /// </summary>
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Harness()
        {
            int port = FreePort();
            Portal = new PortalServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
            Portal.Start(port);
            // WebRequest uses DefaultWebProxy unless a request sets its own, so the portal answers
            // for every host the add-in names, which is why tests can assert on URLs whose hosts
            // are never resolved.
            WebRequest.DefaultWebProxy = new Proxy(new Uri("http://127.0.0.1:" + port));

            // a gateway that answers every request with an HTML page
            HttpListener page = new HttpListener();
            ErrorPage = new Uri("http://127.0.0.1:" + FreePort());
            // The * host matches any host name on that port, so a request redirected here gets the
            // HTML page whatever its URL.
            page.Prefixes.Add("http://*:" + ErrorPage.Port + "/");
            page.Start();
            // Runs forever; IsBackground keeps it from holding the test process open at exit.
            new Thread(() =>
            {
                byte[] html = Encoding.UTF8.GetBytes("<html><body>502 Bad Gateway</body></html>");
                while (true)
                {
                    HttpListenerContext c = page.GetContext();
                    c.Response.OutputStream.Write(html, 0, html.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();

            // A run directory named after the portal port, made current because the tests create
            // and look for files relative to it, as OpenLocalTemplate and J09 do.
            string runDir = Path.Combine(Path.GetTempPath(), "welbelio-tests-" + port);
            Directory.CreateDirectory(runDir);
            Directory.SetCurrentDirectory(runDir);
            new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Blocks the calling thread until the work thread has run the test; the Harness is created
        /// inside the queued action so its timer and ribbon are owned by the work thread, and the
        /// timer is disposed even when the test throws so it cannot tick into the next test. A
        /// failure is rethrown wrapped, keeping the message and the first exception as inner.
        /// </summary>
        public static void Run(Action<Harness> test)
        {
            Exception failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        Harness h = new Harness();
                        try { test(h); }
                        finally { h.timer.Dispose(); }
                    }
                    catch (Exception ex) { failure = ex; }
                    done.Set();
                });
                done.Wait();
            }
            if (failure != null) throw new Exception(failure.Message, failure);
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so the caller can bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private class Proxy : IWebProxy
        {
            private readonly Uri portal;
            public Proxy(Uri portal) { this.portal = portal; }
            public ICredentials Credentials { get; set; }
            /// <summary>
            /// Returning false sends every request through GetProxy, so none escapes the log or a
            /// redirect.
            /// </summary>
            public bool IsBypassed(Uri host) => false;

            public Uri GetProxy(Uri destination)
            {
                // Locked because requests can come from threads other than the test's, as
                // ViewDocument's download does.
                lock (Asked) Asked.Add(destination.AbsoluteUri);
                // For example, after Break("WordField/save", Unreachable) a save request goes to
                // port 1 and fails while every other request still reaches the portal.
                return broken != null && destination.AbsoluteUri.Contains(broken) ? brokenGateway : portal;
            }
        }

        // Sends the requests whose URL holds part to gateway; Break(null, null) mends it.
        public void Break(string part, Uri gateway)
        {
            // Instance method writing static fields; the Harness constructor calls Break(null,
            // null) so no redirect carries over between tests.
            broken = part;
            brokenGateway = gateway;
        }

        public readonly Word.Application Word = new Word.Application();
        public readonly RunRibbon Ribbon;
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Consumed first in, first out, one per dialog that is not a message box, in the order the
        /// dialogs open.
        /// </summary>
        private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        /// <summary>
        /// Names of dialogs that opened with no queued answer; they are closed, and the next Click
        /// fails on them.
        /// </summary>
        private readonly List<string> unexpected = new List<string>();
        /// <summary>
        /// Forms whose answer has been posted but not yet run, so a tick arriving before it runs
        /// does not answer the same form twice.
        /// </summary>
        private readonly HashSet<Form> busy = new HashSet<Form>();
        /// <summary>
        /// A WinForms timer ticks only while this thread pumps messages, which happens inside a
        /// modal dialog's loop or in WaitUntil's DoEvents.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        private Harness()
        {
            // The portal, redirect and request log are static and outlive a test, so each is reset
            // first. The loop below sets each public static property of the three add-in classes
            // to its type's default, 0 or false for value types and null otherwise; static fields
            // are left as they are.
            Portal.Reset();
            Break(null, null);
            lock (Asked) Asked.Clear();
            // a fresh start of the add-in: its static state as a new process has it
            foreach (Type type in new[] { typeof(CurrentUserCompanySelection), typeof(UserAccessList), typeof(UserTemplateInfo) })
                foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Static))
                    p.SetValue(null, p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : null);

            // Single throws unless the add-in creates exactly one ribbon, and the cast throws
            // unless it is a RunRibbon.
            Ribbon = (RunRibbon)new ThisAddIn(Word).CreateRibbonObjects().Single();
            // Raised once before any click, as the host does on start.
            Ribbon.PerformLoad();
            timer.Tick += (s, e) => AnswerOpenForm();
            timer.Start();
        }

        public Word.Document Doc => Word.ActiveDocument;

        /// <summary>
        /// Each entry is placeholder text, title and range text, in that order; tests read index 2
        /// for a field's value.
        /// </summary>
        public List<string[]> Fields => Doc.ContentControls.Cast<Word.ContentControl>()
            .Select(c => new[] { c.PlaceholderText.Value, c.Title, c.Range.Text }).ToList();

        // Queues the answer to the next dialog; a message box is answered by itself and its text kept.
        public Harness Then(Action<Form> answer)
        {
            // Returns the Harness so answers can be chained in the order their dialogs will open.
            answers.Enqueue(answer);
            return this;
        }

        /// <summary>
        /// Takes name and value pairs applied in array order, so the button that closes the dialog
        /// must come last, after the fields it reads are set; an odd count throws on the missing
        /// value.
        /// </summary>
        public Harness Then(params object[] namesAndValues)
        {
            return Then(f =>
            {
                // For example, ("txt_account", "a", "btn_login", null) sets the text box and then
                // clicks the button, ignoring its null.
                for (int i = 0; i < namesAndValues.Length; i += 2) Set(f, (string)namesAndValues[i], namesAndValues[i + 1]);
            });
        }

        public static void Set(Form form, string name, object value)
        {
            // Searches nested containers too; Single throws when no control, or more than one, has
            // the name.
            Control c = form.Controls.Find(name, true).Single();
            // Buttons are clicked and radio buttons checked, their value ignored; list and combo
            // boxes select the item equal to the value, or no item when IndexOf gives -1; any
            // other control takes the value as its text.
            if (c is Button b) b.PerformClick();
            else if (c is RadioButton r) r.Checked = true;
            else if (c is ListBox lb) lb.SelectedIndex = lb.Items.IndexOf(value);
            else if (c is ComboBox cb) cb.SelectedIndex = cb.Items.IndexOf(value);
            else c.Text = (string)value;
        }

        public void Click(RibbonButton button)
        {
            // Runs the handler synchronously; any dialog it opens blocks here while the timer
            // answers it, so the checks below see every dialog that click opened.
            button.PerformClick();
            Assert.Empty(unexpected);
            Assert.True(answers.Count == 0, answers.Count + " expected dialog(s) did not open");
        }

        public void WaitUntil(Func<bool> condition)
        {
            // Polls every 20 ms for up to 20 seconds, pumping messages so the timer and posted
            // answers keep running meanwhile.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public void Login(string account = "zhangsan", string password = "zs123456")
        {
            Then("txt_account", account, "txt_password", password, "btn_login", null);
            Click(Ribbon.btnLogin);
        }

        /// <summary>
        /// Two clicks of the same button: the first opens the new-template dialog, and after it the
        /// button is in add-field mode, which AddField relies on.
        /// </summary>
        public void NewTemplateWithField()
        {
            Then("rdo_new_local", null, "btn_confirm", null);
            Click(Ribbon.btnTemplateMake);
            AddField("【法定代表人】");
        }

        public void AddField(string displayName)
        {
            Then("lst_field", displayName, "btn_confirm", null);
            Click(Ribbon.btnTemplateMake);
        }

        public string OpenLocalTemplate()
        {
            string path = Path.GetFullPath("本地.docx");
            // Written as the tab-separated lines that the tests also expect stored templates to
            // hold, so the text file opens as a template with one field.
            File.WriteAllText(path, "【公司名称】\tgsmc\t\n");
            // Two dialogs in turn: the choice of local opening, then the path entry.
            Then("rdo_open_local", null, "btn_confirm", null).Then("txt_path", path, "btn_confirm", null);
            Click(Ribbon.btnTemplateMake);
            return path;
        }

        /// <summary>
        /// The download may finish after the click returns, hence the wait for one open document.
        /// </summary>
        public void OpenPortalTemplate()
        {
            Then("rdo_open_remote", null, "btn_confirm", null).Then("lst_template", "营业执照信息", "btn_confirm", null);
            Click(Ribbon.btnTemplateMake);
            WaitUntil(() => Word.Documents.Count == 1);
        }

        public void ViewDocument(string name = "营业执照信息")
        {
            Then("lst_template", name, "btn_confirm", null);
            Click(Ribbon.btnViewCompanyData);
            // the document is downloaded and filled on a thread of its own; the buttons are set right after
            WaitUntil(() => Word.Documents.Count == 1 && Fields.Any(f => f[2] != ""));
            // Gives the add-in time to set the ribbon buttons after the fields fill, so assertions
            // on Enabled see the final state.
            Thread.Sleep(300);
        }

        public void Type(string placeholder, string text)
        {
            // Writes the range as typing would; Single throws if no field, or more than one, has
            // that placeholder.
            Doc.ContentControls.Cast<Word.ContentControl>().Single(c => c.PlaceholderText.Value == placeholder).Range.Text = text;
        }

        /// <summary>
        /// Null when no template has the name; throws when several share it.
        /// </summary>
        public static JToken Template(string name) => Portal.Data["templates"].SingleOrDefault(t => (string)t["muban_name"] == name);

        /// <summary>
        /// For example, the seed template named 营业执照信息 has muban_url seed-license.docx, so its
        /// bytes are read from /aliyun/word_muban/seed-license.docx and decoded as UTF-8.
        /// </summary>
        public static string StoredFile(string name) => Encoding.UTF8.GetString(Portal.Files["/aliyun/word_muban/" + (string)Template(name)["muban_url"]]);

        private void AnswerOpenForm()
        {
            // The last visible modal form is the newest one, so a message box shown over another
            // dialog is answered first.
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
            if (form == null || busy.Contains(form)) return;
            busy.Add(form);
            // Any form class with a private msgbox_text field counts as a message box: its text is
            // recorded and it is closed without using a queued answer.
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            Action<Form> answer;
            if (text != null)
            {
                Messages.Add((string)text.GetValue(form));
                answer = f => f.Close();
            }
            else if (answers.Count > 0) answer = answers.Dequeue();
            else
            {
                unexpected.Add(form.Name);
                answer = f => f.Close();
            }
            // Posted rather than run now, so the answer runs in the form's own message loop after
            // this tick returns, and the form leaves busy once answered.
            form.BeginInvoke((Action)(() => { answer(form); busy.Remove(form); }));
        }
    }
}
