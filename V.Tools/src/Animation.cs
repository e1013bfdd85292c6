/*
 * Turns the open document into an XML scene description and plays it in a Direct3D window on a
 * separate thread. BuildXml writes one scene per barrier and vehicle with per-key node matrices,
 * wheel scenes and tire-trace quads. It also turns bitmaps, symbols, polygons and roads into
 * triangle meshes, cutting overlapping shapes out of one another. The XML is saved into the static
 * AnimationForm.data stream, and CreateMap renders a 256×256 radar bitmap into
 * AnimationForm.radarBitmap. The button handler builds both before it starts the RunAnim thread,
 * whose form reads them once in OneTimeSceneInit. Document changes, document disposal and
 * application thread exit close that window again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Collections;
using VDX3D;
using V.Core;
using V.Core.Utils;
using V.Forms;
using V.Lang;

namespace V.Tools
{
  public class Animation: Tool
  {
    /// <summary>
    /// Subscribes to the application's ThreadExit so an open animation window is closed when the UI
    /// thread ends.
    /// </summary>
    public Animation(DocumentControl documentControl)
      : base(documentControl)
    {
      System.Windows.Forms.Application.ThreadExit += new EventHandler(_application_ThreadExit);
    }

    /// <summary>
    /// Always true: this tool contributes a control, a menu item and an icon.
    /// </summary>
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

    /// <summary>
    /// Localized display name, looked up through the global language table under the key
    /// "animation".
    /// </summary>
    [Browsable(false)]
    public override string name
    {
      get
      {
        return Language.languageGlobal.GetMenuItem("animation", "Animation");
      }
    }

    /// <summary>
    /// The menu path has a single level, the localized "Tools" entry, so the item sits directly
    /// under it.
    /// </summary>
    [Browsable(false)]
    public override string[] menuItemPath
    {
      get
      {
        string[] path = new string[1];
        path[0] = Language.languageGlobal.GetMenuItem("tools", "Tools");
        return path;
      }
    }

    [Browsable(false)]
    public override System.Drawing.Bitmap icon
    {
      get
      {
        // Each get loads the embedded PNG resource again and returns a new Bitmap.
        return (System.Drawing.Bitmap)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Animation.png"));
      }
    }

    /// <summary>
    /// Tooltip text comes from the global language table under the key "animation".
    /// </summary>
    [Browsable(false)]
    public override string description
    {
      get
      {
        return Language.languageGlobal.GetToolTip("animation", "Animation");
      }
    }

    #region BuildXml...

    /// <summary>
    /// Writes a DirectX matrix as attributes _11.._44 on the given node, with three decimals each.
    /// An entry is skipped when it equals the identity value: 1 on the diagonal, 0 elsewhere. An
    /// identity matrix therefore yields a node with no attributes, and a pure translation by
    /// (2,3,0) yields only _41="2.000" and _42="3.000". Any exception is written to standard error
    /// and the node keeps whatever attributes were already added.
    /// </summary>
    protected void BuildMatrixXml(System.Xml.XmlNode root, Microsoft.DirectX.Matrix matrix)
    {
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        if (matrix.M11 != 1.0) root.Attributes.Append(doc.CreateAttribute("_11")).Value = matrix.M11.ToString("f3");
        if (matrix.M12 != 0.0) root.Attributes.Append(doc.CreateAttribute("_12")).Value = matrix.M12.ToString("f3");
        if (matrix.M13 != 0.0) root.Attributes.Append(doc.CreateAttribute("_13")).Value = matrix.M13.ToString("f3");
        if (matrix.M14 != 0.0) root.Attributes.Append(doc.CreateAttribute("_14")).Value = matrix.M14.ToString("f3");
        if (matrix.M21 != 0.0) root.Attributes.Append(doc.CreateAttribute("_21")).Value = matrix.M21.ToString("f3");
        if (matrix.M22 != 1.0) root.Attributes.Append(doc.CreateAttribute("_22")).Value = matrix.M22.ToString("f3");
        if (matrix.M23 != 0.0) root.Attributes.Append(doc.CreateAttribute("_23")).Value = matrix.M23.ToString("f3");
        if (matrix.M24 != 0.0) root.Attributes.Append(doc.CreateAttribute("_24")).Value = matrix.M24.ToString("f3");
        if (matrix.M31 != 0.0) root.Attributes.Append(doc.CreateAttribute("_31")).Value = matrix.M31.ToString("f3");
        if (matrix.M32 != 0.0) root.Attributes.Append(doc.CreateAttribute("_32")).Value = matrix.M32.ToString("f3");
        if (matrix.M33 != 1.0) root.Attributes.Append(doc.CreateAttribute("_33")).Value = matrix.M33.ToString("f3");
        if (matrix.M34 != 0.0) root.Attributes.Append(doc.CreateAttribute("_34")).Value = matrix.M34.ToString("f3");
        if (matrix.M41 != 0.0) root.Attributes.Append(doc.CreateAttribute("_41")).Value = matrix.M41.ToString("f3");
        if (matrix.M42 != 0.0) root.Attributes.Append(doc.CreateAttribute("_42")).Value = matrix.M42.ToString("f3");
        if (matrix.M43 != 0.0) root.Attributes.Append(doc.CreateAttribute("_43")).Value = matrix.M43.ToString("f3");
        if (matrix.M44 != 1.0) root.Attributes.Append(doc.CreateAttribute("_44")).Value = matrix.M44.ToString("f3");
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Appends a Vertex element with id and x, y, z coordinates formatted to three decimals. The x
    /// and y values come from the 2D point, and z is passed separately.
    /// </summary>
    protected void BuildVertexXml(System.Xml.XmlNode root, int id, vector2 v, double z)
    {
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode vertex = root.AppendChild(doc.CreateElement("Vertex"));
        vertex.Attributes.Append(doc.CreateAttribute("id")).Value = id.ToString();
        vertex.Attributes.Append(doc.CreateAttribute("x")).Value = v.x.ToString("f3");
        vertex.Attributes.Append(doc.CreateAttribute("y")).Value = v.y.ToString("f3");
        vertex.Attributes.Append(doc.CreateAttribute("z")).Value = z.ToString("f3");
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Same as the plain vertex builder, but also writes texture coordinates u0 and v0.
    /// BuildMeshXml uses this form only when a UV transform exists.
    /// </summary>
    protected void BuildVertexXml(System.Xml.XmlNode root, int id, vector2 v, double z, double u0, double v0)
    {
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode vertex = root.AppendChild(doc.CreateElement("Vertex"));
        vertex.Attributes.Append(doc.CreateAttribute("id")).Value = id.ToString();
        vertex.Attributes.Append(doc.CreateAttribute("x")).Value = v.x.ToString("f3");
        vertex.Attributes.Append(doc.CreateAttribute("y")).Value = v.y.ToString("f3");
        vertex.Attributes.Append(doc.CreateAttribute("z")).Value = z.ToString("f3");
        vertex.Attributes.Append(doc.CreateAttribute("u0")).Value = u0.ToString("f3");
        vertex.Attributes.Append(doc.CreateAttribute("v0")).Value = v0.ToString("f3");
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Appends a Face element whose a, b and c attributes are vertex ids from the same mesh's
    /// VertexList.
    /// </summary>
    protected void BuildFaceXml(System.Xml.XmlNode root, int id, int a, int b, int c)
    {
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode face = root.AppendChild(doc.CreateElement("Face"));
        face.Attributes.Append(doc.CreateAttribute("id")).Value = id.ToString();
        face.Attributes.Append(doc.CreateAttribute("a")).Value = a.ToString();
        face.Attributes.Append(doc.CreateAttribute("b")).Value = b.ToString();
        face.Attributes.Append(doc.CreateAttribute("c")).Value = c.ToString();
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Appends one Material element describing a vertex and face range together with its shader and
    /// ambient colour. The colour is written as text through ColorConverter. The texturediffuse
    /// attribute is added only for a non-null, non-empty texture name, so untextured materials
    /// carry no such attribute.
    /// </summary>
    protected void BuildMaterialXml(System.Xml.XmlNode root, string name, int skipvertices, int numvertices, int skipfaces, int numfaces, string texturediffuse, string shader, Color ambient)
    {
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode material = root.AppendChild(doc.CreateElement("Material"));
        material.Attributes.Append(doc.CreateAttribute("name")).Value = name;
        material.Attributes.Append(doc.CreateAttribute("skipvertices")).Value = skipvertices.ToString();
        material.Attributes.Append(doc.CreateAttribute("numvertices")).Value = numvertices.ToString();
        material.Attributes.Append(doc.CreateAttribute("skipfaces")).Value = skipfaces.ToString();
        material.Attributes.Append(doc.CreateAttribute("numfaces")).Value = numfaces.ToString();
        material.Attributes.Append(doc.CreateAttribute("shader")).Value = shader;
        material.Attributes.Append(doc.CreateAttribute("ambient")).Value = new ColorConverter().ConvertToString(ambient);
        if (texturediffuse != null && texturediffuse.Length > 0) material.Attributes.Append(doc.CreateAttribute("texturediffuse")).Value = texturediffuse;
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Writes the default animation of a moving object: one Key per document key, timed by
    /// GetTimeFromKey. Each key holds a NodeMatrix that first rotates by -phi about Z and then
    /// translates to (cog.x, -cog.y, 0). The y axis and the angle are negated between the document
    /// and the scene. A null object writes nothing, which lets BuildXml pass every dyna object
    /// through an "as" cast.
    /// </summary>
    protected void BuildDynaXml(System.Xml.XmlNode root, DrawDynaObject dynaObject)
    {
      if (dynaObject == null) return;
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode animation = root.AppendChild(doc.CreateElement("AnimationList")).AppendChild(doc.CreateElement("Animation"));
        System.Xml.XmlNode keys = animation.AppendChild(doc.CreateElement("KeyList"));
        animation.Attributes.Append(doc.CreateAttribute("name")).Value = "default";
        // The document's key count sets the number of keys, so every dynaKey index from 0 to
        // numKeys-1 must be valid for the object.
        for (int i = 0; i < document.numKeys; i++)
        {
          DrawDynaObject.DynaKey key = dynaObject.dynaKey(i);
          System.Xml.XmlNode xmlkey = keys.AppendChild(doc.CreateElement("Key"));
          xmlkey.Attributes.Append(doc.CreateAttribute("time")).Value = document.GetTimeFromKey(i, 0.0).ToString("f3");
          BuildMatrixXml(xmlkey.AppendChild(doc.CreateElement("NodeMatrix")),
              Microsoft.DirectX.Matrix.RotationZ((float)-key.phi) * Microsoft.DirectX.Matrix.Translation((float)key.cog.x, (float)-key.cog.y, 0.0f)
            );
        }
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Describes the barrier's deformation box: length, width, height and its minimum corner. For
    /// example, length 4 and distCOGtoFront 1.5 give minx -2.5, so the box spans -2.5..1.5 in x. It
    /// is centred in y, since miny is -width/2, and it starts at z 0.
    /// </summary>
    protected void BuildBarrierDeformInfoXml(System.Xml.XmlNode root, DrawBarrier dynaObject)
    {
      if (dynaObject == null) return;
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode deformInfo = root.AppendChild(doc.CreateElement("DeformInfo"));
        deformInfo.Attributes.Append(doc.CreateAttribute("length")).Value = dynaObject.length.ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("width")).Value = dynaObject.width.ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("height")).Value = dynaObject.height.ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("minx")).Value = (dynaObject.distCOGtoFront - dynaObject.length).ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("miny")).Value = (-dynaObject.width / 2).ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("minz")).Value = "0.0";
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Adds a SceneList holding one scene for the barrier model, tinted with the object's colour.
    /// The scene carries the deform box and the key animation built above.
    /// </summary>
    protected void BuildBarrierXml(System.Xml.XmlNode root, DrawBarrier dynaObject)
    {
      if (dynaObject == null) return;
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode scenes = root.AppendChild(doc.CreateElement("SceneList"));
        System.Xml.XmlNode scene = scenes.AppendChild(doc.CreateElement("Scene"));
        scene.Attributes.Append(doc.CreateAttribute("path")).Value = "barrier.xml";
        scene.Attributes.Append(doc.CreateAttribute("colourize")).Value = new ColorConverter().ConvertToString(dynaObject.color);
        BuildBarrierDeformInfoXml(scene, dynaObject);
        BuildDynaXml(scene, dynaObject);
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Writes the vehicle's deformation box and up to three named selection points. The box height
    /// is reduced by 0.2 and starts at z 0.2. The first Selection element is created before the
    /// axle check, so with zero axles it stays without attributes.
    /// </summary>
    protected void BuildCarDeformInfoXml(System.Xml.XmlNode root, DrawCar dynaObject)
    {
      if (dynaObject == null) return;
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode deformInfo = root.AppendChild(doc.CreateElement("DeformInfo"));
        System.Xml.XmlNode selectionList = deformInfo.AppendChild(doc.CreateElement("SelectionList"));
        System.Xml.XmlNode selection = selectionList.AppendChild(doc.CreateElement("Selection"));
        deformInfo.Attributes.Append(doc.CreateAttribute("length")).Value = dynaObject.length.ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("width")).Value = dynaObject.width.ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("height")).Value = (dynaObject.height - 0.2).ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("minx")).Value = (dynaObject.distCOGtoFront - dynaObject.length).ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("miny")).Value = (-dynaObject.width / 2).ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("minz")).Value = "0.2";
        // frontw sits at cogToFrontAxle. middlew sits wheelBase12 behind it when there is more
        // than one axle, and otherwise at the same x. backw sits behind it by the sum of the first
        // numAxles-1 wheelBase entries.
        if (dynaObject.numAxles > 0)
        {
          selection.Attributes.Append(doc.CreateAttribute("name")).Value = "frontw";
          selection.Attributes.Append(doc.CreateAttribute("x")).Value = dynaObject.cogToFrontAxle.ToString("f3");
          selection.Attributes.Append(doc.CreateAttribute("y")).Value = "0.0";
          selection.Attributes.Append(doc.CreateAttribute("z")).Value = "0.2";
          selection = selectionList.AppendChild(doc.CreateElement("Selection"));
          selection.Attributes.Append(doc.CreateAttribute("name")).Value = "middlew";
          selection.Attributes.Append(doc.CreateAttribute("x")).Value = (dynaObject.cogToFrontAxle - (dynaObject.numAxles > 1 ? dynaObject.wheelBase12 : 0.0)).ToString("f3");
          selection.Attributes.Append(doc.CreateAttribute("y")).Value = "0.0";
          selection.Attributes.Append(doc.CreateAttribute("z")).Value = "0.2";
          // For example, with cogToFrontAxle 1.2 and two axles with wheelBase[0] 2.7, backw ends
          // at x = 1.2 - 2.7 = -1.5.
          double x1 = dynaObject.cogToFrontAxle;
          for (int i = 0; i < dynaObject.numAxles - 1; i++) x1 -= dynaObject.wheelBase[i];
          selection = selectionList.AppendChild(doc.CreateElement("Selection"));
          selection.Attributes.Append(doc.CreateAttribute("name")).Value = "backw";
          selection.Attributes.Append(doc.CreateAttribute("x")).Value = x1.ToString("f3");
          selection.Attributes.Append(doc.CreateAttribute("y")).Value = "0.0";
          selection.Attributes.Append(doc.CreateAttribute("z")).Value = "0.2";
        }
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// The wheel's deformation box is tireLength × tireWidth × tireLength, centred on the wheel
    /// origin because each minimum is minus half the extent.
    /// </summary>
    protected void BuildWheelDeformInfoXml(System.Xml.XmlNode root, DrawCar dynaObject)
    {
      if (dynaObject == null) return;
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode deformInfo = root.AppendChild(doc.CreateElement("DeformInfo"));
        deformInfo.Attributes.Append(doc.CreateAttribute("length")).Value = dynaObject.tireLength.ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("width")).Value = dynaObject.tireWidth.ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("height")).Value = dynaObject.tireLength.ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("minx")).Value = (-dynaObject.tireLength / 2).ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("miny")).Value = (-dynaObject.tireWidth / 2).ToString("f3");
        deformInfo.Attributes.Append(doc.CreateAttribute("minz")).Value = (-dynaObject.tireLength / 2).ToString("f3");
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Writes the vehicle body scene and then one scene per wheel into the same SceneList. The
    /// model file is chosen from vehicleType, and any other type falls back to car.xml.
    /// </summary>
    protected void BuildCarXml(System.Xml.XmlNode root, DrawCar dynaObject)
    {
      if (dynaObject == null) return;
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode scenes = root.AppendChild(doc.CreateElement("SceneList"));
        System.Xml.XmlNode scene = scenes.AppendChild(doc.CreateElement("Scene"));
        switch (dynaObject.vehicleType)
        {
          case DrawCar.VehicleType.bus:
            scene.Attributes.Append(doc.CreateAttribute("path")).Value = "bus.xml";
            break;
          case DrawCar.VehicleType.motorcycle:
            scene.Attributes.Append(doc.CreateAttribute("path")).Value = "motorcycle.xml";
            break;
          case DrawCar.VehicleType.trailer:
            scene.Attributes.Append(doc.CreateAttribute("path")).Value = "trailer.xml";
            break;
          case DrawCar.VehicleType.truck:
            scene.Attributes.Append(doc.CreateAttribute("path")).Value = "truck.xml";
            break;
          default:
            scene.Attributes.Append(doc.CreateAttribute("path")).Value = "car.xml";
            break;
        }
        scene.Attributes.Append(doc.CreateAttribute("colourize")).Value = new ColorConverter().ConvertToString(dynaObject.color);
        BuildCarDeformInfoXml(scene, dynaObject);
        BuildDynaXml(scene, dynaObject);
        // Wheels are indexed as pairs, so numAxles*2 entries, and tirePos, tireFn and the per-key
        // arrays must hold that many. Each wheel has its own try, so a failing wheel is logged and
        // the rest are still written.
        for (int i = 0; i < dynaObject.numAxles * 2; i++)
        {
          try
          {
            // An odd-index wheel is skipped when its y differs from its even partner's by less
            // than tireWidth. The partner's scene then stands for both.
            if (i % 2 == 1 && Math.Abs(dynaObject.tirePos[i].y - dynaObject.tirePos[i - 1].y) < dynaObject.tireWidth) continue;
            scene = scenes.AppendChild(doc.CreateElement("Scene"));
            BuildWheelDeformInfoXml(scene, dynaObject);
            System.Xml.XmlNode animation = scene.AppendChild(doc.CreateElement("AnimationList")).AppendChild(doc.CreateElement("Animation"));
            System.Xml.XmlNode keys = animation.AppendChild(doc.CreateElement("KeyList"));
            // tireRotation accumulates over the keys of this wheel only. Key 0 keeps it at 0
            // because there is no previous step to integrate.
            float tireRotation = 0.0f;
            scene.Attributes.Append(doc.CreateAttribute("path")).Value = dynaObject.vehicleType == DrawCar.VehicleType.motorcycle ? "wheelm.xml" : "wheel.xml";
            animation.Attributes.Append(doc.CreateAttribute("name")).Value = "default";
            for (int j = 0; j < document.numKeys; j++)
            {
              DrawCar.CarSequence seq = (DrawCar.CarSequence)dynaObject.sequence(j, 0.0);
              DrawCar.CarKey key = (DrawCar.CarKey)dynaObject.dynaKey(j);
              System.Xml.XmlNode xmlkey = keys.AppendChild(doc.CreateElement("Key"));
              xmlkey.Attributes.Append(doc.CreateAttribute("time")).Value = document.GetTimeFromKey(j, 0.0).ToString("f3");
              if (j > 0)
              {
                // Wheel velocity in the vehicle frame: the body velocity rotated by -phi, plus the
                // rotational part omega along the normal of the wheel position.
                vector2 tv = key.v.transform(-key.phi) + dynaObject.tirePos[i].normal * key.omega;
                // While braking, the speed is scaled by 1 - Fbr.r / friction / Fn. For example,
                // 2000 / 0.8 / 5000 = 0.5 halves it. A zero friction or normal force skips the
                // scaling and avoids the division.
                if (seq.braking && key.friction[i] != 0 && dynaObject.tireFn[i] != 0)
                {
                  tv *= 1.0 - (key.Fbr[i].r) / key.friction[i] / dynaObject.tireFn[i];
                }
                // Adds tv.x * delta_t * 2 / tireLength / π per key. For example, 10 * 0.1 * 2 /
                // 0.6 / π ≈ 1.06. A zero tireLength leaves the rotation unchanged.
                if (dynaObject.tireLength != 0)
                   tireRotation += (float)(tv.x * document.delta_t * 2 / dynaObject.tireLength / Math.PI);
              }
              // The wheel matrix mt2 spins about Y by the rotation taken modulo 2π, then steers
              // about Z by -tirePhi. It is then moved to the wheel's x and lifted by half the tire
              // length. It is multiplied with the body matrix mt, so it follows the body.
              Microsoft.DirectX.Matrix mt =
                Microsoft.DirectX.Matrix.RotationZ((float)-key.phi) *
                Microsoft.DirectX.Matrix.Translation((float)key.cog.x, (float)-key.cog.y, 0.0f)
                , mt2 =
                  Microsoft.DirectX.Matrix.RotationY(tireRotation % (float)(Math.PI * 2)) *
                  Microsoft.DirectX.Matrix.RotationZ((float)-seq.tirePhi[i]) *
                  Microsoft.DirectX.Matrix.Translation((float)dynaObject.tirePos[i].x, 0.0f, (float)dynaObject.tireLength / 2);
                // A merged even-index wheel, whose partner is within tireWidth, stays at y 0. Any
                // other wheel is shifted to -tirePos.y. i+1 is always in range here because i is
                // even.
                mt2 *= Microsoft.DirectX.Matrix.Translation(0.0f, (i % 2) == 0 && Math.Abs(dynaObject.tirePos[i].y - dynaObject.tirePos[i + 1].y) < dynaObject.tireWidth ? 0.0f : (float)-dynaObject.tirePos[i].y, 0.0f);
                BuildMatrixXml(xmlkey.AppendChild(doc.CreateElement("NodeMatrix")), mt2 * mt);
            }
          }
          catch (Exception exception)
          {
            Console.Error.WriteLine(exception);
          }
        }
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Builds tire-trace strips for each wheel as quads of four vertices. Each Trace carries its
    /// vertices, the time at which each quad appears, and a two-key animation spanning the first to
    /// the last document time. A Trace element is attached to TraceList only once it holds
    /// vertices.
    /// </summary>
    protected void BuildTraceXml(System.Xml.XmlNode root, DrawCar dynaObject)
    {
      if (dynaObject == null) return;
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode traceList = root.AppendChild(doc.CreateElement("TraceList"));
        for (int i = 0; i < dynaObject.numAxles * 2; i++)
        {
          try
          {
            // The trace is created detached. It is appended to traceList only on a split or at the
            // end with at least one vertex, so a wheel without marks adds no element.
            System.Xml.XmlNode trace = doc.CreateElement("Trace");
            System.Xml.XmlNode vertexList = trace.AppendChild(doc.CreateElement("VertexList"));
            System.Xml.XmlNode traceTimeList = trace.AppendChild(doc.CreateElement("TraceTimeList"));
            System.Xml.XmlNode animation = trace.AppendChild(doc.CreateElement("AnimationList")).AppendChild(doc.CreateElement("Animation"));
            System.Xml.XmlNode keys = animation.AppendChild(doc.CreateElement("KeyList"));
            int numVertex = 0;
            animation.Attributes.Append(doc.CreateAttribute("name")).Value = "default";
            ((System.Xml.XmlElement)(keys.AppendChild(doc.CreateElement("Key")))).SetAttribute("time", document.GetTimeFromKey(0, 0.0).ToString("f3"));
            ((System.Xml.XmlElement)(keys.AppendChild(doc.CreateElement("Key")))).SetAttribute("time", document.GetTimeFromKey(document.numKeys - 1, 0.0).ToString("f3"));
            // prevTrace holds the start point of the quad still open. traceWidth carries the last
            // computed half-width into the next quad, so neighbouring quads join at the same
            // width.
            vector2 prevTrace = null; double traceWidth = 0.0;
            // The loop walks key pairs j and j+1, so it does nothing when the document has fewer
            // than two keys.
            for (int j = 0; j < document.numKeys - 1; j++)
            {
              DrawCar.CarKey key0 = (DrawCar.CarKey)dynaObject.dynaKey(j), key1 = (DrawCar.CarKey)dynaObject.dynaKey(j + 1);
              DrawCar.CarSequence seq0 = (DrawCar.CarSequence)dynaObject.sequence(j, 0.0), seq1 = (DrawCar.CarSequence)dynaObject.sequence(j + 1, 0.0);
              bool f0 = key0.traceFlag[i], f1 = key1.traceFlag[i];
              // With no open start point, a point is taken from key j if its trace flag is set.
              // Otherwise the width is reset to 0, so the next strip computes a fresh start width.
              if (prevTrace == null)
              {
                prevTrace = f0 ? key0.trace[i] : null;
                if (prevTrace == null) traceWidth = 0.0;
              }
              else if (f0)
              {
                // A quad runs from prevTrace to t0. Its sides are offset along the normalized
                // normal of that segment.
                vector2 t0 = key0.trace[i];

                // Half-width is max(tireWidth * 50 * cos(slip angle), 2.5). The angle is between
                // the wheel's velocity direction and its steering angle. For example, tireWidth
                // 0.2 and angle 0 give 10. A cosine of 0.1 would give 1, so 2.5 is used.
                vector2 n0 = (t0 - prevTrace).normal.normalize() * (traceWidth != 0.0 ? traceWidth : Math.Max(dynaObject.tireWidth * 50.0 * Math.Cos(VMath.PhiTo0PI2(
                  (key0.v.transform(-key0.phi) + dynaObject.tirePos[i].normal * key0.omega).phi - seq0.tirePhi[i])), 2.5));
                vector2 n1 = (t0 - prevTrace).normal.normalize() * (traceWidth = Math.Max(dynaObject.tireWidth * 50.0 * Math.Cos(VMath.PhiTo0PI2(
                  (key0.v.transform(-key0.phi) + dynaObject.tirePos[i].normal * key0.omega).phi - seq0.tirePhi[i])), 2.5));
                // The TraceTime id is the quad index, numVertex / 4. After eight vertices the next
                // quad gets id 2.
                System.Xml.XmlNode trx = traceTimeList.AppendChild(doc.CreateElement("TraceTime"));
                trx.Attributes.Append(doc.CreateAttribute("id")).Value = (numVertex / 4).ToString();
                trx.Attributes.Append(doc.CreateAttribute("time")).Value = document.GetTimeFromKey(j, 0.0).ToString("f3");
                // The four corners are written in the order start+n0, start-n0, end-n1, end+n1,
                // with each coordinate divided by 100.
                BuildVertexXml(vertexList, numVertex++, (prevTrace + n0) / 100, 0.0);
                BuildVertexXml(vertexList, numVertex++, (prevTrace - n0) / 100, 0.0);
                BuildVertexXml(vertexList, numVertex++, (t0 - n1) / 100, 0.0);
                BuildVertexXml(vertexList, numVertex++, (t0 + n1) / 100, 0.0);
                // If key j+1 is also flagged, a second quad from t0 to t1 is written at key j+1's
                // time. It reuses t0's corners so the two quads meet.
                if (f1)
                {
                  vector2 t1 = key1.trace[i];
                  vector2 n2 = (t1 - t0).normal.normalize() * (traceWidth = Math.Max(dynaObject.tireWidth * 50.0 * Math.Cos(VMath.PhiTo0PI2(
                    (key1.v.transform(-key1.phi) + dynaObject.tirePos[i].normal * key1.omega).phi - seq1.tirePhi[i])), 2.5));
                  trx = traceTimeList.AppendChild(doc.CreateElement("TraceTime"));
                  trx.Attributes.Append(doc.CreateAttribute("id")).Value = (numVertex / 4).ToString();
                  trx.Attributes.Append(doc.CreateAttribute("time")).Value = document.GetTimeFromKey(j + 1, 0.0).ToString("f3");
                  BuildVertexXml(vertexList, numVertex++, (t0 + n1) / 100, 0.0);
                  BuildVertexXml(vertexList, numVertex++, (t0 - n1) / 100, 0.0);
                  BuildVertexXml(vertexList, numVertex++, (t1 - n2) / 100, 0.0);
                  BuildVertexXml(vertexList, numVertex++, (t1 + n2) / 100, 0.0);
                }
                // Clearing prevTrace means the next flagged key starts a new quad pair instead of
                // continuing from t0.
                prevTrace = null;
              }
              // Past 32000 vertices the current Trace is closed with its vertex count and
              // attached. A fresh Trace with the same two animation keys takes the following
              // quads.
              if (numVertex > 32000)
              {
                trace.Attributes.Append(doc.CreateAttribute("numvertex")).Value = numVertex.ToString();
                traceList.AppendChild(trace);
                trace = doc.CreateElement("Trace");
                vertexList = trace.AppendChild(doc.CreateElement("VertexList"));
                traceTimeList = trace.AppendChild(doc.CreateElement("TraceTimeList"));
                animation = trace.AppendChild(doc.CreateElement("AnimationList")).AppendChild(doc.CreateElement("Animation"));
                keys = animation.AppendChild(doc.CreateElement("KeyList"));
                numVertex = 0;
                animation.Attributes.Append(doc.CreateAttribute("name")).Value = "default";
                ((System.Xml.XmlElement)(keys.AppendChild(doc.CreateElement("Key")))).SetAttribute("time", document.GetTimeFromKey(0, 0.0).ToString("f3"));
                ((System.Xml.XmlElement)(keys.AppendChild(doc.CreateElement("Key")))).SetAttribute("time", document.GetTimeFromKey(document.numKeys - 1, 0.0).ToString("f3"));
              }
            }
            // Only a Trace that received vertices since the last split is attached.
            if (numVertex > 0)
            {
              trace.Attributes.Append(doc.CreateAttribute("numvertex")).Value = numVertex.ToString();
              traceList.AppendChild(trace);
            }
          }
          catch (Exception exception)
          {
            Console.Error.WriteLine(exception);
          }
        }
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Describes a bitmap as two triangles over its four-corner imageFrame, (0,1,2) and (0,2,3),
    /// bounded by the frame's rectangle. The frame must hold at least four points. Returns false
    /// for null or on failure, so nothing is added.
    /// </summary>
    protected bool BuildBitmapInfo(System.Collections.ArrayList meshInfos, DrawBitmap drawObject)
    {
      if (drawObject == null) return false;
      try
      {
        ArrayList tripples = new ArrayList();
        vector2[] v = drawObject.imageFrame;
        tripples.Add(new VHelpers2D.Tripple(v[0], v[1], v[2]));
        tripples.Add(new VHelpers2D.Tripple(v[0], v[2], v[3]));
        meshInfos.Add(new MeshInfo(drawObject, new VHelpers2D.TripplesMap(tripples, vector2.boundary(v)), v));
        return true;
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
      return false;
    }

    /// <summary>
    /// Same two-triangle quad as for bitmaps, taken from the symbol's imageFrame.
    /// </summary>
    protected bool BuildSymbolInfo(System.Collections.ArrayList meshInfos, DrawSymbol drawObject)
    {
      if (drawObject == null) return false;
      try
      {
        ArrayList tripples = new ArrayList();
        vector2[] v = drawObject.imageFrame;
        tripples.Add(new VHelpers2D.Tripple(v[0], v[1], v[2]));
        tripples.Add(new VHelpers2D.Tripple(v[0], v[2], v[3]));
        meshInfos.Add(new MeshInfo(drawObject, new VHelpers2D.TripplesMap(tripples, vector2.boundary(v)), v));
        return true;
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
      return false;
    }

    /// <summary>
    /// Triangulates a road from its bound path. The first half is taken as one edge, and the second
    /// half as the other edge listed in reverse.
    /// </summary>
    protected bool BuildRoadInfo(System.Collections.ArrayList meshInfos, DrawRoad drawObject)
    {
      if (drawObject == null) return false;
      try
      {
        ArrayList tripples = new ArrayList();
        vector2[] bp = drawObject.boundPath;
        if (bp != null && bp.Length > 3)
        {
          // For example, 6 points give len 3. i=0 pairs bp0, bp1 with bp5, bp4, and i=1 pairs bp1,
          // bp2 with bp4, bp3. With an odd count, the last point is not used.
          int len = bp.Length / 2;
          for (int i = 0; i < len - 1; i++)
          {
            vector2 p0 = bp[i], p1 = bp[i + 1], p2 = bp[len + len - 1 - i], p3 = bp[len + len - 2 - i];
            // Each step yields two triangles, (p0,p2,p1) and (p2,p3,p1), covering the strip
            // between the two edges.
            tripples.Add(new VHelpers2D.Tripple(p0, p2, p1));
            tripples.Add(new VHelpers2D.Tripple(p2, p3, p1));
          }
          RectangleF frame = vector2.boundary(bp);
          meshInfos.Add(new MeshInfo(drawObject, new VHelpers2D.TripplesMap(tripples, frame), bp));
          return true;
        }
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
      return false;
    }

    /// <summary>
    /// Adds one mesh per road-manager segment: a rectangle over the segment's bounds, clipped to
    /// its outline. Every segment mesh is owned by the road manager itself. Returns true even when
    /// no segment qualifies.
    /// </summary>
    protected bool BuildRoadCrossInfo(System.Collections.ArrayList meshInfos)
    {
      try
      {
        foreach (DrawRoadManager.RoadSegment segment in document.drawRoadManager.segments)
        {
          if (segment.boundPath != null && segment.boundPath.Length > 2)
          {
            RectangleF frame = vector2.boundary(segment.boundPath);
            ArrayList tripples = VHelpers2D.TripplesFromRectangle(frame);
            VHelpers2D.TripplesMap map = new VHelpers2D.TripplesMap(tripples, frame);
            map.Clip(segment.boundPath, frame);
            meshInfos.Add(new MeshInfo(document.drawRoadManager, map, segment.boundPath));
          }
        }
        return true;
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
      return false;
    }

    /// <summary>
    /// Adds one clipped mesh per path of the polygon. Returns false when it has no paths.
    /// </summary>
    protected bool BuildPolyInfo(System.Collections.ArrayList meshInfos, DrawPoly drawObject)
    {
      if (drawObject == null) return false;
      try
      {
        if (drawObject.pathCount > 0)
        {
          vector2[] path = null;
          for (int i = 0; i < drawObject.pathCount; i++)
          {
            RectangleF frame = vector2.boundary(path = drawObject.GetPath(i));
            ArrayList tripples = VHelpers2D.TripplesFromRectangle(frame);
            VHelpers2D.TripplesMap map = new VHelpers2D.TripplesMap(tripples, frame);
            map.Clip(path, frame);
            meshInfos.Add(new MeshInfo(drawObject, map, path));
          }
          return true;
        }
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
      return false;
    }

    /// <summary>
    /// Turns a triangle list into VertexList and FaceList elements and reports how many of each it
    /// wrote. Vertex coordinates are divided by 100 and placed at height z.
    /// </summary>
    protected void BuildMeshXml(System.Xml.XmlNode root, System.Collections.ArrayList tripples, System.Drawing.Drawing2D.Matrix uvTransform, double z, out int numvertex, out int numfaces)
    {
      numvertex = 0;
      numfaces = 0;
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode vertexList = root.AppendChild(doc.CreateElement("VertexList"));
        System.Xml.XmlNode faceList = root.AppendChild(doc.CreateElement("FaceList"));
        vector2[] vertices = VHelpers2D.BuildVertices(tripples);
        int[] indices = VHelpers2D.BuildIndices(tripples, vertices);
        // With more than 65000 vertices or indices, the lists stay empty and both counts stay 0.
        if (vertices.Length > 65000 || indices.Length > 65000) return;
        if (uvTransform == null)
        {
          for (int j = 0; j < vertices.Length; j++)
            BuildVertexXml(vertexList, j, vertices[j] / 100, z);
        }
        else
        {
          for (int j = 0; j < vertices.Length; j++)
          {
            // UVs come from the vertex's coordinates before the division by 100. TransformPoints
            // overwrites the array in place, and p1 is the same array as p0.
            System.Drawing.PointF[] p0 = new System.Drawing.PointF[] { vertices[j].toPointF() };
            System.Drawing.PointF[] p1 = p0;
            uvTransform.TransformPoints(p1);
            BuildVertexXml(vertexList, j, vertices[j] / 100, z, p1[0].X, p1[0].Y);
          }
        }
        // Indices come in threes, so face id j/3 numbers the triangles 0, 1, 2 and so on.
        for (int j = 0; j < indices.Length; j += 3)
          BuildFaceXml(faceList, j / 3, indices[j + 0], indices[j + 1], indices[j + 2]);
        if (uvTransform != null) root.Attributes.Append(doc.CreateAttribute("t0")).Value = "true";
        root.Attributes.Append(doc.CreateAttribute("numvertex")).Value = (numvertex = vertices.Length).ToString();
        root.Attributes.Append(doc.CreateAttribute("numfaces")).Value = (numfaces = indices.Length / 3).ToString();
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Writes one Mesh: geometry plus a single material covering all its vertices and faces.
    /// Texture, shader, height and UVs depend on the owner's type. Defaults are white, no texture,
    /// the default_c shader and z -0.05.
    /// </summary>
    protected void BuildMeshXml(System.Xml.XmlNode root, MeshInfo meshInfo)
    {
      if (meshInfo == null || meshInfo.drawObject == null || meshInfo.map == null || meshInfo.map.tripples == null) return;
      try
      {
        System.Xml.XmlDocument doc = root.OwnerDocument;
        System.Xml.XmlNode materialList = root.AppendChild(doc.CreateElement("MaterialList"));
        Matrix uvTransform = null;
        Color color = Color.White;
        string texture = string.Empty;
        string shader = "Shaders\\default_c.sha";
        double z = -0.05;
        int numVertex = 0;
        int numFaces = 0;
        // Road UVs are shifted by the road manager frame's top-left and scaled by 0.002. A point
        // 1000 right and 250 down from that corner maps to (2.0, 0.5).
        if (meshInfo.drawObject is DrawRoadManager || meshInfo.drawObject is DrawRoad)
        {
          PointF p = document.drawRoadManager.frame.Location;
          uvTransform = new Matrix();
          uvTransform.Translate(-p.X, -p.Y, MatrixOrder.Append);
          uvTransform.Scale(0.002f, 0.002f, MatrixOrder.Append);
          texture = "Textures\\Concrete\\asphalt1.png";
          shader = "Shaders\\bitmap_d.sha";
        }
        if (meshInfo.drawObject is DrawBitmap)
        {
          PointF[] points = vector2.toPointF((meshInfo.drawObject as DrawBitmap).imageFrame);
          // This Matrix maps the unit square onto the parallelogram through corners 0, 1 and 3.
          // Inverted, it maps frame points to UVs from 0 to 1.
          uvTransform = new Matrix(new RectangleF(0, 0, 1, 1), new PointF[] { points[0], points[1], points[3] });
          uvTransform.Invert();
          texture = (meshInfo.drawObject as DrawBitmap).fileName;
          shader = "Shaders\\bitmap_d.sha";
          z = -0.1;
        }
        
        if (meshInfo.drawObject is DrawSymbol)
        {
          DrawSymbol symbol = meshInfo.drawObject as DrawSymbol;
          PointF[] points = vector2.toPointF((symbol as DrawSymbol).imageFrame);
          uvTransform = new Matrix(new RectangleF(0, 0, 1, 1), new PointF[] { points[0], points[1], points[3] });
          uvTransform.Invert();
          texture = symbol.fileName;
          shader = "Shaders\\default_df.sha";
          // Symbol meshes are placed at the symbol's height. For signs, the assignment inside the
          // translation below sets z back to 0.
          z = symbol.height;
          // A sign is tipped upright: rotated -90 degrees about X around its own origin,
          // then raised by its height. A sign scene stretched to that height is attached, and the
          // flat mesh is built at height 0.
          if (symbol.symbolType == DrawSymbol.SymbolType.Sign)
          {
            // p is the symbol's origin in world coordinates, divided by 100 like mesh vertices. mt
            // moves that point to the scene origin and turns by the symbol's orientation.
            vector2 p = symbol.ToWorld(vector2.empty) / 100, v;
            Microsoft.DirectX.Matrix mt =
                Microsoft.DirectX.Matrix.Translation((float)-p.x, (float)-p.y, (float)(z = 0))
                * Microsoft.DirectX.Matrix.RotationZ((float)VMath.ToRad(symbol.orientation));

            System.Xml.XmlNode scenes = root.AppendChild(doc.CreateElement("SceneList")).AppendChild(doc.CreateElement("Scene"));
            // mt, then a rotation about X, then Invert(mt), rotates the mesh about the sign's own
            // origin and axis rather than the scene origin.
            BuildMatrixXml(root.AppendChild(doc.CreateElement("NodeMatrix")),
              mt
              * Microsoft.DirectX.Matrix.RotationX((float)VMath.ToRad(-90))
              * Microsoft.DirectX.Matrix.Invert(mt)
              * Microsoft.DirectX.Matrix.Translation(0, 0, (float)symbol.height)
            );
            // The attached sign model is stretched in y by the sign's height and placed back at
            // the sign's location through Invert(mt).
            BuildMatrixXml(scenes.AppendChild(doc.CreateElement("NodeMatrix")),
              Microsoft.DirectX.Matrix.Scaling(1.0f, (float)symbol.height, 1.0f)
              * Microsoft.DirectX.Matrix.Invert(mt)
            );
            scenes.Attributes.Append(doc.CreateAttribute("path")).Value = "sign.xml";
          }
        }
        if (meshInfo.drawObject is DrawPoly)
        {
          color = (meshInfo.drawObject as DrawPoly).color;
        }
        // Geometry is written before the material so the material's ranges can use the returned
        // counts.
        BuildMeshXml(root, meshInfo.map.tripples, uvTransform, z, out numVertex, out numFaces);
        // The mesh and its material share a name taken from the owner's hash code.
        root.Attributes.Append(doc.CreateAttribute("name")).Value = meshInfo.drawObject.GetHashCode().ToString();
        BuildMaterialXml(materialList, meshInfo.drawObject.GetHashCode().ToString(), 0, numVertex, 0, numFaces, texture, shader, color);
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Assembles the full scene document and stores it, UTF-8 encoded, in a new MemoryStream held
    /// in AnimationForm.data. A failure while building meshes is logged and the vehicle part is
    /// still saved.
    /// </summary>
    protected void BuildXml()
    {
      try
      {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.LoadXml("<?xml version='1.0' encoding='utf-8' ?><Scene><SceneList><Scene path='sceneempty.xml'/></SceneList></Scene>");
        if (document.dynaObjects.Count > 0)
          foreach (DrawDynaObject dynaObject in document.dynaObjects)
          {
            // Each builder returns at once on a null cast, so only the matching builders write
            // anything for a given object.
            BuildBarrierXml(doc.DocumentElement, dynaObject as DrawBarrier);
            BuildCarXml(doc.DocumentElement, dynaObject as DrawCar);
            BuildTraceXml(doc.DocumentElement, dynaObject as DrawCar);
          }
        if (document.drawObjects.Count > 0)
        try                             
        {
          ArrayList meshInfos = new ArrayList();
          // The road-manager crossing meshes are added once, right after the first road that
          // produces a mesh.
          bool isFirst = true;
          foreach (DrawObject drawObject in document.drawObjects)
          {
            BuildBitmapInfo(meshInfos, drawObject as DrawBitmap);
            BuildSymbolInfo(meshInfos, drawObject as DrawSymbol);
            BuildPolyInfo(meshInfos, drawObject as DrawPoly);
            if (BuildRoadInfo(meshInfos, drawObject as DrawRoad))
            {
              if (isFirst)
              {
                BuildRoadCrossInfo(meshInfos);
                isFirst = false;
              }
            }
          }
          // For each pair, the later mesh's outline is cut out of the earlier mesh's triangles.
          // Objects later in drawObjects therefore stay whole where they overlap earlier ones.
          for (int i = 0; i < meshInfos.Count - 1; i++)
          {
            MeshInfo i0 = (MeshInfo)meshInfos[i];
            for (int j = i + 1; j < meshInfos.Count; j++)
            {
              MeshInfo i1 = (MeshInfo)meshInfos[j];
              // Symbols are neither cut nor used for cutting. Road pieces do not cut each other,
              // and polygons of equal colour do not cut each other.
              if (i0.drawObject is DrawSymbol || i1.drawObject is DrawSymbol) continue;
              if ((i0.drawObject is DrawRoad || i0.drawObject is DrawRoadManager) && (i1.drawObject is DrawRoad || i1.drawObject is DrawRoadManager)) continue;
              if (i0.drawObject is DrawPoly && i1.drawObject is DrawPoly && (i0.drawObject as DrawPoly).color.Equals((i1.drawObject as DrawPoly).color)) continue;
              if (i1.path != null) i0.map.Exclude(i1.path, i1.map.frame);
            }
          }
          System.Xml.XmlNode meshList = doc.DocumentElement.AppendChild(doc.CreateElement("MeshList"));
          foreach (MeshInfo meshInfo in meshInfos)
            BuildMeshXml(meshList.AppendChild(doc.CreateElement("Mesh")), meshInfo);
        }
        catch (Exception exception)
        {
          Console.Error.WriteLine(exception);
        }
        // The stream is assigned to AnimationForm.data before the save, and the form rewinds it
        // before reading.
        doc.Save(new System.Xml.XmlTextWriter(AnimationForm.data = new System.IO.MemoryStream(), System.Text.Encoding.UTF8));
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    #endregion

    /// <summary>
    /// Bundles a mesh's owner object, its triangle map and its outline. The outline is what
    /// BuildXml cuts out of earlier meshes.
    /// </summary>
    protected class MeshInfo
    {
      public MeshInfo(object drawObject, VHelpers2D.TripplesMap map, vector2[] path)
      {
        this.drawObject = drawObject;
        this.map = map;
        this.path = path;
      }
      public object drawObject;
      public vector2[] path;
      public VHelpers2D.TripplesMap map;
    }

    /// <summary>
    /// Direct3D window that plays the scene. Its static fields are filled on the UI thread before
    /// the animation thread starts, and they are read there.
    /// </summary>
    internal class AnimationForm: VDX3D.D3DAppForm
    {
      /// <summary>
      /// The running animation thread. The button handler joins it before it starts another one.
      /// </summary>
      public static System.Threading.Thread thread = null;
      /// <summary>
      /// The open form, or null. RunAnim clears it when the form ends.
      /// </summary>
      public  static AnimationForm THIS = null;
      /// <summary>
      /// Scene XML waiting to be loaded. It is consumed once, then closed and set to null.
      /// </summary>
      public  static System.IO.MemoryStream data = null;
      /// <summary>
      /// Radar image and its world frame from CreateMap. The frame is already divided by 100 to
      /// match scene units.
      /// </summary>
      public  static System.Drawing.Bitmap radarBitmap = null;
      public  static RectangleF radarFrame = RectangleF.Empty;
      #region Protected
      /// <summary>
      /// Loads the pending scene stream into the client scene, finishes deserialization and selects
      /// the "default" animation. Then it creates the radar when a bitmap exists. A radar failure
      /// is logged and the window still opens.
      /// </summary>
      protected override void OneTimeSceneInit()
      {
        base.OneTimeSceneInit();
        if (data != null)
        {
          // The stream was left at its end by the save, so it is rewound first.
          data.Seek(0, System.IO.SeekOrigin.Begin);
          Client.scene.Add(data);
          Client.scene.PostDeserialize();
          Client.scene.animation = "default";
          data.Close();
          data = null;
        }
        try
        {
          if (radarBitmap != null) m_radar = new VDX3D.Extend.Radar("shaders\\map_cdtw.sha", "textures\\concrete\\compass1.png", "textures\\concrete\\compass2.png", radarBitmap, radarFrame);
        }
        catch (Exception exception)
        {
          Console.Error.WriteLine(exception);
        }
      }

      protected override void InitDeviceObjects()
      {
        base.InitDeviceObjects();
        (m_drawingFont = new VDX3D.Extend.Font("Arial", System.Drawing.FontStyle.Regular, 10)).InitDeviceObjects(m_device);
      }

      /// <summary>
      /// Clear, begin, let the base draw the scene, overlay the frame statistics at (10,10), then
      /// end.
      /// </summary>
      protected override void Render()
      {
        // Clear the render target and the zbuffer 
        m_device.Clear(Microsoft.DirectX.Direct3D.ClearFlags.Target | Microsoft.DirectX.Direct3D.ClearFlags.ZBuffer, System.Drawing.Color.Gray, 1, 0);

        // Begin the scene
        m_device.BeginScene();

        base.Render();

        // Output statistics
        m_drawingFont.BeginText();
        m_drawingFont.DrawText(2 + 8, 0 + 8, System.Drawing.Color.White.ToArgb(), m_frameStats);
        m_drawingFont.EndText();

        // End the scene.
        m_device.EndScene();
      }

      /// <summary>
      /// Dithering, the z-buffer and solid fill are set before the base restores its own device
      /// objects.
      /// </summary>
      protected override void _RestoreDeviceObjects(object sender, EventArgs e)
      {
        m_device.RenderState.DitherEnable = true;
        m_device.RenderState.ZBufferEnable = true;
        m_device.RenderState.FillMode = Microsoft.DirectX.Direct3D.FillMode.Solid;

        base._RestoreDeviceObjects(sender, e);
      }

      /// <summary>
      /// Frees the font's device resources before the base deletes its own objects.
      /// </summary>
      protected override void _DeleteDeviceObjects(object sender, EventArgs e)
      {
        if (m_drawingFont != null) m_drawingFont.DeleteDeviceObjects();
        base._DeleteDeviceObjects(sender, e);
      }

      /// <summary>
      /// Mixed, software and hardware vertex processing are turned down here. Any other type is
      /// left to the base check.
      /// </summary>
      protected override bool _ConfirmDevice(Microsoft.DirectX.Direct3D.Caps caps, VertexProcessingType vertexProcessingType, Microsoft.DirectX.Direct3D.Format adapterFormat, Microsoft.DirectX.Direct3D.Format backBufferFormat)
      {
        if (vertexProcessingType == VertexProcessingType.Mixed) return false;
        if (vertexProcessingType == VertexProcessingType.Software || vertexProcessingType == VertexProcessingType.Hardware) return false;
        return base._ConfirmDevice(caps, vertexProcessingType, adapterFormat, backBufferFormat);
      }
      #endregion

      private VDX3D.Extend.Font m_drawingFont;
    }

    #region Threads, CreateMap, RunAnim...

    /// <summary>
    /// Thread body: runs the form with the invariant culture, over the time range from the first to
    /// the last document key. The using block disposes the form, and finally clears THIS even after
    /// an exception.
    /// </summary>
    private void RunAnim()
    {
      try
      {
        // An empty culture name gives the invariant culture for this thread.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("", false);
        D3DAppForm.minTime = document.GetTimeFromKey(0, 0.0);
        D3DAppForm.maxTime = document.GetTimeFromKey(document.numKeys - 1, 0.0);
        using (AnimationForm.THIS = new AnimationForm())
        {
          if (AnimationForm.THIS.CreateD3DGraphics()) AnimationForm.THIS.Run();
        }
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
      finally
      {
        AnimationForm.THIS = null;
      }
    }

    /// <summary>
    /// Renders the document into a 256×256 bitmap for the radar. A non-empty frame is scaled to
    /// fit. On failure the bitmap is null and no radar is made.
    /// </summary>
    private void CreateMap()
    {
      try
      {
        IRenderer renderer = new V.Renderer.GDIPlus();
        float mapWidth = 256, mapHeight = 256;
        RectangleF frame = AnimationForm.radarFrame = document.frame;
        if (!frame.IsEmpty)
        {
          // The uniform scale fits the larger side. For a 1000×500 frame, min(256/1000, 256/500) =
          // 0.256. The divisors are at least 1.
          float scale = (float)Math.Min((mapWidth) / Math.Max(AnimationForm.radarFrame.Width, 1), (mapHeight) / Math.Max(AnimationForm.radarFrame.Height, 1));
          Matrix mt = new Matrix();
          // Matrix calls prepend by default, so points are first shifted by the frame's top-left
          // and then scaled.
          mt.Scale(scale, scale);
          mt.Translate(-AnimationForm.radarFrame.X, -AnimationForm.radarFrame.Y);
          renderer.transform = mt;
        }
        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(new Bitmap(1, 1)))
          renderer.Start(new System.Windows.Forms.PaintEventArgs(g, new Rectangle(0, 0, (int)mapWidth, (int)mapHeight)), new Size((int)mapWidth, (int)mapHeight), Theme.themeGlobal.backgroundBrush);
        document.Draw(renderer);
        // Only the stored radar frame is divided by 100. The local frame copy was used for
        // drawing.
        AnimationForm.radarFrame.X /= 100;
        AnimationForm.radarFrame.Y /= 100;
        AnimationForm.radarFrame.Width /= 100;
        AnimationForm.radarFrame.Height /= 100;
        AnimationForm.radarBitmap = new Bitmap((renderer as V.Renderer.GDIPlus).img);
        renderer.Dispose();
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
        AnimationForm.radarBitmap = null;
      }
    }

    /// <summary>
    /// Restarts the animation. Any open window is closed, and its thread gets up to 10 seconds to
    /// end. Then the XML and radar map are built before the new thread starts, because the form
    /// reads both at startup.
    /// </summary>
    protected override void _button_Click(object sender, EventArgs e)
    {
      try
      {
        // Nothing happens while the teacher is active with its own animation form.
        if (Teacher.teacherGlobal.active && Teacher.teacherGlobal.animationForm != null) return;
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        if (AnimationForm.THIS != null && AnimationForm.THIS.Created)
        {
          AnimationForm.THIS.Close();
          if (AnimationForm.thread != null && AnimationForm.thread.IsAlive)
            AnimationForm.thread.Join(10000);
        }
        // If the previous thread is still alive after the wait, no second one is started.
        if (AnimationForm.thread != null && AnimationForm.thread.IsAlive) return;
        BuildXml();
        // The same handler listens to both document change and disposal and removes itself on the
        // first call.
        document.PreChange += new EventHandler(_document_PreChange);
        document.PreDisposed += new EventHandler(_document_PreChange);
        CreateMap();
        (AnimationForm.thread = new System.Threading.Thread(new System.Threading.ThreadStart(RunAnim))).Start();
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
      finally
      {
        // The wait cursor is restored even when building or starting fails.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
      }
    }

    /// <summary>
    /// Closes the animation window if one has been created.
    /// </summary>
    private void _application_ThreadExit(object sender, System.EventArgs e)
    {
      try
      {
        if (AnimationForm.THIS != null && AnimationForm.THIS.Created) AnimationForm.THIS.Close();
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
    }

    /// <summary>
    /// Runs once per subscription: it unsubscribes itself from both events, then closes the window
    /// unless the teacher's player is active.
    /// </summary>
    private void _document_PreChange(object sender, System.EventArgs e)
    {
      try
      {
        document.PreChange -= new EventHandler(_document_PreChange);
        document.PreDisposed -= new EventHandler(_document_PreChange);
      }
      catch (Exception exception)
      {
        Console.Error.WriteLine(exception);
      }
      // Reuses the thread-exit handler to close the window.
      if (!Teacher.teacherGlobal.playerActive) _application_ThreadExit(sender, e);
    }

    #endregion
  }
}
