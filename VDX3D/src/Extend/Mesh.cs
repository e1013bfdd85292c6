/*
 * Holds a triangle mesh loaded from XML. The mesh is kept as a CPU-side array of vertex structs
 * plus 16-bit indices, and is copied into Direct3D vertex and index buffers for drawing. Loading
 * runs through write-only XML properties: the n, diffuse and t0–t3 attributes build vertexFormat;
 * XMLvertex then picks the matching struct from VertexFormat.types and fills vertices and bounds;
 * XMLface fills indices; and XMLmaterial registers material subsets with the shared material
 * manager. Device buffers are rebuilt in RestoreDeviceObjects and released in
 * InvalidateDeviceObjects and Dispose. Render draws one subset's range of faces, and
 * UpdateGeometry rescales the vertices into a target box and moves named selections.
 */
namespace VDX3D.Extend {
	using System;
	using System.Drawing;
	using System.Reflection;
	using System.Xml.Serialization;
	using DX = Microsoft.DirectX;
	using DXD = Microsoft.DirectX.Direct3D;

	public class Mesh : Frame {
		/// <summary>
		/// Typed view over an ArrayList of meshes. The indexer casts with as, so an item that is
		/// not a Mesh reads back as null instead of throwing.
		/// </summary>
		public class  MeshList : System.Collections.ArrayList {
			public MeshList () {
			}
			public new Mesh	this[int index] {
				get { return base[index] as Mesh; }
				set { base[index] = value; }
			}
		}

		/// <summary>
		/// Axis-aligned box of the mesh in its own vertex space. XMLvertex sets it from the loaded
		/// positions, UpdateGeometry transforms it, and Render culls against it.
		/// </summary>
		[XmlIgnore] public Frame.Bounds					bounds			= new Frame.Bounds ();

		/// <summary>
		/// Struct type from VertexFormat.types whose Format equals vertexFormat. XMLvertex sets it,
		/// and CreateBuffers and UpdateGeometry reach its fields by name through reflection, so it
		/// must be set whenever vertices is.
		/// </summary>
		[XmlIgnore] public Type							vertexType;
		/// <summary>
		/// Starts as position only and only grows as the n, diffuse and t0–t3 attributes are set.
		/// It is also handed to the buffer and the device, so it has to equal vertexType's Format.
		/// </summary>
		[XmlIgnore] public DXD.VertexFormats			vertexFormat	= VertexFormat.Position.Format;
		/// <summary>
		/// Held as Array so one field serves every vertex struct. Elements come out boxed, so any
		/// change must be written back with SetValue.
		/// </summary>
		[XmlIgnore] public Array						vertices;
		/// <summary>
		/// Three 16-bit indices per face, with face f at 3f, 3f+1 and 3f+2.
		/// </summary>
		[XmlIgnore] public short[]						indices;
		/// <summary>
		/// Both buffers live in the default pool, so they exist only between RestoreDeviceObjects
		/// and InvalidateDeviceObjects.
		/// </summary>
		[XmlIgnore] public DXD.VertexBuffer				vertexBuffer;
		[XmlIgnore] public DXD.IndexBuffer				indexBuffer;

		/// <summary>
		/// Subsets loaded by XMLmaterial; each is also registered with Client.materialManager and
		/// is removed from it in Dispose.
		/// </summary>
		[XmlIgnore] public MaterialManager.MaterialSubset.MaterialSubsetList
			materialSubsets = new MaterialManager.MaterialSubset.MaterialSubsetList ();

		/// <summary>
		/// Named vertex groups from the SelectionList element, matched by name in UpdateGeometry.
		/// </summary>
		[XmlIgnore] public Selection[]	selections;

		/// <summary>
		/// XmlSerializer creates the mesh through this public parameterless constructor before it
		/// sets any property.
		/// </summary>
		public Mesh () {
		}

		/// <summary>
		/// Unregisters this mesh's subsets from the shared material manager before clearing the
		/// local list, so the manager stops holding subsets whose instance is being torn down. It
		/// then frees the device buffers before the base cleanup.
		/// </summary>
		public override void Dispose () {
			foreach ( MaterialManager.MaterialSubset item in materialSubsets ) {
				Client.materialManager.Remove ( item );
			}
			materialSubsets.Clear ();

			DisposeBuffers ();
			base.Dispose ();
		}

