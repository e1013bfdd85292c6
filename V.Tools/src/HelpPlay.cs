/*
 * Adds a Help-menu entry, toolbar button and icon whose click starts sample playback by setting
 * the shared teacher's playerActive flag, unless the teacher is already active; any exception from
 * that is written to standard error instead of propagating.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using V.Core;
using V.Lang;

namespace V.Tools
{
	/// <summary>
	/// Summary description for HelpPlay.
	/// </summary>
	public class HelpPlay : Tool
	{
		public HelpPlay(DocumentControl documentControl)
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
				return Language.languageGlobal.GetMenuItem("helpplay", "Play Sample");
			}
		}

		[Browsable(false)]
		public override string[] menuItemPath
		{
			get
			{
				return new string[1]{Language.languageGlobal.GetMenuItem("help", "Help")};
			}
		}

		[Browsable(false)]
		public override Bitmap icon
		{
			get
			{
				// Decodes a fresh bitmap from the embedded image resource on every read, so
				// callers get a new object each time.
				return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.HelpPlay.png")) as Bitmap;
			}
		}

		[Browsable(false)]
		public override string description
		{
			get
			{
				return Language.languageGlobal.GetToolTip("helpplay", "Play Sample");
			}
		}

		protected override void _button_Click(object sender, EventArgs e)
		{
			try
			{
				// While the teacher is active the click does nothing, so playback is not started
				// on top of it.
				if(!Forms.Teacher.teacherGlobal.active)
				{
					Forms.Teacher.teacherGlobal.playerActive = true;
				}
			}
			catch(Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
	}
}
