/*
 * Fits the selection's bounding frame into the view, or the whole document frame when the
 * selection frame is empty, by rebuilding the renderer's transform with the same
 * scale-then-translate steps as ZoomExtents. An empty document frame leaves the view unchanged,
 * and exceptions go to standard error.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using V.Core;
using V.Lang;

namespace V.Tools
{
	/// <summary>
	/// ZoomExtentsSelected.
	/// </summary>
	public class ZoomExtentsSelected : Tool
	{
		public ZoomExtentsSelected(DocumentControl documentControl)
			:
			base(documentControl)
		{
		}

		[Browsable(false)]
		public override bool hasControl
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		public override bool hasMenuItem
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		public override bool hasIcon
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		public override string name
		{
			get
			{
				return Language.languageGlobal.GetMenuItem("zoomes", "Zoom Extents Selected");
			}
		}

		[Browsable(false)]
		public override string[] menuItemPath
		{
			get
			{
				return new string[1]{Language.languageGlobal.GetMenuItem("tools", "Tools")};
			}
		}

		[Browsable(false)]
		public override Bitmap icon
		{
			get
			{
				return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ZoomExtentsSelected.png")) as Bitmap;
			}
		}

		[Browsable(false)]
		public override string description
		{
			get
			{
				return Language.languageGlobal.GetToolTip("zoomes", "Zoom Extents Selected");
			}
		}

		protected override void _button_Click(object sender, EventArgs e)
		{
			try
			{
				RectangleF frame = document.selectionFrame;
				if(frame.IsEmpty)
				{
					frame = document.frame;
				}

				if(!frame.IsEmpty)
				{
					// Uses the tighter of the two axis ratios, with frame sizes floored at 1; a
					// 400 by 300 client and a 50 by 50 selection give min(8, 6) = 6.
					float scale = Math.Min(documentControl.ClientSize.Width/Math.Max(frame.Width, 1), documentControl.ClientSize.Height/Math.Max(frame.Height, 1));

					Matrix transform = documentControl.renderer.transform;

					// Discards any earlier pan or zoom; the prepended translation then moves the
					// frame's top-left corner to the view origin.
					transform.Reset();
					transform.Scale(scale, scale);
					transform.Translate(-frame.X, -frame.Y);

					documentControl.renderer.transform = transform;
					documentControl.Invalidate();
				}
			}
			catch(Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
	}
}
