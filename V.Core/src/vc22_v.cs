/*
 * Shows a simulation document as a tree and keeps its selection in step with the document model in
 * both directions. Each node type derives from BaseNode and answers IsSelected(true) by testing
 * the model, or IsSelected(false) by changing the model selection. OnAfterSelect pushes a tree
 * selection into the model. RefreshSelectedNode searches the tree for the node the model now
 * reports as selected. Nodes subscribe to model, language and undo events when built and
 * unsubscribe in OnClear, which Clear runs before the node leaves the tree. Nodes are also
 * addressed by "|"-joined index paths, which SelectedPath produces and SelectedNodeForPath
 * resolves.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.XPath;

namespace V.Core
{
	/// <summary>
	/// The tree control; through the V.Forms.vc22_w.g interface it receives actions in a(),
	/// including mouse replays and requests to select a node by index path.
	/// </summary>
	public class vc22_v : TreeView, V.Forms.vc22_w.g
	{
        /// <summary>
        /// Positions of images in the strip loaded by the constructor, so each value is an
        /// ImageIndex. Vehicle images start at VehicleFirst because vcSimul_NameChanged uses
        /// vehicleType + 1. Sequence images start at SeqFirst because RefreshSequences adds a
        /// sequence's imageIndex to it. Sign = 25 is the highest value, so the strip must hold at
        /// least 26 squares.
        /// </summary>
        public enum TreeNodeImages
        {
            Document = 0,
            VehicleFirst = 1,
            Barrier = 8,
            Multibody = 9,
            Contact = 10,
            ContactUser = 11,
            SeqStart = 12,
            SeqFirst = 13,
            Point = 16,
            MLine = 17,
            Axes = 18,
            Polygon = 19,
            Bitmap = 20,
            Road = 21,
            Text = 22,
            Camera = 23,
            Track = 24,
            Sign = 25,
        }

        /// <summary>
        /// Holds the ImageList built from the embedded strip; it stays null if loading fails, and
        /// the tree then has no images.
        /// </summary>
        protected ImageList holdImages = null;
		/// <summary>
		/// Uses two separate try blocks so that a failure to load the images does not stop the
		/// event subscriptions, the mouse handlers or the root node from being set up.
		/// </summary>
		public vc22_v()
		{
            try
            {
                // If the resource is missing, the stream is null and the Bitmap constructor
                // throws; the catch logs it and the tree runs without icons.
                Bitmap treeImages = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.TreeNodeType.bmp"));
                // Each image is a square as high as the strip, so AddStrip cuts the strip into
                // pieces of that width. For example, a strip 416 pixels wide and 16 high yields 26
                // images of 16 by 16, indices 0 to 25.
                holdImages = new ImageList()
                {
                    ImageSize = new Size(treeImages.Height, treeImages.Height),
                };
                // Bitmaps without an alpha channel get their transparent colour from the top-left
                // pixel, so that pixel's colour is masked out of every image.
                if (!Image.IsAlphaPixelFormat(treeImages.PixelFormat))
                    holdImages.TransparentColor = treeImages.GetPixel(0, 0);
                holdImages.Images.AddStrip(treeImages);
                this.ImageList = holdImages;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            try
            {
                // Three sources trigger a selection refresh. Dispose removes the same handler
                // through the paired calls f, ai and aa. Removal works with a new delegate because
                // delegates for the same target and method compare equal.
                V.Core.UndoRedo.vc22_a.holdGlobal.g(new EventHandler(this.RefreshSelectedNode));
                vc22_w.aj(new EventHandler(this.RefreshSelectedNode));
                vc22_w.ab(new EventHandler(this.RefreshSelectedNode));
                //
                this.MouseUp += new MouseEventHandler(vc22_v_MouseUp);
                this.MouseDown += new MouseEventHandler(vc22_v_MouseDown);
                this.MouseMove += new MouseEventHandler(vc22_v_MouseMove);
                this.DoubleClick += new EventHandler(vc22_v_DoubleClick);
                //
                this.BeginUpdate();
                // Only the root is added here; DocumentNode builds the contacts and other-objects
                // groups itself, and dynamic objects arrive later through its collection handler.
                this.Nodes.Add(new vc22_v.DocumentNode());
                this.EndUpdate();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
		}

        /// <summary>
        /// Detaches the three RefreshSelectedNode subscriptions before base disposal, so those
        /// sources stop calling into this control once it is gone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                V.Core.UndoRedo.vc22_a.holdGlobal.f(new EventHandler(this.RefreshSelectedNode));
                vc22_w.ai(new EventHandler(this.RefreshSelectedNode));
                vc22_w.aa(new EventHandler(this.RefreshSelectedNode));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Searches depth first and tests a node's children before the node itself, so the deepest
        /// match wins. For example, if a body is selected and the selected key equals the key of
        /// its second sequence, that SequenceNode is returned rather than its DynamicObjectNode.
        /// The result is null when nothing matches, or when a child is not a BaseNode, because the
        /// cast then throws and the exception is caught.
        /// </summary>
        protected TreeNode _getFirstSelected(TreeNodeCollection list)
        {
            TreeNode result = null;
            try
            {
                if (list != null)
                    foreach (BaseNode item in list)
                    {
                        TreeNode res = _getFirstSelected(item.Nodes);
                        if (res != null)
                        {
                            result = res; break;
                        }
                        else if (item.IsSelected(true))
                        {
                            result = item; break;
                        }
                    }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return result;
        }

        /// <summary>
        /// Skipped while holdGlobal is undoing or redoing, so a selection change made during an
        /// undo or redo is not written back into the model. Each IsSelected(false) only touches the
        /// model when it differs. Reselecting a node that already matches, as RefreshSelectedNode
        /// does, therefore leaves the model unchanged.
        /// </summary>
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            try
            {
                if (V.Core.UndoRedo.vc22_a.holdGlobal.redoing || V.Core.UndoRedo.vc22_a.holdGlobal.undoing)
                    return;

                (e.Node as BaseNode).IsSelected(false);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }

        /// <summary>
        /// Passing null, which happens when no node matches, clears the tree selection.
        /// </summary>
        private void RefreshSelectedNode(object sender, EventArgs e)
        {
            this.SelectedNode = _getFirstSelected(this.Nodes);
        }

        /// <summary>
        /// Selects the node under the pointer before opening its menu. Setting SelectedNode raises
        /// AfterSelect, so the model selection already matches the node when a menu item runs.
        /// </summary>
        private void vc22_v_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Button is a flags value, so the right button is tested by masking rather than by
                // equality.
                if ((e.Button & MouseButtons.Right) != MouseButtons.None)
                {
                    vc22_v.BaseNode vcnode = this.GetNodeAt(e.X, e.Y) as vc22_v.BaseNode;
                    if (vcnode != null)
                    {
                        this.SelectedNode = vcnode;
                        vcnode.ContextMenu(e.X, e.Y);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }

        /// <summary>
        /// Hands this tree and the index path of the node under the pointer to
        /// V.Forms.vc22_w.a().b. Clicks on empty space send nothing.
        /// </summary>
        private void vc22_v_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                TreeNode nd = this.GetNodeAt(e.X, e.Y);
                if (nd != null)
                    V.Forms.vc22_w.a().b(this, SelectedPath(nd));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }

        private void vc22_v_MouseMove(object sender, MouseEventArgs e)
        {
            V.Forms.vc22_w.a().d(this, e);
        }

        /// <summary>
        /// DoubleClick carries no coordinates, so the current screen cursor position is converted
        /// to client coordinates to find the node.
        /// </summary>
        private void vc22_v_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                vc22_v.BaseNode node = this.GetNodeAt(this.PointToClient(Cursor.Position)) as BaseNode;
                if (node != null)
                {
                    this.SelectedNode = node;
                    node.OnDoubleClick();
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }

        /// <summary>
        /// Builds the path from the node up to the root, placing each index in front. For example,
        /// child 2 of child 1 of root 0 gives "2", then "1|2", then "0|1|2". A null node gives an
        /// empty string.
        /// </summary>
        public string SelectedPath(TreeNode node)
        {
            string result = string.Empty;
            try
            {
                TreeNode nd = node;
                while (nd != null)
                {
                    result = nd.Index + (result.Length > 0 ? "|" : "") + result;
                    nd = nd.Parent;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return result;
        }

        /// <summary>
        /// Walks the path from the root, one index per segment. An index out of range stops the
        /// walk and returns the deepest node found so far. For example, "0|1|9" with three children
        /// under "0|1" returns the node at "0|1". A non-numeric segment makes int.Parse throw; the
        /// catch keeps whatever was resolved. A null path, or an empty one (whose single empty
        /// segment fails to parse), returns null.
        /// </summary>
        public TreeNode SelectedNodeForPath(string path)
        {
            TreeNode result = null;
            try
            {
                if (path != null)
                    foreach (string item in path.Split('|'))
                    {
                        TreeNodeCollection list = result != null ? result.Nodes : this.Nodes;

                        int index = int.Parse(item);
                        if (index < 0 || index >= list.Count)
                            break;
                        result = list[index];
                    }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return result;
        }

        /// <summary>
        /// Replays actions on this tree. Any mouse action moves the screen cursor to its client
        /// coordinates, and MouseUp also restores the default cursor. ChangeTreeNodeSelection
        /// selects the node at a path in the format that SelectedPath produces.
        /// </summary>
        public void a(V.Forms.vc22_w.ActionType action, EventArgs e)
        {
            if (e is MouseEventArgs)
            {
                MouseEventArgs eMouse = e as MouseEventArgs;
                switch (action)
                {
                    case V.Forms.vc22_w.ActionType.MouseUp:
                        this.Cursor = Cursors.Default;
                        break;
                }
                if (eMouse != null)
                    Cursor.Position = this.PointToScreen(new Point(eMouse.X, eMouse.Y));
            }
            if (e is V.Forms.vc22_w.k)
            {
                V.Forms.vc22_w.k e0 = e as V.Forms.vc22_w.k;
                switch (action)
                {
                    case V.Forms.vc22_w.ActionType.ChangeTreeNodeSelection:
                        this.SelectedNode = SelectedNodeForPath(e0.param);
                        break;
                }
            }
        }

        #region TreeViewBaseTypes
        /// <summary>
        /// Common base of all nodes in this tree. The virtual hooks do nothing by default, and
        /// IsSelected returns false, so a plain BaseNode never matches the model selection and
        /// never changes it.
        /// </summary>
        public class BaseNode : TreeNode
        {
            public BaseNode() : base() { }
            //
            public virtual void OnClear() { }
            //
            //remove all children
            public void ClearNodes()
            {
                // If the node is not in a tree, TreeView is null: BeginUpdate throws, the
                // finally's EndUpdate throws again, the outer catch logs it, and no children are
                // cleared.
                try
                {
                    try
                    {
                        TreeView.BeginUpdate();
                        // The count is fixed first and index 0 is cleared each time, because each
                        // Clear removes that child and shifts the rest down. For example, three
                        // children lead to three Clear calls, each on whatever is currently first.
                        int count = this.Nodes.Count;
                        while (count-- > 0)
                            (Nodes[0] as vc22_v.BaseNode).Clear((object)this);
                    }
                    finally
                    {
                        TreeView.EndUpdate();
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            //remove node including eventual child nodes
            public virtual void Clear(object sender)
            {
                // Clears children first so their subscriptions are released, then this node's own.
                // Remove comes last because after it TreeView is null and ClearNodes could no
                // longer run.
                try
                {
                    this.ClearNodes();
                    this.OnClear();
                    this.Remove();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            //check: 'true' returns whether the node is selected, 'false' selects the node
            public virtual bool IsSelected(bool check) { return false; }
            //user pressed the right mouse button
            public virtual void ContextMenu(int x, int y) { }
            //user pressed the left mouse button twice
            public virtual void OnDoubleClick() { }
        }
        #endregion

        #region 1st level, root node of the document
        /// <summary>
        /// Root node, showing the document path as its text. Its first two children are the
        /// contacts and other-objects groups; dynamic object nodes are inserted among them by
        /// index.
        /// </summary>
        public class DocumentNode : vc22_v.BaseNode
        {
            /// <summary>
            /// Subscribes through x, al and aj, which OnClear undoes with w, ak and ai. The node is
            /// expanded so the two group nodes are visible at once.
            /// </summary>
            public DocumentNode() : base()
            {
                try
                {
                    vc22_w.x(new EventHandler(this.OnPathChange));
                    vc22_w.al(new EventHandler(this.OnSimulationAdded));
                    vc22_w.aj(new EventHandler(this.OnSimulationRemoved));
                    this.Nodes.Add(new ContactsNode());
                    this.Nodes.Add(new OtherObjectsNode());
                    this.Expand();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                // Set outside the try, so the root gets its icon even if a subscription throws.
                this.SelectedImageIndex = this.ImageIndex = (int)vc22_v.TreeNodeImages.Document;
            }

            public override void OnClear()
            {
                try
                {
                    vc22_w.w(new EventHandler(this.OnPathChange));
                    vc22_w.ak(new EventHandler(this.OnSimulationAdded));
                    vc22_w.ai(new EventHandler(this.OnSimulationRemoved));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// Matches when the model selection is empty, which makes the root the node shown when
            /// nothing is selected. Selecting the root clears a non-empty model selection inside a
            /// holdGlobal p()/q() pair. The return value only carries meaning when check is true.
            /// </summary>
            public override bool IsSelected(bool check)
            {
                try
                {
                    if (vc22_w.i() != null)
                    {
                        if (check)
                            return vc22_w.i().selectionLength == 0;
                        else if (vc22_w.i().selectionLength != 0)
                        {
                            UndoRedo.vc22_a.holdGlobal.p();
                            vc22_w.i().a((vc22_b)null, Selection.Clear);
                            UndoRedo.vc22_a.holdGlobal.q();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                return false;
            }

            private void OnPathChange(object sender, EventArgs e) //show the document path as the node text
            {
                try
                {
                    // Falls back to "untitled" when there is no document or it has no path. The
                    // text is only assigned when it differs, avoiding needless node updates.
                    string val = vc22_w.i() != null && vc22_w.i().path != null ? vc22_w.i().path : "untitled";
                    if (this.Text != val)
                        this.Text = val;
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            /// <summary>
            /// Subscribes dynaObjects_EventAdd to the document's dynaObjects collection through b;
            /// OnSimulationRemoved detaches the same delegate through a.
            /// </summary>
            private void OnSimulationAdded(object sender, EventArgs e)
            {
                try
                {
                    if (vc22_w.i() != null && vc22_w.i().dynaObjects != null)
                        vc22_w.i().dynaObjects.b(new V.Core.Collections.vc22_a.kl(this.dynaObjects_EventAdd));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            private void OnSimulationRemoved(object sender, EventArgs e)
            {
                try
                {
                    if (vc22_w.i() != null && vc22_w.i().dynaObjects != null)
                        vc22_w.i().dynaObjects.a(new V.Core.Collections.vc22_a.kl(this.dynaObjects_EventAdd));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            /// <summary>
            /// Only the first element of e.b() is used, and only when it is a vc22_t; anything else
            /// is ignored. The new node is inserted at e.a(), counted among all children of the
            /// root, including the two group nodes.
            /// </summary>
            private void dynaObjects_EventAdd(object sender, V.Core.Collections.vc22_b e)
            {
                try
                {
                    if (e.b() != null && e.b().Length > 0)
                    {
                        vc22_t obj = e.b().GetValue(0) as vc22_t;
                        if (obj != null)
                            try
                            {
                                this.TreeView.BeginUpdate();
                                this.Nodes.Insert(e.a(), new DynamicObjectNode(obj));
                            }
                            finally
                            {
                                this.TreeView.EndUpdate();
                            }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
        }
        #endregion

        #region 2nd level, dynamic objects with their sequences
        /// <summary>
        /// Node for one dynamic object. Its children are SequenceNodes, one per kinematic sequence
        /// followed by one per dynamic sequence, kept in step by RefreshSequences.
        /// </summary>
        public class DynamicObjectNode : vc22_v.BaseNode
        {
            /// <summary>
            /// Set to null by OnClear; most handlers check it first so they do nothing on a cleared
            /// node.
            /// </summary>
            protected vc22_t vcSimul = null;
            /// <summary>
            /// Subscribes to the object's n, d and t events, to vc22_w.l, to language changes and
            /// to holdGlobal, then fills in name, image and sequences at once. TreeView is still
            /// null here, because the node is inserted only after construction; that is why
            /// RefreshSequences guards its BeginUpdate and EndUpdate calls.
            /// </summary>
            public DynamicObjectNode(vc22_t op) : base()
            {
                try
                {
                    if ((this.vcSimul = op) != null)
                    {
                        this.vcSimul.n(new EventHandler(this.vcSimul_NameChanged));
                        this.vcSimul.d(new EventHandler(this.vcSimul_Changed));
                        this.vcSimul.t(new EventHandler(this.vcSimul_Removed));
                        vc22_w.l(new EventHandler(this.OnSimulationNecessary));
                        V.Lang.vc22_b.a().d(new EventHandler(this.OnTranslateLanguage));
                        V.Core.UndoRedo.vc22_a.holdGlobal.g(new EventHandler(this.OnUndoRedoExecuted));
                        this.vcSimul_NameChanged(null, EventArgs.Empty);
                        this.RefreshSequences();
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// Undoes each subscription from the constructor with its paired call. vcSimul is then
            /// nulled so the shared handlers and IsSelected do nothing afterwards.
            /// </summary>
            public override void OnClear()
            {
                try
                {
                    if (this.vcSimul != null)
                    {
                        this.vcSimul.f(new EventHandler(this.vcSimul_NameChanged));
                        this.vcSimul.c(new EventHandler(this.vcSimul_Changed));
                        this.vcSimul.j(new EventHandler(this.vcSimul_Removed));
                        vc22_w.k(new EventHandler(this.OnSimulationNecessary));
                        V.Lang.vc22_b.a().a(new EventHandler(this.OnTranslateLanguage));
                        V.Core.UndoRedo.vc22_a.holdGlobal.f(new EventHandler(this.OnUndoRedoExecuted));
                        this.vcSimul = null;
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// Matches only when exactly one item is selected and it is this object. Selecting the
            /// node replaces the model selection with the object inside a p()/q() pair, unless that
            /// is already the case.
            /// </summary>
            public override bool IsSelected(bool check)
            {
                try
                {
                    if (vc22_w.i() != null && this.vcSimul != null)
                    {
                        if (check)
                            return vc22_w.i().selectionLength == 1 && ((vc22_b)this.vcSimul).selected;
                        else if (vc22_w.i().selectionLength != 1 || !((vc22_b)this.vcSimul).selected)
                        {
                            UndoRedo.vc22_a.holdGlobal.p();
                            vc22_w.i().a((vc22_b)this.vcSimul, Selection.Replace);
                            UndoRedo.vc22_a.holdGlobal.q();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                return false;
            }

            /// <summary>
            /// Keeps one child per sequence. Kinematic sequences come first, then dynamic ones.
            /// When there are no dynamic sequences, one placeholder child stands in for them.
            /// </summary>
            public void RefreshSequences()
            {
                if (vcSimul != null)
                {
                    try
                    {
                        bool changed = false;
                        try
                        {
                            if (this.TreeView != null)
                                this.TreeView.BeginUpdate();
                            object[] kinematicSequences = vcSimul.kinematicSequences;
                            object[] sequences = vcSimul.sequences;
                            // A null sequences array counts as one child for the placeholder. For
                            // example, 2 kinematic and 3 dynamic sequences give 5 children; no
                            // kinematics and null sequences give 1.
                            int totalSequenceCount = (kinematicSequences != null ? kinematicSequences.Length : 0) + (sequences != null ? sequences.Length : 1);
                            //add missing or remove surplus nodes
                            if (changed = this.Nodes.Count != totalSequenceCount)
                            {
                                // The loop runs max minus min times, and the count test chooses
                                // the direction on each step. Growing from 1 to 4 appends three
                                // blank SequenceNodes. Shrinking from 5 to 3 clears the children
                                // at indices 4 and then 3, from the end.
                                int max = Math.Max(totalSequenceCount, this.Nodes.Count), min = Math.Min(totalSequenceCount, this.Nodes.Count);
                                for (int i = max; i > min; i--)
                                    if (this.Nodes.Count < totalSequenceCount)
                                        this.Nodes.Add(new SequenceNode(vcSimul, 0.0, string.Empty));
                                    else
                                        (this.Nodes[i - 1] as vc22_v.BaseNode).Clear((object)this);
                            }
                            // Each kinematic child gets the sequence's time, its ToString text and
                            // its imageIndex offset by SeqFirst. The Count guard keeps a short
                            // child list from throwing if resizing failed part way.
                            if (kinematicSequences != null)
                            {
                                for (int i = 0; i < kinematicSequences.Length; i++)
                                    if (i < this.Nodes.Count)
                                        if ((this.Nodes[i] as SequenceNode).Refresh((kinematicSequences[i] as vc22_t.gu).t, kinematicSequences[i].ToString(), (kinematicSequences[i] as vc22_t.gu).imageIndex + (int)vc22_v.TreeNodeImages.SeqFirst))
                                            changed = true;
                            }
                            // Dynamic children start after the kinematic ones through i0. The
                            // first dynamic sequence gets the SeqStart image and the rest
                            // imageIndex + SeqFirst. With a null array, the last child becomes the
                            // "0.000 s: -" placeholder, also with SeqStart.
                            // SequenceNode.ContextMenu uses that image to withhold Delete.
                            if (sequences != null)
                                for (int i = 0, i0 = kinematicSequences != null ? kinematicSequences.Length : 0; i < sequences.Length; i++, i0++)
                                {
                                    if (i0 < this.Nodes.Count)
                                        if ((this.Nodes[i0] as SequenceNode).Refresh((sequences[i] as vc22_t.gu).t, sequences[i].ToString(), i > 0 ? (sequences[i] as vc22_t.gu).imageIndex + (int)vc22_v.TreeNodeImages.SeqFirst : (int)vc22_v.TreeNodeImages.SeqStart))
                                            changed = true;
                                }
                            else if (this.Nodes.Count > 0 && (this.Nodes[this.Nodes.Count - 1] as SequenceNode).Refresh(0.0, "0.000 " + V.Lang.vc22_b.a().a("sec", "s") + ": -", (int)vc22_v.TreeNodeImages.SeqStart))
                                changed = true;
                        }
                        finally
                        {
                            // EndUpdate runs even after an exception. Update then forces an
                            // immediate repaint, but only when a child was added, removed or
                            // relabelled.
                            if (this.TreeView != null)
                            {
                                this.TreeView.EndUpdate();
                                if (changed)
                                    this.TreeView.Update();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine(ex);
                    }
                }
            }

            /// <summary>
            /// Delete is always offered. The removal items appear only when there is something to
            /// remove, and Remove All only when both kinds exist.
            /// </summary>
            public override void ContextMenu(int x, int y)
            {
                if (V.Forms.vc22_w.a().u())
                    return;
                try
                {
                    V.Forms.vc22_p menu = new V.Forms.vc22_p();
                    V.Forms.vc22_o item = null;
                    //
                    menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objdelete", "Delete"), new EventHandler(this.OnDelete)));
                    item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Delete.png")));
                    //if possible delete node kinematics, dynamics or both
                    object[] sequences = vcSimul.sequences;
                    // The first dynamic sequence is kept by OnRemoveDynamics, so dynamics count as
                    // removable only with more than one. For example, a Length of 1 gives false.
                    bool hasDynamics = sequences != null ? sequences.Length > 1 : false;
                    if (hasDynamics || vcSimul.hasKinematics)
                    {
                        menu.MenuItems.Add(new V.Forms.vc22_o("-"));
                        if (vcSimul.hasKinematics)
                        {
                            menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("seqremovekin", "Remove Kinematics"), new EventHandler(this.OnRemoveKinematics)));
                            item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Delete.png")));
                        }
                        if (hasDynamics)
                        {
                            menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("seqremovedyn", "Remove Dynamics"), new EventHandler(this.OnRemoveDynamics)));
                            item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Delete.png")));
                        }
                        if (hasDynamics && vcSimul.hasKinematics)
                        {
                            menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("seqremoveall", "Remove All"), new EventHandler(this.OnRemoveAll)));
                            item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Delete.png")));
                        }
                    }
                    //show context menu
                    menu.Show(this.TreeView, new Point(x, y));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// The text follows the object's name. The image follows the object's type, and the
            /// later checks win if several match. For example, a vc22_r with vehicleType 2 gets
            /// image 3. An object of none of these types keeps its current image.
            /// </summary>
            private void vcSimul_NameChanged(object sender, EventArgs e) //refresh name and image of the object
            {
                try
                {
                    if (vcSimul != null)
                    {
                        //root text
                        string text = vcSimul.name;
                        if (this.Text != text)
                            this.Text = text;
                        //images
                        int imageIndex = this.SelectedImageIndex;
                        if (vcSimul is vc22_r)
                            imageIndex = (int)(vcSimul as vc22_r).vehicleType + 1;
                        if (vcSimul is vc22_e)
                            imageIndex = (int)vc22_v.TreeNodeImages.Barrier;
                        if (vcSimul is vc22_s)
                            imageIndex = (int)vc22_v.TreeNodeImages.Multibody;
                        if (this.SelectedImageIndex != imageIndex)
                            this.SelectedImageIndex = this.ImageIndex = imageIndex;
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            /// <summary>
            /// These handlers adapt events. Object changes, vc22_w.l and language changes rebuild
            /// the sequence children; removal of the object clears this node. After an undo or
            /// redo, only name and image are refreshed.
            /// </summary>
            private void vcSimul_Changed(object sender, EventArgs e) { RefreshSequences(); }
            private void vcSimul_Removed(object sender, EventArgs e) { this.Clear((object)this); }
            private void OnSimulationNecessary(object sender, EventArgs e) { RefreshSequences(); }
            private void OnTranslateLanguage(object sender, EventArgs e) { RefreshSequences(); }
            private void OnUndoRedoExecuted(object sender, EventArgs e) { this.vcSimul_NameChanged(sender, e); }

            /// <summary>
            /// Acts only when the object allows user deletion. Dispose runs between i().bi() and
            /// i().de(), all inside one holdGlobal p()/q() pair. This method does not remove the
            /// tree node; vcSimul_Removed does that.
            /// </summary>
            private void OnDelete(object sender, EventArgs e) //delete body
            {
                try
                {
                    if (vcSimul.userDelete)
                    {
                        UndoRedo.vc22_a.holdGlobal.p();
                        vc22_w.i().bi();
                        vc22_ac.a();
                        vcSimul.Dispose();
                        vc22_w.i().de();
                        UndoRedo.vc22_a.holdGlobal.q();
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// Walks from the last dynamic sequence down to index 1, so the first one stays. For
            /// example, Length 4 calls a() on indices 3, 2 and 1. Evaluation is stopped and
            /// vc22_ac.a() runs first. Both keys are then reset to 0, and vc22_w.a gets time 0.0
            /// and the object's id.
            /// </summary>
            private void OnRemoveDynamics(object sender, EventArgs e) //delete only dynamics
            {
                try
                {
                    if (vcSimul != null)
                    {
                        UndoRedo.vc22_a.holdGlobal.p();
                        vc22_n.sim_EvalStop();
                        vc22_ac.a();
                        object[] sequences = vcSimul.sequences;
                        if (sequences != null)
                            for (int i = sequences.Length - 1; i > 0; i--)
                                if (sequences[i] is vc22_t.gu)
                                    (sequences[i] as vc22_t.gu).a();
                        vc22_w.i().hitKey = vc22_w.i().selectedKey = 0;
                        vc22_w.a(0.0, vcSimul.id);
                        UndoRedo.vc22_a.holdGlobal.q();
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            /// <summary>
            /// Unlike dynamics removal, this includes index 0, so every kinematic sequence is
            /// removed. It neither stops evaluation nor calls vc22_ac.a(); afterwards it calls
            /// vc22_w.a with the id and vc22_w.c().
            /// </summary>
            private void OnRemoveKinematics(object sender, EventArgs e) //delete kinematics
            {
                try
                {
                    if (vcSimul != null)
                    {
                        UndoRedo.vc22_a.holdGlobal.p();
                        object[] kinematicSequences = vcSimul.kinematicSequences;
                        if (kinematicSequences != null)
                            for (int i = kinematicSequences.Length - 1; i >= 0; i--)
                                if (kinematicSequences[i] is vc22_t.gu)
                                    (kinematicSequences[i] as vc22_t.gu).a();
                        vc22_w.i().hitKey = vc22_w.i().selectedKey = 0;
                        vc22_w.a(vcSimul.id);
                        vc22_w.c();
                        UndoRedo.vc22_a.holdGlobal.q();
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            /// <summary>
            /// Dynamics go first and kinematics second, each in its own p()/q() pair, so the change
            /// is recorded as two steps.
            /// </summary>
            private void OnRemoveAll(object sender, EventArgs e) //delete dynamics and kinematics
            {
                OnRemoveDynamics(sender, e);
                OnRemoveKinematics(sender, e);
            }
        }
        #endregion

        #region 3rd level for body objects, single selection of sequences at a specific time
        /// <summary>
        /// Node for one sequence of a body. The sequence is identified by its time, which
        /// vc22_n.sim_KeyFromTime turns into a key.
        /// </summary>
        public class SequenceNode : vc22_v.BaseNode
        {
            protected vc22_t simul = null;
            protected double time = 0.0;
            /// <summary>
            /// RefreshSequences creates these blank, with time 0 and empty text, and fills them
            /// through Refresh right after.
            /// </summary>
            public SequenceNode(vc22_t op, double v, string text) : base()
            {
                this.simul = op;
                this.time = v;
                this.Text = text;
            }

            public override void OnClear()
            {
                this.simul = null;
            }

            /// <summary>
            /// The time is always stored but does not count as a change. For example, the same text
            /// and image with a new time returns false, so no repaint is forced.
            /// </summary>
            public bool Refresh(double time, string text, int image_index)
            {
                bool repaint = this.Text != text || !(this.SelectedImageIndex == image_index);
                this.time = time;
                if (this.Text != text)
                    this.Text = text;
                if (this.SelectedImageIndex != image_index)
                    this.SelectedImageIndex = this.ImageIndex = image_index;
                return repaint;
            }

            /// <summary>
            /// Matches only when this body is the single selection and the model's selectedKey
            /// equals the key for this node's time. Selecting replaces the selection with the body
            /// and sets hitKey and selectedKey to that key, inside one p()/q() pair.
            /// </summary>
            public override bool IsSelected(bool check)
            {
                try
                {
                    if (vc22_w.i() != null && this.simul != null)
                    {
                        if (check)
                            return vc22_w.i().selectionLength == 1 && ((vc22_b)this.simul).selected && vc22_w.i().selectedKey == vc22_n.sim_KeyFromTime(this.time);
                        else if (vc22_w.i().selectionLength != 1 || !((vc22_b)this.simul).selected || vc22_w.i().selectedKey != vc22_n.sim_KeyFromTime(this.time))
                        {
                            UndoRedo.vc22_a.holdGlobal.p();
                            vc22_w.i().a((vc22_b)this.simul, Selection.Replace);
                            vc22_w.i().hitKey = vc22_w.i().selectedKey = vc22_n.sim_KeyFromTime(this.time);
                            UndoRedo.vc22_a.holdGlobal.q();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                return false;
            }

            /// <summary>
            /// Edit is always offered. Delete is hidden for nodes with the SeqStart image, which
            /// are the first dynamic sequence and the placeholder, so those cannot be deleted from
            /// here.
            /// </summary>
            public override void ContextMenu(int x, int y)
            {
                if (V.Forms.vc22_w.a().u())
                    return;
                try
                {
                    V.Forms.vc22_p menu = new V.Forms.vc22_p();
                    V.Forms.vc22_o item = null;
                    //
                    menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objedit", "Edit"), new EventHandler(this.OnEdit)));
                    item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Report.png")));
                    //
                    if (this.SelectedImageIndex != (int)TreeNodeImages.SeqStart)
                    {
                        menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objdelete", "Delete"), new EventHandler(this.OnDelete)));
                        item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Delete.png")));
                    }
                    //show context menu
                    menu.Show(this.TreeView, new Point(x, y));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// A double click opens the same editor as the Edit menu item, with the same early
            /// return when V.Forms.vc22_w.a().u() is true.
            /// </summary>
            public override void OnDoubleClick()
            {
                if (V.Forms.vc22_w.a().u())
                    return;
                this.OnEdit((object)this, EventArgs.Empty);
            }

            /// <summary>
            /// Calls the object's a() with PointF.Empty and the top-right corner of the active
            /// top-level window. Form.ActiveForm is null when the application is not active, and
            /// then nothing happens.
            /// </summary>
            private void OnEdit(object sender, EventArgs e)
            {
                try
                {
                    Form form = Form.ActiveForm; //active window containing graphical results window
                    if (form != null && form.TopLevelControl != null && this.simul != null)
                        ((vc22_b)this.simul).a(PointF.Empty, new Point(form.TopLevelControl.Right, form.TopLevelControl.Top));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// Proceeds only if a sequence exists at this node's key and is attached. The local
            /// copy keeps the body reachable for the calls after sequence.a(), even if this node is
            /// cleared meanwhile and OnClear nulls this.simul.
            /// </summary>
            private void OnDelete(object sender, EventArgs e)
            {
                try
                {
                    if (this.simul != null)
                    {
                        vc22_t simul = this.simul;
                        vc22_t.gu sequence = simul.g(vc22_n.sim_KeyFromTime(this.time));
                        if (sequence != null && sequence.isAttached)
                        {
                            // fv() before the undo pair and fy() after it bracket the whole
                            // removal. A vc22_t.gv sequence follows the same calls as
                            // OnRemoveKinematics. Any other sequence follows those of
                            // OnRemoveDynamics, but passes this node's time instead of 0.0.
                            simul.fv();
                            UndoRedo.vc22_a.holdGlobal.p();
                            if (!(sequence is vc22_t.gv))
                            {
                                vc22_n.sim_EvalStop();
                                vc22_ac.a();
                            }
                            sequence.a();
                            vc22_w.i().hitKey = vc22_w.i().selectedKey = 0;
                            UndoRedo.vc22_a.holdGlobal.q();
                            if (sequence is vc22_t.gv)
                            {
                                vc22_w.a(simul.id);
                                vc22_w.c();
                            }
                            else vc22_w.a(this.time, simul.id);
                            simul.fy();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
        }
        #endregion

        #region 2nd level for EES contact points
        /// <summary>
        /// Group node for contact points. It has one ContactNode per contact reported by vc22_n,
        /// rebuilt whenever vc22_w.l fires or the language changes.
        /// </summary>
        public class ContactsNode : vc22_v.BaseNode
        {
            /// <summary>
            /// Calls OnTranslateLanguage at once, so the label and the contact children exist as
            /// soon as the node is built. The image is set outside the try so it is kept even if a
            /// subscription fails.
            /// </summary>
            public ContactsNode() : base()
            {
                try
                {
                    vc22_w.l(new EventHandler(this.OnSimulationNecessary));
                    V.Lang.vc22_b.a().d(new EventHandler(this.OnTranslateLanguage));
                    this.OnTranslateLanguage(null, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                this.SelectedImageIndex = this.ImageIndex = (int)vc22_v.TreeNodeImages.Contact;
            }

            public override void OnClear()
            {
                try
                {
                    vc22_w.k(new EventHandler(this.OnSimulationNecessary));
                    V.Lang.vc22_b.a().a(new EventHandler(this.OnTranslateLanguage));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// Never matches the model selection. Selecting it clears any model selection, as the
            /// root does.
            /// </summary>
            public override bool IsSelected(bool check)
            {
                try
                {
                    if (vc22_w.i() != null)
                    {
                        if (check)
                            return false;
                        else if (vc22_w.i().selectionLength != 0)
                        {
                            UndoRedo.vc22_a.holdGlobal.p();
                            vc22_w.i().a((vc22_b)null, Selection.Clear);
                            UndoRedo.vc22_a.holdGlobal.q();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                return false;
            }

            /// <summary>
            /// Uses the same resize pattern as RefreshSequences, then refreshes each child with the
            /// id at its position. For example, 2 contacts and no children: two nodes are added
            /// with id -1, then Refresh gives them the ids at positions 0 and 1.
            /// </summary>
            public void RefreshContacts()
            {
                try
                {
                    bool changed = false;
                    try
                    {
                        if (this.TreeView != null)
                            this.TreeView.BeginUpdate();
                        int count = vc22_n.collision_GetEEScontactCount();
                        //add missing or remove surplus nodes
                        if (changed = this.Nodes.Count != count)
                        {
                            int max = Math.Max(count, this.Nodes.Count), min = Math.Min(count, this.Nodes.Count);
                            for (int i = max; i > min; i--)
                                if (this.Nodes.Count < count)
                                    this.Nodes.Add(new ContactNode(-1L));
                                else
                                    (this.Nodes[i - 1] as vc22_v.BaseNode).Clear((object)this);
                        }
                        //check items
                        for (int i = 0, count0 = Math.Min(count, this.Nodes.Count); i < count0; i++)
                            if ((this.Nodes[i] as ContactNode).Refresh(vc22_n.collision_GetEEScontactID(i)))
                                changed = true;
                    }
                    finally
                    {
                        if (this.TreeView != null)
                        {
                            this.TreeView.EndUpdate();
                            if (changed)
                                this.TreeView.Update();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// The Reset All menu appears only when at least one contact exists.
            /// </summary>
            public override void ContextMenu(int x, int y)
            {
                if (V.Forms.vc22_w.a().u())
                    return;
                try
                {
                    if (vc22_n.collision_GetEEScontactCount() > 0)
                    {
                        V.Forms.vc22_p menu = new V.Forms.vc22_p();
                        V.Forms.vc22_o item = null;
                        //
                        menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("resetall", "Reset All"), new EventHandler(this.OnResetAll)));
                        item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Delete.png")));
                        //show context menu
                        menu.Show(this.TreeView, new Point(x, y));
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            private void OnSimulationNecessary(object sender, EventArgs e)
            {
                this.RefreshContacts();
            }
            private void OnTranslateLanguage(object sender, EventArgs e)
            {
                try
                {
                    base.Text = V.Lang.vc22_b.a().f("contact", "contact - EES [km/h]");
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                this.RefreshContacts();
            }

            /// <summary>
            /// c1() runs before the undo pair opens. The finally closes the pair with q() and runs
            /// the follow-up calls even if stopping evaluation or vc22_ac.a() throws. Removing the
            /// manual contact data from time 0.0, vc22_w.a(0.0, -1), ea() and de() therefore all
            /// run after q(), outside the pair.
            /// </summary>
            private void OnResetAll(object sender, EventArgs e)
            {
                try
                {
                    if (vc22_w.i() != null)
                    {
                        try
                        {
                            vc22_w.i().c1();
                            UndoRedo.vc22_a.holdGlobal.p();
                            vc22_n.sim_EvalStop();
                            vc22_ac.a();
                        }
                        finally
                        {
                            UndoRedo.vc22_a.holdGlobal.q();
                            vc22_n.collision_RemoveManualEESfromTime(0.0);
                            vc22_w.a(0.0, -1);
                            vc22_w.i().ea();
                            vc22_w.i().de();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
        }
        #endregion

        #region 3rd level for EES contact points, selecting a single contact point
        /// <summary>
        /// Node for one contact point, keyed by the id from vc22_n.collision_GetEEScontactID.
        /// </summary>
        public class ContactNode : vc22_v.BaseNode
        {
            /// <summary>
            /// -1 until the first Refresh assigns a real id; RefreshContacts creates nodes with -1
            /// before refreshing them.
            /// </summary>
            protected long contactId = -1L;
            public ContactNode(long op) : base()
            {
                this.Refresh(op);
            }

            public override void OnClear()
            {
            }

            /// <summary>
            /// Stores the id, reads EES and BES for it, passes each through vc22_h.e and shows them
            /// to two decimals as "EES / BES". For example, converted values 36 and 12.5 give
            /// "36.00 / 12.50", with the current culture's decimal separator. Any exception returns
            /// false and leaves the text and image unchanged.
            /// </summary>
            public bool Refresh(long op)
            {
                this.contactId = op;
                //
                double EES = 0.0, BES = 0.0;
                try
                {
                    long index = this.contactId;
                    double ees_x = 0.0, ees_y = 0.0, state0 = 0.0, state1 = 0.0;
                    vc22_n.collision_GetEES(index, out EES, out BES, out ees_x, out ees_y, out state0, out state1);
                    //
                    string format = "{0} / {1}";
                    ees_x = V.Core.Utils.vc22_h.e(EES);
                    string ees0 = ees_x.ToString("f2");
                    ees_x = V.Core.Utils.vc22_h.e(BES);
                    //
                    string text = string.Format(format, ees0, ees_x.ToString("f2"));
                    // Contacts where collision_GetStateManual returns non-zero get the ContactUser
                    // image, and the same test offers Reset in the context menu.
                    int image_index = vc22_n.collision_GetStateManual(this.contactId) != 0 ? (int)vc22_v.TreeNodeImages.ContactUser : (int)vc22_v.TreeNodeImages.Contact;
                    bool repaint = this.Text != text || !(this.SelectedImageIndex == image_index);
                    if (this.Text != text)
                        this.Text = text;
                    if (this.SelectedImageIndex != image_index)
                        this.SelectedImageIndex = this.ImageIndex = image_index;
                    return repaint;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// Matches when exactly one item is selected and vc22_n reports this contact as the
            /// selected one. Selecting wraps the id in a new vc22_ac, makes it the sole selection,
            /// and sets both keys from the time of that vc22_ac.
            /// </summary>
            public override bool IsSelected(bool check)
            {
                try
                {
                    if (check)
                        return vc22_w.i().selectionLength == 1 && vc22_n.collision_GetSelected() == this.contactId;
                    else if (vc22_w.i().selectionLength != 1 || vc22_n.collision_GetSelected() != this.contactId)
                    {
                        UndoRedo.vc22_a.holdGlobal.p();
                        vc22_ac contactInfo = new vc22_ac(this.contactId);
                        vc22_w.i().a((vc22_b)contactInfo, Selection.Replace);
                        vc22_w.i().hitKey = vc22_w.i().selectedKey = vc22_n.sim_KeyFromTime(contactInfo.t);
                        UndoRedo.vc22_a.holdGlobal.q();
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                return false;
            }

            /// <summary>
            /// Edit is always offered. Reset appears only for contacts whose manual state is
            /// non-zero.
            /// </summary>
            public override void ContextMenu(int x, int y)
            {
                if (V.Forms.vc22_w.a().u())
                    return;
                try
                {
                    V.Forms.vc22_p menu = new V.Forms.vc22_p();
                    V.Forms.vc22_o item = null;
                    //
                    menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objedit", "Edit"), new EventHandler(this.OnEdit)));
                    item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Report.png")));
                    if (vc22_n.collision_GetStateManual(this.contactId) != 0)
                    {
                        menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objreset", "Reset"), new EventHandler(this.OnReset)));
                        item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Delete.png")));
                    }
                    //show context menu
                    menu.Show(this.TreeView, new Point(x, y));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            public override void OnDoubleClick()
            {
                if (V.Forms.vc22_w.a().u())
                    return;
                this.OnEdit((object)this, EventArgs.Empty);
            }

            /// <summary>
            /// Builds a fresh vc22_ac for the id each time and opens it at the top-right corner of
            /// the active top-level window.
            /// </summary>
            private void OnEdit(object sender, EventArgs e)
            {
                try
                {
                    Form form = Form.ActiveForm; //active window containing graphical results window
                    if (form != null && form.TopLevelControl != null)
                    {
                        vc22_ac contactInfo = new vc22_ac(this.contactId);
                        ((vc22_b)contactInfo).a(PointF.Empty, new Point(form.TopLevelControl.Right, form.TopLevelControl.Top));
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// p() is outside the try and q() after the catch, so the undo pair is closed even when
            /// au() throws.
            /// </summary>
            private void OnReset(object sender, EventArgs e)
            {
                UndoRedo.vc22_a.holdGlobal.p();
                try
                {
                    vc22_ac contactInfo = new vc22_ac(this.contactId);
                    contactInfo.au();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                UndoRedo.vc22_a.holdGlobal.q();
            }
        }
        #endregion

        #region 2nd level for drawing objects on the terrain
        /// <summary>
        /// Group node for drawing objects. It inserts a DrawObjectNode for each item added to the
        /// document's drawObjects, in the same way DocumentNode does for dynamic objects.
        /// </summary>
        public class OtherObjectsNode : vc22_v.BaseNode
        {
            /// <summary>
            /// Subscribes through al and aj, which OnClear undoes with ak and ai, together with the
            /// language handler. The label is set at once. The image is set outside the try so it
            /// survives a failed subscription.
            /// </summary>
            public OtherObjectsNode() : base()
            {
                try
                {
                    vc22_w.al(new EventHandler(this.OnSimulationAdded));
                    vc22_w.aj(new EventHandler(this.OnSimulationRemoved));
                    V.Lang.vc22_b.a().d(new EventHandler(this.OnTranslateLanguage));
                    this.OnTranslateLanguage(null, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                this.SelectedImageIndex = this.ImageIndex = (int)vc22_v.TreeNodeImages.Barrier;
            }

            public override void OnClear()
            {
                try
                {
                    vc22_w.ak(new EventHandler(this.OnSimulationAdded));
                    vc22_w.ai(new EventHandler(this.OnSimulationRemoved));
                    V.Lang.vc22_b.a().a(new EventHandler(this.OnTranslateLanguage));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// Never matches the model selection. Selecting it clears any model selection.
            /// </summary>
            public override bool IsSelected(bool check)
            {
                try
                {
                    if (vc22_w.i() != null)
                    {
                        if (check)
                            return false;
                        else if (vc22_w.i().selectionLength != 0)
                        {
                            UndoRedo.vc22_a.holdGlobal.p();
                            vc22_w.i().a((vc22_b)null, Selection.Clear);
                            UndoRedo.vc22_a.holdGlobal.q();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                return false;
            }

            private void OnTranslateLanguage(object sender, EventArgs e)
            {
                try
                {
                    base.Text = V.Lang.vc22_b.a().a("other", "other");
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// Subscribes drawObjects_EventAdd to the drawObjects collection through b;
            /// OnSimulationRemoved detaches it through a.
            /// </summary>
            private void OnSimulationAdded(object sender, EventArgs e)
            {
                try
                {
                    if (vc22_w.i() != null && vc22_w.i().drawObjects != null)
                        vc22_w.i().drawObjects.b(new V.Core.Collections.vc22_a.kl(this.drawObjects_EventAdd));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            private void OnSimulationRemoved(object sender, EventArgs e)
            {
                try
                {
                    if (vc22_w.i() != null && vc22_w.i().drawObjects != null)
                        vc22_w.i().drawObjects.a(new V.Core.Collections.vc22_a.kl(this.drawObjects_EventAdd));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            /// <summary>
            /// Only the first element of e.b() is used, and only when it is a vc22_b. The node is
            /// inserted at e.a() among this group's children.
            /// </summary>
            private void drawObjects_EventAdd(object sender, V.Core.Collections.vc22_b e)
            {
                try
                {
                    if (e.b() != null && e.b().Length > 0)
                    {
                        vc22_b op = e.b().GetValue(0) as vc22_b;
                        if (op != null)
                            try
                            {
                                this.TreeView.BeginUpdate();
                                this.Nodes.Insert(e.a(), new DrawObjectNode(op));
                            }
                            finally
                            {
                                this.TreeView.EndUpdate();
                            }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
        }
        #endregion

        #region 3rd level for a single drawing object on the terrain
        /// <summary>
        /// Node for one drawing object. Its text and image depend on the object's type, and its
        /// menu depends on the object's j() and userDelete.
        /// </summary>
        public class DrawObjectNode : vc22_v.BaseNode
        {
            protected vc22_b vcPaint = null;
            /// <summary>
            /// Subscribes to the object's n and t events and to language changes, then sets text
            /// and image. Unlike DynamicObjectNode, it does not listen to undo or redo.
            /// </summary>
            public DrawObjectNode(vc22_b op) : base()
            {
                try
                {
                    if ((this.vcPaint = op) != null)
                    {
                        this.vcPaint.n(new EventHandler(this.vcPaint_NameChanged));
                        this.vcPaint.t(new EventHandler(this.vcPaint_Removed));
                        V.Lang.vc22_b.a().d(new EventHandler(this.OnTranslateLanguage));
                        this.vcPaint_NameChanged(null, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// Undoes the three subscriptions with their paired calls and nulls vcPaint so later
            /// handlers do nothing.
            /// </summary>
            public override void OnClear()
            {
                try
                {
                    if (this.vcPaint != null)
                    {
                        this.vcPaint.f(new EventHandler(this.vcPaint_NameChanged));
                        this.vcPaint.j(new EventHandler(this.vcPaint_Removed));
                        V.Lang.vc22_b.a().a(new EventHandler(this.OnTranslateLanguage));
                        this.vcPaint = null;
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// Matches only when this object is the single selection. Selecting replaces the model
            /// selection with it inside a p()/q() pair, unless that is already the case.
            /// </summary>
            public override bool IsSelected(bool check)
            {
                try
                {
                    if (vc22_w.i() != null && this.vcPaint != null)
                    {
                        if (check)
                            return vc22_w.i().selectionLength == 1 && this.vcPaint.selected;
                        else if (vc22_w.i().selectionLength != 1 || !this.vcPaint.selected)
                        {
                            UndoRedo.vc22_a.holdGlobal.p();
                            vc22_w.i().a(this.vcPaint, Selection.Replace);
                            UndoRedo.vc22_a.holdGlobal.q();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                return false;
            }

            /// <summary>
            /// No menu appears when j() is false and the object is not user-deletable. Otherwise
            /// Edit is added when j() is true and Delete when userDelete is true.
            /// </summary>
            public override void ContextMenu(int x, int y)
            {
                if (V.Forms.vc22_w.a().u())
                    return;
                try
                {
                    if (this.vcPaint != null)
                        if (this.vcPaint.j() || this.vcPaint.userDelete)
                        {
                            V.Forms.vc22_p menu = new V.Forms.vc22_p();
                            V.Forms.vc22_o item = null;
                            //editable
                            if (this.vcPaint.j())
                            {
                                menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objedit", "Edit"), new EventHandler(this.OnEdit)));
                                item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Report.png")));
                            }
                            //deleting
                            if (this.vcPaint.userDelete)
                            {
                                menu.MenuItems.Add(item = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objdelete", "Delete"), new EventHandler(this.OnDelete)));
                                item.a(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.Delete.png")));
                            }
                            //show context menu
                            menu.Show(this.TreeView, new Point(x, y));
                        }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            public override void OnDoubleClick()
            {
                if (V.Forms.vc22_w.a().u())
                    return;
                this.OnEdit((object)this, EventArgs.Empty);
            }

            /// <summary>
            /// Each type check overwrites the text and image, so the last matching type wins. An
            /// object of none of these types gets empty text and image 0, the Document image. The
            /// labels go through the language lookup, which is why OnTranslateLanguage rebuilds
            /// them.
            /// </summary>
            private void vcPaint_NameChanged(object sender, EventArgs e)
            {
                try
                {
                    string text0 = string.Empty;
                    int img_idx = 0;
                    if (this.vcPaint is vc22_z)
                    {
                        text0 = V.Lang.vc22_b.a().a("road", "road");
                        img_idx = (int)vc22_v.TreeNodeImages.Road;
                    }
                    if (this.vcPaint is vc22_q)
                    {
                        bool use_slope = (this.vcPaint as vc22_q).useslope, use_friction = (this.vcPaint as vc22_q).usefriction;
                        // The format is chosen by the two flags. string.Format ignores unused
                        // arguments, so the friction-only format shows just {3}. For example,
                        // slope on, friction off, phi 0.1, psi 0 and z 1.5 give "polygon: phi:
                        // 0.100; psi: 0.000; z: 1.500"; with neither flag the text is just
                        // "polygon".
                        string t = use_slope || use_friction ? (use_slope && use_friction ? ": phi: {0}; psi: {1}; z: {2}; µ: {3}" : use_slope ? ": phi: {0}; psi: {1}; z: {2}" : ": µ: {3}") : string.Empty;
                        text0 = V.Lang.vc22_b.a().a("poly", "polygon") +
                        string.Format(t,
                        (this.vcPaint as vc22_q).phi.ToString("f3"),
                        (this.vcPaint as vc22_q).psi.ToString("f3"),
                        (this.vcPaint as vc22_q).z.ToString("f3"),
                        (this.vcPaint as vc22_q).friction.ToString("f3")
                        );
                        img_idx = (int)vc22_v.TreeNodeImages.Polygon;
                    }
                    if (this.vcPaint is vc22_aa)
                    {
                        text0 = V.Lang.vc22_b.a().a("bitmap", "bitmap") + ": " + (this.vcPaint as vc22_aa).fileName;
                        img_idx = (int)vc22_v.TreeNodeImages.Bitmap;
                    }
                    if (this.vcPaint is vc22_m)
                    {
                        text0 = V.Lang.vc22_b.a().a("point", "point") + ": " + (this.vcPaint as vc22_m).text;
                        img_idx = (int)vc22_v.TreeNodeImages.Point;
                    }
                    if (this.vcPaint is vc22_a)
                    {
                        text0 = V.Lang.vc22_b.a().a("text", "text") + ": " + (this.vcPaint as vc22_a).text;
                        img_idx = (int)vc22_v.TreeNodeImages.Text;
                    }
                    if (this.vcPaint is vc22_u)
                    {
                        text0 = V.Lang.vc22_b.a().a("mline", "measure line") + string.Format(": {0} m  {1}", (this.vcPaint as vc22_u).length.ToString("f3"), (this.vcPaint as vc22_u).text);
                        img_idx = (int)vc22_v.TreeNodeImages.MLine;
                    }
                    if (this.vcPaint is vc22_x)
                    {
                        text0 = V.Lang.vc22_b.a().a("axes", "axes");
                        img_idx = (int)vc22_v.TreeNodeImages.Axes;
                    }
                    if (this.vcPaint is vc22_k)
                    {
                        text0 = V.Lang.vc22_b.a().a("camera", "camera") + string.Format(": {0} s {1}", (this.vcPaint as vc22_k).t.ToString("f3"), (this.vcPaint as vc22_k).filmName);
                        img_idx = (int)vc22_v.TreeNodeImages.Camera;
                    }
                    if (this.vcPaint is vc22_h)
                    {
                        text0 = V.Lang.vc22_b.a().a("track", "track") + ": " + (this.vcPaint as vc22_h).targetName;
                        img_idx = (int)vc22_v.TreeNodeImages.Track;
                    }
                    if (this.vcPaint is vc22_g)
                    {
                        text0 = V.Lang.vc22_b.a().a("sign", "sign") + ": " + (this.vcPaint as vc22_g).shapePath;
                        img_idx = (int)vc22_v.TreeNodeImages.Sign;
                    }
                    if (Text != text0)
                        Text = text0;
                    if (this.SelectedImageIndex != img_idx)
                        this.SelectedImageIndex = this.ImageIndex = img_idx;
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            private void vcPaint_Removed(object sender, EventArgs e) { this.Clear((object)this); }
            private void OnTranslateLanguage(object sender, EventArgs e) { vcPaint_NameChanged(sender, e); }

            /// <summary>
            /// Opens the editor only when j() is true. The position is the top-right corner of the
            /// active top-level window, and there is none when the application is not active.
            /// </summary>
            private void OnEdit(object sender, EventArgs e)
            {
                try
                {
                    Form form = Form.ActiveForm; //active window containing graphical results window
                    if (form != null && form.TopLevelControl != null && this.vcPaint != null && this.vcPaint.j())
                        this.vcPaint.a(PointF.Empty, new Point(form.TopLevelControl.Right, form.TopLevelControl.Top));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }

            /// <summary>
            /// surface_changed is true for a polygon using friction or slope, or for any vc22_h,
            /// because &amp;&amp; binds tighter than ||. For example, a polygon with neither flag
            /// gives false, and vc22_ac.a() is skipped. The finally closes the undo pair even if
            /// disposal throws. vc22_w.d() runs only when the surface changed and vc22_w.a(true,
            /// true) returns true.
            /// </summary>
            private void OnDelete(object sender, EventArgs e)
            {
                try
                {
                    if (vc22_w.i() != null && vcPaint != null && vcPaint.userDelete)
                    {
                        bool surface_changed = vcPaint is vc22_q && ((vcPaint as vc22_q).usefriction || (vcPaint as vc22_q).useslope) || vcPaint is vc22_h;
                        vc22_n.textm_Done();
                        UndoRedo.vc22_a.holdGlobal.p();
                        try
                        {
                            vc22_w.i().bi();
                            if (surface_changed)
                                vc22_ac.a();
                            vcPaint.Dispose();
                            vc22_w.i().de();
                            if (surface_changed && vc22_w.a(true, true))
                                vc22_w.d();
                        }
                        finally
                        {
                            UndoRedo.vc22_a.holdGlobal.q();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
        }
        #endregion
    }
}
