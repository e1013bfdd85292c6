/*
 * Removes the selected drawing objects when its toolbar button or menu item is used, or when the
 * plain Delete key is pressed on the document control. The constructor subscribes a KeyDown
 * handler that Dispose removes again, and that handler routes into the same click handler as the
 * button. The click handler asks for confirmation unless the Teacher is active. It then disposes
 * each selected object that allows user deletion, between one Begin/Accept pair on the global hold
 * and between the pre- and post-selection-change notifications.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using V.Core;
using UndoRedo = V.Core.UndoRedo;

namespace V.Tools
{
    // <summary>Deletes selection.</summary>
    public class Delete : Tool
    {
        public Delete(DocumentControl documentControl) : base(documentControl)
        {
            // This subscription lasts for the tool's lifetime and is removed in Dispose.
            documentControl.KeyDown += new KeyEventHandler(_documentControl_KeyDown);
        }
        public override void Dispose()
        {
            try
            {
                // A newly built delegate still removes the earlier one, because delegates compare
                // equal by target and method.
                documentControl.KeyDown -= new KeyEventHandler(_documentControl_KeyDown);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            // Runs even if unsubscribing threw, because the exception is caught and only logged.
            base.Dispose();
        }

        /// <summary>True if tool has custom button in toolbar.</summary>
        [System.ComponentModel.Browsable(false)]
        public override bool hasControl { get { return true; } }

        /// <summary>True if tool has custom item in menu.</summary>
        [System.ComponentModel.Browsable(false)]
        public override bool hasMenuItem { get { return true; } }

        /// <summary>True if tool has own icon.</summary>
        [System.ComponentModel.Browsable(false)]
        public override bool hasIcon { get { return true; } }

        /// <summary>Custom button or item text.</summary>
        [System.ComponentModel.Browsable(false)]
        public override string name { get { return Lang.Language.languageGlobal.GetMenuItem("delete", "Delete Selection"); } }

        /// <summary>Path in menu.</summary>
        [System.ComponentModel.Browsable(false)]
        public override string[] menuItemPath { get { return new string[] { Lang.Language.languageGlobal.GetMenuItem("edit", "Edit") }; } }

        /// <summary>Icon.</summary>
        [System.ComponentModel.Browsable(false)]
        public override Bitmap icon { get { return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Delete.png")); } }

        /// <summary>Button or menu description.</summary>
        [System.ComponentModel.Browsable(false)]
        public override string description { get { return Lang.Language.languageGlobal.GetToolTip("delete", "Delete Selection"); } }

        /// <summary>Button or menu item click handler.</summary>
        protected override void _button_Click(object sender, EventArgs e)
        {
            // Any answer other than Yes returns before a hold is begun, so nothing changes and no
            // hold is left open.
            if (Forms.Teacher.teacherGlobal.active == false && MessageBox.Show(Lang.Language.languageGlobal.GetExpresion("questdelete", "Are you sure you want to delete selection?"), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Accept at the end runs even when a deletion throws, because the catch only logs, so
            // the hold is always closed.
            UndoRedo.Hold.holdGlobal.Begin();
            try
            {
                document.OnPreChangeSelection();
                foreach (DrawObject drawObject in document.selection)
                {
                    // Objects whose userDelete is false stay in place even though they are
                    // selected.
                    if (drawObject.userDelete)
                        drawObject.Dispose();
                }
                document.OnPostChangeSelection();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            UndoRedo.Hold.holdGlobal.Accept();
        }

        /// <summary>Key press .</summary>
        private void _documentControl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // While the Teacher is active the key is ignored completely, so deleting by key
                // always goes through the confirmation prompt.
                if (Forms.Teacher.teacherGlobal.active == true) return;
                // Only an unmodified Delete key triggers it, so Ctrl, Alt or Shift with Delete do
                // nothing, and nothing happens while the control has capture set.
                if (!documentControl.capture && !(e.Control || e.Alt || e.Shift) && e.KeyCode == Keys.Delete)
                    _button_Click(sender, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }
    }
}
