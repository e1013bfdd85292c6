using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using V.Core.UndoRedo;
using V.Core.Utils;
using V.Core.Utils.ComponentModel;
using V.Forms;
using V.Lang;

namespace V.Core
{
	/// <summary>
	/// Represents an interactive draw object.
	/// </summary>
	[TypeConverter(typeof(V.Core.Utils.ComponentModel.DefaultTypeConverter))]
	public class DrawDynaObject : DrawObject
	{
		#region Type: DynaKey
		public class DynaKey
		{
			/// <summary>
			/// The key. 
			/// </summary>
			public int key = 0;
			/// <summary>
			/// The offset to the previous key.
			/// </summary>
			public double offset = 0;
			/// <summary>
			/// The angular position angle of the body in rad.
			/// </summary>
			public double phi = 0;
			/// <summary>
			/// The angular velocity of the body in rad/s.
			/// </summary>
			public double omega = 0;
			/// <summary>
			/// The distance accumulated on the contact surface in m.
			/// </summary>
			public double s = 0;
			/// <summary>
			/// The velocity vector of the body.
			/// </summary>
			public vector2 v = vector2.empty;
			/// <summary>
			/// The center of gravity of the object.
			/// </summary>
			public vector2 cog = vector2.empty;
			/// <summary>
			/// The body polygon.
			/// </summary>
			public vector2[] body = null;

			/// <summary>
			/// Creates a DynaKey.
			/// </summary>
			/// <param name="key"></param>
			public DynaKey(int key)
			{
				this.key = key;
			}

			/// <summary>
			/// Creates a DynaKey.
			/// </summary>
			/// <param name="key"></param>
			/// <param name="offset"></param>
			public DynaKey(int key, double offset)
			{
				this.key = key;
				this.offset = offset;
			}

			/// <summary>
			/// Creates a new DynaKey by iterating the 2 keys.
			/// </summary>
			/// <param name="dynaKey"></param>
			/// <param name="offset"></param>
			/// <returns></returns>
			public virtual DynaKey Lerp(DynaKey dynaKey, double offset)
			{
				// An offset of zero or less returns this instance, not a copy, so writes to the
				// result change this key. The body array is shared, not interpolated.
				if (offset <= 0)
					return this;
				
				DynaKey result = new DynaKey(this.key, offset);
				result.v		= this.v.lerp(dynaKey.v, offset);
				result.cog		= this.cog.lerp(dynaKey.cog, offset);
				result.phi		= VMath.Lerp(this.phi, dynaKey.phi, offset);
				result.omega	= VMath.Lerp(this.omega, dynaKey.omega, offset);
				result.s		= VMath.Lerp(this.s, dynaKey.s, offset);
				result.body		= this.body;
				return result;
			}
		}
		#endregion Type: DynaKey

		#region Type: Sequence
		public class Sequence
		{
			/// <summary>
			/// The affected dynamic object.
			/// </summary>
			protected DrawDynaObject m_dynaObject = null;
			/// <summary>
			/// The key when this Sequence begins.
			/// </summary>
			protected int m_key = 0;
		
			/// <summary>
			/// Constructor.
			/// </summary>
			public Sequence()
			{
			}

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="dynaObject"></param>
			/// <param name="key"></param>
			/// <param name="bAdd"></param>
			public Sequence(DrawDynaObject dynaObject, int key, bool bAdd)
			{
				this.m_key = key;

				// bAdd goes through the dynaObject setter, which adds the sequence to the list and
				// records undo. Without it, the field is set directly and the sequence stays
				// detached until AddToSequences is called.
				if (bAdd)
					this.dynaObject = dynaObject;
				else
					this.m_dynaObject = dynaObject;
			}

			public Sequence(DrawDynaObject dynaObject, int key, Sequence sequence, bool bAdd)

			{
				this.m_key = key;

				if (bAdd)
					this.dynaObject = dynaObject;
				else
					this.m_dynaObject = dynaObject;
			}

			#region Sequence: Accessors
			/// <summary>
			/// The affected dynamic object.
			/// </summary>
			[Browsable(false)]
			[XmlIgnore]
			public DrawDynaObject dynaObject {
				get {
					return this.m_dynaObject;
				}
				set {
					if (this.m_dynaObject == value)
						return;

					if (this.m_dynaObject != null)
						this.RemoveFromSequences();

					// The old owner's list loses this sequence before the new owner's list gains
					// it, so a sequence is never in two lists.
					if ((this.m_dynaObject = value) != null)
						this.AddToSequences();
				}
			}

			/// <summary>
			/// The key when this Sequence begins.
			/// </summary>
			[XmlIgnore]
			[Browsable(false)]
			public int key {
				get {
					return this.m_key;
				}
				set {
					if (this.m_key == value)
						return;

					if (Hold.holdGlobal.holding)
						Hold.holdGlobal.Put(new Restore_Key(this));

					// Physics is invalidated from the earlier of the old and new start keys,
					// because both positions change the motion from that point on.
					this.dynaObject.validKeyToRecursive = Math.Min(
						this.dynaObject.document.collisionManager.ValidPhysicsKey(this.dynaObject, this.m_key),
						this.dynaObject.document.collisionManager.ValidPhysicsKey(this.dynaObject, value));

					this.dynaObject.document.selectedKey = this.m_key = value;
				}
			}

			/// <summary>
			/// The time when this Sequence begins.
			/// </summary>
			[XmlIgnore]
			[Browsable(false)]
			public double t {
				get {
					return this.dynaObject.document.GetTimeFromKey(this.key, 0);
				}
				set {
					this.key = this.dynaObject.document.GetKeyFromTime(value);
				}
			}
			#endregion Sequence: Accessors

			#region Sequence: Methods
			/// <summary>
			/// Returns a new Sequence by iterating this and the previous Sequence.
			/// </summary>
			/// <param name="prevSeq">Previous sequence.</param>
			/// <param name="key">End Key.</param>
			/// <param name="offset">Offset/Weight to the prevSeq.</param>
			/// <returns></returns>
			public virtual Sequence Lerp(Sequence prevSeq, int key, double offset)
			{
				return this;
			}

			/// <summary>
			/// Insert the sequence in the list.
			/// </summary>
			public virtual bool AddToSequences()
			{
				if (this.dynaObject.sequences.Contains(this))
					return false;
				
				if (Hold.holdGlobal.holding)
					Hold.holdGlobal.Put(new Restore_Sequence(this));

				this.dynaObject.sequences.Add(this);
				// The list is re-sorted after every add. sequence() and the slider bounds depend
				// on ascending key order.
				this.dynaObject.sequences.Sort(new SequenceKeyComparer());
				return true;
			}

			/// <summary>
			/// Removes the sequence from the list.
			/// </summary>
			public virtual void RemoveFromSequences()
			{
				if (!this.dynaObject.sequences.Contains(this))
					return;

				if (Hold.holdGlobal.holding)
					Hold.holdGlobal.Put(new Restore_Sequence(this));

				this.dynaObject.sequences.Remove(this);
			}
			#endregion Sequence: Methods

			#region Serialization
			/// <summary>
			/// The key when this Sequence begins.
			/// </summary>
			[XmlAttribute(("key"))]
			[Browsable(false)]
			public int XMLkey  {
				get {
					return this.m_key;
				}
				set {
					this.m_key = value;
				}
			}
			#endregion Serialization

			#region IRestore: Sequences
			public class Restore_Sequence: IRestore
			{
				/// <summary>
				/// The affected Sequence.
				/// </summary>
				private Sequence m_sequence;

				public Restore_Sequence(Sequence sequence)
				{
					this.m_sequence = sequence;
				}

				public void Dispose()
				{
					this.m_sequence = null;
				}

				#region IRestore: Accessors
				/// <summary>
				/// Gets the description for this operation.
				/// </summary>
				public string description {
					get {
						return Language.languageGlobal.GetExpresion("setseq", "set sequence");
					}
				}

				/// <summary>
				/// Restore method.
				/// </summary>
				/// <param name="bUndo"></param>
				public void Restore(bool bUndo)
				{
					// The same record toggles membership, so one instance serves both undo and
					// redo.
					if(this.m_sequence.dynaObject.sequences.Contains(this.m_sequence))
						this.m_sequence.RemoveFromSequences();
					else
						this.m_sequence.AddToSequences();

					this.m_sequence.dynaObject.validKeyToRecursive = this.m_sequence.dynaObject.document.collisionManager.ValidPhysicsKey(this.m_sequence.dynaObject, this.m_sequence.key);
					this.m_sequence.dynaObject.document.UpdatePhysics();
				}
				#endregion IRestore: Accessors
			}
			#endregion IRestore: Sequences

			#region IRestore: Key
			public class Restore_Key: IRestore
			{
				/// <summary>
				/// The affected Sequence.
				/// </summary>
				private Sequence m_sequence;
				/// <summary>
				/// The key of the sequence.
				/// </summary>
				private int m_key;

				public Restore_Key(Sequence sequence)
				{
					this.m_key = (this.m_sequence = sequence).key;
				}

				public void Dispose()
				{
					this.m_sequence = null;
				}

				#region IRestore: Accessors
				/// <summary>
				/// Gets the description for this operation.
				/// </summary>
				public string description {
					get {
						return Language.languageGlobal.GetExpresion("setseq", "set sequence");
					}
				}

				/// <summary>
				/// Restore method.
				/// </summary>
				/// <param name="bUndo"></param>
				public void Restore(bool bUndo)
				{
					// The current and stored values are swapped, so repeated undo and redo
					// alternate between them. The same swap pattern is used by every Restore_*
					// below.
					int key = this.m_sequence.key;
					this.m_sequence.key = this.m_key;
					this.m_key = key;
					this.m_sequence.dynaObject.document.UpdatePhysics();
				}
				#endregion IRestore: Accessors
			}
			#endregion IRestore: Sequences
		}
		#endregion Type: Sequence

		#region SequenceKeyComparer
		class SequenceKeyComparer: IComparer
		{
			public int Compare(object x, object y)
			{
				Sequence a = x as Sequence;
				Sequence b = y as Sequence;
				if (a.key != b.key)
					return a.key < b.key ? -1 : 1;
				return 0;
			}
		}
		#endregion SequenceKeyComparer

		#region IRestore: Color
		public class Restore_Color: IRestore 
		{
			/// <summary>
			/// The affected DrawObject.
			/// </summary>
			private DrawDynaObject m_drawObject = null;
			/// <summary>
			/// Original paint color.
			/// </summary>
			private Color m_color = Color.Empty;

			public Restore_Color(DrawDynaObject drawObject)
			{
				m_color = (m_drawObject = drawObject).color;
			}

			public void Dispose()
			{
				this.m_drawObject = null;
			}

			#region IRestore: Accessors
			/// <summary>
			/// Gets the description for this operation.
			/// </summary>
			public string description {
				get {
					return Language.languageGlobal.GetExpresion("setcolor", "set color");
				}
			}

			/// <summary>
			/// Restore method.
			/// </summary>
			/// <param name="bUndo"></param>
			public void Restore(bool bUndo)
			{
				Color color = this.m_drawObject.color;
				this.m_drawObject.color = this.m_color;
				this.m_color = color;
			}
			#endregion IRestore: Accessors
		}
		#endregion IRestore: Color

		#region IRestore: Params
		public class Restore_Params: IRestore 
		{
			/// <summary>
			/// The affected DrawObject.
			/// </summary>
			private DrawDynaObject m_drawObject = null;
			/// <summary>
			/// Inertia of this object.
			/// </summary>
			private double m_inertia = 2439.210;
			/// <summary>
			/// Mass of this object.
			/// </summary>
			private double m_mass = 1323.950;
			/// <summary>
			/// Length of this object.
			/// </summary>
			private double m_length = 4.38;
			/// <summary>
			/// Width of this object.
			/// </summary>
			private double m_width = 1.71;
			/// <summary>
			/// Height of this object.
			/// </summary>
			private double m_height = 1.69;
			/// <summary>
			/// Represents if the object is capable to deform.
			/// </summary>
			private bool m_deform = true;

			public Restore_Params(DrawDynaObject drawObject)
			{
				this.m_drawObject = drawObject;
				m_inertia = this.m_drawObject.inertia;
				m_mass = this.m_drawObject.mass;
				m_length = this.m_drawObject.length;
				m_width = this.m_drawObject.width;
				m_height = this.m_drawObject.height;
				m_deform = this.m_drawObject.deform;
			}

			public void Dispose()
			{
				this.m_drawObject = null;
			}