		/// <summary>
		/// Releases any existing buffers first, so a repeated call does not keep old ones alive.
		/// With no vertices it stops there, leaving both buffers null, which makes Render skip the
		/// mesh. An index buffer is made only when indices exist; without one Render also skips,
		/// because it needs both.
		/// </summary>
		protected virtual void CreateBuffers () {
			DisposeBuffers ();

			if ( vertices == null || vertices.Length == 0 )
				return;

			// A non-empty colourize overwrites the diffuse of every vertex with a pale tint: each
			// channel becomes c/4 + 192, so 0 gives 192, 128 gives 224 and 255 gives 255, with
			// alpha 255. The write goes into vertices itself, so the loaded diffuse colours are
			// gone after this. Formats without a diffuse field are left alone.
			if ( !colourize.IsEmpty ) {
				FieldInfo diffuseField = vertexType.GetField ( "diffuse" );

				if ( diffuseField != null ) {
					int diffuse = Color.FromArgb (
						colourize.R / 4 + 192,
						colourize.G / 4 + 192,
						colourize.B / 4 + 192
						).ToArgb ();
					object vertex;

					for ( int i = 0; i < vertices.Length; i++ ) {
						// GetValue returns a boxed copy of the struct; the field is set on that
						// box and SetValue copies it back, otherwise the array would stay
						// unchanged.
						vertex = vertices.GetValue ( i );
						diffuseField.SetValue ( vertex, diffuse );
						vertices.SetValue ( vertex, i );
					}
				}
			}

			// WriteOnly in the default pool, filled once below. The element size comes from
			// vertexType, so the struct layout must agree with vertexFormat.
			vertexBuffer = new DXD.VertexBuffer (
				vertexType,
				vertices.Length,
				device,
				DXD.Usage.WriteOnly,
				vertexFormat,
				DXD.Pool.Default );
			// The whole array is copied into the locked buffer from offset 0; Unlock must follow
			// before the device may use it.
			vertices.CopyTo (
				vertexBuffer.Lock ( 0, DXD.LockFlags.None ),
				0 );
			vertexBuffer.Unlock ();

			if ( indices != null && indices.Length > 0 ) {
				// Indices are 16-bit shorts, covering vertex ids 0 to 32767, the same range as
				// XMLVertex.id.
				indexBuffer = new DXD.IndexBuffer (
					typeof(short),
					indices.Length,
					device,
					DXD.Usage.WriteOnly,
					DXD.Pool.Default );
				indices.CopyTo (
					indexBuffer.Lock ( 0, DXD.LockFlags.None ),
					0 );
				indexBuffer.Unlock ();
			}
		}

		/// <summary>
		/// Disposes the index buffer and then the vertex buffer, nulling each so Render and later
		/// calls see them as absent. A buffer that is already null is skipped.
		/// </summary>
		protected virtual void DisposeBuffers () {
			if ( indexBuffer != null ) {
				indexBuffer.Dispose ();
				indexBuffer = null;
			}
			if ( vertexBuffer != null ) {
				vertexBuffer.Dispose ();
				vertexBuffer = null;
			}
		}

		// interface implements

		public override bool RestoreDeviceObjects () {
			// Buffers are built only if the base restore succeeds; on failure false is returned
			// and no buffers are created.
			if ( !base.RestoreDeviceObjects () )
				return false;

			CreateBuffers ();
			return true;
		}

		public override bool InvalidateDeviceObjects () {
			// Buffers are released before the base invalidation, the reverse of the restore order.
			DisposeBuffers ();

			return base.InvalidateDeviceObjects ();
		}

		/// <summary>
		/// Draws the part of this mesh covered by one material subset. It returns true on every
		/// path, including skips and caught exceptions, which are written to standard error.
		/// </summary>
		public override bool Render ( MaterialManager.MaterialSubset materialSubset ) {
			try {
				// Skips when either buffer is missing or when the subset's instance is another
				// mesh, because skip and count values only describe ranges in their own instance's
				// buffers. Culling below uses the same offsetMatrix*transform product that then
				// becomes the world matrix.
				if ( vertexBuffer == null || indexBuffer == null || materialSubset.instance != this )
					return true;

				// frustum culling

				if ( bounds != null && bounds.Cull (
					offsetMatrix * transform * 
					Client.camera.matView * Client.camera.matProj ) )
						return true;

				// setting world matrix

				device.Transform.World = offsetMatrix * transform;

				// Vertex format, index buffer and stream 0 are set on every call because the
				// device state is shared with whatever drew before. The stride is the size of one
				// vertex of vertexFormat.
				device.VertexFormat = vertexFormat;
				device.Indices = indexBuffer;
				device.SetStreamSource ( 0, vertexBuffer, 0,
					DXD.VertexInformation.GetFormatSize ( vertexFormat ) );

				// Shader constants for the subset must be in place before the draw call.
				ShaderManager.Shader.SetShaderCommonConstants ( materialSubset );
				// Draws numFaces triangles starting at index skipFaces*3, with base vertex 0, and
				// tells the device that the indices used lie in skipVertices through
				// skipVertices+numVertices-1. Example: skipFaces 10 and numFaces 5 read indices 30
				// through 44.
				device.DrawIndexedPrimitives (
					DXD.PrimitiveType.TriangleList,
					0,
					materialSubset.skipVertices,
					materialSubset.numVertices,
					materialSubset.skipFaces * 3,
					materialSubset.numFaces );
			}
			catch ( Exception ex ) {
				Console.Error.WriteLine ( ex );
			}
			return true;
		}

