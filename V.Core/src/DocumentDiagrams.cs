/*
 * Exposes a document's moving objects and user-added series as one numbered list of diagrams for a
 * diagram control. Each object in document.dynaObjects supplies ten fixed diagrams (time or
 * distance against velocity, distance, yaw rate, heading and acceleration), and user diagrams
 * follow after all of them. Setting activeDiagram splits the global number into an active object
 * plus a local case 0..9, or keeps the global number for a user diagram. The per-point, unit,
 * label and divider getters then read that state. Document, hold, content and language change
 * events are forwarded as OnPostChange or OnPostChangeContent.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;
using static V.Forms.DiagramControl;
using V.Lang;
using V.Core.Utils;
using V.Core.UndoRedo;

namespace V.Core
{
	public class DocumentDiagrams : DiagramEnumerate
	{
		public DocumentDiagrams(Document document)
		{
			// The document is assigned through the property, so the event handlers are attached
			// here as well.
			if ( document == null )
				throw new ArgumentNullException("document", "document argument in DocumentDiagrams constructor is null");
			// configure
			this.document = document;
		}
		/// <summary>
		/// The finalizer empties the user diagram list and writes a trace line.
		/// </summary>
		~DocumentDiagrams()
		{
			// clear user defined diagrams
			m_userDiagrams.Clear();
			Trace.WriteLine(GetType(), "destruct");
		}

		protected Document	m_document;

		public Document document
		{
			get
			{
				return m_document;
			}
			set
			{
				// Returning on the same value keeps the handlers from being attached twice to one
				// document.
				if ( m_document == value )
					return;
				// unset binding
				if ( m_document != null )
				{
					// Detaches from the old document before binding the new one, so only the
					// current document's changes reach this instance.
					Hold.holdGlobal.PostChange				-= new EventHandler(_document_PostChange);
					m_document.PostChange					-= new EventHandler(_document_PostChange);
					m_document.dynaObjects.PostChange		-= new EventHandler(_dynaObjects_PostChange);
					Language.languageGlobal.PostChangeLanguage	-= new EventHandler(_dynaObjects_PostChange);
				}
				// Both the global hold change and the document change raise OnPostChange, while
				// object list and language changes raise OnPostChangeContent.
				if ( (m_document = value) != null )
				{
					Hold.holdGlobal.PostChange				+= new EventHandler(_document_PostChange);
					m_document.PostChange					+= new EventHandler(_document_PostChange);
					m_document.dynaObjects.PostChange		+= new EventHandler(_dynaObjects_PostChange);
					Language.languageGlobal.PostChangeLanguage	+= new EventHandler(_dynaObjects_PostChange);
				}
			}
		}

		/// <summary>
		/// m_activeObject is set only while a car diagram is active, and m_activeDiagram is then
		/// its local case 0..9. For a user diagram or no match, m_activeObject is null and
		/// m_activeDiagram keeps the global index.
		/// </summary>
		protected ArrayList		m_userDiagrams		= new ArrayList();
		protected DrawDynaObject	m_activeObject		= null;
		protected int			m_activeDiagram		= 0;

		public ArrayList userDiagrams
		{
			get
			{
				return m_userDiagrams;
			}
		}

		/// <summary>
		/// Holds one user-supplied series with axis units and color, stored in XML as attributes
		/// plus Color and UDPoint elements.
		/// </summary>
		public class UserDiagram
		{
			public UserDiagram()
			{}
			public UserDiagram(string name, string unitX, string unitY, Color color)
			{
				this.name = name;
				this.unitX = unitX;
				this.unitY = unitY;
				this.color = color;
			}
			[XmlAttribute]
			public string			name		= string.Empty;
			[XmlAttribute]
			public string			unitX		= string.Empty;
			[XmlAttribute]
			public string			unitY		= string.Empty;
			[XmlIgnore]
			public ArrayList	points		= new ArrayList();
			[XmlIgnore]
			public Color			color		= Color.Red;

			/// <summary>
			/// Color is serialized through ColorConverter text, and on load any ';' is turned into
			/// ',' before parsing.
			/// </summary>
			[XmlElement("Color")]
			public string XMLcolor
			{
				get
				{
					return (new ColorConverter()).ConvertToString(color);
				}
				set
				{
					color = (Color)(new ColorConverter()).ConvertFromString(value.Replace(";", ","));
				}
			}

			/// <summary>
			/// The ArrayList is exposed to XML as a typed UDPoint array. Loading clears the list
			/// first, and a null value leaves it empty.
			/// </summary>
			[XmlElement("UDPoint")]
			public UDPoint[] XMLpoints
			{
				get
				{
					return (UDPoint[])points.ToArray(typeof(UDPoint));
				}
				set
				{
					try
					{
						points.Clear();
						if ( value != null )
							points.AddRange(value);
					}
					catch ( Exception x )
					{
						Console.Error.WriteLine(x);
					}
				}
			}

			public class UDPoint
			{
				public UDPoint()
				{}
				public UDPoint(double x, double y)
				{
					this.x = x;
					this.y = y;
				}
				[XmlAttribute]
				public double x;
				[XmlAttribute]
				public double y;
			}
		}

		public override string license
		{
			get
			{
				return VCLinfo.name;
			}
		}

		/// <summary>
		/// Sums ten per object plus the user diagram count, for example 3 objects and 2 user
		/// diagrams give 32. Any exception yields 0.
		/// </summary>
		public override int diagramCount
		{
			get
			{
				try
				{ int diagrams = 0;
					// get car diagrams
					foreach ( DrawDynaObject dynaObject in document.dynaObjects )
					{
						diagrams += DiagramCount(dynaObject);
					}
					// get user diagrams
					return diagrams + userDiagrams.Count;
				}
				catch ( Exception x )
				{
					Console.Error.WriteLine(x);
				}
				return 0;
			}
		}

		public override int activeDiagram
		{
			get
			{
				try
				{
					// get user diagrams
					if ( m_activeDiagram >= diagramCount - userDiagrams.Count )
						return m_activeDiagram;
					// get car diagrams
					int nrDiagrams = 0;
					// Rebuilds the global number by adding ten for every object before the active
					// one, for example the third object with local case 3 gives 20 + 3 = 23. If no
					// object matches, the result is 0.
					foreach ( DrawDynaObject dynaObject in document.dynaObjects )
					{
						if ( dynaObject == m_activeObject )
							return nrDiagrams + m_activeDiagram;
						nrDiagrams += DiagramCount(dynaObject);
					}
				}
				catch ( Exception x )
				{
					Console.Error.WriteLine(x);
				}
				return 0;
			}
			set
			{
				// The active object is cleared first, so a user index, a negative value or an
				// index past every object leaves no car diagram active.
				m_activeObject = null;
				m_activeDiagram = value;
				try
				{
					// user diagrams - done
					if ( value >= diagramCount - userDiagrams.Count )
						return;
					// get car diagrams
					if ( value > -1 )
					{
						// Walks the objects, subtracting ten per object until the remainder fits.
						// With 30 car diagrams, 23 becomes 13 and then 3 on the third object.
						foreach ( DrawDynaObject dynaObject in document.dynaObjects )
						{
							if ( m_activeDiagram < DiagramCount(dynaObject) )
							{
								m_activeObject = dynaObject;
								return;
							}
							m_activeDiagram -= DiagramCount(dynaObject);
						}
					}
				}
				catch ( Exception x )
				{
					Console.Error.WriteLine(x);
				}
			}
		}

		public override Color diagramColor
		{
			get
			{
				try
				{
					// get car diagram color
					if ( m_activeObject != null )
						return m_activeObject.color;
					// get user diagram color
					if ( m_activeDiagram >= diagramCount - userDiagrams.Count )
						return (userDiagrams[m_activeDiagram - diagramCount + userDiagrams.Count] as UserDiagram).color;
				}
				catch ( Exception x )
				{
					Console.Error.WriteLine(x);
				}
				return Color.Black;
			}
		}

		public override string[] path
		{
			get
			{
				try
				{
					// car diagram
					if ( m_activeObject != null )
					{
						// Car diagrams return three labels: the X axis, the Y axis and the object
						// as "number: name", all localized except the object part. Cases 0..4 are
						// plotted against time and 5..9 against distance.
						string car = m_activeObject.number.ToString() + ": " + m_activeObject.name;
						switch ( m_activeDiagram )
						{
							case 0: return new string[] { Language.languageGlobal.GetExpresion("time", "time"), Language.languageGlobal.GetExpresion("velocity", "velocity"), car };
							case 1: return new string[] { Language.languageGlobal.GetExpresion("time", "time"), Language.languageGlobal.GetExpresion("distance", "distance"), car };
							case 2: return new string[] { Language.languageGlobal.GetExpresion("time", "time"), Language.languageGlobal.GetExpresion("omega", "yaw angular velocity"), car };
							case 3: return new string[] { Language.languageGlobal.GetExpresion("time", "time"), Language.languageGlobal.GetExpresion("heading", "heading"), car };
							case 4: return new string[] { Language.languageGlobal.GetExpresion("time", "time"), Language.languageGlobal.GetExpresion("acceleration", "acceleration"), car };
							case 5: return new string[] { Language.languageGlobal.GetExpresion("distance", "distance"), Language.languageGlobal.GetExpresion("velocity", "velocity"), car };
							case 6: return new string[] { Language.languageGlobal.GetExpresion("distance", "distance"), Language.languageGlobal.GetExpresion("time", "time"), car };
							case 7: return new string[] { Language.languageGlobal.GetExpresion("distance", "distance"), Language.languageGlobal.GetExpresion("omega", "yaw angular velocity"), car };
							case 8: return new string[] { Language.languageGlobal.GetExpresion("distance", "distance"), Language.languageGlobal.GetExpresion("heading", "heading"), car };
							case 9: return new string[] { Language.languageGlobal.GetExpresion("distance", "distance"), Language.languageGlobal.GetExpresion("acceleration", "acceleration"), car  };
						}
					}
					// user diagrams
					if ( m_activeDiagram >= diagramCount - userDiagrams.Count )
					{
						int udIndex = m_activeDiagram - diagramCount + userDiagrams.Count;
						// User diagrams return one label numbered from 1 rather than from the list
						// index.
						return new string[] { string.Format("XL Meter - {0}: {1}", udIndex + 1, (userDiagrams[udIndex] as UserDiagram).name) };
					}
				}
				catch ( Exception x )
				{
					Console.Error.WriteLine(x);
				}
				return null;
			}
		}

		public override int pointCount
		{
			get
			{
				try
				{
					// user diagram
					if ( m_activeDiagram >= diagramCount - userDiagrams.Count )
						return (userDiagrams[m_activeDiagram - diagramCount + userDiagrams.Count] as UserDiagram).points.Count;
				}
				catch ( Exception x )
				{
					Console.Error.WriteLine(x);
					return 0;
				}
				// car diagram
				return m_document.numKeys - 1;
			}
		}

		public override string unitX
		{
			get
			{
				// car diagram
				if ( m_activeObject != null )
				{
					// These unit cases must stay aligned with the path, GetPointX and GetPointY
					// cases of the same number.
					switch ( m_activeDiagram )
					{
						case 0: return Language.languageGlobal.GetExpresion("sec", "s");
						case 1: return Language.languageGlobal.GetExpresion("sec", "s");
						case 2: return Language.languageGlobal.GetExpresion("sec", "s");
						case 3: return Language.languageGlobal.GetExpresion("sec", "s");
						case 4: return Language.languageGlobal.GetExpresion("sec", "s");
						case 5: return Language.languageGlobal.GetExpresion("metre", "m");
						case 6: return Language.languageGlobal.GetExpresion("metre", "m");
						case 7: return Language.languageGlobal.GetExpresion("metre", "m");
						case 8: return Language.languageGlobal.GetExpresion("metre", "m");
						case 9: return Language.languageGlobal.GetExpresion("metre", "m");
					}
				}
				// user diagram
				try
				{
					if ( m_activeDiagram >= diagramCount - userDiagrams.Count )
						return (userDiagrams[m_activeDiagram - diagramCount + userDiagrams.Count] as UserDiagram).unitX;
				}
				catch ( Exception x )
				{
					Console.Error.WriteLine(x);
				}
				return string.Empty;
			}
		}

		public override string unitY
		{
			get
			{
				// car diagram
				if ( m_activeObject != null )
				{
					switch ( m_activeDiagram )
					{
						case 0: return Language.languageGlobal.GetExpresion("km/h", "km/h");
						case 1: return Language.languageGlobal.GetExpresion("metre", "m");
						case 2: return Language.languageGlobal.GetExpresion("rad/s", "rad/s");
						case 3: return Language.languageGlobal.GetExpresion("deg", "deg");
						case 4: return Language.languageGlobal.GetExpresion("m/s2", "m/s2");
						case 5: return Language.languageGlobal.GetExpresion("km/h", "km/h");
						case 6: return Language.languageGlobal.GetExpresion("sec", "s");
						case 7: return Language.languageGlobal.GetExpresion("rad/s", "rad/s");
						case 8: return Language.languageGlobal.GetExpresion("deg", "deg");
						case 9: return Language.languageGlobal.GetExpresion("m/s2", "m/s2");
					}
				}
				// user diagram
				try
				{
					if ( m_activeDiagram >= diagramCount - userDiagrams.Count )
						return (userDiagrams[m_activeDiagram - diagramCount + userDiagrams.Count] as UserDiagram).unitY;
				}
				catch ( Exception x )
				{
					Console.Error.WriteLine(x);
				}
				return string.Empty;
			}
		}

		public override bool filteredY
		{
			get
			{
				return true;
			}
		}

		public override int dividerCount
		{
			get
			{
				try
				{
					// Divider count is one less than the sequence count, because GetDivider reads
					// sequences from index 1.
					return m_activeObject != null ? m_activeObject.sequences.Count - 1 : 0;
				}
				catch ( Exception x )
				{
					Console.Error.WriteLine(x);
				}
				return 0;
			}
		}

		public override DividerType dividerType
		{
			get
			{
				try
				{
					// Circle dividers are drawn only when an object is active and the index lies
					// outside the user range.
					return m_activeObject == null || m_activeDiagram >= diagramCount - userDiagrams.Count ? DividerType.none : DividerType.circles;
				}
				catch ( Exception x )
				{
					Console.Error.WriteLine(x);
				}
				return DividerType.none;
			}
		}

		/// <summary>
		/// Both branches give ten, which matches the ten switch cases used by every per-diagram
		/// getter.
		/// </summary>
		protected int DiagramCount(DrawDynaObject dynaObject)
		{
			return ( dynaObject is DrawCar ) ? 10 : 10;
		}

		public override bool IsUserDiagram(int diagram)
		{
			// Takes a global index and is true only inside the trailing user range.
			return diagram >= diagramCount - userDiagrams.Count && diagram < diagramCount;
		}

		public override bool AddUserDiagram(object diagram)
		{
			try
			{
				if ( diagram is UserDiagram )
				{
					// The add is wrapped in the object list's change notifications, which also
					// reach this instance through _dynaObjects_PostChange. Anything that is not a
					// UserDiagram is rejected with false.
					document.dynaObjects.OnPreChange();
					userDiagrams.Add(diagram);
					document.dynaObjects.OnPostChange();
					return true;
				}
			}
			catch ( Exception x )
			{
				Console.Error.WriteLine(x);
			}
			return false;
		}

		public override bool RemoveUserDiagram(int diagram)
		{
			if ( IsUserDiagram(diagram) == false )
				return false;
			try
			{
				document.dynaObjects.OnPreChange();
				// Converts the global index to a list position. The method returns true once the
				// range check passes, even if an exception was logged.
				userDiagrams.RemoveAt(diagram - diagramCount + userDiagrams.Count);
				document.dynaObjects.OnPostChange();
			}
			catch ( Exception x )
			{
				Console.Error.WriteLine(x);
			}
			return true;
		}

		public override double GetPointX(int point)
		{
			try
			{
				// car diagram
				if ( m_activeObject != null )
				{
					// Point n reads key n + 1, which is the same offset pointCount accounts for.
					DrawDynaObject.DynaKey dynaKey = m_activeObject.dynaKey(point + 1);
					switch ( m_activeDiagram )
					{
						// Time-based diagrams take X from the document's time at that key, and
						// distance-based ones from the key's s.
						case 0: return document.GetTimeFromKey(point + 1, 0);
						case 1: return document.GetTimeFromKey(point + 1, 0);
						case 2: return document.GetTimeFromKey(point + 1, 0);
						case 3: return document.GetTimeFromKey(point + 1, 0);
						case 4: return document.GetTimeFromKey(point + 1, 0);
						case 5: return dynaKey.s;
						case 6: return dynaKey.s;
						case 7: return dynaKey.s;
						case 8: return dynaKey.s;
						case 9: return dynaKey.s;
					}
				}
				// user diagram
				if ( m_activeDiagram >= diagramCount - userDiagrams.Count )
					return ((userDiagrams[m_activeDiagram - diagramCount + userDiagrams.Count] as UserDiagram).points[point] as UserDiagram.UDPoint).x;
			}
			catch ( Exception x )
			{
				Console.Error.WriteLine(x);
			}
			return 0;
		}

		public override double GetPointY(int point)
		{
			try
			{
				// car diagram
				if ( m_activeObject != null )
				{
					DrawDynaObject.DynaKey dynaKey = m_activeObject.dynaKey(point + 1);
					switch ( m_activeDiagram )
					{
						case 0: return VMath.ToKMH(dynaKey.v.r);
						case 1: return dynaKey.s;
						case 2: return dynaKey.omega;
						case 3: return VMath.ToDeg(dynaKey.phi);
						// Acceleration is the difference of v.r between this key and the previous
						// key, divided by delta_t. For example, 10 to 12 with delta_t 0.5 gives 4.
						case 4: return (dynaKey.v.r - m_activeObject.dynaKey(point).v.r) / document.delta_t;
						case 5: return VMath.ToKMH(dynaKey.v.r);
						case 6: return document.GetTimeFromKey(point + 1, 0);
						case 7: return dynaKey.omega;
						case 8: return VMath.ToDeg(dynaKey.phi);
						case 9: return (dynaKey.v.r - m_activeObject.dynaKey(point).v.r) / document.delta_t;
					}
				}
				// user diagram
				if ( m_activeDiagram >= diagramCount - userDiagrams.Count )
					return ((userDiagrams[m_activeDiagram - diagramCount + userDiagrams.Count] as UserDiagram).points[point] as UserDiagram.UDPoint).y;
			}
			catch ( Exception x )
			{
				Console.Error.WriteLine(x);
			}
			return 0;
		}

		public override double GetDivider(int divider)
		{
			try
			{
				// car diagram
				if ( m_activeObject != null )
				{
					// Sequence 0 is skipped, so divider d marks sequence d + 1.
					DrawDynaObject.Sequence sequence = m_activeObject.sequences[divider + 1] as DrawDynaObject.Sequence;
					if ( sequence != null )
					{
						switch ( m_activeDiagram )
						{
							// Time diagrams place the divider at the sequence time t, while
							// distance diagrams use s at the sequence's starting key.
							case 0: return sequence.t;
							case 1: return sequence.t;
							case 2: return sequence.t;
							case 3: return sequence.t;
							case 4: return sequence.t;
							case 5: return m_activeObject.dynaKey(sequence.key).s;
							case 6: return m_activeObject.dynaKey(sequence.key).s;
							case 7: return m_activeObject.dynaKey(sequence.key).s;
							case 8: return m_activeObject.dynaKey(sequence.key).s;
							case 9: return m_activeObject.dynaKey(sequence.key).s;
						}
					}
				}
			}
			catch ( Exception x )
			{
				Console.Error.WriteLine(x);
			}
			return 0;
		}

		/// <summary>
		/// Forwards any document or global hold change as a general change of this enumeration.
		/// </summary>
		private void _document_PostChange(object sender, EventArgs e)
		{
			OnPostChange();
		}

		/// <summary>
		/// Object list or language changes are forwarded as content changes, since they alter
		/// diagram counts or label text.
		/// </summary>
		private void _dynaObjects_PostChange(object sender, EventArgs e)
		{
			OnPostChangeContent();
		}
	}
}
