/*
 * Adds a diagram tool that shows as a toolbar control, as a menu item under the localized Tools
 * menu and as an icon read from an embedded image resource. Clicking its button opens a non-modal
 * DiagramForm over the document's documentDiagrams. The form is owned by the window that hosts the
 * document control. The click does nothing while teacherGlobal is active and already has a diagram
 * form. It shows a localized notice instead when VCLinfo is not valid and no player is active.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using V.Core;
using V.Forms;
using V.Lang;
using static V.Forms.Teacher;

namespace V.Tools {
	////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Diagram
	/// </summary>
	public class Diagram : Tool {
		//------------------------------------------------------------------------------
		public Diagram(DocumentControl documentControl) : base(documentControl) {}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override bool hasControl {
			get {return true;}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override bool hasMenuItem {
			get {return true;}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override bool hasIcon {
			get {return true;}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override string name {
			get {return Language.languageGlobal.GetMenuItem("diagram", "Diagram");}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override string[] menuItemPath {
			get {return new string[] {Language.languageGlobal.GetMenuItem("tools", "Tools")};}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override Bitmap icon {
			// Each read decodes a new Bitmap from the embedded resource stream, so every caller
			// gets its own image.
			get {return (Bitmap)Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Diagram.png"));}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override string description {
			get {return Language.languageGlobal.GetToolTip("diagram", "Diagram");}
		}
		//------------------------------------------------------------------------------
		protected override void _button_Click(object sender, EventArgs e) {
			try {
				// Returning here keeps a second diagram window from opening while teacherGlobal is
				// active and its diagramForm is already set.
				if (teacherGlobal.active && teacherGlobal.diagramForm != null) {
					return;
				}
				// The notice is skipped whenever teacherGlobal's player is active, even without a
				// valid VCLinfo.
				if (!VCLinfo.valid && !teacherGlobal.playerActive) {
					MessageBox.Show(Language.languageGlobal.GetExpresion("demofunction", "This function is not available in demoversion!"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				DiagramForm diagramForm = new DiagramForm(document.documentDiagrams, -1);
				// With this form as Owner, the diagram window stays above it and closes with it;
				// if the top-level control is not a Form, the cast yields null and the window has
				// no owner.
				diagramForm.Owner = documentControl.TopLevelControl as Form;
				diagramForm.Show();
			}
			catch(Exception ex) {
				// Failures are only written to standard error, so no exception escapes the click
				// handler into the UI.
				Console.Error.WriteLine(ex);
			}
		}
		//------------------------------------------------------------------------------
	}
}