		/// <summary>
		/// Returns the box of this mesh and of all child Frames in the space given by
		/// invertTransform. The own box goes through offsetMatrix*transform*invertTransform, and
		/// each child computes its box with the same invertTransform before the union.
		/// </summary>
		public override Bounds GetBoundary ( DX.Matrix invertTransform ) {
			Bounds b = bounds * ( offsetMatrix * transform * invertTransform );

			try {
				// Children that are not Frames add nothing. If a child throws, the error is logged
				// and the union built so far is returned.
				foreach ( D3DDeviceBase device in objects )
					if ( device is Frame )
						b = Bounds.Union ( b,
							( device as Frame ).GetBoundary ( invertTransform ) );
			}
			catch ( Exception ex ) {
				Console.Error.WriteLine ( ex );
			}

			return b;
		}

		/// <summary>
		/// Reshapes the mesh so that its box, as measured in the invertTransform space and passed
		/// in as bounds, matches the box in deformInfo. It then moves each selection that
		/// deformInfo names. Only vertices and this.bounds change; the vertex buffer keeps its old
		/// contents until CreateBuffers runs again. An exception is logged and leaves the work done
		/// so far in place.
		/// </summary>
		public override void UpdateGeometry (
			Frame.DeformInfo deformInfo,
			Frame.Bounds bounds,
			DX.Matrix invertTransform ) {

			base.UpdateGeometry ( deformInfo, bounds, invertTransform );

			try {
				// Per-axis scale is target size over current extent, falling back to 1 on a flat
				// axis so there is no division by zero. Here bounds is the parameter, not
				// this.bounds.
				DX.Matrix scale = DX.Matrix.Scaling (
					( bounds.maxx - bounds.minx ) != 0 ? deformInfo.length / ( bounds.maxx - bounds.minx ) : 1f,
					( bounds.maxy - bounds.miny ) != 0 ? deformInfo.width / ( bounds.maxy - bounds.miny ) : 1f,
					( bounds.maxz - bounds.minz ) != 0 ? deformInfo.height / ( bounds.maxz - bounds.minz ) : 1f );

				// Moves the scaled minimum corner onto deformInfo's minimum. Example on x: extent
				// 0 to 2, length 4, minx 1 gives scale 2 and translation 1, so 0 maps to 1 and 2
				// maps to 5, a span of 4 starting at 1.
				DX.Matrix translation = DX.Matrix.Translation (
					deformInfo.minx - bounds.minx * scale.M11,
					deformInfo.miny - bounds.miny * scale.M22,
					deformInfo.minz - bounds.minz * scale.M33 );

				// With DirectX row vectors, M = offsetMatrix*transform*invertTransform carries a
				// local point into the measuring space, where it is scaled and moved, and the
				// inverse of M brings it back. The result therefore applies directly to the mesh's
				// own vertex positions.
				DX.Matrix transformer = ( offsetMatrix * transform * invertTransform )
					* scale * translation * DX.Matrix.Invert ( offsetMatrix * transform * invertTransform );

				// this.bounds gets the same matrix so it stays in step with the vertices.
				this.bounds *= transformer;

				// Formats without a position field leave the vertices and selections untouched;
				// only the bounds change.
				FieldInfo positionField = vertexType.GetField ( "position" );

				if ( positionField != null ) {
					// Each vertex is read as a boxed copy, its position is transformed, and the
					// copy is written back to the same index.
					for ( int i = 0; i < vertices.Length; i++ ) {
						object vertex = vertices.GetValue ( i );
						positionField.SetValue ( vertex,
							DX.Vector3.TransformCoordinate (
								( DX.Vector3 )positionField.GetValue ( vertex ),
								transformer
							) );
						vertices.SetValue ( vertex, i );
					}

					// Because of the break, each deformInfo selection uses only the first local
					// selection with the same name and a vertex list. A null list on either side
					// skips this step.
					if (	deformInfo.selections != null &&
						selections != null ) {

						foreach ( Selection js in deformInfo.selections )
							foreach ( Selection s in selections )
								if (	js.name == s.name &&
									s.vertices != null ) {
									try {
										// shiftPos is the gap between where this selection's
										// centre lands after the transform and the deformInfo
										// selection's centre brought into local space by the
										// inverse of M. Subtracting it from every selected vertex
										// puts the point that sat at the centre exactly on that
										// target and moves the group rigidly. The selection's own
										// center field is not updated.
										DX.Vector3 shiftPos =
											DX.Vector3.TransformCoordinate (
												s.center,
												transformer
											) - DX.Vector3.TransformCoordinate (
												js.center,
												DX.Matrix.Invert (
													offsetMatrix * transform * invertTransform
												)
										);

										// Ids index into vertices; an id out of range throws, is
										// logged, and the rest of this selection's vertices are
										// skipped before moving on to the next deformInfo
										// selection.
										foreach ( Selection.Vertex v in s.vertices ) {
											object current = vertices.GetValue ( v.id );
											positionField.SetValue ( current,
												( DX.Vector3 )positionField.GetValue ( current )
												- shiftPos );
											vertices.SetValue ( current, v.id );
										}
									}
									catch ( Exception ex ) {
										Console.Error.WriteLine ( ex );
									}
									break;
								}
					}
				}
			}
			catch ( Exception ex ) {
				Console.Error.WriteLine ( ex );
			}
		}
		// end of implements

