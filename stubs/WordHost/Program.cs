// Stand-in for Word as the add-in's host, doing Word's part and no more: it creates the stand-in
// Application and the add-in's ThisAddIn, shows the ribbon's controls (buttons raise Click, labels show
// their text, Enabled shown), raises Load once, and shows the active document's content controls with
// their text editable, as typing in Word would change them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Word = Microsoft.Office.Interop.Word;

namespace WordHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Word.Application word = new Word.Application();
            WelbeLio.ThisAddIn addIn = new WelbeLio.ThisAddIn(word);
            Application.Run(new HostWindow(word, addIn.CreateRibbonObjects().Cast<RibbonBase>().ToList()));
        }
    }

    public class HostWindow : Form
    {
        private readonly Word.Application word;
        private readonly Dictionary<RibbonControl, Control> ribbonControls = new Dictionary<RibbonControl, Control>();
        private readonly FlowLayoutPanel documentPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
        private Word.Document shownDocument;
        private int shownControlCount;

        public HostWindow(Word.Application word, List<RibbonBase> ribbons)
        {
            this.word = word;
            Text = "Word (stand-in)";
            Width = 1100;
            Height = 500;
            FlowLayoutPanel ribbonPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 70 };
            foreach (RibbonTab tab in ribbons.SelectMany(r => r.Tabs))
            {
                ribbonPanel.Controls.Add(new Label { Text = "[" + tab.Name + "]", AutoSize = true });
                foreach (RibbonControl item in tab.Groups.SelectMany(g => g.Items))
                {
                    Control shown;
                    if (item is RibbonButton button)
                    {
                        shown = new Button { AutoSize = true };
                        shown.Click += (s, e) => button.PerformClick();
                    }
                    else
                    {
                        shown = new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0), Text = "|" };
                    }
                    shown.Name = item.Name;
                    ribbonControls[item] = shown;
                    ribbonPanel.Controls.Add(shown);
                }
            }
            Controls.Add(documentPanel);
            Controls.Add(ribbonPanel);

            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => ShowState();
            Shown += (s, e) =>
            {
                ribbons.ForEach(r => r.PerformLoad());
                ShowState();
                timer.Start();
            };
        }

        private void ShowState()
        {
            foreach (KeyValuePair<RibbonControl, Control> pair in ribbonControls)
            {
                pair.Value.Enabled = pair.Key.Enabled;
                if (pair.Key is RibbonButton button) pair.Value.Text = button.Label;
                if (pair.Key is RibbonLabel label) pair.Value.Text = label.Label;
            }

            Word.Document document = word.Documents.Count > 0 ? word.ActiveDocument : null;
            List<Word.ContentControl> fields = document == null ? new List<Word.ContentControl>()
                : document.ContentControls.Cast<Word.ContentControl>().ToList();
            if (document != shownDocument || fields.Count != shownControlCount)
            {
                shownDocument = document;
                shownControlCount = fields.Count;
                documentPanel.Controls.Clear();
                documentPanel.Controls.Add(new Label { AutoSize = true, Text = document == null ? "(没有打开的文档)" : "文档: " + document.FullName });
                foreach (Word.ContentControl field in fields)
                {
                    documentPanel.Controls.Add(new Label { AutoSize = true, Text = field.PlaceholderText.Value + " (" + field.Title + ")" });
                    TextBox box = new TextBox { Width = 400, Text = field.Range.Text, Tag = field };
                    box.TextChanged += (s, e) => field.Range.Text = box.Text;
                    documentPanel.Controls.Add(box);
                }
            }
            foreach (TextBox box in documentPanel.Controls.OfType<TextBox>().Where(b => !b.Focused))
            {
                string text = ((Word.ContentControl)box.Tag).Range.Text;
                if (box.Text != text) box.Text = text;
            }
        }
    }
}
