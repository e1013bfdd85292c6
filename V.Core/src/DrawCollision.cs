/*
 * Models a collision between two dynamic objects at one animation key plus a time offset. It shows
 * its collision parameters to a property grid and track bar menu, draws the contact plane,
 * friction cone and impulse, and lets the user drag handles that Hit, GetHandlePosition and
 * SetHandlePosition map onto origin, phi, friction and restitution. Each editing setter follows
 * the same order: OnPreChange, HoldCollisions, push a Restore snapshot if the undo hold is open,
 * change the shared CollisionParams in place, ApplyParams to rerun physics, then OnPostChange. The
 * XML properties read and write the parameters directly, with no notifications, undo or physics.
 */
#region using
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
#endregion

namespace V.Core
{
	[ TypeConverter( typeof( Utils.ComponentModel.DefaultTypeConverter ) ) ]
	public class DrawCollision : DrawObject
	{

		#region Typed Members
		/// <summary>
		/// Undo/redo record for origin, phi, restitution, friction, state and time offset. It keeps
		/// the two objects and the key, not the DrawCollision, so Restore acts on whatever
		/// collision the manager holds for that pair and key.
		/// </summary>
		public class Restore_Collision : UndoRedo.IRestore,IDisposable
		{
			private CollisionManager m_collisionManager;
			private CollisionState m_collisionState;
			private CollisionParams m_collisionParams;
			private DrawDynaObject m_first;
			private DrawDynaObject m_second;
			private int m_key;
			private double m_offsetToPrevKey;

			public Restore_Collision( DrawCollision drawObject )
			{
				m_collisionManager = drawObject.collisionManager;
				m_collisionState = drawObject.collisionState;
				// A separate CollisionParams is built from the current one, because setters such
				// as phi change the live instance in place and would otherwise change this
				// snapshot too.
				m_collisionParams = new CollisionParams( drawObject.collisionParams );

				m_first = drawObject.first;
				m_second = drawObject.second;
				m_key = drawObject.key;
				m_offsetToPrevKey = drawObject.offsetToPrevKey;
			}
			public void Dispose()
			{
				m_collisionManager = null;
				m_collisionParams = null;

				m_first = null;
				m_second = null;
			}
			public string description
			{
				get
				{
					return Lang.Language.languageGlobal.GetExpresion( "setcollision", "set collision" );
				}
			}
			/// <summary>
			/// Each field is swapped, not just copied back. After a call, the record holds the
			/// values it replaced, so the same object can be applied again in the other direction.
			/// </summary>
			public void Restore( bool bUndo )
			{
				// The collision is found again through the manager on every call, using the stored
				// pair and key.
				DrawCollision drawCollision = m_collisionManager.collisionKey( m_first, m_second, m_key );

				// swap m_offsetToPrevKey
				double timePrevTemp = drawCollision.offsetToPrevKey;
				drawCollision.offsetToPrevKey = m_offsetToPrevKey;
				m_offsetToPrevKey = timePrevTemp;

				// swap m_collisionState
				CollisionState collisionStateTemp = drawCollision.collisionState;
				drawCollision.collisionState = m_collisionState;
				m_collisionState = collisionStateTemp;

				// swap m_collisionParams
				CollisionParams collisionParamsTemp = drawCollision.collisionParams;
				// Parameters are swapped last and go through the collisionParams setter, which
				// invalidates and calls ApplyParams. The physics rerun therefore sees the offset
				// and state that were already restored.
				drawCollision.collisionParams = m_collisionParams;
				m_collisionParams = collisionParamsTemp;
			}
		}
		/// <summary>
		/// Undo/redo record for the two user-defined EES values only. The values are held in the
		/// units the EES1user and EES2user properties take, because Restore writes them back
		/// through those properties.
		/// </summary>
		public class Restore_EESuser : UndoRedo.IRestore,IDisposable
		{
			private CollisionManager m_collisionManager;
			private DrawDynaObject m_first;
			private DrawDynaObject m_second;
			private int m_key;
			private double m_EES1user;
			private double m_EES2user;

			public Restore_EESuser( DrawCollision drawObject )
			{
				m_collisionManager = drawObject.collisionManager;

				m_first = drawObject.first;
				m_second = drawObject.second;
				m_key = drawObject.key;
				// The raw stored values are read and passed through ToKMH, so the record keeps
				// what the user entered and not the value the getter may derive.
				m_EES1user = Utils.VMath.ToKMH( drawObject.collisionParams.EES1user );
				m_EES2user = Utils.VMath.ToKMH( drawObject.collisionParams.EES2user );
			}
			public void Dispose()
			{
				m_collisionManager = null;

				m_first = null;
				m_second = null;
			}
			public string description
			{
				get
				{
					return Lang.Language.languageGlobal.GetExpresion( "setcollision", "set collision" );
				}
			}
			/// <summary>
			/// The setters clear the partner EES value only when the hold is neither undoing nor
			/// redoing. So when this runs during undo or redo, both values come back unchanged.
			/// </summary>
			public void Restore( bool bUndo )
			{
				DrawCollision drawCollision = m_collisionManager.collisionKey( m_first, m_second, m_key );

				// swap EES1user
				double EES1userTemp = Utils.VMath.ToKMH( drawCollision.collisionParams.EES1user );
				drawCollision.EES1user = m_EES1user;
				m_EES1user = EES1userTemp;

				// swap EES2user
				double EES2userTemp = Utils.VMath.ToKMH( drawCollision.collisionParams.EES2user );
				drawCollision.EES2user = m_EES2user;
				m_EES2user = EES2userTemp;
			}
		}
		#endregion

		#region Construction
		/// <summary>
		/// Parameterless constructor for XmlSerializer. first, second and the manager stay null,
		/// and only the ids arrive, through XMLid1 and XMLid2.
		/// </summary>
		public DrawCollision()
		{
		}
		/// <summary>
		/// All three references must be non-null. key is the index of the animation key the
		/// collision belongs to, and it is combined with offsetToPrevKey wherever a time is needed.
		/// </summary>
		public DrawCollision( CollisionManager collisionManager, DrawDynaObject first, DrawDynaObject second, int key )
		{
			if ( collisionManager == null )
				throw new ArgumentNullException( "collisionManager", "collisionManager argument in DrawCollision constructor is null" );
			if ( first == null )
				throw new ArgumentNullException( "first", "first argument in DrawCollision constructor is null" );
			if ( second == null )
				throw new ArgumentNullException( "second", "second argument in DrawCollision constructor is null" );
			m_collisionManager = collisionManager;
			m_first = first;
			m_second = second;
			// The ids of both objects are cached, so id1 and id2 stay readable even when first and
			// second are not set.
			m_id1 = ( m_first != null ) ? m_first.id : 0;
			m_id2 = ( m_second != null ) ? m_second.id : 0;
			m_key = key;
		}
		public override void Dispose()
		{
			m_first = null;
			m_second = null;
			// OnPreDisposed runs while the manager is still set, so document still resolves during
			// it. After m_collisionManager is cleared, document returns null for OnPostDisposed.
			OnPreDisposed();
			m_collisionManager = null;
			OnPostDisposed();
		}
		#endregion