		[XmlAttribute]
		public bool n {
			// The n attribute reads true when the Normal flag is in vertexFormat.
			get {
				return ( vertexFormat & DXD.VertexFormats.Normal ) > 0;
			}
			// True adds the Normal flag and false does nothing, so the format can only grow,
			// whatever order the attributes arrive in.
			set {
				if ( value )
					vertexFormat |= DXD.VertexFormats.Normal;
			}
		}

		[XmlAttribute]
		public bool diffuse {
			// Reads true when the Diffuse flag is in vertexFormat.
			get {
				return ( vertexFormat & DXD.VertexFormats.Diffuse ) > 0;
			}
			// As with n, true adds the flag and false never removes it.
			set {
				if ( value )
					vertexFormat |= DXD.VertexFormats.Diffuse;
			}
		}

		[XmlAttribute]
		public bool t0 {
			get {
				// The texture set count lives in the TextureCountMask bits, where Texture1 through
				// Texture4 are increasing values, so t0 reads true when at least one set is
				// declared.
				return ( vertexFormat & DXD.VertexFormats.TextureCountMask ) >= DXD.VertexFormats.Texture1;
			}
			set {
				// The count is raised to one set only if it is lower, so a higher count from t1–t3
				// survives. The largest requested count wins in any order; for example, t2 then t0
				// leaves Texture3.
				if (	value &&
					( vertexFormat & DXD.VertexFormats.TextureCountMask ) <
					DXD.VertexFormats.Texture1 )
						vertexFormat =
							( vertexFormat & ~DXD.VertexFormats.TextureCountMask ) |
							DXD.VertexFormats.Texture1;
			}
		}

		[XmlAttribute]
		public bool t1 {
			get {
				// True when at least two texture sets are declared.
				return ( vertexFormat & DXD.VertexFormats.TextureCountMask ) >= DXD.VertexFormats.Texture2;
			}
			set {
				// Raises the count to two sets unless it is already two or more.
				if (	value &&
					( vertexFormat & DXD.VertexFormats.TextureCountMask ) <
					DXD.VertexFormats.Texture2 )
						vertexFormat =
							( vertexFormat & ~DXD.VertexFormats.TextureCountMask ) |
							DXD.VertexFormats.Texture2;
			}
		}

		[XmlAttribute]
		public bool t2 {
			get {
				// True when at least three texture sets are declared.
				return ( vertexFormat & DXD.VertexFormats.TextureCountMask ) >= DXD.VertexFormats.Texture3;
			}
			set {
				// Raises the count to three sets unless it is already three or more.
				if (	value &&
					( vertexFormat & DXD.VertexFormats.TextureCountMask ) <
					DXD.VertexFormats.Texture3 )
						vertexFormat =
							( vertexFormat & ~DXD.VertexFormats.TextureCountMask ) |
							DXD.VertexFormats.Texture3;
			}
		}

		[XmlAttribute]
		public bool t3 {
			get {
				// True when four texture sets are declared.
				return ( vertexFormat & DXD.VertexFormats.TextureCountMask ) >= DXD.VertexFormats.Texture4;
			}
			set {
				// Raises the count to four sets unless it is already four.
				if (	value &&
					( vertexFormat & DXD.VertexFormats.TextureCountMask ) <
					DXD.VertexFormats.Texture4 )
						vertexFormat =
							( vertexFormat & ~DXD.VertexFormats.TextureCountMask ) |
							DXD.VertexFormats.Texture4;
			}
		}

