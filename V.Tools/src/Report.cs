/*
 * Builds an XML Protocol tree describing the document's dynamic objects, their car or barrier
 * data, the active collisions and the global simulation settings. An XSLT stylesheet chosen by the
 * current language turns that tree into a temporary HTML file, which is then shown in an HtmlForm.
 * _button_Click creates the root and calls BuildXml, which fans out to the per-object builders and
 * to BuildCollisionsXml. Numbers are written with "f3", that is three decimals in the current
 * culture. ReportDocument ties the shown report to the document and language change events, and it
 * deletes the temporary file when disposed.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using V.Core;
using V.Core.Utils;
using V.Forms;
using static V.Forms.Teacher;
using V.Lang;

namespace V.Tools
{
  /// <summary>
  /// Generate a detailed report in a HTML document.
  /// </summary>
  public class Report : Tool
  {
    /// <summary>
    /// Construct tool.
    /// </summary>
    /// <param name="documentControl">Control that contains the tool.</param>
    public Report(DocumentControl documentControl) : base(documentControl) { }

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
        return Language.languageGlobal.GetMenuItem("report", "Report");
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
        return new string[] { Language.languageGlobal.GetMenuItem("tools", "Tools") };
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
        return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Report.png"));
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
        return Language.languageGlobal.GetToolTip("report", "Report");
      }
    }

    /// <summary>
    /// Add dyna object to xml report documend.
    /// </summary>
    /// <param name="root">Root node.</param>
    /// <param name="dynaObject">Dyna object to report.</param>
    protected void BuildDynaXml(XmlNode root, DrawDynaObject dynaObject)
    {
      // BuildXml passes each object through an as-cast, so a null here only means the object is
      // not of this type.
      if (dynaObject == null)
        return;
      try
      {
        XmlDocument doc = root.OwnerDocument;
        XmlAttributeCollection attributes = root.Attributes;
        // Attributes are appended one by one. If any value throws, the attributes already added
        // stay on the node and the rest are skipped.
        attributes.Append(doc.CreateAttribute("number")).Value = dynaObject.number.ToString();
        attributes.Append(doc.CreateAttribute("name")).Value = dynaObject.name;
        attributes.Append(doc.CreateAttribute("length")).Value = dynaObject.length.ToString("f3");
        attributes.Append(doc.CreateAttribute("width")).Value = dynaObject.width.ToString("f3");
        attributes.Append(doc.CreateAttribute("height")).Value = dynaObject.height.ToString("f3");
        attributes.Append(doc.CreateAttribute("mass")).Value = dynaObject.mass.ToString("f3");
        attributes.Append(doc.CreateAttribute("masstotal")).Value = dynaObject.massTotal.ToString("f3");
        attributes.Append(doc.CreateAttribute("inertia")).Value = dynaObject.inertia.ToString("f3");
        attributes.Append(doc.CreateAttribute("inertiatotal")).Value = dynaObject.inertiaTotal.ToString("f3");
        
        // Values ending in 0 are the object's start state.
        attributes.Append(doc.CreateAttribute("x0")).Value = dynaObject.x0.ToString("f3");
        attributes.Append(doc.CreateAttribute("y0")).Value = dynaObject.y0.ToString("f3");
        attributes.Append(doc.CreateAttribute("phi0")).Value = dynaObject.phi0.ToString("f3");
        attributes.Append(doc.CreateAttribute("v0")).Value = dynaObject.v0.ToString("f3");
        attributes.Append(doc.CreateAttribute("vni0")).Value = dynaObject.vni0.ToString("f3");
        attributes.Append(doc.CreateAttribute("omega0")).Value = dynaObject.omega0.ToString("f3");

        // Values ending in e come from the key at numKeys - 1, the final simulation key. The
        // position is made relative by subtracting vbm_x and vbm_y.
        attributes.Append(doc.CreateAttribute("xe")).Value = (dynaObject.dynaKey(document.numKeys - 1).cog.x - document.vbm_x).ToString("f3");
        attributes.Append(doc.CreateAttribute("ye")).Value = (dynaObject.dynaKey(document.numKeys - 1).cog.y - document.vbm_y).ToString("f3");
        // Heading and velocity direction are converted to degrees and speed magnitude to km/h,
        // while omega is written unconverted.
        attributes.Append(doc.CreateAttribute("phie")).Value = VMath.ToDeg(dynaObject.dynaKey(document.numKeys - 1).phi).ToString("f3");
        attributes.Append(doc.CreateAttribute("ve")).Value = VMath.ToKMH(dynaObject.dynaKey(document.numKeys - 1).v.r).ToString("f3");
        attributes.Append(doc.CreateAttribute("vnie")).Value = VMath.ToDeg(dynaObject.dynaKey(document.numKeys - 1).v.phi).ToString("f3");
        attributes.Append(doc.CreateAttribute("omegae")).Value = dynaObject.dynaKey(document.numKeys - 1).omega.ToString("f3");
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
    }

    /// <summary>
    /// Add car sequence to xml report documend.
    /// </summary>
    /// <param name="root">Root node.</param>
    /// <param name="dynaObject">Car to report.</param>
    protected void BuildSequenceXml(XmlNode root, DrawCar dynaObject)
    {
      if (dynaObject == null)
        return;
      try
      {
        XmlDocument doc = root.OwnerDocument;
        int i;
        // Header elements come first: one Column per axle with ids 1..numAxles, then two
        // BrakeColumn elements per axle labelled left and right in the current language.
        for (i = 0; i < dynaObject.numAxles; i++)
          root.AppendChild(doc.CreateElement("Column")).Attributes.Append(doc.CreateAttribute("id")).Value = (i + 1).ToString();
        for (i = 0; i < dynaObject.numAxles * 2; i++)
          root.AppendChild(doc.CreateElement("BrakeColumn")).Attributes.Append(doc.CreateAttribute("side")).Value = Language.languageGlobal.GetExpresion((i % 2) == 0 ? "left" : "right", (i % 2) == 0 ? "left" : "right");
        foreach (DrawCar.CarSequence dynaSequence in dynaObject.sequences)
        {
          XmlNode sequenceNode = root.AppendChild(doc.CreateElement("Sequence"));
          sequenceNode.Attributes.Append(doc.CreateAttribute("t")).Value = dynaSequence.t.ToString("f3");
          // type is "-" when aDecel is zero. Otherwise it is the localized brake or accelerate,
          // depending on the braking flag.
          sequenceNode.Attributes.Append(doc.CreateAttribute("type")).Value = dynaSequence.aDecel != 0 ? Language.languageGlobal.GetExpresion((dynaSequence.braking) ? "brake" : "accelerate", (dynaSequence.braking) ? "brake" : "accelerate") : "-";
          sequenceNode.Attributes.Append(doc.CreateAttribute("brakelag")).Value = dynaSequence.brakeLag.ToString("f3");
          sequenceNode.Attributes.Append(doc.CreateAttribute("steeringtime")).Value = dynaSequence.steeringTime.ToString("f3");
          sequenceNode.Attributes.Append(doc.CreateAttribute("a")).Value = dynaSequence.aDecel.ToString("f3");
          int j;
          // Tires are stored in pairs per axle, the even index left and the odd index right,
          // matching the BrakeColumn labels. Each Phi is the mean of an axle's two tire angles in
          // degrees: 0.1 and 0.3 rad average to 0.2 rad, written as 11.459.
          for (j = 0; j < dynaObject.numAxles; j++)
            sequenceNode.AppendChild(doc.CreateElement("Phi")).Attributes.Append(doc.CreateAttribute("value")).Value = VMath.ToDeg((dynaSequence.tirePhi[j * 2] + dynaSequence.tirePhi[j * 2 + 1]) / 2).ToString("f3");
          // One Brake value per tire, in the same order as the BrakeColumn headers.
          for (j = 0; j < dynaObject.numAxles * 2; j++)
            sequenceNode.AppendChild(doc.CreateElement("Brake")).Attributes.Append(doc.CreateAttribute("value")).Value = dynaSequence.tireBrake[j].ToString("f3");
        }
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
    }

    /// <summary>
    /// Add car specifications to xml report documend.
    /// </summary>
    /// <param name="root">Root node.</param>
    /// <param name="dynaObject">Car to report.</param>
    protected void BuildCarXml(XmlNode root, DrawCar dynaObject)
    {
      if (dynaObject == null)
        return;
      try
      {
        XmlDocument doc = root.OwnerDocument;
        XmlAttributeCollection attributes = root.Attributes;
        attributes.Append(doc.CreateAttribute("driver")).Value = dynaObject.driverName;
        attributes.Append(doc.CreateAttribute("numaxles")).Value = dynaObject.numAxles.ToString();
        // The boolean's text serves as both the lookup key and the default, so the report shows
        // the localized form of it.
        attributes.Append(doc.CreateAttribute("abs")).Value = Language.languageGlobal.GetExpresion(dynaObject.ABSactive.ToString(), dynaObject.ABSactive.ToString());
        attributes.Append(doc.CreateAttribute("overfront")).Value = dynaObject.overhang.ToString("f3");
        attributes.Append(doc.CreateAttribute("cogtofa")).Value = dynaObject.cogToFrontAxle.ToString("f3");
        attributes.Append(doc.CreateAttribute("frontoccupants")).Value = dynaObject.frontOccupants.ToString("f3");
        attributes.Append(doc.CreateAttribute("rearoccupants")).Value = dynaObject.rearOccupants.ToString("f3");
        attributes.Append(doc.CreateAttribute("roofcargo")).Value = dynaObject.roofCargo.ToString("f3");
        attributes.Append(doc.CreateAttribute("trunkcargo")).Value = dynaObject.trunkCargo.ToString("f3");
        int i;
        // Wheel bases lie between neighbouring axles, so there are numAxles - 1 of them. With 2
        // axles a single WheelBase is written with id1 1 and id2 2.
        for (i = 0; i < dynaObject.numAxles - 1; i++)
        {
          XmlNode wheelBaseNode = root.AppendChild(doc.CreateElement("WheelBase"));
          wheelBaseNode.Attributes.Append(doc.CreateAttribute("id1")).Value = (i + 1).ToString();
          wheelBaseNode.Attributes.Append(doc.CreateAttribute("id2")).Value = (i + 2).ToString();
          wheelBaseNode.Attributes.Append(doc.CreateAttribute("value")).Value = (dynaObject.wheelBase[i]).ToString("f3");
        }
        for (i = 0; i < dynaObject.numAxles; i++)
        {
          XmlNode trackNode = root.AppendChild(doc.CreateElement("TrackAxle"));
          trackNode.Attributes.Append(doc.CreateAttribute("id")).Value = (i + 1).ToString();
          trackNode.Attributes.Append(doc.CreateAttribute("value")).Value = (dynaObject.trackAxle[i]).ToString("f3");
        }
        // MaxS runs over tires: i / 2 + 1 is the axle number and even i is the left side. With 2
        // axles the ids are 1, 1, 2, 2 and the sides left, right, left, right.
        for (i = 0; i < dynaObject.numAxles * 2; i++)
        {
          XmlNode maxSNode = root.AppendChild(doc.CreateElement("MaxS"));
          maxSNode.Attributes.Append(doc.CreateAttribute("id")).Value = (i / 2 + 1).ToString();
          maxSNode.Attributes.Append(doc.CreateAttribute("side")).Value = Language.languageGlobal.GetExpresion((i % 2) == 0 ? "left" : "right", (i % 2) == 0 ? "left" : "right");
          maxSNode.Attributes.Append(doc.CreateAttribute("value")).Value = (VMath.ToDeg(dynaObject.tireMaxS[i])).ToString("f3");
        }
        // The driving sequences are appended under the same DynaObject node as the car data.
        BuildSequenceXml(root, dynaObject);
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
    }

    /// <summary>
    /// Add barrier specifications to xml report documend.
    /// </summary>
    /// <param name="root">Root node.</param>
    /// <param name="dynaObject">Barrier to report.</param>
    protected void BuildBarrierXml(XmlNode root, DrawBarrier dynaObject)
    {
      if (dynaObject == null)
        return;
      try
      {
        XmlDocument doc = root.OwnerDocument;
        XmlAttributeCollection attributes = root.Attributes;
        // A barrier contributes only its friction value.
        attributes.Append(doc.CreateAttribute("friction")).Value = dynaObject.friction.ToString("f3");
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
    }

    /// <summary>
    /// Add collisions to xml report document.
    /// </summary>
    /// <param name="root">Root node.</param>
    protected void BuildCollisionsXml(XmlNode root)
    {
      try
      {
        // order numbers collisions from 1 in the order of activeCollisions. It advances only after
        // the type attribute was written.
        int order = 1;
        foreach (DrawCollision dc in document.collisionManager.activeCollisions)
        {
          // The inner try keeps one failing collision from stopping the rest. Its partly filled
          // Collision node remains in the tree.
          try
          {
            XmlDocument doc = root.OwnerDocument;
            XmlNode collisionNode = root.AppendChild(doc.CreateElement("Collision"));
            XmlAttributeCollection attributes = collisionNode.Attributes;
            // The Manual flag in collisionState selects the manual label; every other state is
            // reported as auto.
            attributes.Append(doc.CreateAttribute("type")).Value = ((dc.collisionState & CollisionState.Manual) != 0 ? Language.languageGlobal.GetExpresion("manual", "manual") : Language.languageGlobal.GetExpresion("auto", "auto"));
            attributes.Append(doc.CreateAttribute("order")).Value = (order++).ToString();
            attributes.Append(doc.CreateAttribute("x")).Value = dc.x.ToString("f3");
            attributes.Append(doc.CreateAttribute("y")).Value = dc.y.ToString("f3");
            attributes.Append(doc.CreateAttribute("t")).Value = dc.t.ToString("f3");
            attributes.Append(doc.CreateAttribute("k")).Value = dc.k.ToString("f3");
            attributes.Append(doc.CreateAttribute("friction")).Value = dc.friction.ToString("f3");
            attributes.Append(doc.CreateAttribute("phi")).Value = dc.phiDeg.ToString("f3");
            attributes.Append(doc.CreateAttribute("impulse")).Value = dc.impulse.ToString("f3");
            attributes.Append(doc.CreateAttribute("edef")).Value = dc.Edeform.ToString("f3");
            attributes.Append(doc.CreateAttribute("name1")).Value = dc.name1;
            attributes.Append(doc.CreateAttribute("name2")).Value = dc.name2;
            attributes.Append(doc.CreateAttribute("dv")).Value = dc.deltaV.ToString("f3");
            attributes.Append(doc.CreateAttribute("dv1")).Value = dc.deltaV1.ToString("f3");
            attributes.Append(doc.CreateAttribute("dv2")).Value = dc.deltaV2.ToString("f3");
            // The computed EES value is followed by the user value in parentheses only when that
            // value is positive, for example "12.345 (15.000)".
            attributes.Append(doc.CreateAttribute("EES1")).Value = dc.EES1.ToString("f3") + (dc.EES1user > 0 ? string.Format(" ({0})", dc.EES1user.ToString("f3")) : "");
            attributes.Append(doc.CreateAttribute("EES2")).Value = dc.EES2.ToString("f3") + (dc.EES2user > 0 ? string.Format(" ({0})", dc.EES2user.ToString("f3")) : "");
            attributes.Append(doc.CreateAttribute("v1in")).Value = dc.v1in.ToString("f3");
            attributes.Append(doc.CreateAttribute("v2in")).Value = dc.v2in.ToString("f3");
            attributes.Append(doc.CreateAttribute("v1out")).Value = dc.v1out.ToString("f3");
            attributes.Append(doc.CreateAttribute("v2out")).Value = dc.v2out.ToString("f3");
            attributes.Append(doc.CreateAttribute("omega1in")).Value = dc.omega1in.ToString("f3");
            attributes.Append(doc.CreateAttribute("omega2in")).Value = dc.omega2in.ToString("f3");
            attributes.Append(doc.CreateAttribute("omega1out")).Value = dc.omega1out.ToString("f3");
            attributes.Append(doc.CreateAttribute("omega2out")).Value = dc.omega2out.ToString("f3");
            attributes.Append(doc.CreateAttribute("deform1")).Value = dc.deform1.ToString("f3");
            attributes.Append(doc.CreateAttribute("deform2")).Value = dc.deform2.ToString("f3");
            attributes.Append(doc.CreateAttribute("GEV1")).Value = dc.GEV1.ToString("f3");
            attributes.Append(doc.CreateAttribute("GEV2")).Value = dc.GEV2.ToString("f3");
          }
          catch (Exception ex)
          {
            Console.Error.WriteLine(ex);
          }
        }
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
    }

    /// <summary>
    /// Build xml report document.
    /// </summary>
    /// <param name="root">Root node.</param>
    protected void BuildXml(XmlElement root)
    {
      try
      {
        XmlDocument doc = root.OwnerDocument;
        XmlAttributeCollection attributes = root.Attributes;
        // Objects are visited from the last to the first, so the XML lists them in reverse
        // collection order.
        for (int i = document.dynaObjects.Count - 1; i >= 0; i--)
        {
          XmlNode dynaObjectNode = root.AppendChild(doc.CreateElement("DynaObject"));
          // All three builders get the same node. Each returns at once when the cast gives null,
          // so a node collects attributes from every builder whose type matches.
          BuildDynaXml(dynaObjectNode, document.dynaObjects[i] as DrawDynaObject);
          BuildCarXml(dynaObjectNode, document.dynaObjects[i] as DrawCar);
          BuildBarrierXml(dynaObjectNode, document.dynaObjects[i] as DrawBarrier);
        }
        BuildCollisionsXml(root);
        // Root attributes are added after the child elements. Attribute order does not affect the
        // XSLT lookup.
        attributes.Append(doc.CreateAttribute("license")).Value = VCLinfo.name;
        attributes.Append(doc.CreateAttribute("friction")).Value = document.friction.ToString("f3");
        attributes.Append(doc.CreateAttribute("detecttime")).Value = document.detectTime.ToString("f3");
        attributes.Append(doc.CreateAttribute("defaultcontactk")).Value = document.defaultContactK.ToString("f3");
        attributes.Append(doc.CreateAttribute("defaultcontactfriction")).Value = document.defaultContactFriction.ToString("f3");
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
    }

    /// <summary>
    /// Handle button click.
    /// </summary>
    /// <param name="sender">Sender of call.</param>
    /// <param name="e">Event arguments.</param>
    protected override void _button_Click(object sender, EventArgs e)
    {
      try
      {
        // In teacher mode a report is not generated again while a report form already exists.
        if (teacherGlobal.active && teacherGlobal.reportForm != null)
          return;
        // Without a valid license the report is refused, unless the player is active.
        if (!VCLinfo.valid && !teacherGlobal.playerActive)
        {
          MessageBox.Show(Language.languageGlobal.GetExpresion("demofunction", "This function is not available in demoversion!"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          return;
        }
        Cursor.Current = Cursors.WaitCursor;
        // GetTempFileName creates an empty temporary file. The writer below overwrites it with the
        // transformed HTML.
        string tempPath = Path.GetTempFileName();
        XmlDocument xmlDoc = new XmlDocument();
        XslCompiledTransform xslTrans = new XslCompiledTransform();
        XmlTextWriter writer = new XmlTextWriter(tempPath, Encoding.UTF8);
        // The root element is an empty Protocol carrying the XML Schema namespace declarations;
        // BuildXml fills it.
        xmlDoc.LoadXml("<?xml version='1.0' encoding='utf-8' ?><Protocol xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'/>");
        BuildXml(xmlDoc.DocumentElement);
        // The stylesheet path comes from the language settings, with the English stylesheet as
        // default, and is resolved against the executable's directory.
        xslTrans.Load(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Language.languageGlobal.GetPath("report", @"lang/english/report.xslt")));
        xslTrans.Transform(xmlDoc.CreateNavigator(), writer);
        // Closing the writer flushes the HTML to the temporary file before the form reads it.
        writer.Close();
        try
        {
          HtmlForm reportForm = new HtmlForm(new ReportDocument(document, tempPath));
          reportForm.Owner = documentControl.TopLevelControl as Form;
          reportForm.Show();
        }
        catch (Exception ex)
        {
          Console.Error.WriteLine(ex);
          // If the report form cannot be created, the temporary file is handed to explorer to open
          // it outside the program.
          Process.Start("explorer", tempPath);
        }
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
      }
      finally
      {
        // The cursor is reset here on every exit path, including the early returns above.
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Class that represent the xml report document.
    /// </summary>
    protected class ReportDocument : HtmlForm.HtmlDocument
    {
      /// <summary>
      /// The reported document, whose events are watched for the lifetime of this object.
      /// </summary>
      private Document m_document;

      /// <summary>
      /// Construct report document and build xml report document.
      /// </summary>
      /// <param name="document">Document to report.</param>
      /// <param name="path">Path to save report file.</param>
      public ReportDocument(Document document, string path) : base(path)
      {
        // The assignment and the null check happen in one step, so a null document throws before
        // any event is subscribed.
        if ((m_document = document) == null)
          throw new ArgumentNullException("document", "document argument in ReportDocument constructor is null");
        // Disposal of the document, any document change and any language change all lead to the
        // same handler.
        m_document.PostDisposed += new EventHandler(_document_Change);
        m_document.PostChange += new EventHandler(_document_Change);
        Language.languageGlobal.PostChangeLanguage += new EventHandler(_document_Change);
      }

      /// <summary>
      /// Dispose document.
      /// </summary>
      public override void Dispose()
      {
        try
        {
          // Removing with new delegates works because delegates compare equal by target and
          // method. This detaches the handlers added in the constructor.
          m_document.PostDisposed -= new EventHandler(_document_Change);
          m_document.PostChange -= new EventHandler(_document_Change);
          Language.languageGlobal.PostChangeLanguage -= new EventHandler(_document_Change);
          // Deletes the temporary HTML file created in _button_Click. Errors here are logged and
          // base.Dispose still runs.
          File.Delete(path);
        }
        catch (Exception ex)
        {
          Console.Error.WriteLine(ex);
        }
        base.Dispose();
      }

      /// <summary>
      /// Document changed.
      /// </summary>
      /// <param name="sender">Sender of call.</param>
      /// <param name="e">Event arguments.</param>
      private void _document_Change(object sender, EventArgs e)
      {
        // Every subscribed event is forwarded to the base class's OnChange.
        OnChange();
      }
    }
  }
}
