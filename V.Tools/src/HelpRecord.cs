/*
 * Adds a Help-menu entry, toolbar button and icon whose click toggles the shared teacher's
 * recorderActive flag, so one click starts recording and the next stops it. The toggle is skipped
 * while the player is active, and exceptions are written to standard error.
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
	/// Summary description for HelpRecord.
	/// </summary>
	public class HelpRecord : Tool
	{
		public HelpRecord(DocumentControl documentControl)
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
				return Language.languageGlobal.GetMenuItem("helprecord", "Record Sample");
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
				// A new bitmap is decoded from the embedded resource on each read.
				return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.HelpRecord.png")) as Bitmap;
			}
		}

		[Browsable(false)]
		public override string description
		{
			get
			{
				return Language.languageGlobal.GetToolTip("helprecord", "Record Sample");
			}
		}

		protected override void _button_Click(object sender, EventArgs e)
		{
			try
			{
				// Recording and playback are kept apart here: while playerActive is set, the click
				// leaves recorderActive unchanged.
				if(!Forms.Teacher.teacherGlobal.playerActive)
				{
					Forms.Teacher.teacherGlobal.recorderActive = !Forms.Teacher.teacherGlobal.recorderActive;
				}
			}
			catch(Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
	}
}