		[XmlArrayItem ( "Vertex" )]
		[XmlArray ( "VertexList" )]
		public XMLVertex[] XMLvertex {
			// Load-only: the getter returns null so the list is not written out, and the setter
			// builds vertices. It relies on vertexFormat being complete, which holds because
			// XmlSerializer reads an element's attributes before its child elements.
			get {
				return null;
			}
			set {
				if ( value != null ) {
					// Takes the first type in VertexFormat.types whose static Format equals
					// vertexFormat exactly; any extra or missing flag means no match. The
					// attribute setters never add blend flags, so blend types match only if
					// vertexFormat is set some other way.
					foreach ( Type type in VertexFormat.types )
						if ( ( DXD.VertexFormats )type.InvokeMember (
							"Format",
							BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField,
							null, null, null
							) == vertexFormat ) {
								vertexType = type;
								break;
							}

					// With no match vertexType stays null and nothing is loaded; otherwise
					// vertices gets one zeroed slot per XML vertex.
					if ( vertexType == null || ( vertices = Array.CreateInstance ( vertexType, value.Length ) ) == null )
						return;

					// Fields are found by name, so the struct field names must not change; a
					// missing field yields null and its data is skipped. texture1 to texture4
					// receive u0/v0 to u3/v3.
					FieldInfo positionField	= vertexType.GetField ( "position" );
					FieldInfo normalField	= vertexType.GetField ( "normal" );
					FieldInfo textureField	= vertexType.GetField ( "texture1" );
					FieldInfo texture1Field	= vertexType.GetField ( "texture2" );
					FieldInfo texture2Field	= vertexType.GetField ( "texture3" );
					FieldInfo texture3Field	= vertexType.GetField ( "texture4" );
					FieldInfo diffuseField	= vertexType.GetField ( "diffuse" );

					// One boxed instance is reused for every vertex. This works because the
					// array's SetValue copies the struct, and each field the type has is
					// overwritten on every pass.
					object vertex = vertexType.InvokeMember (
						null, BindingFlags.CreateInstance,
						null, null, null );

					// The first position seeds all six bounds values; later ones only widen them.
					bool firstVertex			= true;

					foreach ( XMLVertex v in value ) {
						if ( positionField != null )
							{
								positionField.SetValue ( vertex, new DX.Vector3 ( v.x, v.y, v.z ) );

								if ( firstVertex ) {
									bounds.minx = bounds.maxx = v.x;
									bounds.miny = bounds.maxy = v.y;
									bounds.minz = bounds.maxz = v.z;
									firstVertex = false;
								}
								else {
									bounds.minx = Math.Min ( bounds.minx,	v.x	);
									bounds.miny = Math.Min ( bounds.miny,	v.y	);
									bounds.minz = Math.Min ( bounds.minz,	v.z	);
									bounds.maxx = Math.Max ( bounds.maxx,	v.x	);
									bounds.maxy = Math.Max ( bounds.maxy,	v.y	);
									bounds.maxz = Math.Max ( bounds.maxz,	v.z	);
								}
							}

						if ( normalField != null )
							normalField.SetValue ( vertex, new DX.Vector3 ( v.nx, v.ny, v.nz ) );
						if ( textureField != null )
							textureField.SetValue ( vertex, new DX.Vector2 ( v.u0, v.v0 ) );
						if ( texture1Field != null )
							texture1Field.SetValue ( vertex, new DX.Vector2 ( v.u1, v.v1 ) );
						if ( texture2Field != null )
							texture2Field.SetValue ( vertex, new DX.Vector2 ( v.u2, v.v2 ) );
						if ( texture3Field != null )
							texture3Field.SetValue ( vertex, new DX.Vector2 ( v.u3, v.v3 ) );
						if ( diffuseField != null )
							diffuseField.SetValue ( vertex, v.diffuse );

						// Each vertex lands at index id, not at its place in the list. Ids must
						// lie in 0 to count-1; a duplicate overwrites, and an unused id leaves a
						// zeroed vertex.
						vertices.SetValue ( vertex, v.id );
					}
				}
			}
		}

		[XmlArrayItem ( "Face" )]
		[XmlArray ( "FaceList" )]
		public XMLFace[] XMLface {
			// Load-only like XMLvertex; the getter returns null.
			get {
				return null;
			}
			set {
				// Face f writes a, b and c at f.id*3 to f.id*3+2; for example, face id 2 fills
				// indices 6, 7 and 8. Ids must lie in 0 to count-1, and an unused id leaves three
				// zero indices.
				if ( value != null )
					if ( ( indices = new short[value.Length * 3] ) != null )
						foreach ( XMLFace f in value ) {
							indices[ f.id * 3		] = f.a;
							indices[ f.id * 3 + 1	] = f.b;
							indices[ f.id * 3 + 2	] = f.c;
						}
			}
		}

		[XmlArrayItem ( "Material" )]
		[XmlArray ( "MaterialList" )]
		public MaterialManager.XMLMaterial[] XMLmaterial {
			get {
				return null;
			}
			set {
				// Each subset is tied to this mesh through instance, which Render checks. It is
				// kept in materialSubsets for Dispose and added to the global
				// Client.materialManager.
				if ( value != null )
					foreach ( MaterialManager.XMLMaterial msi in value ) {
						msi.materialSubset.instance = this;
						materialSubsets.Add ( msi.materialSubset );
						Client.materialManager.Add ( msi.materialSubset );
					}
			}
		}

		[XmlArrayItem ( "Selection" )]
		[XmlArray ( "SelectionList" )]
		public Selection[] XMLselections {
			get {
				return null;
			}
			set {
				// Stores the list as given; a null list leaves selections null, which
				// UpdateGeometry treats as having no selections.
				selections = value;
			}
		}

		#region sub-classes