			#region IRestore: Accessors
			/// <summary>
			/// Gets the description for this operation.
			/// </summary>
			public string description {
				get {
					return Language.languageGlobal.GetExpresion("setparams", "set params");
				}
			}

			/// <summary>
			/// Restore method.
			/// </summary>
			/// <param name="bUndo"></param>
			public void Restore(bool bUndo)
			{
				double inertia = this.m_drawObject.inertia;
				this.m_drawObject.inertia = this.m_inertia;
				this.m_inertia = inertia;

				inertia = this.m_drawObject.mass;
				this.m_drawObject.mass = this.m_mass;
				this.m_mass = inertia;

				inertia = this.m_drawObject.length;
				this.m_drawObject.length = this.m_length;
				this.m_length = inertia;

				inertia = this.m_drawObject.width;
				this.m_drawObject.width = this.m_width;
				this.m_width = inertia;

				inertia = this.m_drawObject.height;
				this.m_drawObject.height = this.m_height;
				this.m_height = inertia;

				bool binertia = this.m_drawObject.deform;
				this.m_drawObject.deform = this.m_deform;
				this.m_deform = binertia;
			}
			#endregion IRestore: Accessors
		}
		#endregion IRestore: Params

		#region IRestore: Dynamics
		public class Restore_Dynamics: IRestore 
		{
			/// <summary>
			/// The affected DrawObject.
			/// </summary>
			private DrawDynaObject m_drawObject = null;
			/// <summary>
			/// Initial velocity for this object.
			/// </summary>
			private double m_v0 = 0;
			/// <summary>
			/// Initial velocity inclination for this object.
			/// </summary>
			private double m_vni0 = 0;
			/// <summary>
			/// Initial angular velocity for this object.
			/// </summary>
			private double m_omega0 = 0;
			/// <summary>
			/// Initial position X for this object.
			/// </summary>
			private double m_x0 = 0;
			/// <summary>
			/// Initial position Y for this object.
			/// </summary>
			private double m_y0 = 0;
			/// <summary>
			/// Initial velocity angle for this object.
			/// </summary>
			private double m_phi0 = 0;

			public Restore_Dynamics(DrawDynaObject drawObject)
			{
				this.m_drawObject = drawObject;
				this.m_v0 = this.m_drawObject.v0;
				this.m_vni0 = this.m_drawObject.vni0;
				this.m_omega0 = this.m_drawObject.omega0;
				this.m_x0 = this.m_drawObject.x0;
				this.m_y0 = this.m_drawObject.y0;
				this.m_phi0 = this.m_drawObject.phi0;
			}

			public void Dispose()
			{
				this.m_drawObject = null;
			}

			#region IRestore: Accessors
			/// <summary>
			/// Gets the description for this operation.
			/// </summary>
			public string description {
				get {
					return Language.languageGlobal.GetExpresion("setdyna", "set dynamics");
				}
			}

			/// <summary>
			/// Restore method.
			/// </summary>
			/// <param name="bUndo"></param>
			public void Restore(bool bUndo)
			{
				double name = this.m_drawObject.v0;
				this.m_drawObject.v0 = this.m_v0;
				this.m_v0 = name;

				name = this.m_drawObject.vni0;
				this.m_drawObject.vni0 = this.m_vni0;
				this.m_vni0 = name;

				name = this.m_drawObject.omega0;
				this.m_drawObject.omega0 = this.m_omega0;
				this.m_omega0 = name;

				name = this.m_drawObject.x0;
				this.m_drawObject.x0 = this.m_x0;
				this.m_x0 = name;

				name = this.m_drawObject.y0;
				this.m_drawObject.y0 = this.m_y0;
				this.m_y0 = name;

				name = this.m_drawObject.phi0;
				this.m_drawObject.phi0 = this.m_phi0;
				this.m_phi0 = name;
			}
			#endregion IRestore: Accessors
		}
		#endregion IRestore: Dynamics

		#region IRestore: Name
		public class Restore_Name: IRestore 
		{
			/// <summary>
			/// The affected DrawObject.
			/// </summary>
			private DrawDynaObject m_drawObject = null;
			/// <summary>
			/// Initial name.
			/// </summary>
			private String m_name = String.Empty;

			public Restore_Name(DrawDynaObject drawObject)
			{
				this.m_drawObject = drawObject;
				this.m_name = this.m_drawObject.name;
			}

			public void Dispose()
			{
				this.m_drawObject = null;
			}

			#region IRestore: Accessors
			/// <summary>
			/// Gets the description for this operation.
			/// </summary>
			public string description {
				get {
					return Language.languageGlobal.GetExpresion("setname", "set name");
				}
			}

			/// <summary>
			/// Restore method.
			/// </summary>
			/// <param name="bUndo"></param>
			public void Restore(bool bUndo)
			{
				String name = this.m_drawObject.name;
				this.m_drawObject.name = this.m_name;
				this.m_name = name;
			}
			#endregion IRestore: Accessors
		}
		#endregion IRestore: Name

		#region IRestore: Shape
		public class Restore_Shape: IRestore 
		{
			/// <summary>
			/// The affected DrawObject.
			/// </summary>
			private DrawDynaObject m_drawObject = null;
			/// <summary>
			/// Initial shape path.
			/// </summary>
			private String m_path = String.Empty;

			public Restore_Shape(DrawDynaObject drawObject)
			{
				this.m_drawObject = drawObject;
				this.m_path = this.m_drawObject.shapePath;
			}

			public void Dispose()
			{
				this.m_drawObject = null;
			}

			#region IRestore: Accessors
			/// <summary>
			/// Gets the description for this operation.
			/// </summary>
			public string description {
				get {
					return Language.languageGlobal.GetExpresion("setparams", "set params");
				}
			}

			/// <summary>
			/// Restore method.
			/// </summary>
			/// <param name="bUndo"></param>
			public void Restore(bool bUndo)
			{
				String name = this.m_drawObject.shapePath;
				this.m_drawObject.shapePath = this.m_path;
				this.m_path = name;
			}
			#endregion IRestore: Accessors
		}
		#endregion IRestore: Shape

		#region DrawDynaObject: members
		/// <summary>
		/// The id of this object.
		/// The object instance pointer can be lost.
		/// </summary>
		protected uint m_id = 0;
		/// <summary>
		/// The array of DynaKey's. The length of this array will be always equal
		/// with the document.numKeys. DynaKey's values must be updated after each
		/// change within the array (see Sequence.Lerp()).
		/// </summary>
		protected ArrayList m_keys = new ArrayList();
		/// <summary>
		/// The array of Sequence's, holdind the interactions with this DrawObject.
		/// </summary>
		protected ArrayList m_sequences = new ArrayList();

		/// <summary>
		/// The oriented body, used to make the rotation.
		/// First Vertex is Fr-Li relative to distCOGtoFront.
		/// Second Vertex is Fr-Re relative to distCOGtoFront.
		/// Third Vertex is Re-Re relative to distCOGtoFront.
		/// Fourth Vertex is Re-Li relative to distCOGtoFront.
		/// Initially up direction on the screen.
		/// </summary>
		protected vector2[] m_body = new vector2[4];
		/// <summary>
		/// Size of the body.
		/// </summary>
		protected vector2	m_bodySize = new vector2(4.38, 1.71);
		/// <summary>
		/// The COG of this object.
		/// </summary>
		protected vector2	m_bodyCenter = vector2.empty;
		/// <summary>
		/// The r of this object.
		/// </summary>
		protected double	m_bodyR = 0;
		/// <summary>
		/// The inertia of this object.
		/// </summary>
		protected double	m_inertia = 2439.210;
		/// <summary>
		/// The mass of this object.
		/// </summary>
		protected double	m_mass = 1323.950;
		/// <summary>
		/// The Height of the object.
		/// </summary>
		protected double	m_height = 1.690;
		/// <summary>
		/// The Initial Velocity Inclination.
		/// </summary>
		protected double	m_vni0 = 0;
		/// <summary>
		/// Initial position for collision detection.
		/// </summary>
		protected vector2	m_storedStartCog = vector2.empty;
		/// <summary>
		/// Initial angle for collision detection.
		/// </summary>
		protected double	m_storedStartPhi = 0;
		/// <summary>
		/// The color of this object.
		/// </summary>
		protected Color		m_color = Color.Black;
		/// <summary>
		/// Pen used to draw the body.
		/// </summary>
		protected Pen		m_colorPen = null;
		/// <summary>
		/// Brush used to fill the body.
		/// </summary>
		protected Brush		m_colorBrush = null;
		/// <summary>
		/// Pen used to draw the body when inactive.
		/// </summary>
		protected Pen		m_colorPenInactive = null;
		/// <summary>
		/// Brush used to fill the body when inactive.
		/// </summary>
		protected Brush		m_colorBrushInactive = null;
		/// <summary>
		/// Pen used to draw a force.
		/// </summary>
		protected Pen		m_colorPenForce = null;
		/// <summary>
		/// Pen used to draw an oriented vector.
		/// </summary>
		protected Pen		m_colorPenForceOriented = null;
		/// <summary>
		/// The name of this object.
		/// </summary>
		protected string	m_name = String.Empty;
		/// <summary>
		/// Represents if the object is capable to deform.
		/// </summary>
		protected bool		m_deform = true;
		/// <summary>
		/// Indicates the document validation for dynamic parameters.
		/// </summary>
		protected int		m_validKeyTo = 0;
		/// <summary>
		/// The path of the shape image.
		/// </summary>
		protected String	m_shapePath = null;
		/// <summary>
		/// The shape image.
		/// </summary>
		protected Bitmap	m_shape = null;
		#endregion DrawDynaObject: members
	
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public DrawDynaObject()
		{
			this.RecreateColorPB();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="document"></param>
		public DrawDynaObject(Document document):
			base(document)
		{
		}
		#endregion Constructors

		#region Init
		public override void Init(Document document)
		{
			base.Init(document);
		
			if (this.id == 0)
				this.id	= DrawDynaObject.UniqueID(document);

			try {
				// Undo recording is suspended so that creating the key-0 sequence during
				// initialization is not recorded as an undoable step.
				Hold.holdGlobal.Suspend();
				this.sequence(0, 0, true, false);
			} finally {
				Hold.holdGlobal.Resume();
			}
			this.RecreateColorPB();
			this.InitBody();
		}

		/// <summary>
		/// Inits the body.
		/// </summary>
		public virtual void InitBody()
		{
			// The body is built along +x, with the front at distCOGtoFront and the rear one length
			// behind it. For a length of 4.38 and the default distCOGtoFront of half the length, x
			// runs from -2.19 to +2.19 and y from -0.855 to +0.855.
			this.m_body[0] = new vector2(-this.m_bodySize.x + this.distCOGtoFront, this.m_bodySize.y / 2);
			this.m_body[1] = new vector2(+this.distCOGtoFront, this.m_bodySize.y / 2);
			this.m_body[2] = new vector2(+this.distCOGtoFront, -this.m_bodySize.y / 2);
			this.m_body[3] = new vector2(-this.m_bodySize.x + this.distCOGtoFront, -this.m_bodySize.y / 2);
			this.m_bodyCenter = (this.m_body[0] + this.m_body[2]) / 2;
			// bodyR is half the diagonal, so it is the circle radius around bodyCenter that
			// encloses the whole body. For 4.38 × 1.71 this gives √(4.38² + 1.71²)/2 ≈ 2.35 m.
			this.m_bodyR = (this.m_body[0] - this.m_body[2]).r / 2;
			// Key 0 shares this very array, so later changes to m_body elements are seen by key 0.
			this.dynaKey(0).body = this.body;
		}
		#endregion Init

		#region DrawDynaObject: Accessors
		/// <summary>
		/// The id of this object.
		/// The object instance pointer can be lost.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public uint id {
			get {
				return this.m_id;
			}
			set {
				this.m_id = value;
			}
		}

		/// <summary>
		/// The number of this object.
		/// </summary>
		[XmlIgnore]
		[Translate("number", "number", "Data")]
		[Category("Data")]
		[Browsable(true)]
		[MergableProperty(true)]
		public uint number {
			get {
				// The number shown is the id minus 999, so the first id, 1000, shows as 1.
				return this.m_id - 999;
			}
		}

		/// <summary>
		/// The name of this object.
		/// </summary>
		[XmlIgnore]
		[Translate("name", "name", "Data")]
		[Category("Data")]
		[Browsable(true)]
		[MergableProperty(true)]
		public string name {
			get {
				return this.m_name;
			}
			set {
				if (this.m_name == value)
					return;

				OnPreChange();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Name(this));
				this.m_name = value;
				OnPostChange();
			}
		}

