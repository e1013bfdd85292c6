/*
 * Button and menu command that sets the document's start key to the currently selected key. It has
 * no mouse handling, and the assignment is one Hold.holdGlobal step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using V.Forms;
using V.Core;
using V.Core.UndoRedo;
using V.Lang;

namespace V.Tools
{
    public class StartPos : Tool
    {
        public StartPos(DocumentControl documentControl)
            : base(documentControl) { }
        [Browsable(false)]
        public override bool hasControl { get { return true; } }
        [Browsable(false)]
        public override bool hasMenuItem { get { return true; } }
        [Browsable(false)]
        public override bool hasIcon { get { return true; } }
        [Browsable(false)]
        public override String name { get { return Language.languageGlobal.GetMenuItem("startpos", "Set Center Position"); } }
        [Browsable(false)]
        public override String[] menuItemPath { get { return new String[] { Language.languageGlobal.GetMenuItem("edit", "Edit") }; } }
        [Browsable(false)]
        public override Bitmap icon
        {
            get
            {
                return (Bitmap)Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.StartPos.png"));
            }
        }
        [Browsable(false)]
        public override String description { get { return Language.languageGlobal.GetToolTip("startpos", "Set Center Position"); } }
        protected override void _button_Click(object sender, EventArgs e)
        {
            // The Hold is accepted even when the assignment throws, because the exception is only
            // logged, so Begin and Accept always stay paired.
            Hold.holdGlobal.Begin();
            try {
                base.document.startKey = base.document.selectedKey;
            }
            catch (Exception e1)
            {
                Console.Error.WriteLine(e1);
            }
            Hold.holdGlobal.Accept();
        }
    }
}
