/*
 * Exposes the global undo hold as a toolbar button with a drop-down part and as an Edit menu item.
 * Both are enabled only while the hold's undo list is non-empty. This is checked whenever they are
 * fetched and again after every PostChange or PostDisposed of the hold. A click on the main part
 * or the menu item undoes one step under a wait cursor. A click on the drop-down part opens an
 * UndoRedoListForm below the button instead.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using V.Core;
using V.Lang;
using V.Forms;
using V.Core.UndoRedo;

namespace V.Tools
{
    public class Undo : V.Core.Tool
    {
        #region Fields
        #endregion

        #region Constructors and Destructor
        /// <summary>
        /// Subscribes to the global hold so the enabled state follows its undo list. Dispose
        /// removes these handlers.
        /// </summary>
        public Undo(DocumentControl documentControl) : base(documentControl) 
        {
          V.Core.UndoRedo.Hold.holdGlobal.PostDisposed += new EventHandler(_holdGlobal_PostDisposed);
          V.Core.UndoRedo.Hold.holdGlobal.PostChange   += new EventHandler(_holdGlobal_PostChange);
        }

        /// <summary>
        /// Handlers are removed with new delegates, which match the added ones because delegate
        /// equality compares target and method. base.Dispose runs even if removal fails.
        /// </summary>
        public override void Dispose()
        {
            try
            {
            V.Core.UndoRedo.Hold.holdGlobal.PostDisposed -= new EventHandler(_holdGlobal_PostDisposed);
            V.Core.UndoRedo.Hold.holdGlobal.PostChange   -= new EventHandler(_holdGlobal_PostChange);
                                    
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
            base.Dispose();
        }
        #endregion

        #region Properties
        [Browsable(false)]
        override public bool hasControl
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        override public bool hasMenuItem
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        override public bool hasIcon
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        override public string name
        {
            get
            {
                return V.Lang.Language.languageGlobal.GetMenuItem("undo", "Undo");
            }
        }

        [Browsable(false)]
        override public System.Windows.Forms.Control control
        {
            get
            {
                V.Forms.Button button = (V.Forms.Button)base.control;
                       // The width adds room for the drop-down part to a 24-pixel square button.
                       button.Size = new System.Drawing.Size(24 + V.Forms.Button.DropDownButtonWidth,24);
                       button.DropDownButton = true;
                       // With an undoListSize of 0 the button is disabled, since there is nothing
                       // to undo.
                       button.Enabled = (V.Core.UndoRedo.Hold.holdGlobal.undoListSize > 0);
                return button;
            }
        }

        [Browsable(false)]
        override public System.Windows.Forms.MenuItem menuItem
        {
            get
            {
                V.Forms.MenuItem menuItem = (V.Forms.MenuItem)base.menuItem;
                                 menuItem.Enabled = (V.Core.UndoRedo.Hold.holdGlobal.undoListSize > 0);
                return menuItem;
            }
        }

        [Browsable(false)]
        override public string[] menuItemPath
        {
            get
            {
                return new String[] { V.Lang.Language.languageGlobal.GetMenuItem("edit", "Edit") };
            }
        }

        [Browsable(false)]
        override public Bitmap icon
        {
            get
            {
                return (Bitmap)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Undo.png"));
            }
        }

        [Browsable(false)]
        override public string description
        {
            get
            {
                return V.Lang.Language.languageGlobal.GetToolTip("undo", "Undo");
            }
        }
        #endregion

        #region Control Actions
        /// <summary>
        /// Re-evaluates the enabled state of every entry in the base's m_buttons and m_menuItems
        /// after the hold is disposed. Errors go to standard error.
        /// </summary>
        private void _holdGlobal_PostDisposed(object sender,EventArgs e)
        {
            try
            {
                foreach (V.Forms.Button button in base.m_buttons)
                {
                       button.Enabled = (V.Core.UndoRedo.Hold.holdGlobal.undoListSize > 0);
                }
                foreach (V.Forms.MenuItem menuItem in base.m_menuItems)
                {
                       menuItem.Enabled = (V.Core.UndoRedo.Hold.holdGlobal.undoListSize > 0);
                }
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
        }

        /// <summary>
        /// The same refresh runs after each PostChange of the hold.
        /// </summary>
        private void _holdGlobal_PostChange(object sender,EventArgs e)
        {
            try
            {
                foreach (V.Forms.Button button in base.m_buttons)
                {
                       button.Enabled = (V.Core.UndoRedo.Hold.holdGlobal.undoListSize > 0);
                }
                foreach (V.Forms.MenuItem menuItem in base.m_menuItems)
                {
                       menuItem.Enabled = (V.Core.UndoRedo.Hold.holdGlobal.undoListSize > 0);
                }
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// A click on the drop-down part opens the undo/redo list, unless the global teacher object
        /// reports active. Any other click undoes one step through _menuItem_Click.
        /// </summary>
        protected override void _button_Click(object sender,EventArgs e)
        {
            try
            {
                V.Forms.Button button = sender as V.Forms.Button;
                if (button.DropDownPushed && !V.Forms.Teacher.teacherGlobal.active)
                {
                    // The list form is created with false and placed one pixel below the button's
                    // bottom edge, in screen coordinates.
                    UndoRedoListForm undoRedoList = new UndoRedoListForm(false);
                    undoRedoList.Location = button.PointToScreen(new Point(0, button.Height+1));
                    undoRedoList.Show();
                }
                else _menuItem_Click(sender,e);
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
        }

        /// <summary>
        /// Shows the wait cursor while Hold.Undo runs and restores the default cursor afterwards.
        /// If Undo raises PostChange, the enabled states are refreshed by the handler above.
        /// </summary>
        protected override void _menuItem_Click(object sender,EventArgs e)
        {   
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            V.Core.UndoRedo.Hold.holdGlobal.Undo();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        #endregion
    }
}