		/// <summary>
		/// Represents if the object is capable to deform.
		/// </summary>
		[XmlIgnore]
		[Translate("deform", "deform", "Misc")]
		[Category("Misc")]
		[Browsable(true)]
		[MergableProperty(true)]
		public bool deform {
			get {
				return this.m_deform;
			}
			set {
				if (this.m_deform == value)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Params(this));
				this.m_deform = value;
				OnPostChange();
				this.validKeyToRecursive = 0;
				document.UpdatePhysics();
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public string shapePath {
			get {
				return this.m_shapePath;
			}
			set {
				if (this.m_shapePath == value)
					return;

				OnPreChange();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Shape(this));
				if ((this.m_shapePath = value) != null)
				try { this.m_shape = System.Drawing.Image.FromFile(m_shapePath) as Bitmap; } catch (Exception) { this.m_shape = null; }
				else
					this.m_shape = null;
				Invalidate();
				OnPostChange();
			}
		}

		/// <summary>
		/// The array of DynaKey's. The length of this array will be always equal
		/// with the document.numKeys. DynaKey's values must be updated after each
		/// change within the array.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public ArrayList keys {
			get {
				return this.m_keys;
			}
		}

		/// <summary>
		/// The array of Sequence's, holdind the interactions with this DrawObject.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public ArrayList sequences {
			get {
				return this.m_sequences;
			}
		}

		/// <summary>
		/// Distance between COG and Front of the vehicle used to compute collision.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public virtual double distCOGtoFront {
			get {
				return this.bodySize.x / 2;
			}
		}

		/// <summary>
		/// The oriented body, used to make the rotation.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public vector2[] body {
			get {
				return this.m_body;
			}
		}

		/// <summary>
		/// Size of the body.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public vector2 bodySize {
			get {
				return this.m_bodySize;
			}
		}

		/// <summary>
		/// The COG of this object.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public vector2	bodyCenter {
			get {
				return this.m_bodyCenter;
			}
		}

		/// <summary>
		/// The r of this object.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public double bodyR {
			get {
				return this.m_bodyR;
			}
		}

		[Translate("length", "length [m]", "Data")]
		[XmlIgnore]
		[Category("Data")]
		[Browsable(true)]
		[MergableProperty(true)]
		public double length {
			get {
				return this.m_bodySize.x;
			}
			set {
				double val = VMath.Interval(value, 0.010, 100.0);
				if (this.m_bodySize.x == val)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Params(this));
				this.m_bodySize.x = val;

				// Inertia is recalculated from the new size or mass only while an undoable change
				// is being recorded. Restore_Params sets length, mass and inertia one after
				// another, and recalculating then would overwrite the restored inertia.
				if (Hold.holdGlobal.holding)
					this.m_inertia = this.ComputeInertia();

				this.InitBody();
				OnPostChange();
				this.validKeyToRecursive = 0;
				document.UpdatePhysics();
			}
		}

		[Translate("width", "width [m]", "Data")]
		[XmlIgnore]
		[Category("Data")]
		[Browsable(true)]
		[MergableProperty(true)]
		public double width {
			get {
				return this.m_bodySize.y;
			}
			set {
				double val = VMath.Interval(value, 0.010, 100.0);
				if (this.m_bodySize.y == val)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Params(this));
				this.m_bodySize.y = val;
				
				if (Hold.holdGlobal.holding)
					this.m_inertia = this.ComputeInertia();

				this.InitBody();
				OnPostChange();
				this.validKeyToRecursive = 0;
				document.UpdatePhysics();
			}
		}

		/// <summary>
		/// The Height of the object.
		/// </summary>
		[XmlIgnore]
		[Translate("height", "height [m]", "Data")]
		[Category("Data")]
		[Browsable(true)]
		[MergableProperty(true)]
		public double height {
			get {
				return this.m_height;
			}
			set {
				double val = VMath.Interval(value, 0.010, 100.0);
				if (this.m_height == val)
					return;

				OnPreChange();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Params(this));
				this.m_height = val;
				OnPostChange();
			}
		}

		[Translate("mass", "mass [kg]", "Data")]
		[XmlIgnore]
		[Category("Data")]
		[Browsable(true)]
		[MergableProperty(true)]
		public virtual double mass {
			get {
				return this.m_mass;
			}
			set {
				double val = VMath.Interval(value, 0.010, 1000000.0);
				if (this.m_mass == val)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Params(this));
				this.m_mass = val;

				if (Hold.holdGlobal.holding)
					this.m_inertia = this.ComputeInertia();

				this.InitBody();
				OnPostChange();
				this.validKeyToRecursive = 0;
				document.UpdatePhysics();
			}
		}

		[Translate("inertia", "inertia [kgm^2]", "Data")]
		[XmlIgnore]
		[Category("Data")]
		[Browsable(true)]
		[MergableProperty(true)]
		public double inertia {
			get {
				return this.m_inertia;
			}
			set {
				double val = VMath.Interval(value, 1E-5, 1E12);
				if (this.m_inertia == val)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Params(this));
				this.m_inertia = val;
				this.InitBody();
				OnPostChange();
				this.validKeyToRecursive = 0;
				document.UpdatePhysics();
			}
		}

		[Translate("masstotal", "total mass [kg]", "Data")]
		[XmlIgnore]
		[Category("Data")]
		[Browsable(true)]
		[MergableProperty(true)]
		public virtual double massTotal {
			get {
				return this.m_mass;
			}
		}

		[XmlIgnore]
		[Translate("inertiatotal", "total inertia [kgm^2]", "Data")]
		[Category("Data")]
		[Browsable(true)]
		[MergableProperty(true)]
		public virtual double inertiaTotal {
			get {
				// Total inertia scales the body's own inertia by total mass over own mass. In this
				// class massTotal returns mass, so the ratio is 1. Derived classes can add mass
				// through massTotal.
				return this.inertia * this.massTotal / this.mass;
			}
		}

	
		[Translate("v0", "v (t=0s) [km/h]", "Dynamics")]
		[XmlIgnore]
		[Category("Dynamics")]
		[Browsable(true)]
		[MergableProperty(true)]
		public double v0 {
			get {
				return (VMath.ToKMH(this.dynaKey(0).v.r));
			}
			set {
				double val = VMath.Interval(value, 0.00, 250.0);
				if (this.v0 == val)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Dynamics(this));

				// The speed is set with its direction forced to m_vni0, so v0 and vni0 stay
				// independent.
				this.dynaKey(0).v.r = VMath.ToMS(val);
				this.dynaKey(0).v.phi = this.m_vni0;
				OnPostChange();
				// When the start key is above 0 and the object is active in the UI, key 0 is moved
				// so the body still sits at the stored pose at the start key.
				this.RestoreStartPosition();
				this.validKeyToRecursive = 0; //always first key
				document.UpdatePhysics();
			}
		}

		[Translate("vni0", "vni (t=0s) [deg]", "Dynamics")]
		[XmlIgnore]
		[Category("Dynamics")]
		[Browsable(true)]
		[MergableProperty(true)]
		public double vni0 {
			get {
				return (VMath.ToDeg(this.m_vni0));
			}
			set {
				double val = VMath.Interval(value, -180.0, 180.0);
				if (this.vni0 == val)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Dynamics(this));

				this.dynaKey(0).v.phi = this.m_vni0 = VMath.ToRad(val);
				OnPostChange();
				this.RestoreStartPosition();
				this.validKeyToRecursive = 0; //always first key
				document.UpdatePhysics();
			}
		}

		[Translate("omega0", "omega (t=0s) [rad/s]", "Dynamics")]
		[XmlIgnore]
		[Category("Dynamics")]
		[Browsable(true)]
		[MergableProperty(true)]
		public double omega0 {
			get {
				return (this.dynaKey(0).omega);
			}
			set {
				double val = VMath.Interval(value, -10.0, 10.0);
				if (this.omega0 == val)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Dynamics(this));

				this.dynaKey(0).omega = val;
				OnPostChange();
				this.RestoreStartPosition();
				this.validKeyToRecursive = 0; //always first key
				document.UpdatePhysics();
			}
		}

		[Translate("x0", "x (t=0s) [m]", "Dynamics")]
		[XmlIgnore]
		[Category("Dynamics")]
		[Browsable(true)]
		[MergableProperty(true)]
		public double x0 {
			get {
				return (this.dynaKey(0).cog.x - document.vbm_x);
			}
			set {
				// There is no clamp. Positions are offset by the document origin vbm_x and vbm_y,
				// so the shown x0 and y0 are relative to it.
				if (this.x0 == value)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Dynamics(this));

				this.dynaKey(0).cog.x = value + document.vbm_x;
				OnPostChange();
				this.validKeyToRecursive = 0; //always first key
				document.UpdatePhysics();
			}
		}

		[Translate("y0", "y (t=0s) [m]", "Dynamics")]
		[XmlIgnore]
		[Category("Dynamics")]
		[Browsable(true)]
		[MergableProperty(true)]
		public double y0 {
			get {
				return (this.dynaKey(0).cog.y - document.vbm_y);
			}
			set {
				if (this.y0 == value)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Dynamics(this));

				this.dynaKey(0).cog.y = value + document.vbm_y;
				OnPostChange();
				this.validKeyToRecursive = 0; //always first key
				document.UpdatePhysics();
			}
		}

		[Translate("phi0", "phi (t=0s) [deg]", "Dynamics")]
		[XmlIgnore]
		[Category("Dynamics")]
		[Browsable(true)]
		[MergableProperty(true)]
		public double phi0 {
			get {
				return (VMath.ToDeg(this.dynaKey(0).phi));
			}
			set {
				double val = VMath.Interval(value, -180.0, 180.0);
				if (this.phi0 == val)
					return;

				OnPreChange();
				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Dynamics(this));

				this.dynaKey(0).phi = VMath.ToRad(val);
				OnPostChange();
				this.RestoreStartPosition();
				this.validKeyToRecursive = 0; //always first key
				document.UpdatePhysics();
			}
		}

		/// <summary>
		/// Gets the priority of this DrawObject.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public override uint priority {
			get {
				return this.m_id;
			}
		}

		/// <summary>
		/// Indicates the parent Document.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public override Document document {
			get {
				return this.m_document;
			}
			set {
				if (this.m_document == value)
					return;

				OnPreChangeDocument();
				if (this.m_document != null) {
					this.Invalidate();

					this.m_document.PreChangeHitKey -= new System.EventHandler(this._document_PreChangeHitKey);
					this.m_document.PostChangeHitKey -= new System.EventHandler(this._document_PostChangeHitKey);
					this.m_document.PreChangeStartKey -= new System.EventHandler(this._document_PreChangeStartKey);
					this.m_document.PostChangeStartKey -= new System.EventHandler(this._document_PostChangeStartKey);
					this.m_document.PreChangeTimeParams -= new ValueEventArgs.ValueEventHandler(this._document_PreChangeTimeParams);
					this.m_document.PostChangeTimeParams -= new System.EventHandler(this._document_PostChangeTimeParams);
					Theme.themeGlobal.PostChange -= new EventHandler(this._themeGlobal_PostChange);

					// Removing or adding an object resets document validity to key 0, because any
					// collision may change.
					this.m_document.validKeyTo = 0;
					this.m_document.dynaObjects.Remove(this);
					this.m_document.UpdatePhysics();
				}

				if ((this.m_document = value) != null) {
					int index = 0;
					foreach (DrawObject drawObject in this.m_document.dynaObjects) {
						// dynaObjects stays sorted by descending priority, which is the id. A new
						// object goes in before the first object with a lower id.
						if (drawObject.priority < this.priority)
							break; //this is the right place to insert our object
						index ++;
					}

					this.m_document.validKeyTo = 0;
					this.m_document.dynaObjects.Insert(index, this);
					this.m_document.UpdatePhysics();

					this.m_document.PreChangeHitKey += new System.EventHandler(this._document_PreChangeHitKey);
					this.m_document.PostChangeHitKey += new System.EventHandler(this._document_PostChangeHitKey);
					this.m_document.PreChangeStartKey += new System.EventHandler(this._document_PreChangeStartKey);
					this.m_document.PostChangeStartKey += new System.EventHandler(this._document_PostChangeStartKey);
					this.m_document.PreChangeTimeParams += new ValueEventArgs.ValueEventHandler(this._document_PreChangeTimeParams);
					this.m_document.PostChangeTimeParams += new System.EventHandler(this._document_PostChangeTimeParams);
					Theme.themeGlobal.PostChange += new EventHandler(this._themeGlobal_PostChange);

					this.Invalidate();
				}

				OnPostChangeDocument();
			}
		}

		/// <summary>
		/// Indicates the document validation for dynamic parameters.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public virtual int validKeyToRecursive {
			get {
				return this.m_validKeyTo;
			}
			set {
				// Validity only ever moves backwards here. A lower key invalidates this object
				// and, through the collision manager, the objects it collides with after that key.
				// A higher or equal key leaves m_validKeyTo as it is. Use validKeyTo to raise it.
				if (this.m_validKeyTo > value) { //propagate
					this.m_validKeyTo = value;
					if (this.document != null) {
						this.document.collisionManager.ValidateNearestCollisions(this, value);
					}
				} else {
					this.m_validKeyTo = Math.Min(value, this.m_validKeyTo);
				}
			}
		}

		/// <summary>
		/// Indicates the document validation for dynamic parameters.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public virtual int validKeyTo {
			get {
				return this.m_validKeyTo;
			}
			set {
				this.m_validKeyTo = value;
			}
		}

		/// <summary>
		/// Returns the frame this DrawObject occupies.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public override RectangleF frame {
			get {
				RectangleF result = RectangleF.Empty;
				for (int i = 0; i < document.numKeys; i ++)
					result = result.IsEmpty ? frameT(i, 0) : RectangleF.Union(result, frameT(i, 0));
				return result;
			}
			set {
			}
		}

		/// <summary>
		/// Returns the number of handles this DrawObject has.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public override int numHandles {
			get {
				return 0;
			}
		}

		/// <summary>
		/// The color of the object.
		/// </summary>
		[XmlIgnore]
		[Translate("color", "color", "Misc")]
		[Category("Misc")]
		[Browsable(true)]
		[MergableProperty(true)]
		public virtual Color color {
			get {
				return this.m_color;
			}
			set {
				if (this.m_color == value)
					return;

				OnPreChange();
				if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Color(this));
				this.m_color = value;
				this.RecreateColorPB();
				this.Invalidate();
				OnPostChange();
			}
		}

		/// <summary>
		/// Pen used to draw the body.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Pen colorPen {
			get {
				return this.m_colorPen;
			}
		}

		/// <summary>
		/// Brush used to fill the body.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Brush colorBrush {
			get {
				return this.m_colorBrush;
			}
		}

		/// <summary>
		/// Pen used to draw the body when inactive.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Pen colorPenInactive {
			get {
				return this.m_colorPenInactive;
			}
		}

		/// <summary>
		/// Brush used to fill the body when inactive.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Brush colorBrushInactive {
			get {
				return this.m_colorBrushInactive;
			}
		}

		/// <summary>
		/// Pen used to draw a force.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Pen colorPenForce {
			get {
				return this.m_colorPenForce;
			}
		}

		/// <summary>
		/// Pen used to draw an oriented vector.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Pen colorPenForceOriented {
			get {
				return this.m_colorPenForceOriented;
			}
		}
		#endregion DrawDynaObject: Accessors

		#region DrawDynaObject: Methods
		/// <summary>
		/// Returns a new DynaKey instance.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public virtual DynaKey	newKey(int key)	{
			return new DynaKey(key);
		}

		/// <summary>
		/// Returns a new Sequence instance.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="bAdd"></param>
		/// <returns></returns>
		public virtual Sequence newSequence(int key, bool bAdd) {
			return new Sequence(this, key, bAdd);
		}

		/// <summary>
		/// Returns a new cloned Sequence instance.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="sequence"></param>
		/// <param name="bAdd"></param>
		/// <returns></returns>
		public virtual Sequence cloneSequence(int key, Sequence sequence, bool bAdd) {
			return new Sequence(this, key, sequence, bAdd);
		}

		/// <summary>
		/// Returns the DynaKey for specified key/time.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public DynaKey dynaKey(int key) {
			try {
				if (key > -1) {
					// Keys are created on demand up to the requested index, so any non-negative
					// key is always valid. A negative key gets a new, detached DynaKey that is not
					// stored.
					while (this.m_keys.Count <= key) 
						this.m_keys.Add(this.newKey(this.m_keys.Count));

					return (DynaKey) this.m_keys[key];
				}
			}
			catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
			return this.newKey(key);
		}

		/// <summary>
		/// Returns the Sequence for specified key/time. Insert a new
		/// Sequence if there is no Sequence for specified key.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="offsetToPrevKey"></param>
		/// <param name="bAddIfNotExist"></param>
		/// <param name="bLerp"></param>
		/// <returns></returns>
		public Sequence sequence(int key, double offsetToPrevKey, bool bAddIfNotExist, bool bLerp) {
			try {
				if (key > -1 && bAddIfNotExist) {
					foreach (Sequence s in this.m_sequences)
						if (s.key == key)
							return s;

					// With bAddIfNotExist, a missing key creates a sequence. Passing true to
					// newSequence registers it in m_sequences.
					return this.newSequence(key, true);
				}
				// The search finds the last sequence whose key is less than or equal to the given
				// key. If every sequence starts later, the first sequence is used. The list is
				// kept sorted by key in AddToSequences, which this relies on.
				if (this.m_sequences.Count > 0) {
					int id = 0;
					while (id < this.m_sequences.Count - 1 && ((Sequence) this.m_sequences[id + 1]).key <= key) id ++;
					Sequence s = (Sequence) this.m_sequences[id];
					return bLerp ? s.Lerp(id > 0 ? (Sequence) this.m_sequences[id - 1] : null, key, offsetToPrevKey) : s;
				}
			}
			catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
			return this.newSequence(key, true);
		}

		/// <summary>
		/// Returns the Sequence for specified key/time. Insert a new
		/// Sequence if there is no Sequence for specified key.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public Sequence sequence(int key, double offsetToPrevKey)
		{
			return this.sequence(key, offsetToPrevKey, false, true);
		}

		/// <summary>
		/// Gets the desired string to be displayed as ToolTip.
		/// </summary>
		/// <param name="pt"></param>
		/// <param name="handle"></param>
		/// <param name="capture"></param>
		/// <returns></returns>
		public override string GetToolTip(PointF pt, int handle, bool capture)
		{
			if (capture)
				return null; //capture message

			try {
				if (this.document.hitKey > -1) {
					DynaKey dynaKey = this.dynaKey(this.document.hitKey);
					return String.Format(
						Language.languageGlobal.GetFormat("dynainfo", "{0}: {1}\n--------------------\ntime: {2} [s] / distance: {3} [m]\nx: {4} [m] / y: {5} [m] / phi: {6} [deg]\nv: {7} [km/h] / vni: {8} [deg] / omega: {9} [rad/s]"),
						this.number,
						this.name,
						this.document.GetTimeFromKey(document.hitKey, 0).ToString("f2"),
						dynaKey.s.ToString("f2"),
						(dynaKey.cog.x - document.vbm_x).ToString("f2"),
						(dynaKey.cog.y - document.vbm_y).ToString("f2"),
						VMath.ToDeg(dynaKey.phi).ToString("f2"),
						VMath.ToKMH(dynaKey.v.r).ToString("f2"),
						VMath.ToDeg(dynaKey.v.phi).ToString("f2"),
						dynaKey.omega.ToString("f2"));
				}
			} catch (Exception) {}

			return base.GetToolTip(pt, handle, capture);
		}
		
		/// <summary>
		/// Returns a unique id for new object.
		/// </summary>
		/// <returns></returns>
		public static uint UniqueID(Document document) {
			// Ids start at 1000 and are probed upward until none of the document's objects uses
			// them. The scan restarts after every hit, so the first free id is returned. For
			// example, with ids 1000 and 1001 taken, 1002 is returned.
			uint id = 1000;
			try {
				bool bValid = false;
				do {
					bValid = false;
					foreach (DrawDynaObject dynaObject in document.dynaObjects) {
						if (bValid = dynaObject.id == id) {
							id ++;
							break; //foreach
						}
					}
				} while (bValid);
			}
			catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
			return id;
		}

		/// <summary>
		/// Computes the inertia of this object.
		/// </summary>
		/// <returns></returns>
		public virtual double ComputeInertia()
		{
			// Inertia of a uniform rectangle about its centre, m·(l² + w²)/12. For the defaults,
			// 1323.95·(4.38² + 1.71²)/12 = 1323.95·22.109/12 ≈ 2439.2 kg·m², which matches the
			// default m_inertia.
			return this.bodySize.r2 * this.mass / 12.0;
		}

		/// <summary>
		/// Gets the nearest key correspondig to the specified point.
		/// Also returns the priority of the object. (HitObject, SelectedObject or DynamicObject)
		/// </summary>
		/// <param name="pt"></param> 
		/// <param name="currentKey"></param> 
		/// <param name="priority"></param>
		/// <returns></returns>
		public virtual int NearestKey(PointF pt, int currentKey, out int priority)
		{
			// Screen points are 100 units per metre with Y pointing down. Dividing by 100 and
			// negating Y gives world metres with Y up.
			vector2 vpt = new vector2(pt.X / 100.0, -pt.Y / 100.0);
			priority = 0;
			// Hit priority is 2 for the selected key, 1 for a sequence start, and 0 for any other
			// key. For priority 0, the key closest in time to currentKey wins.
			if ((vpt - this.dynaKey(this.document.selectedKey).cog).transform(-this.dynaKey(this.document.selectedKey).phi, -this.bodyCenter).testPointIn(this.bodySize / 2.0)) {
				priority = 2;
				return this.document.selectedKey;
			}

			foreach (DrawDynaObject.Sequence s in this.sequences) {
				if ((vpt - this.dynaKey(s.key).cog).transform(-this.dynaKey(s.key).phi, -this.bodyCenter).testPointIn(this.bodySize / 2.0)) {
					priority = 1;
					return s.key;
				}
			}

			int nearest = -1;
			for (int i = 0; i < document.numKeys; i ++) {
				if ((vpt - this.dynaKey(i).cog).transform(-this.dynaKey(i).phi, -this.bodyCenter).testPointIn(this.bodySize / 2.0)) {
					if (nearest < 0 || Math.Abs(i - currentKey) < Math.Abs(nearest - currentKey))
						nearest = i;
				}
			}
			return nearest; //dynamic object or -1
		}

		/// <summary>
		/// Gets the nearest key corresponding to the specified point.
		/// Also returns the priority of the object. (HitObject, SelectedObject or DynamicObject)
		/// </summary>
		/// <param name="pt"></param> 
		/// <param name="currentKey"></param> 
		/// <param name="dynaObjects"></param>
		/// <param name="nearestObject"> </param>
		/// <returns></returns>
		public static int NearestKey(PointF pt, int currentKey, IList dynaObjects, out DrawObject nearestObject)
		{
			int nearest = -1;
			int priority = 0;
			int nearestPriority;

			nearestObject = null;
			foreach (DrawDynaObject dynaObject in dynaObjects) {
				int nearestKey = dynaObject.NearestKey(pt, currentKey, out nearestPriority);
				if (nearest < 0) {
					if ((nearest = nearestKey) > -1) {
						priority = nearestPriority;
						nearestObject = dynaObject;
					}
				} else
					if (priority <= nearestPriority && nearestKey > -1 && Math.Abs(nearest - currentKey) > Math.Abs(nearestKey - currentKey)) {
						nearest = nearestKey;
						priority = nearestPriority;
						nearestObject = dynaObject;
					}
			}

			return nearest; //dynamic object or -1
		}
		#endregion DrawDynaObject: Methods

		#region DrawDynaObject: Handling
		/// <summary>
		/// Returns the cursor corresponding to the given handle.
		/// </summary>
		/// <param name="handle"></param>
		public override Cursor GetHandleCursor(int handle) 
		{
			if (handle <= 0)
				return cursorMove;
			return cursorRotate;
		}

		/// <summary>
		/// Indicates if the specified handle is absolute.
		/// </summary>
		/// <param name="handle"></param>
		/// <returns></returns>
		public override bool IsHandleAbsolute(int handle) 
		{
			return false;
		}

		/// <summary>
		/// Returns the handle at point.
		/// </summary>
		/// <param name="pt"></param>
		public override int Hit(PointF pt)
		{
			vector2 vpt = new vector2(pt.X / 100.0, -((double) pt.Y) / 100.0);

			DynaKey dynaKey = this.dynaKey(this.document.selectedKey);
			vector2 point = (vpt - dynaKey.cog).transform(-dynaKey.phi, -this.bodyCenter);
			if (point.testPointIn(this.bodySize / 2.0))
			{
				// The outer thirds of the body length act as rotate handles. Handle 1 is returned
				// when the point is closer to the front end at the start key, handle 2 when it is
				// closer to the rear.
				if (point.x > this.bodySize.x / 3 || point.x < -this.bodySize.x / 3) {
					DynaKey startKey = this.dynaKey(this.document.startKey);
					return (new vector2(this.bodyR, 0).transform(startKey.phi, startKey.cog) - vpt).r < (new vector2(-this.bodyR, 0).transform(startKey.phi, startKey.cog) - vpt).r ? 1 : 2;
				}
				return 0; //move mark
			}
			if (this.document.hitKey > -1) {
				dynaKey = this.dynaKey(this.document.hitKey);
				point = (vpt - dynaKey.cog).transform(-dynaKey.phi, -this.bodyCenter);
				if (point.testPointIn(this.bodySize / 2.0))
				{
					return 0; //move mark
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns the position of the handle.
		/// </summary>
		/// <param name="handle"></param>
		/// <returns></returns>
		public override PointF GetHandlePosition(int handle)
		{
			DynaKey dynaKey = this.dynaKey(handle == 1 || handle == 2 ? this.document.startKey : 0);
			if (handle == 1 || handle == 2) {
				vector2 phit = new vector2(handle == 1 ? this.bodyR : -this.bodyR, 0);
				DynaKey selectedKey = this.dynaKey(this.document.selectedKey);
				// When the selected key is not key 0, the handle is drawn at the selected pose but
				// rotated about the start cog, so dragging follows the pointer around that centre.
				return ((selectedKey.cog.equals(dynaKey.cog) ? phit.transform(selectedKey.phi, selectedKey.cog) : (phit.transform(selectedKey.phi, selectedKey.cog) - dynaKey.cog).transform(dynaKey.phi + (handle == 1 ? 0 : Math.PI) - (selectedKey.cog - dynaKey.cog).phi, dynaKey.cog)) * 100).toPointFnegY();
			}
			return (dynaKey.cog * 100).toPointFnegY();
		}
			
		/// <summary>
		/// Sets the position of the handle.
		/// </summary>
		/// <param name="handle"></param>
		/// <param name="pt"></param>
		public override void SetHandlePosition(int handle, PointF pt)
		{
			DynaKey dynaKey = this.dynaKey(handle == 1 || handle == 2 ? this.document.startKey : 0);
			vector2 vpt = new vector2(pt.X / 100.0, -((double) pt.Y) / 100.0);
			double dphi = (vpt - dynaKey.cog).phi;

			OnPreChange();
			document.collisionManager.HoldCollisions();
			if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Dynamics(this));
			switch (handle) {
				case 1:
					// At start key 0, rotating also turns the velocity direction by the same
					// amount, so vni0 stays fixed relative to the body. At a later start key, the
					// pose is applied at that key and key 0 is rebuilt from it.
					if (this.document.startKey == 0)
						dynaKey.v.phi = this.m_vni0 = VMath.PhiToNegPI0PI(this.m_vni0 + dphi - dynaKey.phi);
					dynaKey.phi = dphi;
					if (this.document.startKey > 0) {
						this.HoldStartPosition();
						this.RestoreStartPosition(true);
					}
					this.validKeyToRecursive = 0; //always first key
					document.UpdatePhysics();
					break;

				case 2:
					if (this.document.startKey == 0)
						dynaKey.v.phi = this.m_vni0 = VMath.PhiToNegPI0PI(this.m_vni0 + dphi + Math.PI - dynaKey.phi);
					// Handle 2 sits at the rear, so the body angle is the pointer angle plus π.
					dynaKey.phi = dphi + Math.PI;
					if (this.document.startKey > 0) {
						this.HoldStartPosition();
						this.RestoreStartPosition(true);
					}
					this.validKeyToRecursive = 0; //always first key
					document.UpdatePhysics();
					break;

				default:
					if (!dynaKey.cog.equals(vpt)) {
						dynaKey.cog = vpt;
						this.validKeyToRecursive = 0; //always first key
						document.UpdatePhysics();
					}
					break;
			}
			OnPostChange();
		}
		#endregion DrawDynaObject: Handling

		#region DrawDynaObject: Drawing
		/// <summary>
		/// Recreates material objects for drawing (pen, brush, etc).
		/// </summary>
		public virtual void RecreateColorPB()
		{
			this.m_colorPen = new Pen(this.m_color, 0);
			this.m_colorBrush = new SolidBrush(this.m_color);
			this.m_colorPenInactive = new Pen(VMath.Lerp(this.m_color, Theme.themeGlobal.backgroundColor, Theme.themeGlobal.inactiveBodyIntensity), 0);
			this.m_colorBrushInactive = new SolidBrush(Color.FromArgb(Theme.themeGlobal.inactiveBodyIntensity * 2, this.m_color));
			
			this.m_colorPenForce = new Pen(this.m_color, 4);
			this.m_colorPenForceOriented = new Pen(this.m_color, 4);
			this.m_colorPenForceOriented.EndCap = LineCap.Custom;
			this.m_colorPenForceOriented.CustomEndCap = new AdjustableArrowCap(6, 6, false);
		}

		/// <summary>
		/// Returns the frame the body occupies.
		/// </summary>
		public virtual RectangleF frameT(int key, double offsetToPrevKey)
		{
			if (key <= 0)
				this.dynaKey(key);
			else
				this.dynaKey(key).Lerp(this.dynaKey(key-1), offsetToPrevKey);
			vector2 center = this.bodyCenter.transform(this.dynaKey(key).phi, this.dynaKey(key).cog);
			// The 1% margin on the radius covers outline width and rounding, so culling and
			// invalidation never clip the edge of the body.
			double r = this.bodyR * 1.01;
			return new RectangleF((float) (center.x - r) * 100, (float) (-center.y - r) * 100, (float) r * 200, (float) r * 200);
		}

		/// <summary>
		/// Invalidates the rectangle occupied by this DrawObject.
		/// </summary>
		public virtual void Invalidate(int key, double offsetToPrevKey)
		{
			if (this.document == null || this.document.documentControl == null)
				return;

			RectangleF rect = this.frameT(key, offsetToPrevKey);
			// The rectangle is padded by 3 world units and 6 pixels, so the pen width and the
			// selection outline are also repainted.
			PointF[] pt = { new PointF(rect.Left - 3, rect.Top - 3), new PointF(rect.Right + 3, rect.Bottom + 3) };
			this.document.documentControl.renderer.transform.TransformPoints(pt);
			document.documentControl.Invalidate(new Rectangle((int) pt[0].X - 6, (int) pt[0].Y - 6, (int) (pt[1].X - pt[0].X) + 12, (int) (pt[1].Y - pt[0].Y) + 12));
		}

		/// <summary>
		/// Gets a value that indicates whether the shape has to be drawn or discarded.
		/// </summary>
		/// <param name="renderer"></param>
		/// <param name="key"></param>
		/// <param name="offsetToPrevKey"></param>
		/// <returns></returns>
		public virtual bool Cull(IRenderer renderer, int key, double offsetToPrevKey) {
			RectangleF rect = frameT(key, offsetToPrevKey);
			PointF[] p = { new PointF(3, 3) };
			// The padding of 3 pixels is converted to world units, with at least 1 unit per axis,
			// so culling keeps a margin at any zoom.
			renderer.transformInvert.TransformVectors(p);
			p[0].X = Math.Max(p[0].X, 1.0F) + 3;
			p[0].Y = Math.Max(p[0].Y, 1.0F) + 3;
			return renderer.Cull(new RectangleF(rect.X - p[0].X, rect.Y - p[0].Y, p[0].X * 2 + rect.Width, p[0].Y * 2 + rect.Height));
		}

		/// <summary>
		/// Draws the body.
		/// </summary>
		/// <param name="renderer"></param>
		/// <param name="drawingStyle"></param>
		/// <param name="dynaKey"></param>
		public virtual void DrawBody(IRenderer renderer, DrawingStyle drawingStyle, DynaKey dynaKey)
		{
			//vertices are drawn on the inverse direction
			vector2 old = new vector2(100, -100);

			Pen pen = (drawingStyle & DrawingStyle.Selection) != 0 ? Theme.themeGlobal.selectionPen : ((drawingStyle & (DrawingStyle.ActiveObject | DrawingStyle.HitObject)) != 0 ? this.colorPen : this.colorPenInactive);

			if ((drawingStyle & DrawingStyle.HitObject) != 0) {
				if (m_shape != null)
					renderer.DrawImage(m_shape,
						vector2.toPointF(vector2.transform(this.body, dynaKey.phi, dynaKey.cog, old)),
						vector2.toPointF(vector2.transform(dynaKey.body != null ? dynaKey.body : this.body, dynaKey.phi, dynaKey.cog, old)));
				else
					renderer.FillPolygon(this.colorBrushInactive, vector2.toPointF(vector2.transform(dynaKey.body != null ? dynaKey.body : this.body, dynaKey.phi, dynaKey.cog, old)));
			}

			if (dynaKey.body == null)
				renderer.DrawPolygon(pen, vector2.toPointF(vector2.transform(this.body, dynaKey.phi, dynaKey.cog, old)));
			else
				if ((drawingStyle & (DrawingStyle.ActiveObject | DrawingStyle.HitObject)) != 0) {
					//draw the body with horizontal borders thiner
					PointF[] v = vector2.toPointF(vector2.transform(dynaKey.body, dynaKey.phi, dynaKey.cog, old));
					for (int i = 0; i < dynaKey.body.Length; i ++) {
						vector2 a = dynaKey.body[i];
						vector2 b = dynaKey.body[(i + 1) % dynaKey.body.Length];
						// A deformed edge is one whose end points no longer lie on the original
						// rectangle's sides. Such edges are drawn with the contact-plane pen.
						bool bFace = (this.body[0].x != a.x) && (this.body[1].x != a.x) && (this.body[0].y != a.y) && (this.body[2].y != a.y) ||
							(this.body[0].x != b.x) && (this.body[1].x != b.x) && (this.body[0].y != b.y) && (this.body[2].y != b.y);

						renderer.DrawLine(bFace ? Theme.themeGlobal.contactPlanePenSelected : pen, v[i], v[(i + 1) % v.Length]);
					}

				} else
					renderer.DrawPolygon(pen, vector2.toPointF(vector2.transform(this.body, dynaKey.phi, dynaKey.cog, old)));

			renderer.DrawEllipse(pen, (float) dynaKey.cog.x * 100 - 15, (float) -dynaKey.cog.y * 100 - 15, 30, 30);
		}

		/// <summary>
		/// Draws the body velocity inclination.
		/// </summary>
		/// <param name="renderer"></param>
		/// <param name="drawingStyle"></param>
		/// <param name="dynaKey"></param>
		public virtual void DrawBodyVdir(IRenderer renderer, DrawingStyle drawingStyle, DynaKey dynaKey)
		{
			vector2 vbcog = dynaKey.cog * 100;
			// At key 0 the arrow shows vni0. At other keys it shows the velocity direction. The
			// length is bodyR in screen units, capped at 100, which is 1 m.
			vector2 vdir = new vector2(Math.Min(100, this.bodyR * 100), 0).transform(dynaKey.key == 0 ? this.m_vni0 : dynaKey.v.phi);
			Pen pen = (drawingStyle & DrawingStyle.Selection) != 0 ? Theme.themeGlobal.selectionPen : ((drawingStyle & (DrawingStyle.ActiveObject | DrawingStyle.HitObject)) != 0 ? Theme.themeGlobal.tirePen : Theme.themeGlobal.tirePenInactive);
			renderer.DrawLine(pen, (float) vbcog.x, -(float)vbcog.y, (float)(vbcog.x + vdir.x), -(float)(vbcog.y + vdir.y));
		}

		/// <summary>
		/// Draws the start position of the body.
		/// </summary>
		/// <param name="renderer"></param>
		public virtual void DrawStartPoint(IRenderer renderer)
		{
			vector2 vbcog = this.dynaKey(this.document.startKey).cog * 100;
			double phi = this.dynaKey(this.document.startKey).phi;
			renderer.DrawLine(Theme.themeGlobal.selectionPen, (float) vbcog.x - 30, -(float)vbcog.y, (float) vbcog.x + 30, -(float)vbcog.y);
			renderer.DrawLine(Theme.themeGlobal.selectionPen, (float) vbcog.x, -(float)vbcog.y - 30, (float) vbcog.x, -(float)vbcog.y + 30);
			renderer.FillEllipse(Theme.themeGlobal.selectionBrush, (float) vbcog.x - 15, -(float)vbcog.y - 15, 30, 30);
			renderer.DrawEllipse(Theme.themeGlobal.tirePen, (float) vbcog.x - 15, -(float)vbcog.y - 15, 30, 30);
			renderer.DrawPolygon(Theme.themeGlobal.tirePen, vector2.toPointF(vector2.transform(this.body, phi, vbcog / 100.0, new vector2(100, -100))));
		}

		/// <summary>
		/// Draws the object with the given style.
		/// </summary>
		/// <param name="renderer"></param>
		/// <param name="drawingStyle"></param>
		/// <param name="key"></param>
		/// <param name="offsetToPrevKey"></param>
		public virtual void Draw(IRenderer renderer, DrawingStyle drawingStyle, int key, double offsetToPrevKey)
		{
			if (this.Cull(renderer, key, offsetToPrevKey))
				return;

			DynaKey dynaKey = key > 0 ? this.dynaKey(key).Lerp(this.dynaKey(key-1), offsetToPrevKey) : this.dynaKey(key);
			this.DrawBody(renderer, drawingStyle, dynaKey);
			this.DrawBodyVdir(renderer, drawingStyle, dynaKey);
		}

		/// <summary>
		/// Draws the object with the given style.
		/// </summary>
		/// <param name="renderer"></param>
		/// <param name="drawingStyle"></param>
		public override void Draw(IRenderer renderer, DrawingStyle drawingStyle)
		{
			if ((drawingStyle & DrawingStyle.InactiveObject) != 0 &&
				Theme.themeGlobal.inactiveBodyIntensity > 0) {
				if (Theme.themeGlobal.ipCriteria == Theme.IPcriteria.time) {
					// Ghost bodies are drawn whenever at least ipTime has passed since the last
					// one drawn, or at the first and last key. ii marks that last drawn key.
					for (int i = 0, ii = 0; i < document.numKeys; i ++)
						if ((i - ii) * document.delta_t >= Theme.themeGlobal.ipTime ||
							i == 0 || i == document.numKeys - 1)
							this.Draw(renderer, drawingStyle, ii = i, 0);
				} else {
					// The same sampling, but by distance travelled, ipDist metres, instead of
					// time.
					for (int i = 0, ii = 0; i < document.numKeys; i ++)
						if ((this.dynaKey(i).cog - this.dynaKey(ii).cog).r >= Theme.themeGlobal.ipDist ||
							i == 0 || i == document.numKeys - 1)
							this.Draw(renderer, drawingStyle, ii = i, 0);
				}
			}
			if ((drawingStyle & DrawingStyle.ActiveObject) != 0) {
				this.DrawStartPoint(renderer);
				
				foreach (Sequence seq in this.m_sequences)
					if (seq.key > 0)
						this.Draw(renderer, drawingStyle, seq.key, 0);

				// The current pose is not drawn as a hit object while this object is colliding at
				// that key. The collision draws it instead.
				if (!document.collisionManager.HasCollision(this, document.selectedKey, false))
					this.Draw(renderer, drawingStyle | DrawingStyle.HitObject, document.selectedKey, 0);

				if (this.document.hitKey > -1 && !document.collisionManager.HasCollision(this, this.document.hitKey, false))
					this.Draw(renderer, drawingStyle, this.document.hitKey, 0);
			}
			if (this.selected && (drawingStyle & DrawingStyle.Selection) != 0)
				this.Draw(renderer, drawingStyle, document.selectedKey, 0);

		}
		#endregion DrawDynaObject: DrawFrom

		#region DrawDynaObject: Tuning
		public virtual void Optimize()
		{
			//Don't optimize a dynamic object
		}

		/// <summary>
		/// Stores the initial position. Used to insert sequences.
		/// </summary>
		public void HoldStartPosition()
		{
			try {
				this.m_storedStartCog = new vector2(this.dynaKey(this.document.startKey).cog);
				this.m_storedStartPhi = this.dynaKey(this.document.startKey).phi;
			} catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Restores the initial position. Used to insert sequences.
		/// </summary>
		public void RestoreStartPosition()
		{
			this.RestoreStartPosition(false);
		}

		/// <summary>
		/// Restores the initial position. Used to insert sequences.
		/// </summary>
		/// <param name="bAlways"></param>
		public void RestoreStartPosition(bool bAlways)
		{
			try {
				// Without bAlways, the start is only re-anchored when the object is active in the
				// UI and the start key is above 0.
				if (bAlways || this.uiActive && this.document.startKey > 0) {
					for (int i = 1; i <= this.document.startKey; i ++)
						this.ApplyPhysics(i, false);

					DynaKey start = this.dynaKey(0);
					DynaKey startKey = this.dynaKey(this.document.startKey);
					// Keys 1 to startKey are simulated first. Key 0 is then rotated and moved by
					// the difference between the stored pose and the simulated pose at startKey,
					// so the start key ends at the stored pose. The velocity direction turns by
					// the same angle.
					start.cog = (start.cog - startKey.cog).transform(this.m_storedStartPhi - startKey.phi, this.m_storedStartCog);
					start.v.phi = this.m_vni0 = VMath.PhiToNegPI0PI(this.m_vni0 + this.m_storedStartPhi - startKey.phi);
					start.phi = VMath.PhiToNegPI0PI(start.phi + this.m_storedStartPhi - startKey.phi);
				}
			} catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
		#endregion DrawDynaObject: Tuning

		#region DrawDynaObject: Dynamics
		/// <summary>
		/// Applies the impulse to bodies.
		/// </summary>
		/// <param name="collision"></param>
		/// <param name="bCheckImpulseDir"></param>
		/// <returns></returns>
		public static bool ApplyImpulse(DrawCollision collision, bool bCheckImpulseDir)
		{
			int key = collision.key;
			double offsetToPrevKey = collision.offsetToPrevKey;
			DrawDynaObject first = collision.first;
			DrawDynaObject second = collision.second;
			CollisionParams state = collision.collisionParams;

			// With offsetToPrevKey <= 0, Lerp returns the stored key itself rather than a copy.
			// The omega, v and body written below then change key data directly. With a positive
			// offset they go into a fresh interpolated key, and ApplyPhysics at the end carries
			// them into the stored key.
			DrawDynaObject.DynaKey firstKey = first.dynaKey(key).Lerp(first.dynaKey(key - 1), offsetToPrevKey);
			DrawDynaObject.DynaKey secondKey = second.dynaKey(key).Lerp(second.dynaKey(key - 1), offsetToPrevKey);
			vector2 horz = new vector2(0, 1);
			// All impulse maths runs in the collision frame rotated by -state.phi. There, x lies
			// along the contact line from cp2 to cp1, and y is the direction the impulse check and
			// horz % use.
			state.dist1io = (state.impulseOrigin - firstKey.cog).transform(-state.phi);
			state.dist2io = (state.impulseOrigin - secondKey.cog).transform(-state.phi);
			state.v1in = firstKey.v.transform(-state.phi);
			state.v2in = secondKey.v.transform(-state.phi);
			state.omega1in = firstKey.omega;
			state.omega2in = secondKey.omega;
			// dv is the relative velocity of the two contact points, centre velocity plus omega
			// times the lever normal. A zero dv means there is nothing to exchange, so no impulse
			// is applied.
			if ((state.dv = state.v1in + state.dist1io.normal * state.omega1in - state.v2in - state.dist2io.normal * state.omega2in).r == 0)
				return false;
	
			// a1a2, b1b2 and c1c2 are the entries of the 2x2 effective inverse-mass matrix at the
			// contact point, built from both masses and inertias. The next line solves that system
			// for the impulse that cancels dv completely.
			double a1a2 = state.dist1io.y * state.dist1io.y / first.inertiaTotal + state.dist2io.y * state.dist2io.y / second.inertiaTotal +
				1 / first.massTotal + 1 / second.massTotal;
			double b1b2 = state.dist1io.x * state.dist1io.x / first.inertiaTotal + state.dist2io.x * state.dist2io.x / second.inertiaTotal +
				1 / first.massTotal + 1 / second.massTotal;
			double c1c2 = state.dist1io.x * state.dist1io.y / first.inertiaTotal + state.dist2io.x * state.dist2io.y / second.inertiaTotal;
			state.impulseFull = new vector2(state.dv.y * c1c2 + state.dv.x * b1b2, state.dv.x * c1c2 + state.dv.y * a1a2) / (c1c2 * c1c2 - a1a2 * b1b2);
			// The full impulse is limited to the friction cone around the contact normal, using
			// state.friction.
			state.impulse = state.impulseFull.frictionCone(0, state.friction, state.dv);

			// For automatic collisions, an impulse pointing the same way as the first body's lever
			// y would push the bodies further together, so the collision is rejected. Manual
			// collisions pass false and skip this check.
			if (bCheckImpulseDir && state.impulse.y * state.dist1io.y > 0)
				return false; //bodies must separate after collision
			// This rescales the impulse so the normal relative velocity after impact equals -(1 +
			// k) times the normal relative velocity before, where k is the restitution in state.
			// The direction set by the friction cone is kept.
			state.impulse = state.impulse * ((horz % -state.dv) * (1 + state.k)) /
				(horz % (state.impulse * (1 / first.massTotal + 1 / second.massTotal) + state.dist1io.normal * (state.dist1io ^ state.impulse) / first.inertiaTotal +
				state.dist2io.normal * (state.dist2io ^ state.impulse) / second.inertiaTotal));
			// A degenerate denominator, for example zero normal response, yields NaN or infinity.
			// The collision is then dropped before any key is changed.
			if (double.IsNaN(state.impulse.r) || double.IsInfinity(state.impulse.r))
				return false;

			// Equal and opposite impulse: the first body gains and the second loses. The
			// velocities are rotated back by +state.phi into world space.
			firstKey.omega = state.omega1out = state.omega1in + (state.dist1io ^ state.impulse) / first.inertiaTotal;
			secondKey.omega = state.omega2out = state.omega2in - (state.dist2io ^ state.impulse) / second.inertiaTotal;
			firstKey.v = (state.v1out = state.v1in + state.impulse / first.massTotal).transform(state.phi);
			secondKey.v = (state.v2out = state.v2in - state.impulse / second.massTotal).transform(state.phi);

			// Penetration is measured from the impulse origin along the impulse direction, which
			// points out of each body: -impulse for the first body and +impulse for the second.
			state.deform1 = BodyPenetration(first, key, offsetToPrevKey, state.impulseOrigin, -state.impulse.transform(state.phi));
			state.deform2 = BodyPenetration(second, key, offsetToPrevKey, state.impulseOrigin, state.impulse.transform(state.phi));

			state.EES1 = 0;
			state.EES2 = 0;
			//compute EES1, EES2 and cut Et
			if (state.deform1 != 0 && state.deform2 != 0) {
				// EES1 spreads the kinetic energy lost in the impact (linear plus rotational, for
				// both bodies) in proportion to the two penetration depths. It comes from E =
				// m1·EES1²·(1 + d2/d1). It is only computed when both depths are nonzero, so the
				// division by deform1 is guarded. Max(0, …) keeps a small energy gain caused by
				// rounding from producing NaN.
				state.EES1 = Math.Sqrt(Math.Max(0, ((state.v1in.r2 - state.v1out.r2) * first.massTotal +
					(state.omega1in * state.omega1in - state.omega1out * state.omega1out) * first.inertiaTotal +
					(state.v2in.r2 - state.v2out.r2) * second.massTotal +
					(state.omega2in * state.omega2in - state.omega2out * state.omega2out) * second.inertiaTotal) /
					(first.massTotal * (state.deform2 / state.deform1 + 1)))); //Joules
				// EES2 is derived from EES1 so that m1·EES1²/d1 = m2·EES2²/d2. Each body then
				// absorbs energy in proportion to its penetration.
				state.EES2 = Math.Sqrt(first.massTotal * state.deform2 / (second.massTotal * state.deform1)) * state.EES1;
			}

			//change the shape of the body
			if (first.deform && state.EES1 > VMath.ToMS(1) && state.deform1 > 0.01) // km/h && m
				firstKey.body = vector2.deform(firstKey.body != null ? firstKey.body : first.body, (state.impulseOrigin - firstKey.cog).transform(-firstKey.phi), state.cp1, state.cp2);
			if (second.deform && state.EES2 > VMath.ToMS(1) && state.deform2 > 0.01)
				secondKey.body = vector2.deform(secondKey.body != null ? secondKey.body : second.body, (state.impulseOrigin - secondKey.cog).transform(-secondKey.phi), (state.cp1.transform(firstKey.phi, firstKey.cog) - secondKey.cog).transform(-secondKey.phi), (state.cp2.transform(firstKey.phi, firstKey.cog) - secondKey.cog).transform(-secondKey.phi));

			//apply state on dynaObject
			first.ApplyPhysics(firstKey, first.dynaKey(key), collision.document.delta_t * offsetToPrevKey);
			second.ApplyPhysics(secondKey, second.dynaKey(key), collision.document.delta_t * offsetToPrevKey);
			return true;
		}

		/// <summary>
		/// Apply forces for physics.
		/// </summary>
		/// <param name="srcKey"></param>
		/// <param name="dstKey"></param>
		/// <param name="dt"></param>
		/// <param name="bLocal"></param>
		/// <param name="center"></param>
		/// <param name="force"></param>
		/// <param name="centers"></param> 
		/// <param name="forces"></param>
		public virtual void ApplyForces(DynaKey srcKey, DynaKey dstKey, double dt, bool bLocal, vector2 center, vector2 force, vector2[] centers, params vector2[][] forces) {

			vector2 accur = vector2.empty;
			double angaccur = 0;
			if (center != null && force != null) {
				accur += force.a(this.massTotal);
				angaccur += center.moment(force, this.inertiaTotal);
			}

			foreach (vector2[] f in forces) {
				accur += vector2.a(f, this.massTotal, centers.Length);
				angaccur += vector2.moment(centers, f, this.inertiaTotal, centers.Length);
			}

			// Local forces are rotated into world space by the body angle of the source key.
			if (bLocal)
				accur.phi += srcKey.phi;

			//compute final values
			dstKey.cog		= srcKey.cog   + srcKey.v     * dt + accur    * dt * dt / 2;
			dstKey.v		= srcKey.v     + accur        * dt;
			dstKey.phi		= srcKey.phi   + srcKey.omega * dt + angaccur * dt * dt / 2;
			dstKey.omega	= srcKey.omega + angaccur    * dt;
			dstKey.phi = VMath.PhiToNegPI0PI(dstKey.phi);
		}

		/// <summary>
		/// Applies the Physics equations and stores the result in dstKey.
		/// </summary> 
		/// <param name="srcKey"></param>
		/// <param name="dstKey"></param>
		/// <param name="dt"></param>
		public virtual void ApplyPhysics(DynaKey srcKey, DynaKey dstKey, double dt)
		{
			// The base step only carries the body shape forward. Derived classes add the motion.
			dstKey.body = srcKey.body;
		}

		public virtual void ApplyPhysics(int key, bool bOptimize)
		{
			// Keys up to validKeyTo are skipped when optimizing, because they are already current.
			if (bOptimize && this.validKeyTo >= key)
				return;
				
			this.ApplyPhysics(this.dynaKey(key-1), this.dynaKey(key), document.delta_t);
		}


		/// <summary>
		/// Compute the penetration depth of the collision between dynaObject and dir.
		/// </summary>
		/// <param name="dynaObject"></param>
		/// <param name="key"></param>
		/// <param name="offsetToPrevKey"></param>
		/// <param name="center"></param>
		/// <param name="dir"></param>
		/// <returns></returns>
		public static double BodyPenetration(DrawDynaObject dynaObject, int key, double offsetToPrevKey, vector2 center, vector2 dir)
		{
			DrawDynaObject.DynaKey dk = dynaObject.dynaKey(key).Lerp(dynaObject.dynaKey(key-1), offsetToPrevKey);
			// A ray of length 2·bodyR goes from the contact centre along dir. The penetration is
			// the distance to where the ray meets the body outline, and 0 if it misses.
			vector2 pt = vector2.intersect(center, vector2.polar(dynaObject.bodyR * 2, dir.phi) + center, vector2.transform(dk.body != null ? dk.body : dynaObject.body, dk.phi, dk.cog));
			if (pt == null)
				return 0;
			return (pt - center).r;
		}

		/// <summary>
		/// Detects the collisions between two objects.
		/// On true (collision), set the DrawCollision.offsetToPrevKey parameter to.
		/// </summary>
		/// <param name="collision"></param>
		public static bool DetectCollision(DrawCollision collision)
		{
			double accuracy = 0.01;
			int key = collision.key;
			DrawDynaObject first = collision.first;
			DrawDynaObject second = collision.second;

			vector2[] p1 = first.dynaKey(key).body;
			vector2[] p2 = second.dynaKey(key).body;
			if (p1 == null) p1 = first.body;
			if (p2 == null) p2 = second.body;

			vector2 cog1 = first.dynaKey(key).cog;
			vector2 cog2 = second.dynaKey(key).cog;
			vector2 cog1prev = first.dynaKey(key-1).cog;
			vector2 cog2prev = second.dynaKey(key-1).cog;

			double phi1 = first.dynaKey(key).phi;
			double phi2 = second.dynaKey(key).phi;
			double phi1prev = first.dynaKey(key-1).phi;
			double phi2prev = second.dynaKey(key-1).phi;

			// This is a cheap early out using bounding circles. If the circles, with radius bodyR
			// around the transformed body centres, are apart at both this key and the previous
			// key, the polygons cannot meet. Checking both keys keeps fast bodies that pass
			// through each other within one step from being skipped.
			if ((first.bodyCenter.transform(phi1, cog1) - second.bodyCenter.transform(phi2, cog2)).r > first.bodyR + second.bodyR &&
				(first.bodyCenter.transform(phi1prev, cog1prev) - second.bodyCenter.transform(phi2prev, cog2prev)).r > first.bodyR + second.bodyR)
				return false; //skip further testing

			bool ccw = vector2.testIntersect(vector2.transform(p1, phi1, cog1), vector2.transform(p2, phi2, cog2));
			bool cw = vector2.testIntersect(vector2.transform(p1, phi1prev, cog1prev), vector2.transform(p2, phi2prev, cog2prev));

			double offsetToPrevKey = 0;
			// Bisection runs only when the bodies overlap at exactly one of the two key ends,
			// because that means first contact falls between the previous key and this one.
			// offsetToPrevKey is the fraction of the step back from this key towards the previous
			// one, so 0 is this key and 1 is the previous key. The step starts at 0.5 and halves
			// on each crossing until it drops below accuracy (0.01).
			if (ccw ^ cw) { //something wrong, two bodies which are collided becomes uncollided or reverse in the same time quantum
				double accStep = 0.5;
				while (accStep * 10 > accuracy) {
					// If the search reaches the previous key, it steps back by half the current
					// step, so the offset stays inside the interval.
					if (offsetToPrevKey >= 1) // => accStep >= accuracy
						offsetToPrevKey -= accStep*=0.5;
					vector2[] t1 = vector2.transform(p1, (phi1prev - phi1) * offsetToPrevKey + phi1, (cog1prev - cog1) * offsetToPrevKey + cog1);
					vector2[] t2 = vector2.transform(p2, (phi2prev - phi2) * offsetToPrevKey + phi2, (cog2prev - cog2) * offsetToPrevKey + cog2);

					// At this offset the overlap state differs from the state at this key, so
					// contact lies on the near side. When the bodies overlap now, the offset is
					// pulled back before the step halves.
					if (ccw ^ vector2.testIntersect(t1, t2)) {//something wrong
						if (ccw)
							offsetToPrevKey -= accStep;

						if ((accStep *= 0.5) < accuracy)
							break; //this is enough
					}
					offsetToPrevKey += accStep;
				}
			}
			// The offset is written even when there is no collision, so a stale value from an
			// earlier test is never reused.
			collision.offsetToPrevKey = offsetToPrevKey;
			// The result is true if the bodies overlap at either end of the step, not only at this
			// key.
			return ccw | cw;
		}

		/// <summary>
		/// Computes the collision params from the collision: cp1, cp2, impulseOrigin, phi.
		/// Then transform it into first's local pace: cp1, cp2.
		/// </summary>
		/// <param name="collision"></param>
		/// <returns></returns>
		public static bool ComputeCenterPhi(DrawCollision collision)
		{
			int key = collision.key;
			double offsetToPrevKey = collision.offsetToPrevKey;
			DrawDynaObject first = collision.first;
			DrawDynaObject second = collision.second;
			CollisionParams state = collision.collisionParams;

			DrawDynaObject.DynaKey firstKey = first.dynaKey(key).Lerp(first.dynaKey(key-1), offsetToPrevKey);
			DrawDynaObject.DynaKey secondKey = second.dynaKey(key).Lerp(second.dynaKey(key-1), offsetToPrevKey);

			vector2[] p1 = vector2.transform(firstKey.body != null ? firstKey.body : first.body, firstKey.phi, firstKey.cog);
			vector2[] p2 = vector2.transform(secondKey.body != null ? secondKey.body : second.body, secondKey.phi, secondKey.cog);
			// The impulse origin is the geometric centre of the two transformed polygons. It must
			// lie inside both, otherwise the contact is treated as invalid.
			vector2 impulseOrigin = vector2.center(p1, p2); //geometric center

			if (impulseOrigin == null || !vector2.testPointIn(impulseOrigin, p1) || !vector2.testPointIn(impulseOrigin, p2))
				return false;

			// The contact points come from sweeping one polygon against the other along the summed
			// velocity direction. The sweep length is twice the larger bodyR, which is enough to
			// cross either body.
			vector2[] p1p2 = vector2.intersectMoving(p1, p2, (firstKey.v + secondKey.v).normalize() *
				Math.Max(first.bodyR, second.bodyR) * 2);

			if (p1p2.Length < 2)
				return false;

			state.cp1 = p1p2[0];
			state.cp2 = p1p2[0];
			// From all intersection points, the pair furthest apart is chosen. The line through
			// that pair defines the contact plane and state.phi.
			for (int i = 0; i < p1p2.Length - 1; i ++)
				for (int j = i; j < p1p2.Length; j ++)
					if ((p1p2[i] - p1p2[j]).r > (state.cp1 - state.cp2).r) {
						state.cp1 = p1p2[i];
						state.cp2 = p1p2[j];
					}

			state.impulseOrigin = impulseOrigin; //the center of the collision
			// state.phi is folded into [0, π), so the same contact line gives the same frame
			// whichever end is cp1.
			state.phi = VMath.PhiTo0PI((state.cp1 - state.cp2).phi); //normal to direction of collision
			// cp1 and cp2 are stored in the first body's local frame. ApplyImpulse relies on this
			// when it deforms either body.
			state.cp1 = (state.cp1 - firstKey.cog).transform(-firstKey.phi);
			state.cp2 = (state.cp2 - firstKey.cog).transform(-firstKey.phi);
			return true;
		}

		/// <summary>
		/// Detects the collisions between two objects.
		/// Returns true if collision detected and computed.
		/// </summary>
		/// <param name="key">target key</param>
		/// <param name="dynaObject">Another affected body, other than 'this' (first).</param>
		public virtual DrawCollision DetectCollision(DrawDynaObject dynaObject, int key, bool bOptimize)
		{
			// The pair is skipped only if both objects are already valid up to this key.
			if (bOptimize && this.validKeyTo >= key && dynaObject.validKeyTo >= key)
				return null; //already computed

			DrawCollision collision = this.document.collisionManager.collisionKey(this, dynaObject, key);
			if (!DetectCollision(collision))
				return null;

			if (bOptimize) {
				// A collision invalidates both objects from the previous key, so their later keys
				// are recomputed.
				dynaObject.validKeyToRecursive = key - 1;
				this.validKeyToRecursive = key - 1;
			}
			return collision;
		}

		/// <summary>
		/// Applies the collision to bodies for targeted key.
		/// </summary>
		/// <param name="collision"></param>
		public virtual void ApplyCollision(DrawCollision collision)
		{
			if (ComputeCenterPhi(collision))
				if (ApplyImpulse(collision, true))
					collision.collisionState = CollisionState.Active;
		}

		/// <summary>
		/// Applies the collision to bodies for targeted key.
		/// </summary>
		/// <param name="collision"></param>
		public virtual void ApplyManualCollision(DrawCollision collision)
		{
			ApplyImpulse(collision, false);
		}
		#endregion DrawDynaObject: Dynamics

		#region EventHandling
		/// <summary>
		/// EventHandling for post change theme.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void _themeGlobal_PostChange(object sender, System.EventArgs e)
		{
			this.RecreateColorPB();
		}

		/// <summary>
		/// EventHandling for pre change hitkey.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void _document_PreChangeHitKey(object sender, System.EventArgs e)
		{
			if (this.document.hitKey > -1)
				this.Invalidate(this.document.hitKey, 0);
		}

		/// <summary>
		/// EventHandling for post change hitkey.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void _document_PostChangeHitKey(object sender, System.EventArgs e)
		{
			if (this.document.hitKey > -1)
				this.Invalidate(this.document.hitKey, 0);
		}

		/// <summary>
		/// EventHandling for pre change startkey.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void _document_PreChangeStartKey(object sender, System.EventArgs e)
		{
			this.Invalidate(this.document.startKey, 0);
		}

		/// <summary>
		/// EventHandling for post change startkey.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void _document_PostChangeStartKey(object sender, System.EventArgs e)
		{
			this.Invalidate(this.document.startKey, 0);
		}

		/// <summary>
		/// EventHandling for pre change time params.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void _document_PreChangeTimeParams(object sender, ValueEventArgs e)
		{
		}

		/// <summary>
		/// EventHandling for post change time params.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void _document_PostChangeTimeParams(object sender, System.EventArgs e)
		{
			try {
				// Keys beyond numKeys are trimmed when the time settings shrink. Growing is
				// handled by dynaKey on demand.
				if (this.m_keys.Count > document.numKeys)
					this.m_keys.RemoveRange(document.numKeys, this.m_keys.Count - document.numKeys);
			} catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
		#endregion EventHandling

		#region InitTrackBarMenu
		/// <summary>
		/// Initializes the TrackBarMenu.
		/// Inits the menu and params, and returns the object instance to be changed.
		/// </summary>
		/// <param name="trackBarMenu"></param>
		/// <param name="pt"></param>
		/// <returns></returns>
		protected override object InitTrackBarMenu(TrackBarListForm trackBarMenu, PointF pt)
		{
			DrawDynaObject.Sequence sequence = null;
			try {
				// When no sequence starts exactly at the selected key, a detached clone at that
				// key is edited. It is added only once a slider changes, in PostChange.
				if ((sequence = this.sequence(document.selectedKey, 0, false, false)).key != document.selectedKey) {
					sequence = this.cloneSequence(document.selectedKey, sequence, false);
				}
				this.HoldStartPosition();

				trackBarMenu.param = sequence;
				trackBarMenu.buttonDelete = sequence.key != 0;
				if (this.m_shape != null) {
					V.Forms.Button b = trackBarMenu.AddButton(Language.languageGlobal.GetExpresion("delshape", "remove shape"), null, "");
					if (b != null) b.Click += new EventHandler(this._delshape_button_Click);
				}

				if (sequence.key != 0) {
					int min = 0;
					int max = this.document.numKeys - 1;
					foreach (DrawDynaObject.Sequence s in this.sequences) {
						if (s.key < sequence.key)
							min = Math.Max(min, s.key);
						if (s.key > sequence.key)
							max = Math.Min(max, s.key);
					}

					// The time slider stays strictly between the neighbouring sequences, from
					// min+1 to max-1, so two sequences never share a key.
					trackBarMenu.AddTrackBar(sequence,
						"t",
						this.document.GetTimeFromKey(min+1, 0),
						this.document.GetTimeFromKey(max-1, 0),
						this.document.delta_t,
						Language.languageGlobal.GetExpresion("time", "time"),
						Language.languageGlobal.GetExpresion("sec", "s"));
				}
				trackBarMenu.AddTrackBar(this, "v0",
					0,
					250,
					1,
					Language.languageGlobal.GetExpresion("v0", "v (t=0s)"),
					Language.languageGlobal.GetExpresion("km/h", "km/h"));

				trackBarMenu.AddTrackBar(this, "vni0",
					-180,
					180,
					1,
					Language.languageGlobal.GetExpresion("vni0", "vni (t=0s)"),
					Language.languageGlobal.GetExpresion("deg", "deg"));

				trackBarMenu.AddTrackBar(this, "omega0",
					-10,
					10,
					0.1,
					Language.languageGlobal.GetExpresion("omega0", "omega (t=0s)"),
					Language.languageGlobal.GetExpresion("rad/s", "rad/s"));

				trackBarMenu.AddTrackBar(this, "phi0",
					-180,
					180,
					1,
					Language.languageGlobal.GetExpresion("phi0", "phi (t=0s)"),
					Language.languageGlobal.GetExpresion("deg", "deg"));

				document.collisionManager.HoldCollisions();
				if (Hold.holdGlobal.holding) {
					Hold.holdGlobal.Put(new Restore_Dynamics(this));
					if (this.sequences.Contains(sequence))
						Hold.holdGlobal.Put(new DrawDynaObject.Sequence.Restore_Key(sequence));
				}
			}
			catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
			return trackBarMenu.param;
		}

		/// <summary>
		/// EventHandling.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="trackbar"></param>
		protected override void _TrackBarMenu_PreChange(object sender, V.Forms.TrackBar trackbar)
		{
			OnPreChange();
			try {
				// A new undo group opens only for a sequence not yet in the list, because adding
				// it is part of this change.
				if (trackbar.instance is DrawDynaObject.Sequence && !this.sequences.Contains(trackbar.instance))
					Hold.holdGlobal.Begin();
			} catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// EventHandling.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="trackbar"></param>
		protected override void _TrackBarMenu_PostChange(object sender, V.Forms.TrackBar trackbar)
		{
			try {
				DrawDynaObject.Sequence sequence = trackbar.instance as DrawDynaObject.Sequence;
				if (sequence != null) {
					//Add in m_sequences if it's about time
					sequence.AddToSequences();

					// A sequence before the start key changes the motion leading to it, so key 0
					// is re-anchored and all keys become invalid. Otherwise physics is invalidated
					// only from the collision-valid key for that sequence.
					if (sequence.key < this.document.startKey) {
						if (Hold.holdGlobal.holding)
							Hold.holdGlobal.Put(new Restore_Dynamics(this));

						this.RestoreStartPosition();
						Hold.holdGlobal.Accept();
						this.validKeyToRecursive = 0;
					} else {
						Hold.holdGlobal.Accept();
						this.validKeyToRecursive = this.document.collisionManager.ValidPhysicsKey(this, sequence.key);
					}
					this.document.UpdatePhysics();
				}
				this.document.OnPostChangeSelection();
			} catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}

			OnPostChange();
		}

		/// <summary>
		/// EventHandling.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void _TrackBarMenu_ClickDelete(object sender, EventArgs e)
		{
			OnPreChange();
			try {
				DrawDynaObject.Sequence sequence = sender as DrawDynaObject.Sequence;
				if (sequence != null) {
					Hold.holdGlobal.Begin();
					sequence.RemoveFromSequences();
					// The selection moves to key 0 because the removed sequence's key no longer
					// has a start.
					this.document.selectedKey = 0; //we can't modify the start key

					if (sequence.key < this.document.startKey) {
						if (Hold.holdGlobal.holding)
							Hold.holdGlobal.Put(new Restore_Dynamics(this));

						this.RestoreStartPosition();
						Hold.holdGlobal.Accept();
						this.validKeyToRecursive = 0;
					} else {
						Hold.holdGlobal.Accept();
						this.validKeyToRecursive = this.document.collisionManager.ValidPhysicsKey(this, sequence.key);
					}
					this.document.UpdatePhysics();
				}
			} catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
			OnPostChange();
		}
		#endregion InitTrackBarMenu

		/// <summary>
		/// EventHandling.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void _delshape_button_Click(object sender, EventArgs e)
		{
			if (this.m_shape == null)
				return;
			Hold.holdGlobal.Begin();
			this.shapePath = null;
			Hold.holdGlobal.Accept();
		}

		#region Serialization
		#region Serialization: Data
		/// <summary>
		/// The id of this object.
		/// The object instance pointer can be lost.
		/// </summary>
		[XmlAttribute(("id"))]
		[Browsable(false)]
		public uint XMLid
		{
			get {
				return this.m_id;
			}
			set {
				this.m_id = value;
			}
		}

		/// <summary>
		/// The name of this object.
		/// </summary>
		[XmlElement(("Name"))]
		[Browsable(false)]
		public string XMLname
		{
			get {
				return this.m_name;
			}
			set {
				this.m_name = value;
			}
		}

		/// <summary>
		/// The shape of the object (file reference).
		/// </summary>
		[XmlElement(("Shape"))]
		[Browsable(false)]
		public string  XMLshape
		{
			get {
				return DrawBitmap.BuildPath(this.m_shapePath, true);
			}
			set {
				try {
					if (value != null)
						this.m_shape = System.Drawing.Image.FromFile(this.m_shapePath = DrawBitmap.BuildPath(value, false)) as Bitmap;
				} catch (Exception) { this.m_shape = null; }
			}
		}

		/// <summary>
		/// The color of this object.
		/// </summary>
		[XmlElement(("Color"))]
		[Browsable(false)]
		public string XMLcolor {
			get {
				return (new ColorConverter()).ConvertToString(this.m_color);
			}
			set {
				// Semicolons are accepted as separators and turned into commas before parsing.
				this.m_color = (Color) (new ColorConverter()).ConvertFromString(value.Replace(";", ","));
			}
		}
	
		/// <summary>
		/// Represents if the object is capable to deform.
		/// </summary>
		[XmlElement(("Deform"))]
		[Browsable(false)]
		public bool XMLdeform {
			get {
				return this.m_deform;
			}
			set {
				this.m_deform = value;
			}
		}

		[XmlElement(("Length"))]
		[Browsable(false)]
		public double XMLlength {
			get {
				return m_bodySize.x;
			}
			set {
				m_bodySize.x = value;
			}
		}

		[XmlElement(("Width"))]
		[Browsable(false)]
		public double XMLwidth {
			get {
				return m_bodySize.y;
			}
			set {
				m_bodySize.y = value;
			}
		}

		/// <summary>
		/// The Height of the object.
		/// </summary>
		[XmlElement(("Height"))]
		[Browsable(false)]
		public double XMLheight {
			get {
				return this.m_height;
			}
			set {
				this.m_height = value;
			}
		}

		[XmlElement(("Inertia"))]
		[Browsable(false)]
		public double XMLinertia {
			get {
				return this.m_inertia;
			}
			set {
				this.m_inertia = value;
			}
		}

		[XmlElement(("Mass"))]
		[Browsable(false)]
		public double XMLmass {
			get {
				return this.m_mass;
			}
			set {
				this.m_mass = value;
			}
		}

		[XmlElement(("V0"))]
		[Browsable(false)]
		public double XMLv0 {
			get {
				return VMath.ToKMH(this.dynaKey(0).v.r);
			}
			set {
				this.dynaKey(0).v.r = VMath.ToMS(value);
				this.dynaKey(0).v.phi = this.m_vni0;
			}
		}

		[XmlElement(("Vni0"))]
		[Browsable(false)]
		public double XMLvni0 {
			get {
				return VMath.ToDeg(this.m_vni0);
			}
			set {
				this.dynaKey(0).v.phi = this.m_vni0 = VMath.ToRad(value);
			}
		}
		
		[XmlElement(("Omega0"))]
		[Browsable(false)]
		public double XMLomega0 {
			get {
				return this.dynaKey(0).omega;
			}
			set {
				this.dynaKey(0).omega = value;
			}
		}
		
		[XmlElement(("X0"))]
		[Browsable(false)]
		public double XMLx0 {
			get {
				return this.dynaKey(0).cog.x;
			}
			set {
				this.dynaKey(0).cog.x = value;
			}
		}
		
		[XmlElement(("Y0"))]
		[Browsable(false)]
		public double XMLy0 {
			get {
				return this.dynaKey(0).cog.y;
			}
			set {
				this.dynaKey(0).cog.y = value;
			}
		}

		[XmlElement(("Phi0"))]
		[Browsable(false)]
		public double XMLphi0 {
			get {
				return VMath.ToDeg(this.dynaKey(0).phi);
			}
			set {
				this.dynaKey(0).phi = VMath.ToRad(value);
			}
		}

		/// <summary>
		/// The Sequences of this object, during the simulation.
		/// </summary>
		[XmlElement(("Sequence"))]
		[Browsable(false)]
		public System.Object[] XMLsequences {
			get {
				return this.sequences.ToArray();
			}
			set {
				if (value != null)
					foreach (DrawDynaObject.Sequence sequence in value)
						sequence.dynaObject = this;
			}
		}
		#endregion Serialization: Data
		#endregion Serialization
	}
}
