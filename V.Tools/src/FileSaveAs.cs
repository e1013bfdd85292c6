/*
 * Adds a localized Save As... item to the Project menu, with no toolbar control or icon of its
 * own. Its click hands the current document to FileSave.Save with true as the second argument, so
 * the saving itself is left to FileSave.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using V.Core;
using V.Forms;
using V.Lang;

namespace V.Tools {
	////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// FileSaveAs
	/// </summary>
	public class FileSaveAs : V.Core.Tool {
		//------------------------------------------------------------------------------
		public FileSaveAs(V.Core.DocumentControl documentControl) : base(documentControl) {}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override bool hasMenuItem {
			get {return true;}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override string name {
			get {return Language.languageGlobal.GetMenuItem("saveprojectas", "Save As...");}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override string[] menuItemPath {
			get {return new string[] {Language.languageGlobal.GetMenuItem("project", "Project")};}
		}
		//------------------------------------------------------------------------------
		protected override void _menuItem_Click(object sender, EventArgs e) {
			// The true flag is all this tool adds to the call; how the save proceeds from that
			// flag is decided inside FileSave.Save.
			FileSave.Save(document, true);
		}
		//------------------------------------------------------------------------------
	}
}
