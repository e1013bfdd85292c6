using System;
using System.Drawing;
using System.Windows.Forms;
 using System.Reflection;
using System.ComponentModel;
using V.Core;
 using V.Core.UndoRedo;
using V.Lang;
using static V.Forms.Teacher;

namespace V.Tools
{
  /// <summary>
  /// Create new document.
  /// </summary>
  public class FileNew : Tool
  {
    /// <summary>
    /// Construct tool.
    /// </summary>
    /// <param name="documentControl">Control that contains the tool.</param>
    public FileNew(DocumentControl documentControl) : base(documentControl) { }

#region Overrided Properties

    /// <summary>
    /// Does the tool have a control inside the tool bar.
    /// </summary>
    [Browsable(false)]
    public override bool hasControl
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Does the tool have a menuItem in the main menu.
    /// </summary>
    [Browsable(false)]
    public override bool hasMenuItem
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Does the tool have a icon in the tool bar.
    /// </summary>
    [Browsable(false)]
    public override bool hasIcon
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Name of this tool.
    /// </summary>
    [Browsable(false)]
    public override string name
    {
      get
      {
        return Language.languageGlobal.GetMenuItem("newproject", "New");
      }
    }

    /// <summary>
    /// Path in the main menu to place menu item.
    /// </summary>
    [Browsable(false)]
    public override string[] menuItemPath
    {
      get
      {
        return new string[] { Language.languageGlobal.GetMenuItem("project", "Project") };
      }
    }

    /// <summary>
    /// Image for the icon control.
    /// </summary>
    [Browsable(false)]
    public override Bitmap icon
    {
      get
      {
        return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.FileNew.png"));
      }
    }

    /// <summary>
    /// Description of the tool for the tooltip.
    /// </summary>
    [Browsable(false)]
    public override string description
    {
      get
      {
        return Language.languageGlobal.GetToolTip("newproject", "New Project");
      }
    }

#endregion

    /// <summary>
    /// Generate new document.
    /// </summary>
    /// <param name="documentControl">Control that contains the document.</param>
    /// <returns>False if cancelled or saving failed.</returns>
    public static bool New(DocumentControl documentControl)
    {
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        // The save prompt is skipped in teacher mode, so unsaved changes are dropped there.
        if (!teacherGlobal.active && !documentControl.document.saved)
        {
          DialogResult dr = MessageBox.Show(string.Format(Language.languageGlobal.GetFormat("savechanges", "Save changes to [{0}]?"), documentControl.document.path != null ? documentControl.document.path : "untitled"), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
          if (dr == DialogResult.Cancel)
            return false;
          // Choosing Yes and then failing or cancelling the save keeps the current document.
          if (dr == DialogResult.Yes && !FileSave.Save(documentControl.document, false))
            return false;
        }
        teacherGlobal.OnFormNewProject(documentControl.TopLevelControl);
        // Undo history of the old document is dropped before the document is replaced.
        Hold.holdGlobal.Dispose();
        try
        {
          // Recording is suspended while the old document is disposed and the new one set up, and
          // resumed even on failure.
          Hold.holdGlobal.Suspend();
          documentControl.document.Dispose();
          documentControl.document = new Document();
          // A fresh document counts as saved so closing it straight away does not prompt.
          documentControl.document.saved = true;
          // Pre and post selection events are raised so views pick up the empty selection of the
          // new document.
          documentControl.document.OnPreChangeSelection();
          documentControl.document.OnPostChangeSelection();
        }
        finally
        {
          Hold.holdGlobal.Resume();
        }
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
      Cursor.Current = Cursors.Default;
      // True is returned even when an exception was logged above.
      return true;
    }

#region Overrided Methods and Event Handlers

    /// <summary>
    /// Handle button click.
    /// </summary>
    /// <param name="sender">Sender of call.</param>
    /// <param name="e">Event arguments.</param>
    protected override void _button_Click(object sender, EventArgs e)
    {
      if (teacherGlobal.playerActive)
        return;
      // The result is ignored, so the printer scale below is also set on the current document when
      // the user cancelled.
      New(documentControl);
      try
      {
        if (!teacherGlobal.active)
          // default correction factor 'for printing size'
          documentControl.document.SetPrinterScale(200);
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
    }

#endregion

  }
}