		// shader declaration structures
		public class VertexFormat {
			/// <summary>
			/// Lookup list for XMLvertex: forty structs, eight for each texture count from zero to
			/// four, non-blend before blend. Each struct lists its fields in vertex format order
			/// (position, blend weights and indices, normal, diffuse, texture sets) because arrays
			/// of them are copied as they are into the vertex buffer. Reordering fields would
			/// misplace the data the device reads.
			/// </summary>
			public static Type[] types = new Type[] {
				typeof ( Position ),
				typeof ( PositionNormal ),
				typeof ( PositionDiffuse ),
				typeof ( PositionNormalDiffuse ),
				typeof ( PositionBlend ),
				typeof ( PositionBlendNormal ),
				typeof ( PositionBlendDiffuse ),
				typeof ( PositionBlendNormalDiffuse ),
				typeof ( PositionTexture1 ),
				typeof ( PositionNormalTexture1 ),
				typeof ( PositionDiffuseTexture1 ),
				typeof ( PositionNormalDiffuseTexture1 ),
				typeof ( PositionBlendTexture1 ),
				typeof ( PositionBlendNormalTexture1 ),
				typeof ( PositionBlendDiffuseTexture1 ),
				typeof ( PositionBlendNormalDiffuseTexture1 ),
				typeof ( PositionTexture2 ),
				typeof ( PositionNormalTexture2 ),
				typeof ( PositionDiffuseTexture2 ),
				typeof ( PositionNormalDiffuseTexture2 ),
				typeof ( PositionBlendTexture2 ),
				typeof ( PositionBlendNormalTexture2 ),
				typeof ( PositionBlendDiffuseTexture2 ),
				typeof ( PositionBlendNormalDiffuseTexture2 ),
				typeof ( PositionTexture3 ),
				typeof ( PositionNormalTexture3 ),
				typeof ( PositionDiffuseTexture3 ),
				typeof ( PositionNormalDiffuseTexture3 ),
				typeof ( PositionBlendTexture3 ),
				typeof ( PositionBlendNormalTexture3 ),
				typeof ( PositionBlendDiffuseTexture3 ),
				typeof ( PositionBlendNormalDiffuseTexture3 ),
				typeof ( PositionTexture4 ),
				typeof ( PositionNormalTexture4 ),
				typeof ( PositionDiffuseTexture4 ),
				typeof ( PositionNormalDiffuseTexture4 ),
				typeof ( PositionBlendTexture4 ),
				typeof ( PositionBlendNormalTexture4 ),
				typeof ( PositionBlendDiffuseTexture4 ),
				typeof ( PositionBlendNormalDiffuseTexture4 )
				};

			/// <summary>
			/// Every struct has a static readonly Format that XMLvertex reads by reflection, so a
			/// new struct needs one and must also be added to types.
			/// </summary>
			public struct Position {
				public DX.Vector3	position;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position;
			} // XYZ

			public struct PositionNormal {
				// Normal
				public DX.Vector3	position;
				public DX.Vector3	normal;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Normal;
			} // XYZ, Normal

			public struct PositionDiffuse {
				// Diffuse
				public DX.Vector3	position;
				public int			diffuse;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Diffuse;
			} // XYZ, Diffuse

			public struct PositionNormalDiffuse {
				// Normal, Diffuse
				public DX.Vector3	position;
				public DX.Vector3	normal;
				public int			diffuse;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Diffuse;
			} // XYZ, Normal, Diffuse

			/// <summary>
			/// PositionBlend5 with LastBetaUByte4 means four float weights followed by one 32-bit
			/// value holding four byte-sized matrix indices, kept here as weights and indices.
			/// </summary>
			public struct PositionBlend {
				// XYZB5
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4;
			} // XYZB5 (LASTBETA_UBYTE4)

			public struct PositionBlendNormal {
				// XYZB5, Normal
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector3	normal;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Normal;
			} // XYZB5 (LASTBETA_UBYTE4), Normal

			public struct PositionBlendDiffuse {
				// XYZB5, Diffuse
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public int			diffuse;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Diffuse;
			} // XYZB5 (LASTBETA_UBYTE4), Diffuse

			public struct PositionBlendNormalDiffuse {
				// XYZB5, Normal, Diffuse
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector3	normal;
				public int			diffuse;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Diffuse;
			} // XYZB5 (LASTBETA_UBYTE4), Normal, Diffuse

			/// <summary>
			/// texture1 is the first texture set and is filled from u0 and v0.
			/// </summary>
			public struct PositionTexture1 {
				// Texture1
				public DX.Vector3	position;
				public DX.Vector2	texture1;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Texture1;
			} // XYZ, Texture1

			public struct PositionNormalTexture1 {
				// Normal, Texture1
				public DX.Vector3	position;
				public DX.Vector3	normal;
				public DX.Vector2	texture1;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Texture1;
			} // XYZ, Normal, Texture1

			public struct PositionDiffuseTexture1 {
				// Diffuse, Texture1
				public DX.Vector3	position;
				public int			diffuse;
				public DX.Vector2	texture1;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture1;
			} // XYZ, Diffuse, Texture1

			public struct PositionNormalDiffuseTexture1 {
				// Normal, Diffuse, Texture1
				public DX.Vector3	position;
				public DX.Vector3	normal;
				public int			diffuse;
				public DX.Vector2	texture1;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture1;
			} // XYZ, Normal, Diffuse, Texture1

			public struct PositionBlendTexture1 {
				// XYZB5, Texture1
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector2	texture1;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Texture1;
			} // XYZB5 (LASTBETA_UBYTE4), Texture1

