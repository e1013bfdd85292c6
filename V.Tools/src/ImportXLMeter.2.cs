/*
 * Reads a text file of measured samples and collects two time series from its data section into
 * two user diagrams. Each diagram is shifted so that the weighted mean of its last samples becomes
 * zero, then added to the document. Import drives the whole path. It parses the section headers
 * and takes the title from the description section. For each finished diagram it calls
 * ComputeOffset first and then OffsetDiagram, and it finally opens a diagram window. Failures are
 * written to the error console and are not shown to the user.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using V.Core;
using V.Forms;
using static V.Forms.Teacher;
using V.Lang;
 
namespace V.Tools
{
  /// <summary>
  /// Load two accelaration diagrams from a xl-meter file (*.xdt).
  /// </summary>
  public class ImportXLMeter : Tool
  {
    /// <summary>
    /// Construct tool.
    /// </summary>
    /// <param name="documentControl">Control that contains the tool.</param>
    public ImportXLMeter(DocumentControl documentControl) : base(documentControl) { }

#region Overrided Properties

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
    /// Name of this tool.
    /// </summary>
    [Browsable(false)]
    public override string name
    {
      get
      {
        return Language.languageGlobal.GetMenuItem("importxlm", "XL Meter...");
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
        return new string[] { Language.languageGlobal.GetMenuItem("project", "Project"), Language.languageGlobal.GetMenuItem("import", "Import") };
      }
    }

#endregion

    /// <summary>
    /// Compute offset of a diagram.
    /// </summary>
    /// <param name="diagram">Acceleration diagram.</param>
    /// <returns>The offset in the unit of the diagram</returns>
    protected static double ComputeOffset(DocumentDiagrams.UserDiagram diagram)
    {
      try
      {
        double offset = 0, total = 0;
        // n is the index of the last point and nn is the first of at most 17 tail points. With
        // fewer than 17 points nn stays 0, so the whole diagram is used. With no points n is -1,
        // the indexer below throws and the method returns 0.
        int n = diagram.points.Count - 1, nn = Math.Max(n - 16, 0);
        double lastY = ((DocumentDiagrams.UserDiagram.UDPoint)diagram.points[n]).y;
        // The weight 1/(n-i+1) is 1 for the last point, 1/2 for the one before it, and so on down
        // to 1/17, so recent samples count most. Differences are summed relative to lastY and
        // added back at the end, which gives the weighted mean. For y values 2 and 4: offset is
        // -1, total is 1.5, and the result is 4 - 0.667 = 3.333.
        for (int i = nn; i <= n; i++)
        {
          // trend value for smoothing
          double trend = 1d / (n - i + 1);
          offset += (((DocumentDiagrams.UserDiagram.UDPoint)diagram.points[i]).y - lastY) * trend;
          total += trend;
        }
        return lastY + offset / total;
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
      return 0;
    }

    /// <summary>
    /// Offset diagram against time axes.
    /// </summary>
    /// <param name="diagram">Acceleration diagram.</param>
    /// <param name="offset">The offset in the unit of the diagram</param>
    protected static void OffsetDiagram(DocumentDiagrams.UserDiagram diagram, double offset)
    {
      try
      {
        // Subtracting the offset from every point moves the tail level to zero. A diagram whose
        // last samples weigh out to 3.333 ends near 0 afterwards.
        foreach (DocumentDiagrams.UserDiagram.UDPoint ar in diagram.points)
          ar.y -= offset;
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
    }

    /// <summary>
    /// Import Xl Meter document.
    /// </summary>
    /// <param name="document">Document to add the diagrams to.</param>
    public static void Import(Document document)
    {
      try
      {
        OpenFileDialog sdlg = new OpenFileDialog();
        sdlg.Title = Language.languageGlobal.GetMenuItem("importxlm", "XL Meter...");
        sdlg.Filter = "xdt files (*.xdt)|*.xdt|All files (*.*)|*.*";
        sdlg.InitialDirectory = Config.configGlobal.mySolutionsPath;
        if (sdlg.ShowDialog() != DialogResult.OK)
          return;
        using (TextReader reader = new StreamReader(sdlg.FileName))
        {
          // Numbers are parsed with fixed en-US rules, so the result does not depend on the user's
          // regional settings.
          NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
          DocumentDiagrams.UserDiagram longAccDiagram = new DocumentDiagrams.UserDiagram(string.Empty, "s", "m/s2", System.Drawing.Color.Red);
          DocumentDiagrams.UserDiagram vertAccDiagram = new DocumentDiagrams.UserDiagram(string.Empty, "s", "m/s2", System.Drawing.Color.Blue);
          string line = null;
          int count = 0;
          // dataSection is 0 outside known sections, 1 in the measurement description and 2 in the
          // data block. A known header line sets it and is skipped. Any other bracketed line
          // resets it to 0, and the switch then ignores that line.
          int dataSection = 0;
          while ((line = reader.ReadLine()) != null)
          {
            string lcline = line.Trim().ToLower();
            if (lcline.StartsWith("["))
            {
              if (lcline == "[measurementdescription]")
              {
                dataSection = 1;
                continue;
              }
              if (lcline == "[data]")
              {
                dataSection = 2;
                continue;
              }
              dataSection = 0;
            }
            switch (dataSection)
            {
              case 1: // decode next lines if exists
                try
                {
                  // Only the key before the first '=' and the text up to a second '=' are used. A
                  // title entry names both diagrams; other keys are ignored.
                  string[] parts = line.Split('=');
                  if (parts != null && parts.Length > 1)
                  {
                    string section = parts[0].Trim().ToLower();
                    if (section == "title")
                    {
                      longAccDiagram.name = parts[1].Trim();
                      vertAccDiagram.name = parts[1].Trim();
                    }
                  }
                }
                catch (Exception ex)
                {
                  Console.Error.WriteLine(ex);
                }
                break;
              case 2: // decode next lines if exists
                try
                {
                  if (count++ % 2 != 0)
                    break;
                  // Commas become decimal points and fields are split on spaces or tabs. Empty
                  // fields from repeated separators fail TryParse and are skipped without
                  // advancing i.
                  string[] parts = line.Replace(",", ".").Split(' ', '\t');
                  int i = 0;
                  double x = 0, y = 0;
                  if (parts != null)
                    foreach (string sPart in parts)
                    {
                      double fr = 0;
                      // i counts successfully parsed numbers. The first is the time x, the second
                      // is added to the longitudinal diagram and the third to the vertical one,
                      // both at x. For "0,5 1,2 -0,3" this gives points (0.5, 1.2) and (0.5,
                      // -0.3). Further numbers change y but add nothing.
                      if (double.TryParse(sPart, NumberStyles.Any, nfi, out fr))
                      {
                        if (i == 0)
                          x = fr;
                        else
                          y = fr;
                        if (i == 1)
                          longAccDiagram.points.Add(new DocumentDiagrams.UserDiagram.UDPoint(x, y));
                        if (i == 2)
                          vertAccDiagram.points.Add(new DocumentDiagrams.UserDiagram.UDPoint(x, y));
                        i++;
                      }
                    }
                }
                catch (Exception ex)
                {
                  Console.Error.WriteLine(ex);
                }
                break;
            }
          }
          // A title, if any, stays as the prefix; with no title each name is just the suffix.
          longAccDiagram.name += longAccDiagram.name.Length > 0 ? " - longitudinal acceleration" : "longitudinal acceleration";
          vertAccDiagram.name += vertAccDiagram.name.Length > 0 ? " - vertical acceleration" : "vertical acceleration";
          // add computed diagrams
          if (longAccDiagram.points.Count > 1)
          {
            // A diagram is offset and added only when it has more than one point.
            OffsetDiagram(longAccDiagram, ComputeOffset(longAccDiagram));
            document.documentDiagrams.AddUserDiagram(longAccDiagram);
          }
          if (vertAccDiagram.points.Count > 1)
          {
            OffsetDiagram(vertAccDiagram, ComputeOffset(vertAccDiagram));
            document.documentDiagrams.AddUserDiagram(vertAccDiagram);
          }
          // open diagram form
          if (VCLinfo.valid && (longAccDiagram.points.Count > 1 || vertAccDiagram.points.Count > 1))
          {
            // The window opens at index diagramCount - 1, the last entry in the diagram collection
            // after the additions above.
            DiagramForm diagramForm = new DiagramForm(document.documentDiagrams, document.documentDiagrams.diagramCount - 1);
            diagramForm.Owner = document.documentControl.TopLevelControl as Form;
            diagramForm.Show();
          }
        }
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
    }

#region Overrided Methods and Event Handlers

    /// <summary>
    /// Generate Xl Meter form.
    /// </summary>
    /// <param name="sender">Sender of call.</param>
    /// <param name="e">Event arguments.</param>
    protected override void _menuItem_Click(object sender, EventArgs e)
    {
      // Import is skipped while teacher mode is active.
      if (teacherGlobal.active)
        return;
      Import(document);
    }

#endregion

  }
}
