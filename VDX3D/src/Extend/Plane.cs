/*
 * Draws one textured quad at height z that follows the camera. Setting the shader attribute
 * registers the plane's material subset with the material manager, which later calls Render with
 * that subset; Dispose unregisters it. The vertex buffer lives in the default pool, so it is
 * rebuilt in RestoreDeviceObjects and released in InvalidateDeviceObjects.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace VDX3D.Extend
{
	/// <summary>
	/// Summary description for Plane.
	/// </summary>
	public class Plane : D3DDeviceBase
	{
		/// <summary>
		/// Links this plane to its material; it stays unregistered until the shader attribute is
		/// set.
		/// </summary>
		private MaterialManager.MaterialSubset m_materialSubset = new MaterialManager.MaterialSubset();

		private VertexBuffer m_vertexBuffer;

		private TextureManager.VTexture m_texture;

		/// <summary>
		/// Half-extent of one tile; the quad spans plus or minus sizex*countx by plus or minus
		/// sizey*county.
		/// </summary>
		[ XmlAttribute ] public float sizex = 1;
		[ XmlAttribute ] public float sizey = 1;
		[ XmlAttribute ] public int countx = 1;
		[ XmlAttribute ] public int county = 1;
		[ XmlAttribute ] public float z;

		public Plane()
		{
		}

		public override void Dispose()
		{	
			Client.materialManager.Remove ( m_materialSubset );

			base.Dispose();
		}

		protected virtual void CreateBuffers()
		{
			// Releases any earlier buffer, so repeated restores don't leave the old one behind.
			DisposeBuffers();

			m_vertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionTextured), 4,
				device, Usage.WriteOnly, 
				CustomVertex.PositionTextured.Format, Pool.Default);

			CustomVertex.PositionTextured[] pVertices = (CustomVertex.PositionTextured[]) m_vertexBuffer.Lock(0, 0);

			// Texture coordinates run from 0 to countx*2 and county*2, so the texture repeats once
			// per sizex by sizey step. With sizex=1 and countx=1, the quad spans X -1..1 and Tu
			// 0..2.
			float[,] vertexProperty = new float[4,5] {
					{ sizex*countx, -sizey*county, z,		countx*2,	county*2 },
					{ sizex*countx,  sizey*county, z,		countx*2,	0 },
					{-sizex*countx,  sizey*county, z,		        0,	0 },
					{-sizex*countx, -sizey*county, z,		        0,  county*2 },
				};

			for ( int i=0;i<vertexProperty.GetLength(0);i++ )
			{
				pVertices[i].X = vertexProperty[i,0];
				pVertices[i].Y = vertexProperty[i,1];
				pVertices[i].Z = vertexProperty[i,2];
				pVertices[i].Tu = vertexProperty[i,3];
				pVertices[i].Tv = vertexProperty[i,4];
			}

			m_vertexBuffer.Unlock();
		}

		protected virtual void DisposeBuffers()
		{
			if ( m_vertexBuffer != null )
			{
				m_vertexBuffer.Dispose();
				m_vertexBuffer = null;
			}
		}

		public override bool RestoreDeviceObjects()
		{
			if ( !base.RestoreDeviceObjects() )
				return false;

			CreateBuffers();
			return true;
		}

		public override bool InvalidateDeviceObjects()
		{
			DisposeBuffers();
			return base.InvalidateDeviceObjects();
		}

		public override bool Render( MaterialManager.MaterialSubset materialSubset )
		{
			try
			{
				// Draws only for its own subset; a subset that belongs to another instance is
				// ignored.
				if ( m_vertexBuffer != null && materialSubset.instance == this )
				{
					// Snaps the quad to the multiple of the tile size nearest the camera, so the
					// quad follows the eye while its texture stays fixed in the world. For
					// example, eye X 3.4 with sizex 2 gives round(1.7)*2 = 4.
					device.Transform.World = Matrix.Translation (
						(float) Math.Round ((double) Client.camera.eyePt.X / sizex) * sizex,
						(float) Math.Round ((double) Client.camera.eyePt.Y / sizey) * sizey,
						0);
					
					device.SetStreamSource ( 0, m_vertexBuffer, 0, VertexInformation.GetFormatSize (CustomVertex.PositionTextured.Format) );
					device.VertexFormat = CustomVertex.PositionTextured.Format;
				
					ShaderManager.Shader.SetShaderCommonConstants ( materialSubset );

					device.SetTexture ( 0, m_texture != null ? m_texture.textureHandle : null );

					// The two fan triangles over the four vertices form the quad.
					device.DrawPrimitives ( PrimitiveType.TriangleFan, 0, 2 );
				}
			}
			catch ( Exception exc )
			{
				// Errors are logged and Render still reports success, and the caught exception
				// does not escape into the manager's draw loop.
				Console.Error.WriteLine ( exc );
			}

			return true;
		}

		[ XmlAttribute ]
		public string shader
		{
			set
			{
				m_materialSubset.instance = this;
				// Names the material after this subset's hash code and gives it an opaque mid-grey
				// diffuse color.
				m_materialSubset.material = Client.materialManager.Add ( m_materialSubset.GetHashCode().ToString() );
				m_materialSubset.material.diffuse = Color.FromArgb ( 255, 128,128,128 );
				m_materialSubset.material.shader = Client.shaderManager.Add ( value );
				Client.materialManager.Add ( m_materialSubset );
			}
			get
			{
				// The getters return null, so shader and texture are only taken in when the plane
				// is loaded.
				return null;
			}
		}

		[ XmlAttribute ]
		public string texture
		{
			set
			{
				m_texture = Client.textureManager.Add ( value );
			}
			get
			{
				return null;
			}
		}
	}
}