			public struct PositionBlendNormalTexture1 {
				// XYZB5, Normal, Texture1
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector3	normal;
				public DX.Vector2	texture1;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Texture1;
			} // XYZB5 (LASTBETA_UBYTE4), Normal, Texture1

			public struct PositionBlendDiffuseTexture1 {
				// XYZB5, Diffuse, Texture1
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public int			diffuse;
				public DX.Vector2	texture1;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture1;
			} // XYZB5 (LASTBETA_UBYTE4), Diffuse, Texture1

			public struct PositionBlendNormalDiffuseTexture1 {
				// XYZB5, Normal, Diffuse, Texture1
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector3	normal;
				public int			diffuse;
				public DX.Vector2	texture1;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture1;
			} // XYZB5 (LASTBETA_UBYTE4), Normal, Diffuse, Texture1

			/// <summary>
			/// texture2 is filled from u1 and v1; Texture2 in Format declares two sets.
			/// </summary>
			public struct PositionTexture2 {
				// Texture1-2
				public DX.Vector3	position;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Texture2;
			} // XYZ, Texture2

			public struct PositionNormalTexture2 {
				// Normal, Texture1-2
				public DX.Vector3	position;
				public DX.Vector3	normal;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Texture2;
			} // XYZ, Normal, Texture2

			public struct PositionDiffuseTexture2 {
				// Diffuse, Texture1-2
				public DX.Vector3	position;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture2;
			} // XYZ, Diffuse, Texture2

			public struct PositionNormalDiffuseTexture2 {
				// Normal, Diffuse, Texture1-2
				public DX.Vector3	position;
				public DX.Vector3	normal;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture2;
			} // XYZ, Normal, Diffuse, Texture2

			public struct PositionBlendTexture2 {
				// XYZB5, Texture1-2
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Texture2;
			} // XYZB5 (LASTBETA_UBYTE4), Texture2

			public struct PositionBlendNormalTexture2 {
				// XYZB5, Normal, Texture1-2
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector3	normal;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Texture2;
			} // XYZB5 (LASTBETA_UBYTE4), Normal, Texture2

			public struct PositionBlendDiffuseTexture2 {
				// XYZB5, Diffuse, Texture1-2
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture2;
			} // XYZB5 (LASTBETA_UBYTE4), Diffuse, Texture2

			public struct PositionBlendNormalDiffuseTexture2 {
				// XYZB5, Normal, Diffuse, Texture1-2
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector3	normal;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture2;
			} // XYZB5 (LASTBETA_UBYTE4), Normal, Diffuse, Texture2

			public struct PositionTexture3 {
				// Texture1-3
				public DX.Vector3	position;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Texture3;
			} // XYZ, Texture3

			public struct PositionNormalTexture3 {
				// Normal, Texture1-3
				public DX.Vector3	position;
				public DX.Vector3	normal;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Texture3;
			} // XYZ, Normal, Texture3

			public struct PositionDiffuseTexture3 {
				// Diffuse, Texture1-3
				public DX.Vector3	position;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture3;
			} // XYZ, Diffuse, Texture3

			public struct PositionNormalDiffuseTexture3 {
				// Normal, Diffuse, Texture1-3
				public DX.Vector3	position;
				public DX.Vector3	normal;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture3;
			} // XYZ, Normal, Diffuse, Texture3

			public struct PositionBlendTexture3 {
				// XYZB5, Texture1-3
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Texture3;
			} // XYZB5 (LASTBETA_UBYTE4), Texture3

			public struct PositionBlendNormalTexture3 {
				// XYZB5, Normal, Texture1-3
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector3	normal;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Texture3;
			} // XYZB5 (LASTBETA_UBYTE4), Normal, Texture3

			public struct PositionBlendDiffuseTexture3 {
				// XYZB5, Diffuse, Texture1-3
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture3;
			} // XYZB5 (LASTBETA_UBYTE4), Diffuse, Texture3

			public struct PositionBlendNormalDiffuseTexture3 {
				// XYZB5, Normal, Diffuse, Texture1-3
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector3	normal;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture3;
			} // XYZB5 (LASTBETA_UBYTE4), Normal, Diffuse, Texture3

			/// <summary>
			/// Four sets are the most these structs carry; texture4 is filled from u3 and v3.
			/// </summary>
			public struct PositionTexture4 {
				// Texture1-4
				public DX.Vector3	position;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public DX.Vector2	texture4;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Texture4;
			} // XYZ, Texture4

			public struct PositionNormalTexture4 {
				// Normal, Texture1-4
				public DX.Vector3	position;
				public DX.Vector3	normal;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public DX.Vector2	texture4;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Texture4;
			} // XYZ, Normal, Texture4

			public struct PositionDiffuseTexture4 {
				// Diffuse, Texture1-4
				public DX.Vector3	position;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public DX.Vector2	texture4;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture4;
			} // XYZ, Diffuse, Texture4

