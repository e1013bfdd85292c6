using System;
using System.Windows.Forms;

namespace V.Forms
{
	/// <summary>
	/// List view of a GListViewControl.
	/// </summary>
	public class GListView : ListView
	{
		private bool m_capture = false;

		public GListView()
		{
		}

		/// <summary>
		/// Mouse capture; while the tutorial player runs, the flag set by the replayed events is
		/// used, because synthetic events do not capture the mouse.
		/// </summary>
		public bool capture
		{
			get { return Teacher.teacherGlobal.playerActive ? m_capture : Capture; }
			set { m_capture = value; }
		}
	}
}
