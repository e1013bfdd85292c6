using System;
using System.Drawing;
using System.Windows.Forms;

namespace V.Forms
{
	/// <summary>
	/// Print preview window.
	/// </summary>
	public class PreviewForm : PrintPreviewDialog
	{
		public PreviewForm()
		{
			ClientSize = new Size(800, 600);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
		}
	}
}