		#region Properties
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public CollisionManager collisionManager
		{
			get
			{
				return m_collisionManager;
			}
		}

		[ Browsable( false ) ]
		[ XmlIgnore ]
		public override Document document
		{
			get
			{
				// Returns null when there is no manager, as after Dispose or after XML
				// construction.
				return ( collisionManager != null ) ? collisionManager.document : null;
			}
		}
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public virtual DrawDynaObject first
		{
			get
			{
				return m_first;
			}
		}
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public virtual DrawDynaObject second
		{
			get
			{
				return m_second;
			}
		}
		[ Browsable( false ) ]
		[ XmlIgnore ]
		public uint id1
		{
			get
			{
				return m_id1;
			}
		}
		[ Browsable( false ) ]
		[ XmlIgnore ]
		public uint id2
		{
			get
			{
				return m_id2;
			}
		}
		[ Browsable( false ) ]
		[ XmlIgnore ]
		public virtual int key
		{
			get
			{
				return m_key;
			}
		}
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public double offsetToPrevKey
		{
			get
			{
				return m_offsetToPrevKey;
			}
			// Notifies only on a real change. There is no undo snapshot here, because
			// Restore_Collision covers the offset.
			set
			{
				if ( m_offsetToPrevKey != value )
				{
					OnPreChange();
					m_offsetToPrevKey = value;
					OnPostChange();
				}
			}
		}

		[ Browsable( false ) ]
		[ XmlIgnore ]
		public override bool selected
		{
			get
			{
				return m_selected;
			}
			set
			{
				if ( m_selected != value )
				{
					// Invalidated before and after the flag flips, so both the old and the new
					// highlight get repainted.
					OnPreChangeSelected();
					Invalidate();
					m_selected = value;
					Invalidate();
					OnPostChangeSelected();
				}
			}
		}
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public override int numHandles
		{
			get
			{
				return 0;
			}
		}
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public override bool userDelete
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Bounding box used for hit and cull tests. It is empty while the Active flag is clear, so
		/// an inactive collision takes up no area.
		/// </summary>
		[ Browsable( false ) ]
		[ XmlIgnore ]
		public override RectangleF frame
		{
			get
			{
				if ( 0 == ( collisionState & CollisionState.Active ) )
					return RectangleF.Empty;
				// World units are multiplied by 100 and y is negated to get drawing coordinates.
				// For example, contactPlaneSize 2 and impulseOrigin (3, 4) give size 100 and the
				// rectangle (200, -500, 200, 200).
				float size = (float)( Theme.themeGlobal.contactPlaneSize / 2 ) * 100;
				return new RectangleF( (float)impulseOrigin.x * 100 - size, -(float)impulseOrigin.y * 100 - size, size * 2, size * 2 );
			}
			set
			{
			}
		}		
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public virtual CollisionState collisionState
		{
			get
			{
				return m_collisionState;
			}
			set
			{
				if ( m_collisionState != value )
				{
					OnPreChange();
					m_collisionState = value;
					OnPostChange();
				}
			}
		}
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public virtual CollisionParams collisionParams
		{
			get
			{
				return m_collisionParams;
			}
			set
			{
				// This is a reference comparison, so assigning the same instance changes nothing.
				// Invalidate runs around the swap to repaint both the old and the new extents
				// before ApplyParams recomputes physics.
				if ( m_collisionParams != value )
				{
					OnPreChange();
					Invalidate();
					m_collisionParams = value;
					Invalidate();
					ApplyParams();
					OnPostChange();
				}
			}
		}
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public virtual vector2 impulseOrigin
		{
			get
			{
				return collisionParams.impulseOrigin;
			}
			set
			{
				if ( !collisionParams.impulseOrigin.equals( value ) )
				{
					OnPreChange();
					// HoldCollisions runs and the snapshot is taken before the parameters change,
					// so the undo record holds the old origin.
					collisionManager.HoldCollisions();
					if ( UndoRedo.Hold.holdGlobal.holding )
						UndoRedo.Hold.holdGlobal.Put( new DrawCollision.Restore_Collision( this ) );

					// Changes the shared CollisionParams instance in place. The collisionParams
					// setter is not involved, so ApplyParams is called explicitly.
					collisionParams.impulseOrigin = value;

					ApplyParams();
					OnPostChange();
				}
			}
		}
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public virtual double phi
		{
			get
			{
				return collisionParams.phi;
			}
			set
			{
				// The angle is normalized with PhiTo0PI before the comparison, so an input equal
				// to the stored angle after normalization causes no change and no undo entry.
				value = Utils.VMath.PhiTo0PI( value );
				if ( collisionParams.phi != value )
				{
					OnPreChange();
					collisionManager.HoldCollisions();
					if ( UndoRedo.Hold.holdGlobal.holding )
						UndoRedo.Hold.holdGlobal.Put( new DrawCollision.Restore_Collision( this ) );

					collisionParams.phi = value;
				
					ApplyParams();
					OnPostChange();
				}
			}
		}
		// restitution range: from -0.99 to 1, convert to 0 to 2
		[ XmlIgnore ]
		[ Browsable( false ) ]
		protected double rangeK
		{
			get
			{
				// Evaluates to 2. The expression k / rangeK + 0.5, used for handle 3, the hit test
				// and the drawn cone, maps k = 1 to 1.0, k = 0 to 0.5 and k = -0.99 to 0.005.
				return System.Math.Max( System.Math.Abs( -0.99 ), System.Math.Abs( 1.0 ) ) * 2;
			}
		}
		#endregion

