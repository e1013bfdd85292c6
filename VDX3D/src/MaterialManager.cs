/*
 * Keeps named materials and the list of material subsets drawn each frame. Materials are found or
 * created by name, case-insensitively, and initialized at once when a device exists. A subset ties
 * geometry ranges, a material and the instance that draws it. Render sorts the subsets with
 * MaterialSubsetComparer and splits the sorted list into runs that share a shader. For each run it
 * opens the shader and, in each pass, sets every subset's material on the device and calls that
 * subset's instance to render it. XMLMaterial maps XML attributes onto one subset and its
 * material.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Xml.Serialization;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace VDX3D
{
	/// <summary>
	/// Summary description for MaterialManager.
	/// </summary>
	public class MaterialManager : D3DDeviceBase
	{
		/// <summary>
		/// Sorted in ascending order, so Sky subsets draw first, then Cloud, then everything else.
		/// </summary>
		public enum OrderType
		{
			Sky,
			Cloud,
			Default
		}

		//========================================================================
		//========================================================================
		public class MaterialSubset
		{
			/// <summary>
			/// An ArrayList with a typed indexer; the cast returns null for any element that isn't
			/// a MaterialSubset.
			/// </summary>
			public class MaterialSubsetList : ArrayList
			{
				public MaterialSubsetList():base(){}

				new public MaterialSubset this[int index]
				{
					get{ return base[index] as MaterialSubset; }
					set{ base[index] = value; }
				}
			}

			/// <summary>
			/// Vertex and face ranges carried for the instance; the manager itself never reads
			/// them.
			/// </summary>
			public int skipVertices;
			public int numVertices;
			public int skipFaces;
			public int numFaces;

			public MaterialSubset()
			{
			}

			public OrderType order = OrderType.Default;

			public Material material = null;
			/// <summary>
			/// The object whose Render is called with this subset.
			/// </summary>
			public D3DDeviceBase instance = null;
		}

		//========================================================================
		//========================================================================
		public class MaterialSubsetComparer : IComparer
		{
			/// <summary>
			/// Sort keys in priority order: order type; then opaque before transparent (diffuse
			/// alpha below 255); then shader; then diffuse, bump and reflect textures; then the
			/// material itself. At each texture level a textured subset sorts ahead of an
			/// untextured one. Hash codes only cluster equal references together; their order has
			/// no meaning. Both materials and their shaders are dereferenced, so neither may be
			/// null.
			/// </summary>
			public int Compare(Object x, Object y)
			{ 
				MaterialSubset l = x as MaterialSubset;
				MaterialSubset r = y as MaterialSubset;

				if ( l.order != r.order )
					return l.order < r.order ? -1 : 1;

				// Reached when exactly one side is transparent. For example, l alpha 128 with r
				// alpha 255 returns 1, which places the transparent l after r.
				if ( ( l.material.materialHandle.Diffuse.A < 255 ) ^ ( r.material.materialHandle.Diffuse.A < 255 ) )
					return r.material.materialHandle.Diffuse.A >= 255 ? 1 : -1;

				if ( l.material.shader.GetHashCode () != r.material.shader.GetHashCode () )
					return l.material.shader.GetHashCode () < r.material.shader.GetHashCode () ? -1 : 1;

				if ( l.material.textureDiffuse == null || r.material.textureDiffuse == null )
				{
					if ( l.material.textureDiffuse != r.material.textureDiffuse )
						return r.material.textureDiffuse == null ? -1 : 1;
				}
				else if ( l.material.textureDiffuse.GetHashCode () != r.material.textureDiffuse.GetHashCode () )
					return l.material.textureDiffuse.GetHashCode () < r.material.textureDiffuse.GetHashCode () ? -1 : 1;

				if ( l.material.textureBump == null || r.material.textureBump == null )
				{
					if ( l.material.textureBump != r.material.textureBump )
						return r.material.textureBump == null ? -1 : 1;
				}
				else if ( l.material.textureBump.GetHashCode () != r.material.textureBump.GetHashCode () )
					return l.material.textureBump.GetHashCode () < r.material.textureBump.GetHashCode () ? -1 : 1;

				if ( l.material.textureReflect == null || r.material.textureReflect == null )
				{
					if ( l.material.textureReflect != r.material.textureReflect )
						return r.material.textureReflect == null ? -1 : 1;
				}
				else if ( l.material.textureReflect.GetHashCode () != r.material.textureReflect.GetHashCode () )
					return l.material.textureReflect.GetHashCode () < r.material.textureReflect.GetHashCode () ? -1 : 1;

				if ( l.material == null || r.material == null )
				{
					if ( l.material != r.material )
						return r.material == null ? -1 : 1;
				}
				else if ( l.material.GetHashCode () != r.material.GetHashCode () )
					return l.material.GetHashCode () < r.material.GetHashCode () ? -1 : 1;

				return 0;
			}
		}

		//========================================================================
		//========================================================================
		public class Material : D3DDeviceBase
		{
			protected TextureManager.VTexture m_textureDiffuse;
			protected TextureManager.VTexture m_textureBump;
			protected TextureManager.VTexture m_textureReflect;
			protected ShaderManager.Shader m_shader;
			protected Microsoft.DirectX.Direct3D.Material m_materialHandle = new Microsoft.DirectX.Direct3D.Material();

			public Material ( string name ) : base ( name )
			{
			}
			
			public Microsoft.DirectX.Direct3D.Material materialHandle
			{
				set
				{
					m_materialHandle = value;
				}
				get
				{
					return m_materialHandle;
				}
			}

			public TextureManager.VTexture textureDiffuse
			{
				set
				{
					m_textureDiffuse = value;
				}
				get
				{
					return m_textureDiffuse;
				}
			}

			public TextureManager.VTexture textureBump
			{
				set
				{
					m_textureBump = value;
				}
				get
				{
					return m_textureBump;
				}
			}

			public TextureManager.VTexture textureReflect
			{
				set
				{
					m_textureReflect = value;
				}
				get
				{
					return m_textureReflect;
				}
			}

			public ShaderManager.Shader shader
			{
				set
				{
					m_shader = value;
				}
				get
				{
					return m_shader;
				}
			}

			public Color diffuse
			{
				set
				{
					m_materialHandle.Diffuse = value;
				}
				get
				{
					return m_materialHandle.Diffuse;
				}
			}

			public Color ambient
			{
				set
				{
					m_materialHandle.Ambient = value;
				}
				get
				{
					return m_materialHandle.Ambient;
				}
			}
			public Color emissive
			{
				set
				{
					m_materialHandle.Emissive = value;
				}
				get
				{
					return m_materialHandle.Emissive;
				}
			}
			public Color specular
			{
				set
				{
					m_materialHandle.Specular = value;
				}
				get
				{
					return m_materialHandle.Specular;
				}
			}
			public float power
			{
				set
				{
					m_materialHandle.SpecularSharpness = value;
				}
				get
				{
					return m_materialHandle.SpecularSharpness;
				}
			}
		}

	//========================================================================
	//========================================================================
	//========================================================================
	//========================================================================
	//========================================================================
		public class XMLMaterial
		{
			/// <summary>
			/// The subset built from one XML element; the serializer itself skips it.
			/// </summary>
			[ XmlIgnore ]
			public MaterialSubset materialSubset = new MaterialSubset();

			/// <summary>
			/// Must be applied before the other attributes, because their setters dereference the
			/// material this creates. The name is looked up in, or added to, the shared material
			/// manager.
			/// </summary>
			[ XmlAttribute ]
			public string name
			{
				set
				{
					materialSubset.material = Client.materialManager.Add ( value );
				}
				get
				{
					return materialSubset.material.name;
				}
			}

			[ XmlAttribute ]
			public int skipvertices
			{
				set
				{
					materialSubset.skipVertices = value;
				}
				get
				{
					return materialSubset.skipVertices;
				}
			}

			[ XmlAttribute ]
			public int numvertices
			{
				set
				{
					materialSubset.numVertices = value;
				}
				get
				{
					return materialSubset.numVertices;
				}
			}

			[ XmlAttribute ]
			public int skipfaces
			{
				set
				{
					materialSubset.skipFaces = value;
				}
				get
				{
					return materialSubset.skipFaces;
				}
			}

			[ XmlAttribute ]
			public int numfaces
			{
				set
				{
					materialSubset.numFaces = value;
				}
				get
				{
					return materialSubset.numFaces;
				}
			}

			[ XmlAttribute ]
			public string diffuse
			{
				set
				{
					// Semicolons become commas for ColorConverter, so 255;128;0 is parsed like
					// 255,128,0.
					if ( value != null )
						materialSubset.material.diffuse = (Color) new ColorConverter().ConvertFromString ( value.Replace ( ";", "," ) );
				}
				get
				{
					// The colors can only be written; the getter returns null, so they are not
					// written back.
					return null;
				}
			}

			[ XmlAttribute ]
			public string ambient
			{
				set
				{
					if ( value != null )
						materialSubset.material.ambient = (Color) new ColorConverter().ConvertFromString ( value.Replace ( ";", "," ) );
				}
				get
				{
					return null;
				}
			}

			[ XmlAttribute ]
			public string emissive
			{
				set
				{
					if ( value != null )
						materialSubset.material.emissive = (Color) new ColorConverter().ConvertFromString ( value.Replace ( ";", "," ) );
				}
				get
				{
					return null;
				}
			}

			[ XmlAttribute ]
			public string specular
			{
				set
				{
					if ( value != null )
						materialSubset.material.specular = (Color) new ColorConverter().ConvertFromString ( value.Replace ( ";", "," ) );
				}
				get
				{
					return null;
				}
			}

			[ XmlAttribute ]
			public float power
			{
				set
				{
					materialSubset.material.power = value;
				}
				get
				{
					return materialSubset.material.power;
				}
			}

			[ XmlAttribute ]
			public string texturediffuse
			{
				set
				{
					// The texture manager returns an existing texture with the same name or loads
					// a new one; a null name gives null.
					materialSubset.material.textureDiffuse = Client.textureManager.Add ( value );
				}
				get
				{
					if ( materialSubset.material.textureDiffuse == null )
						return null;
					return materialSubset.material.textureDiffuse.name;
				}
			}

			[ XmlAttribute ]
			public string texturebump
			{
				set
				{
					materialSubset.material.textureBump = Client.textureManager.Add ( value );
				}
				get
				{
					if ( materialSubset.material.textureBump == null )
						return null;
					return materialSubset.material.textureBump.name;
				}
			}

			[ XmlAttribute ]
			public string texturereflect
			{
				set
				{
					materialSubset.material.textureReflect = Client.textureManager.Add ( value );
				}
				get
				{
					if ( materialSubset.material.textureReflect == null )
						return null;
					return materialSubset.material.textureReflect.name;
				}
			}

			[ XmlAttribute ]
			public string shader
			{
				set
				{
					materialSubset.material.shader = Client.shaderManager.Add ( value );
				}
				get
				{
					if ( materialSubset.material.shader == null )
						return null;
					return materialSubset.material.shader.name;
				}
			}
		}

        //========================================================================
        //========================================================================
		public MaterialManager() : base()
		{
		}

	//========================================================================
	//========================================================================
		public new Material Add ( string name )
		{
			#region Validate parameters
			// A null name gives null rather than a new material.
			if ( name == null )
				return null;
			#endregion

			#region Try to find material
			// The match ignores case, so Stone and stone name the same material.
			foreach ( Material material in objects )
			{
				if ( material.name.ToLower().CompareTo (name.ToLower()) == 0 )
					return material;
			}
			#endregion

			Material newMaterial = new Material ( name );

			objects.Add ( newMaterial );

			// When a device already exists, the new material is initialized and restored at once
			// so it can be used right away.
			if ( device != null )
			{
				newMaterial.InitDeviceObjects ( device );
				newMaterial.RestoreDeviceObjects ();
			}

			return newMaterial;
		}

		/// <summary>
		/// Registers a subset only when it has a material with a shader and an instance to draw it.
		/// Otherwise, and for a subset already registered, it does nothing. It always returns true.
		/// </summary>
		public bool Add ( MaterialSubset materialSubset )
		{
			if ( materialSubset.material != null && materialSubset.material.shader != null && materialSubset.instance != null )
			{
				if ( !m_materialSubsets.Contains ( materialSubset ) )
					m_materialSubsets.Add ( materialSubset );
			}

			return true;
		}

		public bool Remove ( MaterialSubset materialSubset )
		{
			m_materialSubsets.Remove ( materialSubset );

			return true;
		}

        //========================================================================
        //========================================================================
		public ArrayList m_materialSubsets = new ArrayList();

        //========================================================================
        //========================================================================
		public override void Dispose()
		{
			m_materialSubsets.Clear();

			base.Dispose();
		}

		/// <summary>
		/// The argument is ignored; this draws every registered subset.
		/// </summary>
		public override bool Render( MaterialSubset materialSubset )
		{
			if ( m_materialSubsets.Count == 0 )
				return true;

			m_materialSubsets.Sort ( new MaterialSubsetComparer() );

			// Worked example: the sorted subsets are A and B with shader s1, then C with s2. From
			// i=0, j stops at 2, so A and B are drawn in each pass of s1. Then i=2 and j=3, which
			// draws C with s2. Then i=3 reaches the count and the loop ends.
			for ( int i = 0, j; true; i=j )
			{
				for ( j=i+1; j<m_materialSubsets.Count; j++ )
				{
					// Shaders are compared with ==, so a run ends at the first subset with a
					// different shader. Equal shaders that fall in different order or alpha
					// classes form separate runs.
					if ( ( m_materialSubsets[j] as MaterialSubset ).material.shader == ( m_materialSubsets[i] as MaterialSubset ).material.shader )
						continue;

					break;
				}

				{
					if ( i != j )
					{
						// Begin returns the pass count, and each pass redraws every subset in the
						// run.
						int numPasses = (m_materialSubsets[i] as MaterialSubset).material.shader.Begin();

						for ( int iPass=0; iPass<numPasses; iPass++ )
						{
							(m_materialSubsets[i] as MaterialSubset).material.shader.BeginPass ( iPass );

							for ( int k=i; k<j; k++ )
							{
								// Sets each subset's own material before its instance draws.
								device.Material = (m_materialSubsets[k] as MaterialSubset).material.materialHandle;

								(m_materialSubsets[k] as MaterialSubset).instance.Render ( m_materialSubsets[k] as MaterialSubset );
							}

							(m_materialSubsets[i] as MaterialSubset).material.shader.EndPass ();
						}

						(m_materialSubsets[i] as MaterialSubset).material.shader.End ();
					}
				}

				if ( ( i = j ) >= m_materialSubsets.Count )
					break;
			}

			return true;
		}
	}
}
