// Stand-in for Word's object model (Microsoft.Office.Interop.Word): only the members the add-in calls,
// under their real names and parameter forms. A document lives in a UTF-8 text file, one rich-text
// content control a line: placeholder text, TAB, title, TAB, text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public enum WdContentControlType { wdContentControlRichText = 0 }

    public enum WdSaveOptions { wdDoNotSaveChanges = 0, wdSaveChanges = -1 }

    public enum WdNewDocumentType { wdNewBlankDocument = 0 }

    public class Application
    {
        public Application()
        {
            Documents = new Documents();
            Selection = new Selection();
        }

        public Documents Documents { get; private set; }

        public Selection Selection { get; private set; }

        // The newest open document.
        public Document ActiveDocument
        {
            get
            {
                lock (Documents.open)
                {
                    if (Documents.open.Count == 0)
                    {
                        // Throws InvalidOperationException here; Word raises a COMException with
                        // this message.
                        throw new InvalidOperationException("This command is not available because no document is open.");
                    }
                    return Documents.open[Documents.open.Count - 1];
                }
            }
        }
    }

    public class Selection
    {
        public Range Range { get; } = new Range();
    }

    public class Range
    {
        public string Text { get; set; } = "";
    }

    public class BuildingBlock
    {
        public string Value { get; set; }
    }

    public class Documents
    {
        internal readonly List<Document> open = new List<Document>();
        private int blankCount;

        public int Count
        {
            get { lock (open) { return open.Count; } }
        }

        /// <summary>
        /// Only FileName is used and the other arguments are ignored, whereas Word honours
        /// ReadOnly, Visible and the rest.
        /// </summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert,
            ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding,
            ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog,
            ref object XMLTransform)
        {
            Document doc = new Document(this, (string)FileName);
            foreach (string line in File.ReadAllLines(doc.FullName, System.Text.Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3)
                {
                    doc.ContentControls.Add(parts[0], parts[1], parts[2]);
                }
            }
            lock (open) { open.Add(doc); }
            return doc;
        }

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            Document doc = new Document(this, "Document" + (++blankCount));
            lock (open) { open.Add(doc); }
            return doc;
        }
    }

    public class Document
    {
        private readonly Documents documents;

        internal Document(Documents documents, string fullName)
        {
            this.documents = documents;
            FullName = fullName;
            ContentControls = new ContentControls();
        }

        public string FullName { get; private set; }

        public ContentControls ContentControls { get; private set; }

        public void Save()
        {
            File.WriteAllText(FullName, string.Concat(ContentControls.Cast<ContentControl>().Select(c =>
                c.PlaceholderText.Value + "\t" + c.Title + "\t" + c.Range.Text + "\n")), new UTF8Encoding(false));
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            // Only FileName counts; FileFormat and the other arguments are ignored, where Word
            // saves in the format asked for.
            FullName = (string)FileName;
            Save();
        }

        // Drops the document, saving it only for wdSaveChanges.
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            // Any other value closes without saving, whereas Word asks the user for
            // wdPromptToSaveChanges or an omitted argument when there are unsaved changes.
            if (SaveChanges is WdSaveOptions && (WdSaveOptions)SaveChanges == WdSaveOptions.wdSaveChanges)
            {
                Save();
            }
            lock (documents.open) { documents.open.Remove(this); }
        }
    }

    public class ContentControls : IEnumerable
    {
        private readonly List<ContentControl> controls = new List<ContentControl>();

        public int Count
        {
            get { return controls.Count; }
        }

        // The stand-in document holds only its content controls: a new one goes after the others.
        public ContentControl Add(WdContentControlType Type, ref object Range)
        {
            // Type and Range are ignored, where Word wraps the given range in a control of the
            // given type.
            return Add("", "", "");
        }

        internal ContentControl Add(string placeholderText, string title, string text)
        {
            ContentControl control = new ContentControl { Title = title };
            control.PlaceholderText.Value = placeholderText;
            control.Range.Text = text;
            controls.Add(control);
            return control;
        }

        public IEnumerator GetEnumerator()
        {
            return controls.ToList().GetEnumerator();
        }
    }

    public class ContentControl
    {
        public WdContentControlType Type { get; } = WdContentControlType.wdContentControlRichText;

        public string Title { get; set; }

        public BuildingBlock PlaceholderText { get; } = new BuildingBlock();

        public Range Range { get; } = new Range();

        public void SetPlaceholderText(BuildingBlock BuildingBlock = null, Range Range = null, object Text = null)
        {
            // Only Text is used; Word can also take the placeholder from BuildingBlock or Range.
            PlaceholderText.Value = (string)Text;
        }
    }
}
