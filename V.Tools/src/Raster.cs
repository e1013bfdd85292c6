/*
 * Provides a toolbar button and an Edit menu entry that toggle grid drawing. Each click flips the
 * global theme's drawGrid flag and then notifies the document through OnChangeGridSize.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using V.Core;
using UndoRedo = V.Core.UndoRedo;
using V.Forms;
using V.Lang;

namespace V.Tools {
	public class Raster : Tool {
		public Raster(DocumentControl documentControl) : base(documentControl) {
		}

		[
		System.ComponentModel.Browsable(false)
		]
		public override bool hasControl {
			get { return true; }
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
		public override bool hasIcon {
			get { return true; }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string name {
			get { return Language.languageGlobal.GetMenuItem("raster", "Raster"); }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string[] menuItemPath {
			get { return new string[] { Language.languageGlobal.GetMenuItem("edit", "Edit" )}; }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override System.Drawing.Bitmap icon {
			get { return (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Raster.png")); }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string description {
			get { return Language.languageGlobal.GetToolTip("raster", "Raster" ); }
		}

		protected override void _button_Click(object sender, EventArgs e) {
			// The toggle sits inside an undo hold. Accept is outside the try, so the hold is
			// closed even when the flip or the notification throws, which is only logged.
			UndoRedo.Hold.holdGlobal.Begin();
			try {
				Theme.themeGlobal.drawGrid = !Theme.themeGlobal.drawGrid;
				document.OnChangeGridSize();
			}
			catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
			UndoRedo.Hold.holdGlobal.Accept();
		}
	}
}
