/*
 * Loads a project from an XML file into the document control. The click handler is ignored while
 * the Teacher player is active and otherwise calls the static Open with no path. Open offers to
 * save unsaved changes, shows a file dialog when no path is given, and notifies the Teacher. It
 * then disposes the global hold, suspends it, disposes the current document and, only for a .xml
 * extension, deserializes a replacement through OpenXML. OpenXML installs the new document on the
 * control and zooms to fit it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using V.Core;
using UndoRedo = V.Core.UndoRedo;

namespace V.Tools
{
    public class FileOpen : Tool
    {
        public FileOpen(DocumentControl documentControl) : base(documentControl)
        {
        }

        /// <summary>True if tool has custom button in toolbar.</summary>
        [System.ComponentModel.Browsable(false)]
        public override bool hasControl { get { return true; } }

        /// <summary>True if tool has custom item in menu.</summary>
        [System.ComponentModel.Browsable(false)]
        public override bool hasMenuItem { get { return true; } }

        /// <summary>True if tool has own icon.</summary>
        [System.ComponentModel.Browsable(false)]
        public override bool hasIcon { get { return true; } }

        /// <summary>Custom button or item text.</summary>
        [System.ComponentModel.Browsable(false)]
        public override string name { get { return Lang.Language.languageGlobal.GetMenuItem("openproject", "Open..."); } }

        /// <summary>Path in menu.</summary>
        [System.ComponentModel.Browsable(false)]
        public override string[] menuItemPath { get { return new string[] { Lang.Language.languageGlobal.GetMenuItem("project", "Project") }; } }

        /// <summary>Icon.</summary>
        [System.ComponentModel.Browsable(false)]
        public override Bitmap icon { get { return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.FileOpen.png")); } }

        /// <summary>Button or menu description.</summary>
        [System.ComponentModel.Browsable(false)]
        public override string description { get { return Lang.Language.languageGlobal.GetToolTip("openproject", "Open Project"); } }


        /// <summary>Opens XML format.</summary>
        private static void OpenXML(DocumentControl documentControl, string path)
        {
            // The wait cursor is reset to the default at the end after both success and a caught
            // failure.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Document.types is passed as the extra known types, so the serializer can read
                // objects of those types stored inside the document.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Document), Document.types);
                // The reader is closed in the finally block even when deserializing fails.
                TextReader r = new StreamReader(path, Encoding.UTF8);
                try
                {
                    Document document= (Document)xmlSerializer.Deserialize(r);
                    // PostDeserialize runs before the document is handed to the control. Setting
                    // path and saved makes the loaded document count as unmodified and tied to
                    // that file.
                    document.PostDeserialize();
                    document.path = path;
                    document.saved = true;
                    documentControl.document = document;
                    // Zooming happens after the assignment, so it fits the newly loaded document.
                    ZoomExtents.Execute(documentControl);
                }
                finally { r.Close(); }
            }
            catch (Exception e)
            {
                // Whatever document the control holds after a failure is disposed. It is marked
                // saved so a later Open does not prompt to save it.
                documentControl.document.Dispose();
                documentControl.document.saved = true;
                Console.Error.WriteLine(e);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>Opens project.</summary>
        public static void Open(DocumentControl documentControl, string path)
        {
            try
            {
                // The prompt appears only when the Teacher is inactive and the document is
                // unsaved. Cancel aborts, Yes aborts if saving fails, and No goes on and discards
                // the changes.
                if (Forms.Teacher.teacherGlobal.active == false && !documentControl.document.saved)
                {
                    // A document with no path is shown as "untitled" in the question.
                    DialogResult answer = MessageBox.Show(string.Format(Lang.Language.languageGlobal.GetFormat("savechanges", "Save changes to [{0}]?"), documentControl.document.path == null ? "untitled" : documentControl.document.path), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (answer == DialogResult.Cancel)
                        return;
                    if (answer == DialogResult.Yes)
                        if (!FileSave.Save(documentControl.document, false))
                            return;
                }
                // With no path given, the user picks a file starting in mySolutionsPath.
                // Cancelling returns before anything is disposed, although a save chosen above has
                // already happened.
                if (path == null)
                {
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.Title = Lang.Language.languageGlobal.GetMenuItem("openproject", "Open...");
                    openFileDialog.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
                    openFileDialog.InitialDirectory = Config.configGlobal.mySolutionsPath;
                    if (openFileDialog.ShowDialog() != DialogResult.OK)
                        return;
                    path = openFileDialog.FileName;
                }
                // The path is stripped of the root folder prefix before being passed to the
                // tutorial.
                Forms.Teacher.teacherGlobal.OnFormOpenProject(documentControl.TopLevelControl, path.Replace(Config.configGlobal.rootPath + Path.DirectorySeparatorChar, ""));
                // The global hold is disposed before loading starts.
                UndoRedo.Hold.holdGlobal.Dispose();
                try
                {
                    // Resume in the finally block runs even when disposal or loading throws.
                    UndoRedo.Hold.holdGlobal.Suspend();
                    // The current document is disposed first. For an extension other than .xml
                    // nothing is loaded, and the control keeps the disposed document.
                    documentControl.document.Dispose();
                    if (Path.GetExtension(path).ToLower() == ".xml")
                        OpenXML(documentControl, path);
                    // Firing both notifications lets selection listeners refresh for whatever
                    // document the control now holds.
                    documentControl.document.OnPreChangeSelection();
                    documentControl.document.OnPostChangeSelection();
                }
                finally { UndoRedo.Hold.holdGlobal.Resume(); }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>Button or menu item click handler.</summary>
        protected override void _button_Click(object sender, EventArgs e)
        {
            // While the Teacher player is active, the click does nothing at all.
            if (Forms.Teacher.teacherGlobal.playerActive) return;
            Open(documentControl, null);
        }
    }
}
