/*
 * Fits the whole document frame into the view by rebuilding the renderer's transform, either from
 * the tool's button or through the static Execute. An empty frame leaves the view unchanged, and
 * exceptions go to standard error.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using V.Core;
using V.Forms;
using V.Lang;

namespace V.Tools
{
	/// <summary>
	/// ZoomExtents.
	/// </summary>
	public class ZoomExtents : Tool
	{
		public ZoomExtents(DocumentControl documentControl)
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
				return Language.languageGlobal.GetMenuItem("zoome", "Zoom Extents");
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
				return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ZoomExtents.png")) as Bitmap;
			}
		}

		[Browsable(false)]
		public override string description
		{
			get
			{
				return Language.languageGlobal.GetToolTip("zoome", "Zoom Extents");
			}
		}

		public static void Execute(DocumentControl documentControl)
		{
			try
			{
				RectangleF frame = documentControl.document.frame;

				if(!frame.IsEmpty)
				{
					// Takes the smaller of the width and height ratios so the frame fits both
					// ways, with frame sizes below 1 treated as 1. Example: an 800 by 600 client
					// and a 400 by 100 frame give min(2, 6) = 2.
					float scale = Math.Min(documentControl.ClientSize.Width/Math.Max(frame.Width, 1), documentControl.ClientSize.Height/Math.Max(frame.Height, 1));

					Matrix transform = documentControl.renderer.transform;

					// Reset discards any earlier pan or zoom so the result depends only on the
					// frame and client size.
					transform.Reset();
					transform.Scale(scale, scale);
					// With the default prepend order the translation runs before the scale, so the
					// frame's top-left corner lands at the view origin.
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

		protected override void _button_Click(object sender, EventArgs e)
		{
			Execute(documentControl);
		}
	}
}