		#region Browseable Properties
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Contact" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cxpos", "x [m]", "Contact" ) ]
		public double x
		{
			// Reported relative to the document's vbm_x and vbm_y values rather than in raw world
			// coordinates. y does the same with vbm_y.
			get
			{
				return collisionParams.impulseOrigin.x - document.vbm_x;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Contact" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cypos", "y [m]", "Contact" ) ]
		public double y
		{
			get
			{
				return collisionParams.impulseOrigin.y - document.vbm_y;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Contact" )]
		[ XmlIgnore ]
		[ Lang.Translate( "ctime", "time [s]", "Contact" ) ]
		public double t
		{
			// Time of the contact, worked out by the document from the key and the offset. It
			// throws if the collision has no manager.
			get
			{
				return document.GetTimeFromKey( key, offsetToPrevKey );
			}
		}

		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Contact" )]
		[ XmlIgnore ]
		[ Lang.Translate( "crest", "restitution", "Contact" ) ]
		public virtual double k
		{
			get
			{
				return collisionParams.k;
			}
			set
			{
				// Limited by Interval to -0.99 and 1, the same bounds as the k track bar, before
				// the change check.
				value = Utils.VMath.Interval( value, -0.99, 1 );
				if ( collisionParams.k != value )
				{
					OnPreChange();
					collisionManager.HoldCollisions();
					if ( UndoRedo.Hold.holdGlobal.holding )
						UndoRedo.Hold.holdGlobal.Put( new DrawCollision.Restore_Collision( this ) );

					collisionParams.k = value;
				
					ApplyParams();
					OnPostChange();
				}
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Contact" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cphi", "phi [deg]", "Contact" ) ]
		public double phiDeg
		{
			get
			{
				return Utils.VMath.ToDeg( phi );
			}
			// Goes through phi, so degree input gets the same normalization, undo snapshot and
			// physics rerun.
			set
			{
				phi = Utils.VMath.ToRad( value );
			}
		}

		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Contact" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cfriction", "friction", "Contact" ) ]
		public virtual double friction
		{
			get
			{
				return collisionParams.friction;
			}
			set
			{
				// Limited by Interval to 0.01 and 2, the same bounds as the friction track bar.
				value = Utils.VMath.Interval( value, 0.01, 2 );
				if ( collisionParams.friction != value )
				{
					OnPreChange();
					collisionManager.HoldCollisions();
					if ( UndoRedo.Hold.holdGlobal.holding )
						UndoRedo.Hold.holdGlobal.Put( new DrawCollision.Restore_Collision( this ) );

					collisionParams.friction = value;
				
					ApplyParams();
					OnPostChange();
				}
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Contact" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cimpulse", "impulse [Ns]", "Contact" ) ]
		public double impulse
		{
			get
			{
				return collisionParams.impulse.r;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Contact" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cedeform", "deformation energy [J]", "Contact" ) ]
		public double Edeform
		{
			get
			{
				// Uses the raw EES values, not the ToKMH ones. For example, EES1 = 10, m1 = 1000
				// and EES2 = 0 give 10·10·1000/2 = 50000.
				return ( collisionParams.EES1 * collisionParams.EES1 * first.massTotal + collisionParams.EES2 * collisionParams.EES2 * second.massTotal ) / 2;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Contact" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cdeltav", "delta v [km/h]", "Contact" ) ]
		public double deltaV
		{
			get
			{
				// Adds omega times the normal of the dist…io vector to each object's outgoing
				// velocity, subtracts object 2's result from object 1's, and reports the length of
				// the difference through ToKMH.
				return Utils.VMath.ToKMH( ( collisionParams.v1out + collisionParams.dist1io.normal * collisionParams.omega1out - collisionParams.v2out - collisionParams.dist2io.normal * collisionParams.omega2out ).r );
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 1" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cname1", "name", "Object 1" ) ]
		public string name1
		{
			get
			{
				return first.number.ToString() + ": " + first.name;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 1" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cdeltav1", "delta v [km/h]", "Object 1" ) ]
		public double deltaV1
		{
			get
			{
				return Utils.VMath.ToKMH( ( collisionParams.v1out - collisionParams.v1in ).r );
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 1" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cees1", "EES [km/h]", "Object 1" ) ]
		public double EES1
		{
			get
			{
				return Utils.VMath.ToKMH( collisionParams.EES1 );
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 1" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cees1user", "EES [km/h] - defined", "Object 1" ) ]
		public double EES1user
		{
			// When only EES2user is set, EES1user is derived so that the sum of mass times EES
			// squared stays the same. Otherwise the stored value is returned, and 0 there means
			// not defined.
			get
			{
				try
				{
					CollisionParams cp = collisionParams;
					if ( cp.EES1user <= 0 && cp.EES2user > 0 && first != null && second != null )
					{
						// Example: m1 = 1000, m2 = 1500, EES1 = 10, EES2 = 8, EES2user = 6 give
						// 100000 + 96000 − 54000 = 142000, divided by 1000 is 142, and the square
						// root is about 11.92 before ToKMH. Math.Max clamps a negative remainder
						// to 0 so Sqrt cannot return NaN.
						double m1 = first.massTotal;
						double m2 = second.massTotal;
						/*
						 EES1 * EES1 * m1 + EES2 * EES2 * m2 = EES1user * EES1user * m1 + EES2user2 * m2
						*/
						return Utils.VMath.ToKMH( System.Math.Sqrt( System.Math.Max( m1 * cp.EES1 * cp.EES1 + m2 * cp.EES2 * cp.EES2 - m2 * cp.EES2user * cp.EES2user, 0 ) / m1 ) );
					}
				}
				catch ( System.Exception ex )
				{
					// Any exception, for example from the mass lookups, is logged and the getter
					// shows 0.
					System.Console.Error.WriteLine( ex );
					return 0;
				}
				return Utils.VMath.ToKMH( collisionParams.EES1user );
			}
			set
			{
				// Negative input becomes 0 before ToMS. Setting 0 therefore clears the user value,
				// and the getter goes back to deriving it.
				value = Utils.VMath.ToMS( System.Math.Max( value, 0 ) );
				if ( collisionParams.EES1user != value )
				{
					OnPreChange();
					if ( UndoRedo.Hold.holdGlobal.holding )
						UndoRedo.Hold.holdGlobal.Put( new DrawCollision.Restore_EESuser( this ) );

					collisionParams.EES1user = value;
					// Outside undo and redo, defining EES1user clears EES2user, so only one side
					// is user-defined and the other is derived by its getter.
					if ( !UndoRedo.Hold.holdGlobal.undoing && !UndoRedo.Hold.holdGlobal.redoing )
						collisionParams.EES2user = 0;

					OnPostChange();
				}
			}
		}

		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 1" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cv1in", "v pre-impact [km/h]", "Object 1" ) ]
		public double v1in
		{
			get
			{
				return Utils.VMath.ToKMH( collisionParams.v1in.r );
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 1" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cv1out", "v post-impact [km/h]", "Object 1" ) ]
		public double v1out
		{
			get
			{
				return Utils.VMath.ToKMH( collisionParams.v1out.r );
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 1" )]
		[ XmlIgnore ]
		[ Lang.Translate( "comega1in", "omega pre-impact [rad/s]", "Object 1" ) ]
		public double omega1in
		{
			get
			{
				return collisionParams.omega1in;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 1" )]
		[ XmlIgnore ]
		[ Lang.Translate( "comega1out", "omega post-impact [rad/s]", "Object 1" ) ]
		public double omega1out
		{
			get
			{
				return collisionParams.omega1out;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 1" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cdeform1", "deformation [m]", "Object 1" ) ]
		public double deform1
		{
			get
			{
				return collisionParams.deform1;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 1" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cgev1", "GEV", "Object 1" ) ]
		public double GEV1
		{
			get
			{
				// Returns 0 when EES1 is exactly zero, so the ratio never divides by zero. GEV2
				// does the same for object 2.
				if ( EES1 == 0 )
					return 0;
				return deltaV1 / EES1;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 2" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cname2", "name", "Object 2" ) ]
		public string name2
		{
			get
			{
				return second.number.ToString() + ": " + second.name;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 2" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cdeltav2", "delta v [km/h]", "Object 2" ) ]
		public double deltaV2
		{
			get
			{
				return Utils.VMath.ToKMH( ( collisionParams.v2out - collisionParams.v2in ).r );
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 2" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cees2", "EES [km/h]", "Object 2" ) ]
		public double EES2
		{
			get
			{
				return Utils.VMath.ToKMH( collisionParams.EES2 );
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 2" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cees2user", "EES [km/h] - defined", "Object 2" ) ]
		public double EES2user
		{
			get
			{
				try
				{
					CollisionParams cp = collisionParams;
					// Whenever EES1user is positive it wins, and EES2user is derived from the
					// energy balance even if a stored EES2user exists.
					if ( cp.EES1user > 0 && first != null && second != null )
					{
						// compute EES2user from EES1user
						double m1 = first.massTotal;
						// Example: m1 = 1000, m2 = 1500, EES1 = 10, EES2 = 8, EES1user = 12 give
						// 196000 − 144000 = 52000, divided by 1500 is about 34.67, and the square
						// root is about 5.89 before ToKMH.
						double m2 = second.massTotal;
						/*
						 EES1 * EES1 * m1+EES2 * EES2 * m2 = EES1user * EES1user * m1 + EES2user * EES2user * m2 
						*/
						return Utils.VMath.ToKMH( System.Math.Sqrt( System.Math.Max( m1 * cp.EES1 * cp.EES1 + m2 * cp.EES2 * cp.EES2 - m1 * cp.EES1user * cp.EES1user, 0 ) / m2 ) );
					}
				}
				catch ( System.Exception ex )
				{
					System.Console.Error.WriteLine( ex );
					return 0;
				}
				return Utils.VMath.ToKMH( collisionParams.EES2user );
			}
			set
			{
				value = Utils.VMath.ToMS( System.Math.Max( value, 0 ) );
				if ( collisionParams.EES2user != value )
				{
					OnPreChange();
					if ( UndoRedo.Hold.holdGlobal.holding )
						UndoRedo.Hold.holdGlobal.Put( new DrawCollision.Restore_EESuser( this ) );

					// The partner is cleared before the new value is stored. This is the mirror of
					// EES1user, so that entering EES2user makes it the defined side.
					if ( !UndoRedo.Hold.holdGlobal.undoing && !UndoRedo.Hold.holdGlobal.redoing )
						collisionParams.EES1user = 0;
					collisionParams.EES2user = value;
					OnPostChange();
				}
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 2" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cv2in", "v pre-impact [km/h]", "Object 2" ) ]
		public double v2in
		{
			get
			{
				return Utils.VMath.ToKMH( collisionParams.v2in.r );
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 2" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cv2out", "v post-impact [km/h]", "Object 2" ) ]
		public double v2out
		{
			get
			{
				return Utils.VMath.ToKMH( collisionParams.v2out.r );
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 2" )]
		[ XmlIgnore ]
		[ Lang.Translate( "comega2in", "omega pre-impact [rad/s]", "Object 2" ) ]
		public double omega2in
		{
			get
			{
				return collisionParams.omega2in;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 2" )]
		[ XmlIgnore ]
		[ Lang.Translate( "comega2out", "omega post-impact [rad/s]", "Object 2" ) ]
		public double omega2out
		{
			get
			{
				return collisionParams.omega2out;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 2" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cdeform2", "deformation [m]", "Object 2" ) ]
		public double deform2
		{
			get
			{
				return collisionParams.deform2;
			}
		}
		[MergableProperty( false )]
		[Browsable( true )]
		[Category( "Object 2" )]
		[ XmlIgnore ]
		[ Lang.Translate( "cgev2", "GEV", "Object 2" ) ]
		public double GEV2
		{
			get
			{
				if ( EES2 == 0 )
					return 0;
				return deltaV2 / EES2;
			}
		}
		#endregion

		#region Overrides DrawObject
		/// <summary>
		/// Builds a multi-line summary of both objects and the contact. If anything throws, such as
		/// a missing object or document, the base tooltip is used instead.
		/// </summary>
		public override string GetToolTip( PointF pt, int handle, bool capture )
		{
			double v1in, v1out, v2in, v2out;
			double EES1user;
			double EES2user;
			string strTT;
			try
			{
				v1in = Utils.VMath.ToKMH( collisionParams.v1in.r );
				v1out = Utils.VMath.ToKMH( collisionParams.v1out.r );
				v2in = Utils.VMath.ToKMH( collisionParams.v2in.r );
				v2out = Utils.VMath.ToKMH( collisionParams.v2out.r );

				// The getters are used, so a derived EES appears in parentheses after the computed
				// EES whenever it is positive.
				EES1user = this.EES1user;
				EES2user = this.EES2user;

				strTT = string.Format( Lang.Language.languageGlobal.GetFormat( "collisioninfo", "{0}: {1}\n--------------------\nv pre-impact: {2} [km/h] / v post-impact: {3} [km/h] / deformation: {4} [m] / EES: {5} [km/h]\n--------------------\n{6}: {7}\n--------------------\nv pre-impact: {8} [km/h] / v post-impact: {9} [km/h] / deformation: {10} [m] / EES: {11} [km/h]\n--------------------\ntime: {12} [s] / restitution: {13} / friction: {14}" ),
					first.number,
					first.name,
					v1in.ToString( "f2" ),
					v1out.ToString( "f2" ),
					collisionParams.deform1.ToString( "f2" ),
					Utils.VMath.ToKMH( collisionParams.EES1 ).ToString( "f2" ) + ( EES1user > 0 ? " (" + EES1user.ToString( "f2" ) + ")" : "" ),
					second.number,
					second.name,
					v2in.ToString( "f2" ),
					v2out.ToString( "f2" ),
					collisionParams.deform2.ToString( "f2" ),
					Utils.VMath.ToKMH( collisionParams.EES2 ).ToString( "f2" ) + ( EES2user > 0 ? " (" + EES2user.ToString( "f2" ) + ")" : "" ),
					t.ToString( "f3" ),
					k.ToString( "f2" ),
					friction.ToString( "f2" ) );
			}
			catch ( Exception )
			{
				return base.GetToolTip( pt, handle, capture );
			}
			return strTT;
		}

		public ulong Hash()
		{
			return CollisionPair.Hash( first, second );
		}
		/// <summary>
		/// Reruns physics after a parameter change. It marks the collision as Manual, reapplies
		/// both objects' physics at this key, applies this collision to the first object, and
		/// limits both objects' validKeyToRecursive to this key.
		/// </summary>
		public void ApplyParams()
		{
			collisionState |= CollisionState.Manual;
			first.ApplyPhysics( key, false );
			second.ApplyPhysics( key, false );
			first.ApplyManualCollision( this );
			first.validKeyToRecursive = key;
			second.validKeyToRecursive = key;

			// Document-wide physics update, run after both objects have been prepared at this key.
			document.UpdatePhysics();
		}
		/// <summary>
		/// Returns the other participant, or null when the given object is not part of this
		/// collision.
		/// </summary>
		public virtual DrawDynaObject Collide( DrawDynaObject dynaObject )
		{
			if ( dynaObject == first )
				return second;
			else if ( dynaObject == second )
				return first;
			return null;
		}
		public override Cursor GetHandleCursor( int handle )
		{
			switch ( handle )
			{
				case 0: // Move origin
					return cursorFinger;
				case 1: // Phi
				case 2: // Friction
					return cursorRotate;
				case 3: // Restitution
					return cursorMove;
				default:
					break;
			}
			return cursorSelect;
		}
		public override PointF GetHandlePosition( int handle )
		{
			switch ( handle )
			{
				case 1: // Phi
					// Phi handle: the end of the contact plane, half the plane size from the
					// origin along phi.
					return ( ( impulseOrigin + vector2.polar( Theme.themeGlobal.contactPlaneSize / 2, phi ) ) * 100 ).toPointFnegY();
				case 2: // Friction
					// Friction handle: one edge of the friction cone, size/3 from the origin at
					// phi + π/2 + atan(friction).
					return ( ( impulseOrigin + vector2.polar( Theme.themeGlobal.contactPlaneSize / 3, phi + System.Math.Atan( friction ) + System.Math.PI / 2 ) ) * 100 ).toPointFnegY();
				case 3: // Restitution
					// Restitution handle: the midpoint of the two cone edges, scaled by k / rangeK
					// + 0.5. With friction 1 it lies on phi + π/2 at (size/3)·cos(π/4)·(k/2 +
					// 0.5).
					return ( ( impulseOrigin + ( vector2.polar( Theme.themeGlobal.contactPlaneSize / 3, phi + System.Math.Atan( friction ) + System.Math.PI / 2 ) + vector2.polar( Theme.themeGlobal.contactPlaneSize / 3, phi - System.Math.Atan( friction ) + System.Math.PI / 2 ) ) / 2 * ( k / rangeK + 0.5 ) ) * 100 ).toPointFnegY();
				case 0: // Move origin
				default:
					break;
			}
			return ( impulseOrigin * 100 ).toPointFnegY();
		}
		public override void SetHandlePosition( int handle, PointF pt )
		{
			// Reverses the drawing transform: divides by 100 and negates y. Each assignment below
			// goes through a property setter, so it gets limits, undo and ApplyParams.
			vector2 wpt = new vector2( pt.X / 100, -pt.Y / 100 );
			collisionState |= CollisionState.Manual;
			switch ( handle )
			{
				case 0: // Move origin
					impulseOrigin = wpt;
					break;
				case 1: // Phi
					// The new phi is the direction from the origin to the dragged point.
					phi = ( wpt - impulseOrigin ).phi;
					break;
				case 2: // Friction
					wpt -= impulseOrigin;
					// The point is rotated into the contact frame, and the tangent of its angle
					// becomes the friction, which inverts the atan used in GetHandlePosition.
					wpt.phi -= phi - System.Math.PI / 2;
					friction = System.Math.Tan( wpt.abs().phi );
					break;
				case 3: // Restitution
					wpt -= impulseOrigin;
					wpt.phi -= phi;
					// After rotating by −phi, y is the distance along the normal. Dividing by the
					// midpoint length cos(atan f)·size/3, subtracting 0.5 and multiplying by
					// rangeK gives k. For example, size 3, friction 1 and y ≈ 0.707 give (1 −
					// 0.5)·2 = 1.
					k = ( System.Math.Abs( wpt.y ) / System.Math.Abs( System.Math.Cos( System.Math.Atan( friction ) ) * Theme.themeGlobal.contactPlaneSize / 3 ) - 0.5 ) * rangeK;
					break;
			}
		}
		public override int Hit( PointF pt )
		{
			// A fixed (0.05, 0.05) vector mapped through the renderer's inverse transform becomes
			// the pick tolerance in drawing units, so it follows the current zoom.
			PointF[] ptsHit =
			{
				new PointF( .05f ,.05f )
			};
			document.documentControl.renderer.transformInvert.TransformVectors( ptsHit );
			vector2 pto = new vector2( pt.X / 100, -pt.Y / 100 ) - impulseOrigin;

			// closed range
			if ( pto.r > ( Theme.themeGlobal.contactPlaneSize / 2 ) )
				return -1;

			// Phi Point
			vector2 ptTest = new vector2( ptsHit[ 0 ] );
			// Each test below moves or rotates pto into a handle's frame. The order decides
			// priority when handles overlap: phi first, then restitution, then friction, then
			// origin.
			pto.phi -= phi;
			ptTest.x = ( Theme.themeGlobal.contactPlaneSize / 2 + ptsHit[ 0 ].X );
			if ( pto.testPointIn( ptTest ) )
				return 1;

			// friction and restitution Points
			double r = Theme.themeGlobal.contactPlaneSize / 3 * ( k / rangeK + 0.5 );
			// Restitution is tested at both ends, above and below the plane, because the drawn
			// cone is mirrored through the origin.
			pto.y -= System.Math.Cos( System.Math.Atan( friction ) ) * r;
			ptTest.x = System.Math.Sin( System.Math.Atan( friction ) ) * r + ptsHit[ 0 ].X;
			if ( pto.testPointIn( ptTest ) )
				return 3;
			// Twice the offset moves pto to the mirrored side. The next step subtracts it again to
			// get back to the plane.
			pto.y += System.Math.Cos( System.Math.Atan( friction ) ) * r * 2;
			if ( pto.testPointIn( ptTest ) )
				return 3;

			// friction point
			pto.y -= System.Math.Cos( System.Math.Atan( friction ) ) * r;
			// Rotated by π/2 − atan(friction) to line up with one cone edge, and later by
			// 2·atan(friction) to line up with the other.
			pto.phi += System.Math.PI / 2 - System.Math.Atan( friction );
			ptTest.x = Theme.themeGlobal.contactPlaneSize / 3 + ptsHit[ 0 ].X;
			if ( pto.testPointIn( ptTest ) )
				return 2;
			pto.phi += System.Math.Atan( friction ) * 2;
			if ( pto.testPointIn( ptTest ) )
				return 2;

			// origin
			if ( pto.r < ( Theme.themeGlobal.contactPlaneSize / 6 ) )
				return 0;

			// no point hit
			return -1;
		}
		public override void Invalidate()
		{
			base.Invalidate();
			if ( first != null )
				first.Invalidate( key, offsetToPrevKey );
			if ( second != null )
				second.Invalidate( key, offsetToPrevKey );
			if ( document.drawContact )
			{
				// Time at the key plus the document's contact offset, converted back to a key and
				// clamped to 0 to numKeys − 1. With 50 keys, a result of 53 becomes 49 and −2
				// becomes 0.
				int keyContact = System.Math.Min( System.Math.Max( document.GetKeyFromTime( document.GetTimeFromKey( key, offsetToPrevKey ) + document.contactOffset ), 0 ), document.numKeys - 1 );
				if ( first != null )
					first.Invalidate( keyContact, offsetToPrevKey );
				if ( second != null )
					second.Invalidate( keyContact, offsetToPrevKey );
			}
		}
		public override void Draw( IRenderer renderer, DrawingStyle drawingStyle )
		{
			// test if there is no collision
			if ( 0 == ( collisionState & CollisionState.Active ) )
				return;

			// An active object is also drawn with hit styling, so the impulse and contact plane
			// appear for it as well.
			if ( 0 != ( drawingStyle & DrawingStyle.ActiveObject ) )
				drawingStyle |= ( DrawingStyle.HitObject );

			// draw hover/select highlight stuff
			if ( 0 != ( drawingStyle & ( DrawingStyle.Selection | DrawingStyle.HitObject ) ) )
			{
				if ( first != null )
					first.Draw( renderer, DrawingStyle.ActiveObject, key, offsetToPrevKey );
				if ( second != null )
					second.Draw( renderer, DrawingStyle.ActiveObject, key, offsetToPrevKey );
			}

			// draw objects at contact key
			if ( 0 != ( drawingStyle & ( DrawingStyle.ActiveObject ) ) )
			{
				// Same clamped contact key as in Invalidate, so what is drawn and what is
				// repainted stay in step.
				int keyContact = System.Math.Min( System.Math.Max( document.GetKeyFromTime( document.GetTimeFromKey( key, offsetToPrevKey ) + document.contactOffset ), 0 ), document.numKeys - 1 );
				if ( first != null )
					first.Draw( renderer, DrawingStyle.ActiveObject, keyContact, offsetToPrevKey );
				if ( second != null )
					second.Draw( renderer, DrawingStyle.ActiveObject, keyContact, offsetToPrevKey );
			}

			// test if out of renderer canvas
			if ( Cull( renderer ) )
				return;

			// transform objects points
			vector2 pt = collisionParams.impulseOrigin * 100;

			// paint impulse
			if ( 0 != ( drawingStyle & ( DrawingStyle.Selection | DrawingStyle.HitObject ) ) )
			{
				double impulseFullR = collisionParams.impulseFull.r;
				// The impulse is scaled by the length of impulseFull, or by 1 when that length is
				// zero, so no division by zero happens. It is then rotated by phi and scaled to
				// size/6.
				vector2 impulsef = ( ( collisionParams.impulse / ( ( impulseFullR != 0 ) ? impulseFullR : 1 ) ).transform( phi ) * Theme.themeGlobal.contactPlaneSize / 6 ) * 100;
				// Rotated by π to give the opposite direction, so the second object's arrow points
				// against the first one's.
				vector2 impulser = impulsef.transform( System.Math.PI );
				renderer.DrawLine( first.colorPenForceOriented, (float)pt.x, (float)-pt.y, (float)( pt.x + impulsef.x ), (float)( -( pt.y + impulsef.y ) ) );
				renderer.DrawLine( second.colorPenForceOriented, (float)pt.x, (float)-pt.y, (float)( pt.x + impulser.x ), (float)( -( pt.y + impulser.y ) ) );
			}

			// paint friction & restitution cone
			if ( 0 != ( drawingStyle & ( DrawingStyle.Selection | DrawingStyle.HitObject | DrawingStyle.InactiveObject ) ) )
			{
				// Inactive styling takes priority and uses the inactive cone pen. Otherwise a
				// selected collision uses the selection pen, and any other uses the friction cone
				// pen.
				Pen penCone = ( drawingStyle & DrawingStyle.InactiveObject ) == 0 ? ( ( drawingStyle & DrawingStyle.Selection ) != 0 ) ? Theme.themeGlobal.selectionPen : Theme.themeGlobal.frictionConePen : Theme.themeGlobal.frictionConePenInactive;
				// Inactive cones are drawn at half size: size/6 instead of size/3.
				double Size = ( ( drawingStyle & DrawingStyle.InactiveObject ) == 0 ) ? Theme.themeGlobal.contactPlaneSize / 3 : Theme.themeGlobal.contactPlaneSize / 6;
				vector2 ptp = vector2.polar( Size, phi + System.Math.Atan( friction ) + System.Math.PI / 2 ) * 100;
				vector2 ptm = vector2.polar( Size, phi - System.Math.Atan( friction ) + System.Math.PI / 2 ) * 100;
				renderer.DrawLine( penCone, (float)( pt.x + ptp.x ), (float)( -( pt.y + ptp.y ) ), (float)( pt.x - ptp.x ), (float)( -( pt.y - ptp.y ) ) );
				renderer.DrawLine( penCone, (float)( pt.x + ptm.x ), (float)( -( pt.y + ptm.y ) ), (float)( pt.x - ptm.x ), (float)( -( pt.y - ptm.y ) ) );
				if ( 0 != ( drawingStyle & DrawingStyle.Selection ) )
				{
					vector2 ptpr = ptp * 0.5;
					vector2 ptmr = ptm * 0.5;
					renderer.DrawLine( Theme.themeGlobal.contactPlanePenSelected, (float)( pt.x + ptpr.x ), (float)( -( pt.y + ptpr.y ) ), (float)( pt.x + ptmr.x ), (float)( -( pt.y + ptmr.y ) ) );
					renderer.DrawLine( Theme.themeGlobal.contactPlanePenSelected, (float)( pt.x - ptpr.x ), (float)( -( pt.y - ptpr.y ) ), (float)( pt.x - ptmr.x ), (float)( -( pt.y - ptmr.y ) ) );
					// The restitution marks use the same k / rangeK + 0.5 factor as handle 3 and
					// the Hit radius, so the drawn mark and the draggable spot line up.
					ptpr = ptp * ( k / rangeK + 0.5 );
					ptmr = ptm * ( k / rangeK + 0.5 );
					renderer.DrawLine( penCone, (float)( pt.x + ptpr.x ), (float)( -( pt.y + ptpr.y ) ), (float)( pt.x + ptmr.x ), (float)( -( pt.y + ptmr.y ) ) );
					renderer.DrawLine( penCone, (float)( pt.x - ptpr.x ), (float)( -( pt.y - ptpr.y ) ), (float)( pt.x - ptmr.x ), (float)( -( pt.y - ptmr.y ) ) );
				}
			}

			// paint contact plane
			if ( 0 != ( drawingStyle & ( DrawingStyle.Selection | DrawingStyle.HitObject ) ) )
			{
				Pen penContactPlane = ( ( drawingStyle & DrawingStyle.Selection ) != 0 ) ? Theme.themeGlobal.contactPlanePenSelected : Theme.themeGlobal.contactPlanePen;
				// The contact plane is a line of full contactPlaneSize through the origin along
				// phi.
				vector2 ptpl = vector2.polar( Theme.themeGlobal.contactPlaneSize / 2, phi ) * 100 + pt;
				vector2 ptpr = vector2.polar( Theme.themeGlobal.contactPlaneSize / 2, phi + System.Math.PI ) * 100 + pt;
				renderer.DrawLine( penContactPlane, (float)ptpl.x, (float)-ptpl.y, (float)ptpr.x, (float)-ptpr.y );
			}
		}
		#endregion

		#region Overrides DrawObjectAuto
		public override bool HasTrackBarMenu()
		{
			return true;
		}
		protected override System.Object InitTrackBarMenu( V.Forms.TrackBarListForm trackBarMenu, PointF pt )
		{
			try
			{
				// Track bars bind to properties by their string names, so renaming phiDeg, k,
				// friction, EES1user or EES2user breaks them. The k and friction ranges match the
				// limits in their setters.
				trackBarMenu.AddTrackBar( this, "phiDeg", 0, 180, 1, Lang.Language.languageGlobal.GetExpresion( "cphi", "phi" ), Lang.Language.languageGlobal.GetExpresion( "deg", "deg" ) );
				trackBarMenu.AddTrackBar( this, "k", -0.99, 1, 0.01, Lang.Language.languageGlobal.GetExpresion( "crest", "restitution" ), "" );
				trackBarMenu.AddTrackBar( this, "friction", 0.01, 2, 0.01, Lang.Language.languageGlobal.GetExpresion( "cfriction", "friction" ), "" );
				trackBarMenu.AddTrackBar( this, "EES1user", 0, 250, 1, Lang.Language.languageGlobal.GetExpresion( "cees1user", "EES1 - defined" ), Lang.Language.languageGlobal.GetExpresion( "km/h", "km/h" ) );
				trackBarMenu.AddTrackBar( this, "EES2user", 0, 250, 1, Lang.Language.languageGlobal.GetExpresion( "cees2user", "EES2 - defined" ), Lang.Language.languageGlobal.GetExpresion( "km/h", "km/h" ) );
				// Both snapshots are taken when the menu opens, before any slider moves, so they
				// hold the values from that moment.
				if ( UndoRedo.Hold.holdGlobal.holding )
				{
					collisionManager.HoldCollisions();
					UndoRedo.Hold.holdGlobal.Put( new DrawCollision.Restore_Collision( this ) );
					UndoRedo.Hold.holdGlobal.Put( new DrawCollision.Restore_EESuser( this ) );
				}
			}
			catch ( System.Exception ex )
			{
				System.Console.Error.WriteLine( ex );
			}
			return trackBarMenu.param;
		}
		protected override void _TrackBarMenu_PreChange( System.Object sender, V.Forms.TrackBar trackbar )
		{
			try
			{
				// The document selection bracket opens before this object's change, and in the
				// post handler it closes after it, so the two brackets stay nested.
				document.OnPreChangeSelection();
				OnPreChange();
			}
			catch ( System.Exception ex )
			{
				System.Console.Error.WriteLine( ex );
			}
		}
		protected override void _TrackBarMenu_PostChange( System.Object sender, V.Forms.TrackBar trackbar )
		{
			try
			{
				OnPostChange();
				document.OnPostChangeSelection();
			}
			catch ( System.Exception ex )
			{
				System.Console.Error.WriteLine( ex );
			}
		}
		#endregion

		#region Overrides XML
		[ XmlAttribute( "id1" ) ]
		[ Browsable( false ) ]
		public uint XMLid1
		{
			get
			{
				return m_first.id;
			}
			// Only records the id during loading. first and second are not set by this setter.
			set
			{
				m_id1 = value;
			}
		}
		[ XmlAttribute( "id2" ) ]
		[ Browsable( false ) ]
		public uint XMLid2
		{
			get
			{
				return m_second.id;
			}
			set
			{
				m_id2 = value;
			}
		}
		[ XmlAttribute( "key" ) ]
		[ Browsable( false ) ]
		public int XMLkey
		{
			get
			{
				return m_key;
			}
			set
			{
				m_key = value;
			}
		}
		[ XmlAttribute( "offset" ) ]
		[ Browsable( false ) ]
		public double XMLoffset
		{
			get
			{
				return m_offsetToPrevKey;
			}
			set
			{
				m_offsetToPrevKey = value;
			}
		}
		[ XmlElement( "ImpulseOriginX" ) ]
		[ Browsable( false ) ]
		public double XMLimpulseOriginX
		{
			get
			{
				return m_collisionParams.impulseOrigin.x;
			}
			set
			{
				m_collisionParams.impulseOrigin.x = value;
			}
		}
		[ XmlElement( "ImpulseOriginY" ) ]
		[ Browsable( false ) ]
		public double XMLimpulseOriginY
		{
			get
			{
				return m_collisionParams.impulseOrigin.y;
			}
			set
			{
				m_collisionParams.impulseOrigin.y = value;
			}
		}
		[ XmlElement( "ImpulseFullDX" ) ]
		[ Browsable( false ) ]
		public double XMLimpulseFullDX
		{
			get
			{
				return m_collisionParams.impulseFull.x;
			}
			set
			{
				m_collisionParams.impulseFull.x = value;
			}
		}
		[ XmlElement( "ImpulseFullDY" ) ]
		[ Browsable( false ) ]
		public double XMLimpulseFullDY
		{
			get
			{
				return m_collisionParams.impulseFull.y;
			}
			set
			{
				m_collisionParams.impulseFull.y = value;
			}
		}
		[ XmlElement( "ImpulseDX" ) ]
		[ Browsable( false ) ]
		public double XMLimpulseDX
		{
			get
			{
				return m_collisionParams.impulse.x;
			}
			set
			{
				m_collisionParams.impulse.x = value;
			}
		}
		[ XmlElement( "ImpulseDY" ) ]
		[ Browsable( false ) ]
		public double XMLimpulseDY
		{
			get
			{
				return m_collisionParams.impulse.y;
			}
			set
			{
				m_collisionParams.impulse.y = value;
			}
		}
		/// <summary>
		/// Velocity components are written to XML after ToKMH and read back with ToMS. The V1in,
		/// V1out, V2in, V2out and EES fields follow the same pattern.
		/// </summary>
		[ XmlElement( "DVX" ) ]
		[ Browsable( false ) ]
		public double XMLdvX
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.dv.x );
			}
			set
			{
				m_collisionParams.dv.x = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "DVY" ) ]
		[ Browsable( false ) ]
		public double XMLdvY
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.dv.y );
			}
			set
			{
				m_collisionParams.dv.y = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "CP1X" ) ]
		[ Browsable( false ) ]
		public double XMLcp1X
		{
			get
			{
				return m_collisionParams.cp1.x;
			}
			set
			{
				m_collisionParams.cp1.x = value;
			}
		}
		[ XmlElement( "CP1Y" ) ]
		[ Browsable( false ) ]
		public double XMLcp1Y
		{
			get
			{
				return m_collisionParams.cp1.y;
			}
			set
			{
				m_collisionParams.cp1.y = value;
			}
		}
		[ XmlElement( "CP2X" ) ]
		[ Browsable( false ) ]
		public double XMLcp2X
		{
			get
			{
				return m_collisionParams.cp2.x;
			}
			set
			{
				m_collisionParams.cp2.x = value;
			}
		}
		[ XmlElement( "CP2Y" ) ]
		[ Browsable( false ) ]
		public double XMLcp2Y
		{
			get
			{
				return m_collisionParams.cp2.y;
			}
			set
			{
				m_collisionParams.cp2.y = value;
			}
		}
		[ XmlElement( "K" ) ]
		[ Browsable( false ) ]
		public double XMLk
		{
			get
			{
				return m_collisionParams.k;
			}
			set
			{
				m_collisionParams.k = value;
			}
		}
		/// <summary>
		/// Phi is stored in the file in degrees and converted with ToRad on load. Like every XML
		/// setter, it writes the field directly, with no change events, undo or ApplyParams.
		/// </summary>
		[ XmlElement( "Phi" ) ]
		[ Browsable( false ) ]
		public double XMLphi
		{
			get
			{
				return Utils.VMath.ToDeg( m_collisionParams.phi );
			}
			set
			{
				m_collisionParams.phi = Utils.VMath.ToRad( value );
			}
		}
		[ XmlElement( "Friction" ) ]
		[ Browsable( false ) ]
		public double XMLfriction
		{
			get
			{
				return m_collisionParams.friction;
			}
			set
			{
				m_collisionParams.friction = value;
			}
		}

		[ XmlElement( "Dist1ioX" ) ]
		[ Browsable( false ) ]
		public double XMLdist1ioX
		{
			get
			{
				return m_collisionParams.dist1io.x;
			}
			set
			{
				m_collisionParams.dist1io.x = value;
			}
		}
		[ XmlElement( "Dist1ioY" ) ]
		[ Browsable( false ) ]
		public double XMLdist1ioY
		{
			get
			{
				return m_collisionParams.dist1io.y;
			}
			set
			{
				m_collisionParams.dist1io.y = value;
			}
		}
		[ XmlElement( "V1inX" ) ]
		[ Browsable( false ) ]
		public double XMLv1inX
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.v1in.x );
			}
			set
			{
				m_collisionParams.v1in.x = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "V1inY" ) ]
		[ Browsable( false ) ]
		public double XMLv1inY
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.v1in.y );
			}
			set
			{
				m_collisionParams.v1in.y = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "V1outX" ) ]
		[ Browsable( false ) ]
		public double XMLv1outX
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.v1out.x );
			}
			set
			{
				m_collisionParams.v1out.x = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "V1outY" ) ]
		[ Browsable( false ) ]
		public double XMLv1outY
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.v1out.y );
			}
			set
			{
				m_collisionParams.v1out.y = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "Omega1in" ) ]
		[ Browsable( false ) ]
		public double XMLomega1in
		{
			get
			{
				return m_collisionParams.omega1in;
			}
			set
			{
				m_collisionParams.omega1in = value;
			}
		}
		[ XmlElement( "Omega1out" ) ]
		[ Browsable( false ) ]
		public double XMLomega1out
		{
			get
			{
				return m_collisionParams.omega1out;
			}
			set
			{
				m_collisionParams.omega1out = value;
			}
		}
		[ XmlElement( "Deform1" ) ]
		[ Browsable( false ) ]
		public double XMLdeform1
		{
			get
			{
				return m_collisionParams.deform1;
			}
			set
			{
				m_collisionParams.deform1 = value;
			}
		}
		[ XmlElement( "EES1" ) ]
		[ Browsable( false ) ]
		public double XMLEES1
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.EES1 );
			}
			set
			{
				m_collisionParams.EES1 = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "EES1user" ) ]
		[ Browsable( false ) ]
		public double XMLEES1user
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.EES1user );
			}
			set
			{
				m_collisionParams.EES1user = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "Dist2ioX" ) ]
		[ Browsable( false ) ]
		public double XMLdist2ioX
		{
			get
			{
				return m_collisionParams.dist2io.x;
			}
			set
			{
				m_collisionParams.dist2io.x = value;
			}
		}
		[ XmlElement( "Dist2ioY" ) ]
		[ Browsable( false ) ]
		public double XMLdist2ioY
		{
			get
			{
				return m_collisionParams.dist2io.y;
			}
			set
			{
				m_collisionParams.dist2io.y = value;
			}
		}
		[ XmlElement( "V2inX" ) ]
		[ Browsable( false ) ]
		public double XMLv2inX
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.v2in.x );
			}
			set
			{
				m_collisionParams.v2in.x = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "V2inY" ) ]
		[ Browsable( false ) ]
		public double XMLv2inY
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.v2in.y );
			}
			set
			{
				m_collisionParams.v2in.y = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "V2outX" ) ]
		[ Browsable( false ) ]
		public double XMLv2outX
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.v2out.x );
			}
			set
			{
				m_collisionParams.v2out.x = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "V2outY" ) ]
		[ Browsable( false ) ]
		public double XMLv2outY
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.v2out.y );
			}
			set
			{
				m_collisionParams.v2out.y = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "Omega2in" ) ]
		[ Browsable( false ) ]
		public double XMLomega2in
		{
			get
			{
				return m_collisionParams.omega2in;
			}
			set
			{
				m_collisionParams.omega2in = value;
			}
		}
		[ XmlElement( "Omega2out" ) ]
		[ Browsable( false ) ]
		public double XMLomega2out
		{
			get
			{
				return m_collisionParams.omega2out;
			}
			set
			{
				m_collisionParams.omega2out = value;
			}
		}
		[ XmlElement( "Deform2" ) ]
		[ Browsable( false ) ]
		public double XMLdeform2
		{
			get
			{
				return m_collisionParams.deform2;
			}
			set
			{
				m_collisionParams.deform2 = value;
			}
		}
		[ XmlElement( "EES2" ) ]
		[ Browsable( false ) ]
		public double XMLEES2
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.EES2 );
			}
			set
			{
				m_collisionParams.EES2 = Utils.VMath.ToMS( value );
			}
		}
		[ XmlElement( "EES2user" ) ]
		[ Browsable( false ) ]
		public double XMLEES2user
		{
			get
			{
				return Utils.VMath.ToKMH( m_collisionParams.EES2user );
			}
			set
			{
				m_collisionParams.EES2user = Utils.VMath.ToMS( value );
			}
		}
		#endregion

		#region Member Variables
		/// <summary>
		/// Source of document and the target of collision lookups in the Restore records. It is
		/// null after Dispose and for instances built by XmlSerializer.
		/// </summary>
		protected CollisionManager m_collisionManager = null;
		protected CollisionState m_collisionState;
		/// <summary>
		/// CollisionParams.empty gives each collision its own new instance, which setters such as
		/// impulseOrigin change in place.
		/// </summary>
		protected CollisionParams m_collisionParams = CollisionParams.empty;
		protected DrawDynaObject m_first;
		protected DrawDynaObject m_second;
		protected uint m_id1;
		protected uint m_id2;
		/// <summary>
		/// Together with m_offsetToPrevKey, this places the collision in time. t, Invalidate and
		/// Draw turn the pair into a time through the document.
		/// </summary>
		protected int m_key;
		protected double m_offsetToPrevKey;
		#endregion
	}

}
