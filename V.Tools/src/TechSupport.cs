/*
 * Adds a Help menu entry that opens a support mail message through shell.Mail.Send, passing the
 * handle of the document control's top-level window.
 */
using System;
using System.Windows.Forms;

using V.Core;
using V.Forms;
using V.Lang;

namespace V.Tools {
	public class TechSupport : Tool {
		public TechSupport(DocumentControl documentControl) : base (documentControl) {
		}

		[
		System.ComponentModel.Browsable(false)
		]
		public override bool hasMenuItem {
			get { return true; }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string name {
			get { return Language.languageGlobal.GetMenuItem("helpsupport", "Technical Support") + " (support@simulation.example)"; }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string[] menuItemPath {
			get { return new string[] { Language.languageGlobal.GetMenuItem("help", "Help") }; }
		}

		protected override void _menuItem_Click(object sender, EventArgs e) {
			// The action is skipped while Teacher.teacherGlobal is active, and any failure while
			// sending is only logged.
			if (Teacher.teacherGlobal.active) return;

			try {
				shell.Mail.Send(documentControl.TopLevelControl.Handle, "support@simulation.example", "Virtual CRASH 1.0 - Technical Support", "");
			}
			catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
	}
}