			public struct PositionNormalDiffuseTexture4 {
				// Normal, Diffuse, Texture1-4
				public DX.Vector3	position;
				public DX.Vector3	normal;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public DX.Vector2	texture4;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.Position |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture4;
			} // XYZ, Normal, Diffuse, Texture4

			public struct PositionBlendTexture4 {
				// XYZB5, Texture1-4
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public DX.Vector2	texture4;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Texture4;
			} // XYZB5 (LASTBETA_UBYTE4), Texture4

			public struct PositionBlendNormalTexture4 {
				// XYZB5, Normal, Texture1-4
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector3	normal;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public DX.Vector2	texture4;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Texture4;
			} // XYZB5 (LASTBETA_UBYTE4), Normal, Texture4

			public struct PositionBlendDiffuseTexture4 {
				// XYZB5, Diffuse, Texture1-4
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public DX.Vector2	texture4;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture4;
			} // XYZB5 (LASTBETA_UBYTE4), Diffuse, Texture4

			public struct PositionBlendNormalDiffuseTexture4 {
				// XYZB5, Normal, Diffuse, Texture1-4
				public DX.Vector3	position;
				public DX.Vector4	weights;
				public int			indices;
				public DX.Vector3	normal;
				public int			diffuse;
				public DX.Vector2	texture1;
				public DX.Vector2	texture2;
				public DX.Vector2	texture3;
				public DX.Vector2	texture4;
				public static readonly DXD.VertexFormats	Format = DXD.VertexFormats.PositionBlend5 |
											DXD.VertexFormats.LastBetaUByte4 |
											DXD.VertexFormats.Normal |
											DXD.VertexFormats.Diffuse |
											DXD.VertexFormats.Texture4;
			} // XYZB5 (LASTBETA_UBYTE4), Normal, Diffuse, Texture4
		}

		/// <summary>
		/// Named group of vertex ids with a centre point. UpdateGeometry uses the centre as the
		/// anchor when it moves the group onto a target.
		/// </summary>
		public class Selection {
			[XmlAttribute] public string			name;
			[XmlIgnore] public DX.Vector3	center		= DX.Vector3.Empty;
			[XmlIgnore] public Vertex[]		vertices;

			public Selection () {
			}

			/// <summary>
			/// x, y and z are how XML reaches center, which is itself XmlIgnore.
			/// </summary>
			[XmlAttribute] public float x { get { return center.X; } set { center.X = value; } }
			[XmlAttribute] public float y { get { return center.Y; } set { center.Y = value; } }
			[XmlAttribute] public float z { get { return center.Z; } set { center.Z = value; } }

			[XmlArrayItem ( "Vertex" )]
			[XmlArray ( "VertexList" )]
			public Vertex[] XMLvertex {
				get {
					return null;
				}
				// Load-only; the ids index the owning mesh's vertices array.
				set {
					vertices = value;
				}
			}

			/// <summary>
			/// Holds a single id into the owning mesh's vertices array.
			/// </summary>
			public class Vertex {
				[XmlAttribute] public int	id;

				public Vertex () {
				}
			}
		}

		// xml serialization structures
		public class XMLVertex {
			/// <summary>
			/// id chooses the slot in Mesh.vertices; as a short it allows slots 0 to 32767.
			/// </summary>
			[XmlAttribute] public short		id;
			[XmlAttribute] public float		x;
			[XmlAttribute] public float		y;
			[XmlAttribute] public float		z;
			[XmlAttribute] public float		nx;
			[XmlAttribute] public float		ny;
			[XmlAttribute] public float		nz;
			[XmlAttribute] public float		u0;
			[XmlAttribute] public float		v0;
			[XmlAttribute] public float		u1;
			[XmlAttribute] public float		v1;
			[XmlAttribute] public float		u2;
			[XmlAttribute] public float		v2;
			[XmlAttribute] public float		u3;
			[XmlAttribute] public float		v3;
			/// <summary>
			/// Set only through the Diffuse string attribute; without that attribute it stays 0.
			/// </summary>
			[XmlIgnore] public int			diffuse;

			[XmlAttribute ( "diffuse" )]
			public string Diffuse {
				get {
					return null;
				}
				set {
					// Semicolons become commas before ColorConverter parses the text, so 255;128;0
					// arrives as 255,128,0, while text without semicolons passes through
					// unchanged. The getter returns null, so the attribute is left out on write.
					if ( value != null )
						diffuse = ( ( Color )new ColorConverter ().ConvertFromString ( value.Replace ( ";", "," ) ) ).ToArgb ();
				}
			}

			public XMLVertex () {
			}
		}

		/// <summary>
		/// One triangle: id chooses its slot in Mesh.indices, and a, b and c are vertex ids.
		/// </summary>
		public class XMLFace {
			[XmlAttribute] public short	id;
			[XmlAttribute] public short	a;
			[XmlAttribute] public short	b;
			[XmlAttribute] public short	c;

			public XMLFace () {
			}
		}

		#endregion
	}
}
