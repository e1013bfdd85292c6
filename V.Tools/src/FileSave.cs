/*
 * Saves the open document as UTF-8 XML and guards window closing against unsaved changes. The
 * toolbar button and the form's Closing handler both go through Save. Save either writes straight
 * to the document's existing file or asks for a path with a dialog, then hands the work to
 * SaveXML. Callers get the document's saved flag as the result, which SaveXML sets before
 * serializing and clears again if writing fails. While the global teacher reports itself active,
 * the tool's buttons are disabled.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Text;
using V.Core;
using V.Lang;
using V.Forms;

namespace V.Tools {
	// FileSave
	
	public class FileSave:Tool {
		// properties

		[Browsable(false)]
		public override bool hasControl { get { return true; } }
		[Browsable(false)]
		public override bool hasMenuItem { get { return true; } }
		[Browsable(false)]
		public override bool hasIcon { get { return true; } }
		[Browsable(false)]
		public override string name { get { return Language.languageGlobal.GetMenuItem("saveproject", "Save..."); } }
		[Browsable(false)]
		public override string[] menuItemPath { get { return new string[] {Language.languageGlobal.GetMenuItem("project", "Project")}; } }
		[Browsable(false)]
		public override Bitmap icon { get { return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.FileSave.png")); } }
		[Browsable(false)]
		public override string description { get { return Language.languageGlobal.GetToolTip("saveproject", "Save Project"); } }
				
		// creation

		public FileSave(DocumentControl documentControl):base(documentControl) {
			(documentControl.TopLevelControl as Form).Closing+=new CancelEventHandler(_Closing);
			Teacher.teacherGlobal.ChangeState+=new EventHandler(_teacherGlobal_ChangeState);
		}

		// IDisposable

		public override void Dispose() {
			try {
				(documentControl.TopLevelControl as Form).Closing-=new CancelEventHandler(_Closing);
				Teacher.teacherGlobal.ChangeState-=new EventHandler(_teacherGlobal_ChangeState);
			} catch(Exception e) {Console.Error.WriteLine(e);}
			base.Dispose();
		}

		// static

		private static void SaveXML(Document document, string path) {
			Cursor.Current=Cursors.WaitCursor;
			try {
				// Document.types supplies the extra types the serializer must know about beyond
				// Document itself.
				XmlSerializer serializer=new XmlSerializer(typeof(Document), Document.types);
				// The file is opened before the path and saved flag change, so failing to open it
				// leaves both untouched. It is cut and written only once the whole document is
				// serialized, so a failure leaves the file as it was.
				FileStream file=new FileStream(path, FileMode.OpenOrCreate);
				// The XML is built in memory first, and Encoding.UTF8 makes the writer emit a byte
				// order mark.
				MemoryStream buffer=new MemoryStream();
				TextWriter writer=new StreamWriter(buffer, Encoding.UTF8);
				try {
					document.path=path;
					document.saved=true;
					serializer.Serialize(writer, document);
					writer.Flush();
					// SetLength(0) is needed because OpenOrCreate keeps the old bytes, so a
					// shorter document would otherwise leave the tail of the previous file behind.
					file.SetLength(0);
					buffer.WriteTo(file);
				} catch(Exception e) {
					// On failure the flag drops back to false while the path keeps its new value.
					// The rethrow only reaches the outer catch, which logs it, so SaveXML never
					// throws to its caller.
					document.saved=false;
					throw e;
				} finally {
					writer.Close();
					file.Close();
				}
			} catch(Exception e) {Console.Error.WriteLine(e);}
			// This line sits after the outer catch, so the cursor returns to default after a
			// failed save as well.
			Cursor.Current=Cursors.Default;
		}

		public static bool Save(Document document, bool bPromptSave) {
			try {
				// A direct save needs a known path whose file still exists. Otherwise, or when a
				// prompt is requested, the dialog runs. Both callers in this class pass false.
				if(!bPromptSave && document.path!=null && File.Exists(document.path)) {
					SaveXML(document, document.path);
				} else {
					SaveFileDialog saveFileDialog=new SaveFileDialog();
					saveFileDialog.Title=Language.languageGlobal.GetMenuItem("saveproject", "Save...");
					saveFileDialog.Filter="xml files (*.xml)|*.xml";
					saveFileDialog.InitialDirectory=Config.configGlobal.mySolutionsPath;
					// A cancelled dialog or an unsaved document returns false; the close handler
					// keeps the window open on it.
					if(saveFileDialog.ShowDialog()!=DialogResult.OK) return false;
					// Names without a .xml extension are ignored without saving, and the saved flag
					// is returned.
					if(Path.GetExtension(saveFileDialog.FileName).ToLower()==".xml") SaveXML(document, saveFileDialog.FileName);
				}
			} catch(Exception e) {Console.Error.WriteLine(e);}
			// Errors raised while building or showing the dialog are logged, and the current flag
			// is returned as well.
			return document.saved;
		}

		// Control's virtuals
		
		protected override void _button_Click(object sender, EventArgs e) {
			// The result is ignored here, and failures are only logged.
			Save(document, false);
		}

		// events

		private void _Closing(object sender, CancelEventArgs e) {
			try {
				// Yes saves and may still show the dialog when there is no path, No lets the
				// window close with changes discarded, and Cancel keeps it open. A failed or
				// cancelled save after Yes also keeps it open.
				if(!document.saved) {
					DialogResult xResult=MessageBox.Show(String.Format(Language.languageGlobal.GetFormat("savechanges", "Save changes to [{0}]?"), document.path!=null ? document.path : "untitled"), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if(xResult==DialogResult.Cancel) e.Cancel=true;
					if(xResult==DialogResult.Yes && !Save(document, false)) e.Cancel=true;
				}
			} catch(Exception ee) {Console.Error.WriteLine(ee);}
		}

		private void _teacherGlobal_ChangeState(object sender, EventArgs e) {
			// Only buttons are toggled, and menu items keep their state.
			try { foreach(System.Windows.Forms.Button button in m_buttons) button.Enabled=!Teacher.teacherGlobal.active; 
			} catch(Exception ee) {Console.Error.WriteLine(ee);}
		}
	}
}
