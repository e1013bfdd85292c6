/*
 * Adds an entry under the Help menu whose click starts explorer with a web address. Nothing
 * happens while Teacher.teacherGlobal is active, and a failure to start the process is only
 * written to the error console.
 */
using System;
using System.Windows.Forms;

using V.Core;
using V.Forms;
using V.Lang;

namespace V.Tools {
	public class HomePage : Tool {
		public HomePage(DocumentControl documentControl) : base (documentControl) {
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
			get { return Language.languageGlobal.GetMenuItem("helponline", "Virtual CRASH Online") + " (www.simulation.example)"; }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string[] menuItemPath {
			get { return new string[] { Language.languageGlobal.GetMenuItem("help", "Help") }; }
		}

		protected override void _menuItem_Click(object sender, EventArgs e) {
			if (Teacher.teacherGlobal.active) return;

			try {
				System.Diagnostics.Process.Start("explorer", "http://www.simulation.example");
			}
			catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
	}
}
