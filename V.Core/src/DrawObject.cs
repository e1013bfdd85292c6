/*
 * Models a selectable, movable item on a drawing document. It also defines a subclass whose
 * geometry and selection are kept by the external axes API vc22_n under an integer id. vc22_b
 * raises its ui* events from small g* methods, and some of those methods also notify the owning
 * document via c1 or ea. Setting document moves the object between documents' drawObjects lists,
 * which are kept in ascending priority order. While the global undo holder is holding, create,
 * delete, select and move steps each add a record that swaps saved state back and forth. A context
 * menu can be opened on the object; uiActive stays true until that menu closes.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using V.Forms;
using V.Core.Utils;
using V.Core.Utils.ComponentModel;
using V.Core.UndoRedo;
using V.Lang;

namespace V.Core {
  [XmlType("DrawObject")]
  [TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
  public class vc22_b : IDisposable {
    // --- uiVisibleInactive event
    event EventHandler visibleInactiveHandler = null;
    public event EventHandler uiVisibleInactive {
      // Add and remove are synchronized on the instance, so subscribing from several threads
      // cannot lose a handler; the same pattern repeats for every ui* event below.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        visibleInactiveHandler += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        visibleInactiveHandler -= value;
      }
    }

    /// <summary>
    /// The document is notified before the uiVisibleInactive subscribers; gg below uses the same
    /// order.
    /// </summary>
    public void go() {
      if (document != null) document.c1();
      if (visibleInactiveHandler != null) visibleInactiveHandler(this, EventArgs.Empty);
    }
    // --- uiContentChanged event
    event EventHandler contentChangedHandler = null;
    public event EventHandler uiContentChanged {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        contentChangedHandler += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        contentChangedHandler -= value;
      }
    }

    /// <summary>
    /// Reverse order to go: subscribers run first, then the document's ea; gj uses this order as
    /// well.
    /// </summary>
    public void gk() {
      if (contentChangedHandler != null) contentChangedHandler(this, EventArgs.Empty);
      if (document != null) document.ea();
    }
    // --- uiFrameMoved event
    event EventHandler frameMovedHandler = null;
    public event EventHandler uiFrameMoved {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        frameMovedHandler += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        frameMovedHandler -= value;
      }
    }

    public void gg() {
      if (document != null) document.c1();
      if (frameMovedHandler != null) frameMovedHandler(this, EventArgs.Empty);
    }
    // --- uiFrameResized event
    event EventHandler frameResizedHandler = null;
    public event EventHandler uiFrameResized {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        frameResizedHandler += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        frameResizedHandler -= value;
      }
    }

    public void gj() {
      if (frameResizedHandler != null) frameResizedHandler(this, EventArgs.Empty);
      if (document != null) document.ea();
    }
    // --- uiRotated event
    event EventHandler rotatedHandler = null;
    public event EventHandler uiRotated {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        rotatedHandler += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        rotatedHandler -= value;
      }
    }

    public void gn() {
      if (rotatedHandler != null) rotatedHandler(this, EventArgs.Empty);
    }
    // --- uiSelected event
    event EventHandler selectedHandler = null;
    public event EventHandler uiSelected {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        selectedHandler += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        selectedHandler -= value;
      }
    }

    public void gd() {
      if (selectedHandler != null) selectedHandler(this, EventArgs.Empty);
    }
    // --- uiValue event
    event EventHandler valueHandler = null;
    public event EventHandler uiValue {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        valueHandler += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        valueHandler -= value;
      }
    }

    /// <summary>
    /// Raises uiFrameMoved (through gg, so the document also hears c1) before uiValue.
    /// </summary>
    public void gf() {
      gg();
      if (valueHandler != null) valueHandler(this, EventArgs.Empty);
    }
    // --- uiValueChanging event
    event EventHandler valueChangingHandler = null;
    public event EventHandler uiValueChanging {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        valueChangingHandler += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        valueChangingHandler -= value;
      }
    }

    /// <summary>
    /// Raises uiValueChanging, then uiFrameResized and the document's ea through gj.
    /// </summary>
    public void ge() {
      if (valueChangingHandler != null) valueChangingHandler(this, EventArgs.Empty);
      gj(); // causes: movesize update
    }
    // --- uiPropertyChanged event
    event EventHandler propertyChangedHandler = null;
    public event EventHandler uiPropertyChanged {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        propertyChangedHandler += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        propertyChangedHandler -= value;
      }
    }

    public void gi() {
      if (propertyChangedHandler != null) propertyChangedHandler(this, EventArgs.Empty);
    }
    // --- uiPropertyChanging event
    event EventHandler propertyChangingHandler = null;
    public event EventHandler uiPropertyChanging {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        propertyChangingHandler += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        propertyChangingHandler -= value;
      }
    }

    public void gh() {
      if (propertyChangingHandler != null) propertyChangingHandler(this, EventArgs.Empty);
    }
    // properties
    protected vc22_c ld = null;
    protected bool le = false;
    protected bool lf = false;

    public vc22_b() {
    }
    /// <summary>
    /// A null document is rejected at once. Assigning document runs the full setter, which inserts
    /// the object into the document's list by priority before any create record is added.
    /// </summary>
    public vc22_b(vc22_c doc) {
      if (doc == null) throw new ArgumentNullException("document", "document argument in DrawObject constructor is null");
      document = doc;

      // --- undo/redo: create
      if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new gp(this));

      gl();
    }

    // --- undo/redo: create
    protected class gp : UndoRedo.vc22_b {
      /// <summary>
      /// Keeps the document captured at construction, so that redo can reattach the object to it
      /// after undo has cleared it.
      /// </summary>
      private vc22_b target;
      private vc22_c targetDocument;
      private bool undone;

      public gp(vc22_b obj) {
        target = null;
        targetDocument = null;
        undone = false;
        target = obj;
        targetDocument = target.document;
      }

      /// <summary>
      /// If the creation is still undone when the record is dropped, the object is finally torn
      /// down against the saved document through the overridable a(vc22_c) hook.
      /// </summary>
      public void Dispose() {
        if (undone) target.a(targetDocument);
        target = null;
        targetDocument = null;
      }
      public string description {
        get {
          return V.Lang.vc22_b.a().a("newobject", "new object");
        }
      }
      public void doit(bool undo) {
        // The assignment is intended: it remembers the direction of the last run, which Dispose
        // reads, and also selects the branch. Undo disposes the object, which detaches it; redo
        // sets the document again.
        if (undone = undo) {
          target.Dispose();
        }
        else {
          target.document = targetDocument;
        }
      }
    }

    ~vc22_b() {
    }
    /// <summary>
    /// The order matters: gl and go run while the document is still attached, so c1 reaches it. The
    /// delete record is built before document is cleared so that it captures the current document.
    /// uiContentChanged is raised last, once the object has left the list.
    /// </summary>
    public virtual void Dispose() {
      gl();
      go();

      // --- undo/redo: remove
      if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new gq(this));

      // -- disconnect to document
      document = null;

      // --- dealloc uiContentChanged event
      gk();
    }

    // --- undo/redo: remove
    protected class gq : UndoRedo.vc22_b {
      private vc22_b target;
      private vc22_c targetDocument;
      private bool undone;

      public gq(vc22_b obj) {
        target = null;
        targetDocument = null;
        undone = false;
        target = obj;
        targetDocument = target.document;
      }

      /// <summary>
      /// This is the mirror of gp. The teardown hook runs only if the deletion was still in effect
      /// when the record is discarded.
      /// </summary>
      public void Dispose() {
        if (!undone) target.a(targetDocument);
        target = null;
        targetDocument = null;
      }
      public string description {
        get {
          return V.Lang.vc22_b.a().a("delobject", "delete object");
        }
      }
      public void doit(bool undo) {
        if (undone = undo) {
          target.document = targetDocument;
        }
        else {
          target.Dispose();
        }
      }
    }

    /// <summary>
    /// Teardown hook called by the undo records once an object's removal becomes final; empty in
    /// the base class.
    /// </summary>
    public virtual void a(vc22_c doc) {
    }
    [XmlIgnore]
    [Browsable(false)]
    public virtual int priority {
      get {
        return 0;
      }
    }
    [XmlIgnore]
    [Browsable(false)]
    public virtual vc22_c document {
      get {
        return ld;
      }
      set {
        // Assigning the current document again does nothing, so no events fire and the list order
        // stays as it is.
        if (ld == value) return;

        gn();

        // remove from old list
        if (ld != null) {
          gl();
          // Removes the object from the old document's list before it is added anywhere else, so
          // it is never in two lists.
          ld.drawObjects.Remove(this);
        }

        // add to new list
        if ((ld = value) != null) {
          int num = 0;
          // Finds the first entry with a strictly higher priority and inserts in front of it.
          // Example: priorities [0, 0, 3002] and a new object of priority 0 gives num 2, so it
          // goes after the equal ones and before the axes.
          foreach (vc22_b obj in ld.drawObjects) {
            if (obj.priority > this.priority) break;
            num++;
          }
          ld.drawObjects.Insert(num, this);
          gl();
        }

        // uiSelected is raised after every membership change, including detaching to null.
        gd();
      }
    }
    [XmlIgnore]
    [Browsable(false)]
    public virtual bool userDelete {
      get {
        return true;
      }
    }
    [XmlIgnore]
    [Browsable(false)]
    public virtual bool uiActive {
      // True only while a context menu opened by a(PointF, Point) is showing.
      get {
        return lf;
      }
    }
    [XmlIgnore]
    [Browsable(false)]
    public virtual RectangleF frame {
      // Base objects have no geometry; subclasses override frame, and the handle methods below
      // read and write it.
      get {
        return RectangleF.Empty;
      }
      set {
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public virtual bool selected {
      get {
        return le;
      }
      set {
        // Setting the same value again does nothing: no events and no undo record.
        if (le == value) return;

        gi();

        // -- undo/redo: select
        gl();
        // The record is created before le changes, so gt captures the old selection state.
        if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new gt(this));
        le = value;

        gl();
        gh();
      }
    }

    // --- undo/redo: select
    public class gt : UndoRedo.vc22_b {
      private vc22_b target = null;
      private bool savedSelected = false;

      public gt(vc22_b obj) {
        // Stores the selection state as it was before the change being recorded.
        savedSelected = (target = obj).selected;
      }
      public void Dispose() {
        target = null;
      }
      public string description {
        get {
          return V.Lang.vc22_b.a().a("select", "select");
        }
      }
      /// <summary>
      /// Swaps the current and saved state, so calling doit again in either direction toggles back.
      /// The direction flag is not needed.
      /// </summary>
      public void doit(bool undo) {
        bool temp = target.selected;

        target.selected = savedSelected;
        savedSelected = temp;
      }
    }

    // --- undo/redo: setframe
    public class gr : UndoRedo.vc22_b {
      private vc22_b target = null;
      private RectangleF savedFrame = RectangleF.Empty;

      public gr(vc22_b obj) {
        savedFrame = (target = obj).frame;
      }
      public void Dispose() {
        target = null;
        savedFrame = RectangleF.Empty;
      }
      public string description {
        get {
          return V.Lang.vc22_b.a().a("setpos", "set position");
        }
      }
      /// <summary>
      /// Swaps the current frame with the saved one, the same toggle pattern as gt.
      /// </summary>
      public void doit(bool undo) {
        RectangleF temp = target.frame;

        target.frame = savedFrame;
        savedFrame = temp;
      }
    }

    // --- undo/redo: setpos
    public class gs : UndoRedo.vc22_b {
      private vc22_b target = null;
      private int handle = 0;
      private PointF savedPosition = PointF.Empty;
      private double savedOrientation = 0;

      /// <summary>
      /// The assignments inside the call store both the target and the handle index. Handle 0 also
      /// snapshots the orientation, since moving that handle goes together with it.
      /// </summary>
      public gs(vc22_b obj, int idx) {
        savedPosition = (target = obj).c(handle = idx);
        if (handle == 0)
          savedOrientation = target.orientation;
      }
      public void Dispose() {
        target = null;
        savedPosition = PointF.Empty;
      }
      public string description {
        get {
          return V.Lang.vc22_b.a().a("setpos", "set position");
        }
      }
      /// <summary>
      /// Orientation and position are swapped in opposite orders for undo and redo, so that redo
      /// replays the steps in reverse of undo. Other handles only swap the position.
      /// </summary>
      public void doit(bool undo) {
        // -- switch states is undo mode
        if ((handle == 0) && (undo)) {
          double tmp = target.orientation;
          target.orientation = savedOrientation;
          savedOrientation = tmp;
        }

        // -- switch position
        PointF tmp2 = target.c(handle);
        // Restores the position through the object's own handle setter with shift false, so any
        // subclass behaviour on that path runs as well.
        target.a(handle, savedPosition, false);
        savedPosition = tmp2;

        // -- switch back states is redo mode
        if ((handle == 0) && (!undo)) {
          double tmp = target.orientation;
          target.orientation = savedOrientation;
          savedOrientation = tmp;
        }
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public virtual int numHandles {
      // Handles 1 to 8 are the corners and edge midpoints of the frame; index 0 is its center.
      get {
        return 8;
      }
    }
    [XmlIgnore]
    [Browsable(false)]
    public virtual double orientation {
      get {
        return 0;
      }
      set {
      }
    }
    /// <summary>
    /// Shared cursors are loaded once from resources embedded in this assembly when the type is
    /// first used.
    /// </summary>
    public static Cursor cursorRotate = new Cursor(
      Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Rotate.cur")
    );
    public static Cursor cursorMove = new Cursor(
      Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Move.cur")
    );
    public static Cursor cursorRotateNeg = new Cursor(
      Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.RotateNeg.cur")
    );
    public static Cursor cursorMoveNeg = new Cursor(
      Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.MoveNeg.cur")
    );
    public static Cursor cursorFinger = new Cursor(
      Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Finger.cur")
    );
    public static Cursor cursorSelect = new Cursor(
      Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Select.cur")
    );

    public SizeF a(string text, StringFormat format) {
      return SizeF.Empty;
    }
    public virtual string a(double i, double j, int k, bool l) {
      return null;
    }
    public virtual void a(int i, out double j, out double k, out double l, out double m) {
      j = 0;
      k = 0;
      l = 0;
      m = 0;
    }
    public virtual void a(int i, double r1, double r2, double r3, double r4, bool b5, bool b6) {
    }
    /// <summary>
    /// Opposite handles share a cursor, for example 1 (top-left) and 5 (bottom-right) both use the
    /// diagonal NWSE cursor. Index 0 and any unknown index get SizeAll.
    /// </summary>
    public virtual Cursor b(int i) {
      switch (i) {
        case 1:
        case 5:
          return Cursors.SizeNWSE;

        case 2:
        case 6:
          return Cursors.SizeNS;

        case 3:
        case 7:
          return Cursors.SizeNESW;

        case 4:
        case 8:
          return Cursors.SizeWE;

        default:
          return Cursors.SizeAll;
      }
    }
    /// <summary>
    /// Handles run clockwise from top-left. Example: frame (10, 20, 100, 50) gives center (60, 45),
    /// handle 3 at (110, 20) and handle 8 at (10, 45). Any index outside 0 to 8 also returns the
    /// center.
    /// </summary>
    public virtual PointF c(int idx) {
      RectangleF rect = frame;
      PointF center = new PointF(rect.Width / 2f + rect.X, rect.Height / 2f + rect.Y);
      switch (idx) {
        case 0:
          return center;
        case 1:
          return new PointF(rect.Left, rect.Top);
        case 2:
          return new PointF(center.X, rect.Top);
        case 3:
          return new PointF(rect.Right, rect.Top);
        case 4:
          return new PointF(rect.Right, center.Y);
        case 5:
          return new PointF(rect.Right, rect.Bottom);
        case 6:
          return new PointF(center.X, rect.Bottom);
        case 7:
          return new PointF(rect.Left, rect.Bottom);
        case 8:
          return new PointF(rect.Left, center.Y);
        default:
          return center;
      }
    }
    /// <summary>
    /// Handle 0 moves the whole frame with its size unchanged. The other handles move only their
    /// own edges while the opposite edges stay fixed, and width and height are clamped to at least
    /// 1. The shift flag is ignored here.
    /// </summary>
    public virtual void a(int idx, PointF pos, bool shift) {
      RectangleF rect = frame;
      switch (idx) {
        case 0:
          rect.X = pos.X - rect.Width / 2f;
          rect.Y = pos.Y - rect.Height / 2f;
          break;
        case 1:
          // Example: frame (10, 20, 100, 50) dragged at handle 1 to (30, 25) gives width 100 + 10
          // - 30 = 80 at X 30 and height 50 + 20 - 25 = 45 at Y 25. The bottom-right corner stays
          // at (110, 70).
          rect.Width = Math.Max(rect.Width + rect.X - pos.X, 1);
          rect.X = pos.X;
          rect.Height = Math.Max(rect.Height + rect.Y - pos.Y, 1);
          rect.Y = pos.Y;
          break;
        case 2:
          rect.Height = Math.Max(rect.Height + rect.Y - pos.Y, 1);
          rect.Y = pos.Y;
          break;
        case 3:
          rect.Width = Math.Max(pos.X - rect.X, 1);
          rect.Height = Math.Max(rect.Height + rect.Y - pos.Y, 1);
          rect.Y = pos.Y;
          break;
        case 4:
          rect.Width = Math.Max(pos.X - rect.X, 1);
          break;
        case 5:
          rect.Width = Math.Max(pos.X - rect.X, 1);
          rect.Height = Math.Max(pos.Y - rect.Y, 1);
          break;
        case 6:
          rect.Height = Math.Max(pos.Y - rect.Y, 1);
          break;
        case 7:
          rect.Width = Math.Max(rect.Width + rect.X - pos.X, 1);
          rect.X = pos.X;
          rect.Height = Math.Max(pos.Y - rect.Y, 1);
          break;
        case 8:
          rect.Width = Math.Max(rect.Width + rect.X - pos.X, 1);
          rect.X = pos.X;
          break;
      }
      // All changes go through a single frame assignment, so a subclass's frame setter sees the
      // final rectangle only once.
      frame = rect;
    }

    /// <summary>
    /// Every handle except the center reports true.
    /// </summary>
    public virtual bool e(int i) {
      return i != 0;
    }

    /// <summary>
    /// Refresh hook called before and after state changes; the base class forwards it to
    /// vc22_w.d().
    /// </summary>
    public virtual void gl() {
      vc22_w.d();
    }
    public virtual bool a(RectangleF rect) {
      return false;
    }
    public virtual int a(double a, double r) {
      return -1;
    }
    public virtual bool j() {
      return false;
    }

    /// <summary>
    /// Opens the object's context menu at the screen point menu; pos is handed to the overridable
    /// builder a(vc22_q, PointF). Any exception is written to standard error, and uiActive and the
    /// form-destroyed subscription are rolled back.
    /// </summary>
    public virtual void a(PointF pos, Point menu) {
      try {
        // create menu
        V.Forms.vc22_q mnu = new V.Forms.vc22_q(
          menu.X,
          menu.Y,
          vc22_i.themeGlobal.menuOpacity / 100.0
        );

        // insert menu items
        mnu.addMenu += new V.Forms.vc22_q.b(this.a);
        // The menu calls back into the protected virtual a/b overloads, so subclasses fill in and
        // react to items without subscribing again.
        mnu.modifyMenu += new V.Forms.vc22_q.b(this.b);
        mnu.removeMenu += new V.Forms.vc22_q.a(this.a);
        mnu.updateMenu += new V.Forms.vc22_q.a(this.b);
        mnu.menuShown += new EventHandler(this.e);
        mnu.Closed += new EventHandler(this.c);
        // Unsubscribed again on close or on failure. Removal with a freshly created delegate works
        // because delegates compare equal by target and method.
        vc22_w.uiFormDestroyed += new EventHandler(this.onFormDestroyed);
        // Building the menu items is bracketed by p and q on the global undo holder; the close
        // handler c ends with v.
        UndoRedo.vc22_a.holdGlobal.p();
        a(mnu, pos);
        UndoRedo.vc22_a.holdGlobal.q();
        lf = true;

        // The menu is owned by the top-level form of the parent control when there is one.
        if (vc22_w.uiParentControl() != null)
          mnu.Owner = vc22_w.uiParentControl().TopLevelControl as Form;

        // show
        mnu.Show();

        // notify document
        V.Forms.vc22_w.a().d(mnu);
      }
      catch (Exception exc) {
        lf = false;
        vc22_w.uiFormDestroyed -= new EventHandler(this.onFormDestroyed);
        System.Console.Error.WriteLine(exc);
      }
    }

    /// <summary>
    /// Default builder: hands the menu's g() result back without adding items.
    /// </summary>
    protected virtual object a(V.Forms.vc22_q form, PointF pos) {
      return form.g();
    }

    protected virtual void b(object host, V.Forms.vc22_i args) {
    }
    protected virtual void a(object host, V.Forms.vc22_i args) {
    }
    protected virtual void b(object host, V.Forms.vc22_k args) {
    }
    protected virtual void a(object host, V.Forms.vc22_k args) {
    }

    protected virtual void e(object sender, EventArgs args) {
    }
    /// <summary>
    /// Close handler, which undoes the setup done in a(PointF, Point): it unsubscribes, clears the
    /// registered menu with d(null), resets uiActive and calls v on the undo holder.
    /// </summary>
    protected virtual void c(object sender, EventArgs args) {
      vc22_w.uiFormDestroyed -= new EventHandler(this.onFormDestroyed);
      V.Forms.vc22_w.a().d(null);
      lf = false;
      UndoRedo.vc22_a.holdGlobal.v();
    }
    /// <summary>
    /// If the form tracked by vc22_w is one of these menus, it calls b() on it; errors are only
    /// logged.
    /// </summary>
    private void onFormDestroyed(object sender, EventArgs args) {
      try {
        if (V.Forms.vc22_w.a().f() is V.Forms.vc22_q) (V.Forms.vc22_w.a().f() as V.Forms.vc22_q).b();
      }
      catch (Exception exc) {
        System.Console.Error.WriteLine(exc);
      }
    }

    public virtual void ac() {
    }
  }

  [TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
  [XmlType("DrawAxes")]
  public class vc22_x : vc22_b {
    /// <summary>
    /// Id of the axes in vc22_n. It stays -1 until the constructor or XMLid assigns one, and it is
    /// the key for every call below.
    /// </summary>
    protected int lz = -1;

    public vc22_x() {
    }
    /// <summary>
    /// The axes are created before document is assigned, because the document setter enables lz and
    /// the priority used for list insertion is derived from lz.
    /// </summary>
    public vc22_x(vc22_c doc, double d, double d2) {
      // --- null document?
      if (doc == null) throw new ArgumentNullException("document", "document argument in DrawAxes constructor is null");

      // --- create axis
      lz = vc22_n.axesm_AddAxes(-1, d, d2, d, d2);

      document = doc;

      // --- undo/redo: create
      if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new gp(this));

      // Refresh after creation; the create record has already been added above when holding.
      gl();
    }
    /// <summary>
    /// Final teardown: it stops evaluation, removes the axes from vc22_n, then calls vc22_w.a with
    /// the maximum time from sim_GetMaxTime.
    /// </summary>
    public override void a(vc22_c doc) {
      // --- delete axis
      vc22_n.sim_EvalStop();
      vc22_n.axesm_RemoveAxes(lz);
      vc22_w.a(vc22_n.sim_GetMaxTime(), -1, false, -1);
      Trace.WriteLine(this.GetType(), "destruct axesm");
    }
    [XmlIgnore]
    [Browsable(false)]
    public int id {
      get {
        return lz;
      }
    }
    [XmlIgnore]
    [Browsable(false)]
    public override int priority {
      get {
        return 3000 + lz;
      }
    }
    [XmlIgnore]
    [Browsable(false)]
    public override vc22_c document {
      get {
        return base.document;
      }
      // Detaching disables the axes in vc22_n and attaching enables them, before the base setter
      // changes list membership and raises its events.
      set {
        if (base.document == value) return;

        // --- axis handling
        if (value == null) {
          vc22_n.axesm_Disable(lz);
        }
        else {
          vc22_n.axesm_Enable(lz);
        }

        // --- base handling
        base.document = value;
      }
    }
    [XmlIgnore]
    [Browsable(false)]
    public override bool selected {
      // Selection is read from vc22_n rather than from le, so this getter and setter both go
      // through the API.
      get {
        return (vc22_n.axesm_IsSelected(lz) != 0);
      }
      set {
        if (selected == value) return;

        gi();

        // -- undo/redo: select
        gl();
        // As in the base class, the record is built before the change and captures the old
        // selection.
        if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new gt(this));
        if (value) {
          vc22_n.axesm_Select(lz);
        }
        else {
          vc22_n.axesm_Deselect(lz);
        }

        gl();
        gh();
      }
    }
    /// <summary>
    /// Status text for handles 1 to 4 only: the handle position relative to the document's vbm_x
    /// and vbm_y, with two decimals. Example: x 3.456 with vbm_x 1 gives "x: 2.46 m". Errors and
    /// other handles fall back to the base result, which is null.
    /// </summary>
    public override string a(double i, double j, int k, bool l) {
      try {
        if ((k >= 1) && (k <= 4)) {
          double d = 0, d1 = 0;
          vc22_n.axesm_GetHandlePosition(lz, k, out d, out d1);
          return string.Format("x: {0} m; y: {1} m", (d - this.document.vbm_x).ToString("f2"), (d1 - this.document.vbm_y).ToString("f2"));
        }
      }
      catch (Exception) {
      }
      return base.a(i, j, k, l);
    }
    /// <summary>
    /// The center handle shows NoMove2D; every other index shows SizeAll.
    /// </summary>
    public override Cursor b(int i) {
      return (i == 0) ? Cursors.NoMove2D : Cursors.SizeAll;
    }
    /// <summary>
    /// Handle positions come from vc22_n, not from frame, so the base handle geometry does not
    /// apply here.
    /// </summary>
    public override PointF c(int idx) {
      double x = 0, y = 0;
      vc22_n.axesm_GetHandlePosition(lz, idx, out x, out y);
      return new PointF((float)x, (float)y);
    }
    /// <summary>
    /// Only handles 0 to 4 are handled; other indices are ignored. Dropping at the current position
    /// exits before any undo record, event or refresh.
    /// </summary>
    public override void a(int idx, PointF pos, bool shift) {
      if ((idx >= 0) && (idx <= 4)) {
        if (this.c(idx) == pos) return;

        // -- undo/redo: setpos
        if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new gs(this, idx));

        // Event order around the move: uiFrameMoved and uiValue before it, then uiValueChanging
        // and uiFrameResized after the refresh.
        gf();

        // -- draw axes
        vc22_n.axesm_SetHandlePosition(lz, idx, pos.X, pos.Y, shift ? 1 : 0);

        // -- refresh
        gl();

        ge();
      }
    }

    /// <summary>
    /// Hit-testing is delegated to vc22_w and keyed by the axes id.
    /// </summary>
    public override bool a(System.Drawing.RectangleF r) {
      return vc22_w.c(r, lz);
    }
    public override int a(double a, double r) {
      return vc22_w.b(a, r, lz);
    }

    // xml save

    [Browsable(false)]
    [XmlAttribute("id")]
    public int XMLid {
      get {
        return lz;
      }
      // Deserialization creates the axes with the saved id and zero coordinates; the other
      // attributes then fill in the positions and parameters.
      set {
        lz = vc22_n.axesm_AddAxes(value, 0, 0, 0, 0);
      }
    }

    [Browsable(false)]
    [XmlAttribute("x0")]
    public double XMLx0 {
      get {
        double x, y;
        vc22_n.axesm_GetHandlePosition(lz, 0, out x, out y);
        return x;
      }
      // The out arguments are listed in reverse, so the local x receives the current y coordinate,
      // which is passed back unchanged while x0 is replaced.
      set {
        double x, y;
        vc22_n.axesm_GetHandlePosition(lz, 0, out y, out x);
        vc22_n.axesm_SetHandlePosition(lz, 0, value, x, 0);
      }

    }
    [Browsable(false)]
    [XmlAttribute("y0")]
    public double XMLy0 {
      // The reversed out arguments make the local x hold the y coordinate, which is what this
      // getter returns.
      get {
        double x, y;
        vc22_n.axesm_GetHandlePosition(lz, 0, out y, out x);
        return x;
      }
      set {
        double x, y;
        vc22_n.axesm_GetHandlePosition(lz, 0, out x, out y);
        vc22_n.axesm_SetHandlePosition(lz, 0, x, value, 0);
      }
    }
    [Browsable(false)]
    [XmlAttribute("x1")]
    public double XMLx1 {
      get {
        double x, y;
        vc22_n.axesm_GetHandlePosition(lz, 1, out x, out y);
        return x;
      }
      // Same pattern as XMLx0 for handle 1: the local x holds the current y, which is kept as it
      // is.
      set {
        double x, y;
        vc22_n.axesm_GetHandlePosition(lz, 1, out y, out x);
        vc22_n.axesm_SetHandlePosition(lz, 1, value, x, 0);
      }
    }
    [Browsable(false)]
    [XmlAttribute("y1")]
    public double XMLy1 {
      get {
        double x, y;
        vc22_n.axesm_GetHandlePosition(lz, 1, out y, out x);
        return x;
      }
      set {
        double x, y;
        vc22_n.axesm_GetHandlePosition(lz, 1, out x, out y);
        vc22_n.axesm_SetHandlePosition(lz, 1, x, value, 0);
      }
    }
    [Browsable(false)]
    [XmlAttribute("xn")]
    public double XMLxn {
      get {
        double d = 1, a = 0, s = 0;
        vc22_n.axesm_GetParams(lz, out d, out a, out s);
        return d;
      }
      set {
        double d = 1, a = 0, s = 1;
        // The outs are reordered so that s takes the first parameter, which is replaced, while d
        // and a carry the second and third back unchanged.
        vc22_n.axesm_GetParams(lz, out s, out d, out a);
        vc22_n.axesm_SetParams(lz, value, d, a);
      }
    }
    [Browsable(false)]
    [XmlAttribute("yp")]
    public double XMLyp {
      get {
        double d = 1, a = 0, s = 0;
        vc22_n.axesm_GetParams(lz, out a, out d, out s);
        return d;
      }
      set {
        double d = 1, a = 0, s = 1;
        // Here d takes the first parameter and a the third; both are written back around the new
        // second value.
        vc22_n.axesm_GetParams(lz, out d, out s, out a);
        vc22_n.axesm_SetParams(lz, d, value, a);
      }
    }
    [Browsable(false)]
    [XmlAttribute("yn")]
    public double XMLyn {
      get {
        double d = 1, a = 0, s = 0;
        vc22_n.axesm_GetParams(lz, out a, out s, out d);
        return d;
      }
      set {
        double d = 1, a = 0, s = 1;
        // Reads in natural order and replaces only the third parameter.
        vc22_n.axesm_GetParams(lz, out d, out a, out s);
        vc22_n.axesm_SetParams(lz, d, a, value);
      }
    }
  }
}
