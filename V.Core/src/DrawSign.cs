namespace V.Core
{
	using V.Core.UndoRedo;
	using V.Core.Utils;
	using V.Core.Utils.ComponentModel;
	using V.Forms;

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Xml.Serialization;

	using V.Lang;

	/// <summary>
	/// Provides a class to draw a traffic sign.
	/// </summary>
	[TypeConverter( typeof( DrawTypeConverter ) )]
	[XmlType( "DrawSign" )]
	public class DrawSign : DrawObject
	{
		/// <summary>
		/// The id of the sign in the simulation core.
		/// </summary>
		protected int signId = -1;

		/// <summary>
		/// The shape path of the sign.
		/// </summary>
		protected string shapeName = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawSign"/> class.
		/// </summary>
		public DrawSign()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawSign"/> class.
		/// </summary>
		/// <param name="document"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="shape"></param>
		public DrawSign( DrawDocument document, double x, double y, string shape )
		{
			if ( document == null )
			{
				throw new ArgumentNullException( "document", "document argument in DrawSign constructor is null" );
			}

			// The shape is stored in the field within the same call, so the field and the core
			// start with the same shape; the returned id is what every other call here uses.
			this.signId = NativeSim.signm_AddSign( -1, x, y, this.shapeName = shape );
			this.document = document;

			// The add is recorded only after the core has issued the id, so the undo entry refers
			// to a sign that exists.
			if ( UndoBuffer.holdGlobal.holding )
			{
				UndoBuffer.holdGlobal.Hold( new DrawObject.UndoAdd( this ) );
			}

			this.signalChanged();
		}

		/// <summary>
		/// Removes the sign from the simulation.
		/// </summary>
		/// <param name="document"></param>
		public override void Destroy( DrawDocument document )
		{
			// Evaluation is stopped before the sign is removed, and the scene is then recalculated
			// up to the core's maximum time so results no longer include the sign.
			NativeSim.sim_EvalStop();
			NativeSim.signm_RemoveSign( this.signId );
			Scene.Recalculate( NativeSim.sim_GetMaxTime(), -1, false, -1L );
			System.Diagnostics.Trace.WriteLine( this.GetType(), "destruct signm" );
		}

		/// <summary>
		/// Gets the id of the sign.
		/// </summary>
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public int id
		{
			get
			{
				return this.signId;
			}
		}

		/// <summary>
		/// Gets the priority of the drawing in relation to other drawings on a document.
		/// </summary>
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public override int priority
		{
			get
			{
				// Signs sit in a band above 11000, ordered by id; for example, id 5 gives 11005.
				return 11000 + this.signId;
			}
		}

		/// <summary>
		/// Gets or sets the document that this drawing is contained in.
		/// </summary>
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public override DrawDocument document
		{
			get
			{
				return base.document;
			}
			set
			{
				// Returning early keeps the core from being enabled or disabled twice for the same
				// document.
				if ( base.document == value )
				{
					return;
				}

				// Detaching from a document disables the sign in the core rather than removing it,
				// so reattaching can enable it again.
				if ( value == null )
				{
					NativeSim.signm_Disable(this.signId);
				}
				else
				{
					NativeSim.signm_Enable(this.signId);
				}

				base.document = value;
			}
		}

		/// <summary>
		/// Gets or sets if this drawing is currently selected.
		/// </summary>
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public override bool selected
		{
			get
			{
				return NativeSim.signm_IsSelected(this.signId)!=0;
			}
			set
			{
				// The comparison reads the selection state from the core, not from a cached field.
				if ( this.selected == value )
				{
					return;
				}

				this.signalWillChange();
				this.signalChanged();

				// The undo entry is taken before the core selection changes, so it holds the
				// previous state.
				if ( UndoBuffer.holdGlobal.holding )
				{
					UndoBuffer.holdGlobal.Hold( new DrawObject.UndoSelect( this ) );
				}

				if (value)
				{
					NativeSim.signm_Select(this.signId);
				}
				else
				{
					NativeSim.signm_Deselect(this.signId);
				}

				this.signalChanged();
				// This runs after the core selection has changed, so it sees the new state.
				this.adjustSelectionFinished();
			}
		}

		/// <summary>
		/// Gets or sets the x position.
		/// </summary>
		[ XmlIgnore ]
		[ MergableProperty( true ), V.Core.Utils.Editable(-10.00d, 10.00d, 0.01d, false) ]
		[ V.Lang.LocalizedDescription( "x", "x [m]", "Data" ) ]
		[ Browsable( true ) ]
		[ Editor( typeof ( FloatEditor ), typeof ( UITypeEditor ))]
		[ Category( "Data" ) ]
		public double x
		{
			get
			{
				double x, y;

				NativeSim.signm_GetHandlePosition(this.signId,0, out x, out y);
				// The grid shows the position relative to the document origin; for example, a core
				// x of 12.5 with vbm_x 10 is shown as 2.5, and the setter adds the 10 back.
				return x - this.document.vbm_x;
			}
			set
			{
				// An exact double comparison means that any different value, however small the
				// difference, is written and recorded for undo.
				if (this.x == value)
				{
					return;
				}

				this.beginChange();
				if( UndoBuffer.holdGlobal.holding )
				{
					UndoBuffer.holdGlobal.Hold(new DrawObject.UndoMove(this, 0));
				}
				
				double y;
				double nmm;
								
				// The current y is read back so that only x changes; the old x is discarded.
				NativeSim.signm_GetHandlePosition(this.signId,0, out nmm, out y);
				NativeSim.signm_SetHandlePosition(this.signId,0, value + this.document.vbm_x, y);
				
				this.signalChanged();
				this.invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the y position.
		/// </summary>
		[ XmlIgnore ]
		[ MergableProperty( true ), V.Core.Utils.Editable(-10.00d, 10.00d, 0.01d, false) ]
		[ V.Lang.LocalizedDescription( "y", "y [m]", "Data" ) ]
		[ Browsable( true ) ]
		[ Editor( typeof ( FloatEditor ), typeof ( UITypeEditor ))]
		[ Category( "Data" ) ]
		public double y
		{
			get
			{
				double x, y;

				NativeSim.signm_GetHandlePosition(this.signId,0, out x, out y);
				return y - this.document.vbm_y;
			}
			set
			{
				if (this.y == value)
				{
					return;
				}

				this.beginChange();
				if( UndoBuffer.holdGlobal.holding )
				{
					UndoBuffer.holdGlobal.Hold(new DrawObject.UndoMove(this, 0));
				}
				
				double x;
				double nmm;

				// The current x is kept so that only y changes.
				NativeSim.signm_GetHandlePosition(this.signId,0, out x, out nmm);
				NativeSim.signm_SetHandlePosition(this.signId,0, x, value + this.document.vbm_y);
				
				this.signalChanged();
				this.invalidate();
			}
		}

		/// <summary>
		/// Gets the z position.
		/// </summary>
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public double z
		{
			get
			{
				// Like x and y, z is offset by the document origin; it is read-only here.
				return NativeSim.signm_GetZ(this.signId) - this.document.vbm_z;
			}
		}

		/// <summary>
		/// Gets or sets the angle.
		/// </summary>
		[ XmlIgnore ]
		[ MergableProperty( false ), V.Core.Utils.Editable(-180.00d, 180.00d, 1.00d) ]
		[ V.Lang.LocalizedDescription( "phi", "phi [deg]", "Data" ) ]
		[Browsable(true)]
		[Editor(typeof(FloatEditor), typeof(UITypeEditor)), Category("Data")]
		public double phi
		{
			get
			{
				double b;
				
				NativeSim.signm_GetOrientation(this.signId, out b);
				// The core angle is constrained before being converted to degrees for display.
				return Helpers.toDegrees(Helpers.constrain(b));
			}
			set
			{
				if ( this.phi == value )
				{
					return;
				}

				this.beginChange();
				if ( UndoBuffer.holdGlobal.holding )
				{
					UndoBuffer.holdGlobal.Hold( new DrawSign.EditAttribs( this ) );
				}

				// The third argument is 0 here, while keyboard changes pass 1 on their final step.
				NativeSim.signm_SetOrientation(this.signId,Helpers.toRadians(value),0);

				this.signalChanged();
				this.invalidate();
			}
		}

		[V.Core.Utils.Editable(0.02, 10.0)]
		[V.Lang.LocalizedDescription("length", "length [m]", "Data")]
		[Category("Data")]
		[MergableProperty(true)]
		[XmlIgnore]
		[Editor(typeof(FloatEditor), typeof(UITypeEditor))]
		[Browsable(true)]
		public virtual double length
		{
			get
			{
				double a,b,c;
				NativeSim.signm_GetSize(this.signId, out a, out b, out c);
				return a;
			}
			set
			{
				// Input is clamped to 0.02 to 100 before the comparison; for example, 0.001
				// becomes 0.02 and 150 becomes 100. An out-of-range value that clamps to the
				// current size therefore changes nothing and records no undo entry.
				double a = Helpers.constrain( value, 0.02d, 100d );

				if ( this.length == a )
				{
					return;
				}

				this.beginChange();
				if( UndoBuffer.holdGlobal.holding )
				{
					UndoBuffer.holdGlobal.Hold(new EditAttribs(this));
				}
				
				double b,c;
				double b1;
				// The other two sizes are read back so that only the length changes.
				NativeSim.signm_GetSize(this.signId, out b1, out b,out c);
				
				NativeSim.signm_SetSize(this.signId, a, b,c);
				
				this.signalChanged();
				this.invalidate();
			}
		}
		[Browsable(true), V.Core.Utils.Editable(0.02, 10.0), V.Lang.LocalizedDescription("width", "width [m]", "Data"), Category("Data"), XmlIgnore, MergableProperty(true), Editor(typeof(FloatEditor), typeof(UITypeEditor))]
		public virtual double width
		{
			get
			{
				double a,b,c;
				NativeSim.signm_GetSize(this.signId, out a, out b, out c);
				return b;
			}
			set
			{
				double b = Helpers.constrain( value, 0.02d, 100d );

				if ( this.width == b )
				{
					return;
				}
				this.beginChange();
				if( UndoBuffer.holdGlobal.holding )
				{
					UndoBuffer.holdGlobal.Hold(new EditAttribs(this));
				}
				
				double a1,c1;
				double c2;
				// Length and height are kept; only the width is replaced.
				NativeSim.signm_GetSize(this.signId, out a1, out c2,out c1);
				
				NativeSim.signm_SetSize(this.signId, a1,b,c1);
				
				this.signalChanged();
				this.invalidate();
			}
		}

		[V.Core.Utils.Editable(0.02, 20.0)]
		[ Browsable( true ), Category("Data"), XmlIgnore, MergableProperty(true), Editor(typeof(FloatEditor), typeof(UITypeEditor)), V.Lang.LocalizedDescription("height", "height [m]", "Data")]
		public virtual double height
		{
			get
			{
				double a,b,c;
				NativeSim.signm_GetSize(this.signId, out a, out b, out c);
				return c;
			}
			set
			{
				double a = Helpers.constrain( value, 0.02d, 100d );
				
				if ( this.height == a )
				{
					return;
				}

				this.beginChange();
				if( UndoBuffer.holdGlobal.holding )
				{
					UndoBuffer.holdGlobal.Hold(new EditAttribs(this));
				}
				
				double b1,c1;
				double a2;
				// Length and width are kept; only the height is replaced.
				NativeSim.signm_GetSize(this.signId, out a2, out b1,out c1);
				
				NativeSim.signm_SetSize(this.signId, a2, b1,a);
				
				this.signalChanged();
				this.invalidate();
			}
		}

		[ XmlIgnore ]
		[ Browsable( false ) ]
		public string shapePath
		{
			get
			{
				return this.shapeName;
			}
			set
			{
				if (this.shapeName == value)
				{
					return;
				}

				// Drawing is suspended while the core loads the new shape, and the wait cursor
				// covers the load.
				this.suspendDrawing();
				if (UndoBuffer.holdGlobal.holding)
				{
					UndoBuffer.holdGlobal.Hold(new DrawSign.EditParams(this));
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				// The field and the core are updated together, so shapePath returns the value just
				// passed to the core.
				NativeSim.signm_SetShape(signId, this.shapeName=value);

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

				this.resumeDrawing();
				this.signalChanged();
			}
		}

		/// <summary>
		/// Returns a string that represents the current <see cref="DrawSign"/>.
		/// </summary>
		/// <param name="deltaX"></param>
		/// <param name="deltaY"></param>
		/// <param name="handle"></param>
		/// <param name="displayInView"></param>
		/// <returns></returns>
		public override string GetDisplayText( double deltaX, double deltaY, int handle, bool displayInView )
		{
			try
			{
				// Only handle 0 gets a position text; any exception, such as one from a missing
				// document, falls through to the base text.
				if ( handle == 0)
				{
					double a, b;

					NativeSim.signm_GetHandlePosition(signId,handle, out a, out b);

					// Positions are shown with two decimals, relative to the document origin; for
					// example, a core x of 3.456 with origin 1 is shown as 2.46.
					return string.Format( "x: {0} m; y: {1} m", ( a - this.document.vbm_x).ToString( "f2" ), ( b - this.document.vbm_y ).ToString( "f2" ) );
				}
			}
			catch ( Exception )
			{
			}

			return base.GetDisplayText( deltaX, deltaY, handle, displayInView );
		}

		/// <summary>
		/// Returns the cursor to use for the given handle.
		/// </summary>
		/// <param name="handle">Index of a valid handle.</param>
		/// <returns>The cursor to display.</returns>
		public override System.Windows.Forms.Cursor GetHandleCursor( int handle )
		{
			// Handle 0 moves the sign; every other handle rotates it.
			if ( handle == 0 )
			{
				return System.Windows.Forms.Cursors.NoMove2D;
			}

			return DrawObject.cursorRotate;
		}

		/// <summary>
		/// Returns true if distinct handle resizing is allowed.
		/// </summary>
		/// <param name="handle">The handle to check.</param>
		/// <returns>True if re-sizeable; otherwise false.</returns>
		public override bool IsHandleStretchable( int handle )
		{
			return false;
		}

		/// <summary>
		/// Gets the drawing's information when it is about to change with the keyboard.
		/// </summary>
		/// <param name="handle">The handle being changed.</param>
		/// <param name="angle">The angle of the drawing.</param>
		/// <param name="size">Always zero.</param>
		/// <param name="x">The x position.</param>
		/// <param name="y">The y position.</param>
		public override void GetKeyChangeData( int handle, out double angle, out double size, out double x, out double y )
		{
			size = 0;
			
			// These are raw core coordinates with no document offset, and the angle is in the
			// core's units, not degrees.
			NativeSim.signm_GetHandlePosition(this.signId, 0, out x, out y);
			NativeSim.signm_GetOrientation(this.signId, out angle);
		}

		/// <summary>
		/// Sets the drawing's information when it changes with the keyboard.
		/// </summary>
		/// <param name="handle">The handle being changed.</param>
		/// <param name="angle">The angle of the drawing.</param>
		/// <param name="x">The x position.</param>
		/// <param name="y">The y position.</param>
		/// <param name="size">The size of the drawing.</param>
		/// <param name="relative">Indicates if the angle is added to the current one.</param>
		/// <param name="finish">Indicates if this is the final change.</param>
		public override void SetKeyChangeData( int handle, double angle, double x, double y, double size, bool relative, bool finish )
		{
			this.beginChange();
			if( UndoBuffer.holdGlobal.holding )
			{
				UndoBuffer.holdGlobal.Hold( new DrawSign.EditAttribs( this ) );
			}

			double h;
			NativeSim.signm_GetOrientation(this.signId, out h);
			// When relative is set, the angle is added to the current one; for example, a current
			// value of 1.0 plus 0.1 gives 1.1. The finish flag is passed on to the core as 1 or 0.
			NativeSim.signm_SetOrientation(this.signId, relative? h+angle :angle , finish?1:0);

			this.signalChanged();
			this.invalidate();
		}

		/// <summary>
		/// Returns a handle relative to the supplied point.
		/// </summary>
		/// <param name="x">The x co-ordinate to check.</param>
		/// <param name="y">The y co-ordinate to check.</param>
		/// <returns>The handle number found at the point.</returns>
		public override int PointOnHandle( double x, double y )
		{
			return Scene.HitTestSign( x, y, this.signId );
		}

		/// <summary>
		/// Gets the handle's position.
		/// </summary>
		/// <param name="i">The handle to check.</param>
		/// <returns>The position of the handle.</returns>
		public override PointF GetHandlePosition( int i )
		{
			double x, y;

			NativeSim.signm_GetHandlePosition(this.signId, i, out x, out y);
			// The core doubles are narrowed to float for drawing.
			return new PointF((float)x, (float)y);
		}

		/// <summary>
		/// Ajusts the handle's position.
		/// </summary>
		/// <param name="i">The handle to alter.</param>
		/// <param name="point">The new position.</param>
		/// <param name="lastPoint">Indicates if this is the last point dragged.</param>
		public override void AjustHandlePosition( int i, PointF point, bool lastPoint )
		{
			// Only handle 0 can be dragged; drags on other handles are ignored.
			if (i == 0)
			{
				// Equal positions record no undo entry and send nothing to the core.
				if (this.GetHandlePosition(i)!=point)
				{
					if( UndoBuffer.holdGlobal.holding )
					{
						UndoBuffer.holdGlobal.Hold( new DrawObject.UndoMove( this, i ) );
					}

					this.beginChange();
					NativeSim.signm_SetHandlePosition(this.signId, i, point.X, point.Y);

					this.signalChanged();
					this.invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates if the drawing <i>wholy</i> fits within the given rectangle.
		/// </summary>
		/// <param name="rect">The rectangle to test.</param>
		/// <returns>True if it does; otherwise false.</returns>
		public override bool ContainsAll( RectangleF rect)
		{
			return Scene.SignInRect(rect, this.signId);
		}

		/// <summary>
		/// Gets a value indicating if this instance has nudging handles.
		/// </summary>
		/// <returns><c>true</c> if this instance has nudging handles; otherwise, <c>false</c>.</returns>
		public override bool HasNudgingHandles()
		{
			return true;
		}

		/// <summary>
		/// Shows the edit attributes.
		/// </summary>
		/// <param name="dialog"></param>
		/// <param name="point"></param>
		protected override object ShowEditor(EditDialog dialog, PointF point)
		{
			try
			{
				// The dialog sliders allow 0.2 to 20 m in 0.1 m steps; values pass through the
				// property setters, which clamp to 0.02 to 100.
				dialog.AddValue(this, "length", 0.2d, 20.0, 0.1d, V.Lang.Translator.Instance().Message("length", "length"),
				V.Lang.Translator.Instance().Message("metre", "m"), new ValueSlider.Option[0]); 

				dialog.AddValue(this, "width", 0.2d, 20.0, 0.1d, V.Lang.Translator.Instance().Message("width", "width"),
				V.Lang.Translator.Instance().Message("metre", "m"), new ValueSlider.Option[0]);

				dialog.AddValue(this, "height", 0.2d, 20.0, 0.1d, V.Lang.Translator.Instance().Message("height", "height"),
				V.Lang.Translator.Instance().Message("metre", "m"), new ValueSlider.Option[0]);

				dialog.AddValue(this, "phi", -180.0, 180.0, 1d, V.Lang.Translator.Instance().Message("phi", "phi"),
				V.Lang.Translator.Instance().Message("deg", "deg"), new ValueSlider.Option[0]);

				// The undo entry is taken after the sliders are added but before the dialog runs,
				// so it holds the angle and size from before editing.
				if ( UndoBuffer.holdGlobal.holding)
				{
					UndoBuffer.holdGlobal.Hold( new DrawSign.EditAttribs( this ) );
				}
			}
			catch ( Exception exception )
			{
				System.Console.Error.WriteLine( exception );
			}
			
			return dialog.Run();
		}

		protected override void OnEditValueChanged(object sender, ValueSlider slider)
		{
			// The scene and the document are refreshed on every slider change, not only when the
			// dialog closes.
			Scene.Refresh();
			this.document.redraw();
		}


		#region Properties Only For Serialization

		/// <summary>
		/// Gets or sets the ID of this instance.
		/// </summary>
		/// <remarks>Only used for serialization.</remarks>
		[XmlAttribute( "id" )]
		[Browsable( false )]
		public int XMLid
		{
			get
			{
				return signId;
			}
			set
			{
				// Setting the id creates the sign in the core at the origin with no shape. Every
				// other XML setter addresses signId, so this must run before them; until it does,
				// signId stays -1.
				signId=NativeSim.signm_AddSign(value,0.0,0.0,null);
			}
		}


		/// <summary>
		/// Gets or sets the x of this instance.
		/// </summary>
		/// <remarks>Only used for serialization.</remarks>
		[XmlAttribute( "x" )]
		[Browsable( false )]
		public double XMLx
		{
			get
			{
				double x, y;

				// The value is saved in core coordinates, without the document offset that x
				// applies.
				NativeSim.signm_GetHandlePosition(this.signId,0, out x, out y);
				return x;
			}
			set
			{
				double x, y;

				// The current position is read before the new x is written.
				NativeSim.signm_GetHandlePosition(this.signId,0, out y, out x);
				NativeSim.signm_SetHandlePosition(signId, 0, value, x);
			}
		}

		/// <summary>
		/// Gets or sets the y of this instance.
		/// </summary>
		/// <remarks>Only used for serialization.</remarks>
		[XmlAttribute( "y" )]
		[Browsable( false )]
		public double XMLy
		{
			get
			{
				double x, y;

				NativeSim.signm_GetHandlePosition(this.signId,0, out x, out y);
				return y;
			}
			set
			{
				double x, y;

				// The current x is kept so that only y is replaced.
				NativeSim.signm_GetHandlePosition(this.signId,0, out x, out y);
				NativeSim.signm_SetHandlePosition(signId,0, x, value);
			}
		}

		/// <summary>
		/// Gets or sets the shape path of this instance.
		/// </summary>
		/// <remarks>Only used for serialization.</remarks>
		[XmlElement( "Shape" )]
		[Browsable( false )]
		public string XMLshape
		{
			get
			{
				// The path is converted when saving and converted back when loading; the loaded
				// path is then searched for in the directory being loaded and in the application
				// root.
				return AppConfig.configGlobal.convertPath(this.shapeName, true);
			}

			set
			{
				try
				{
					// A null shape leaves the current shape unchanged, and any failure is
					// swallowed so that loading continues.
					if (value != null)
					{
						this.shapeName=AppConfig.configGlobal.convertPath(value, false);
						this.shapeName=AppConfig.configGlobal.resolvePath(this.shapeName, this.shapeName, new string[] { Scene.deserializationDir, AppConfig.configGlobal.rootPath });

						NativeSim.signm_SetShape(signId, this.shapeName);
					}
				}
				catch ( Exception )
				{
				}
			}
		}

		/// <summary>
		/// Gets or sets the length of this instance.
		/// </summary>
		/// <remarks>Only used for serialization.</remarks>
		[XmlElement( "Length" )]
		[Browsable( false )]
		public double XMLlength
		{
			get
			{
				// These getters return the property values, but the setters write to the core
				// directly, with no clamping and no undo entry.
				return length;
			}
			set
			{
				double x, y, h;
				NativeSim.signm_GetSize(this.signId, out h, out x, out y);
				NativeSim.signm_SetSize(this.signId, value, x, y);
			}
		}

		/// <summary>
		/// Gets or sets the width of this instance.
		/// </summary>
		/// <remarks>Only used for serialization.</remarks>
		[XmlElement( "Width" )]
		[Browsable( false )]
		public double XMLwidth
		{
			get
			{
				return width;
			}
			set
			{
				double x, y, h;
				NativeSim.signm_GetSize(this.signId, out x, out h, out y);
				NativeSim.signm_SetSize(this.signId, x, value, y);
			}
		}

		/// <summary>
		/// Gets or sets the height of this instance.
		/// </summary>
		/// <remarks>Only used for serialization.</remarks>
		[XmlElement( "Height" )]
		[Browsable( false )]
		public double XMLheight
		{
			get
			{
				double h, w, d;
				NativeSim.signm_GetSize(this.signId, out h, out w, out d);

				// The third size component is the height.
				return d;
			}
			set
			{
				double x, y, d;
				NativeSim.signm_GetSize(this.signId, out x, out y, out d);
				NativeSim.signm_SetSize(this.signId, x, y, value);
			}
		}

		/// <summary>
		/// Gets or sets the angle of this instance.
		/// </summary>
		/// <remarks>Only used for serialization.</remarks>
		[XmlAttribute( "phi" )]
		[Browsable( false )]
		public double XMLphi
		{
			get
			{
				return phi;
			}
			set
			{
				// The file stores degrees and the core takes radians; nothing is recorded for
				// undo.
				NativeSim.signm_SetOrientation(this.signId,Helpers.toRadians(value),0);
			}
		}

		#endregion

		#region Undo/Redo Actions

		/// <summary>
		/// Holds information for the undo/redo of angle and size changing.
		/// </summary>
		public class EditAttribs : IUndoAction
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="EditAttribs"/> class.
			/// </summary>
			public EditAttribs( DrawSign a )
			{
				// The constructor takes a snapshot of the angle and all three sizes at the time
				// the entry is created.
				NativeSim.signm_GetOrientation((sa = a).id, out sb);
				NativeSim.signm_GetSize(sa.id, out c, out d, out e);
			}

			/// <summary>
			/// Releases the drawing.
			/// </summary>
			public void Dispose()
			{
				sa = null;
			}

			/// <summary>
			/// Gets the message saying what this object does.
			/// </summary>
			public string Description
			{
				get
				{
					return V.Lang.Translator.Instance().Message("setpos", "set position");
				}
			}

			/// <summary>
			/// Handles the undo call.
			/// </summary>
			/// <param name="redo">True if redo is being performed.</param>
			public void Undo( bool redo )
			{
				double x, y, h, w;

				sa.suspendDrawing();

				NativeSim.signm_GetOrientation(this.sa.id, out x);
				// The current values are read before the stored ones are applied, so the two can
				// be swapped.
				NativeSim.signm_GetSize(this.sa.id, out y, out h, out w);

				NativeSim.signm_SetOrientation(this.sa.id, this.sb, 0);
				NativeSim.signm_SetSize(this.sa.id, this.c, this.d, this.e);
				
				// After the swap, calling Undo again restores the other state, so the same method
				// serves both undo and redo.
				this.sb=x;this.c=y;this.d=h;this.e=w;

				// Priorities are sorted again after the size or angle has changed.
				Scene.SortPriorities();
				this.sa.resumeDrawing();
			}

			/// <summary>
			/// The drawing that has changed.
			/// </summary>
			private DrawSign sa = null;

			/// <summary>
			/// The angle of the drawing.
			/// </summary>
			private double sb;

			// length|width|height
			private double c, d, e;
		}

		/// <summary>
		/// Holds information for the undo/redo of a shape change.
		/// </summary>
		public class EditParams : IUndoAction
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="EditParams"/> class.
			/// </summary>
			public EditParams( DrawSign a )
			{
				sc=a;
				// The shape path before the change is kept.
				sd=sc.shapePath;
			}

			/// <summary>
			/// Releases the drawing.
			/// </summary>
			public void Dispose()
			{
				sc=null;
			}

			/// <summary>
			/// Gets the message saying what this object does.
			/// </summary>
			public string Description
			{
				get
				{
					return V.Lang.Translator.Instance().Message("setparams", "set params");
				}
			}

			/// <summary>
			/// Handles the undo call.
			/// </summary>
			/// <param name="redo">True if redo is being performed.</param>
			public void Undo( bool redo )
			{
				string x;
				
				x = sc.shapePath;
				// This goes through the shapePath setter, which records its own undo entry while
				// holding is active and suspends drawing during the load.
				sc.shapePath=sd;
				sd=x;
			}

			/// <summary>
			/// The drawing that has changed.
			/// </summary>
			private DrawSign sc=null;

			/// <summary>
			/// The shape of the drawing.
			/// </summary>
			private string sd;
		}

		#endregion
	}
}
