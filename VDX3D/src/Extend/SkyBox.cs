/*
 * Draws a textured cube around the camera as a sky background, with its six faces filled from XML
 * attributes. Each texture setter loads one of six texture slots, and the shader setter creates a
 * material and registers this object's material subset at sky order. The material manager later
 * calls Render with that subset. RestoreDeviceObjects builds the vertex buffer and
 * InvalidateDeviceObjects releases it, so drawing happens only between those two calls.
 */
using System;
using System.Xml.Serialization;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using static VDX3D.MaterialManager;

namespace VDX3D.Extend
{
	/// <summary>
	/// vdx skybox
	/// </summary>
	public class SkyBox : D3DDeviceBase
	{
		private VertexBuffer						m_vertexBuffer						= null;
		/// <summary>
		/// Slot i textures vertices 4i to 4i+3. For example, slot 0 (texturetop) goes on the face
		/// at z = +1.
		/// </summary>
		private TextureManager.VTexture[]			m_texture							= new TextureManager.VTexture[6];
		private MaterialManager.MaterialSubset		m_materialSubset					= new MaterialManager.MaterialSubset();

		public SkyBox()
		{
		}

		public override void Dispose()
		{
			// Undoes the registration made in the shader setter.
			Client.materialManager.Remove(m_materialSubset);
			base.Dispose();
		}

		protected virtual void CreateBuffers()
		{
			// Releases any earlier buffer first, so calling restore twice does not leave the
			// previous buffer alive.
			DisposeBuffers();

			// vertices buffers
			m_vertexBuffer			= new VertexBuffer(typeof(CustomVertex.PositionTextured), 4 * 3 * 2, device, Usage.WriteOnly, VertexFormats.Position | VertexFormats.Texture1, Pool.Default);
			// The buffer holds 24 vertices, four for each of the six faces.
			CustomVertex.PositionTextured[] vertices = (CustomVertex.PositionTextured[])(m_vertexBuffer.Lock(0, LockFlags.None));
			// Each row is X, Y, Z, Tu, Tv, with four rows per face in fan order. Shared corners,
			// marked by the trailing numbers, get different texture coordinates on each face.
			float[,] position						= new
				float[,]
			{
				{	 1.0f,	-1.0f,	 1.0f,	1.0f,	1.0f},	//1
				{	 1.0f,	 1.0f,	 1.0f,	1.0f,	0.0f},	//2
				{	-1.0f,	 1.0f,	 1.0f,	0.0f,	0.0f},	//3
				{	-1.0f,	-1.0f,	 1.0f,	0.0f,	1.0f},	//4
				{	-1.0f,	-1.0f,	 1.0f,	1.0f,	0.0f},	//4
				{	-1.0f,	 1.0f,	 1.0f,	0.0f,	0.0f},	//3
				{	-1.0f,	 1.0f,	-1.0f,	0.0f,	1.0f},	//7
				{	-1.0f,	-1.0f,	-1.0f,	1.0f,	1.0f},	//8
				{	 1.0f,	-1.0f,	 1.0f,	0.0f,	0.0f},	//1
				{	 1.0f,	-1.0f,	-1.0f,	0.0f,	1.0f},	//5
				{	 1.0f,	 1.0f,	-1.0f,	1.0f,	1.0f},	//6
				{	 1.0f,	 1.0f,	 1.0f,	1.0f,	0.0f},	//2
				{	 1.0f,	 1.0f,	 1.0f,	0.0f,	0.0f},	//2
				{	 1.0f,	 1.0f,	-1.0f,	0.0f,	1.0f},	//6
				{	-1.0f,	 1.0f,	-1.0f,	1.0f,	1.0f},	//7
				{	-1.0f,	 1.0f,	 1.0f,	1.0f,	0.0f},	//3
				{	 1.0f,	-1.0f,	 1.0f,	1.0f,	0.0f},	//1
				{	-1.0f,	-1.0f,	 1.0f,	0.0f,	0.0f},	//4
				{	-1.0f,	-1.0f,	-1.0f,	0.0f,	1.0f},	//8
				{	 1.0f,	-1.0f,	-1.0f,	1.0f,	1.0f},	//5
				{	 1.0f,	-1.0f,	-1.0f,	1.0f,	0.0f},	//5
				{	-1.0f,	-1.0f,	-1.0f,	0.0f,	0.0f},	//8
				{	-1.0f,	 1.0f,	-1.0f,	0.0f,	1.0f},	//7
				{	 1.0f,	 1.0f,	-1.0f,	1.0f,	1.0f},	//6
			};

			// The count must match both the buffer size and the table rows.
			for(int i = 0; i < 24 /*НЕ МЕНЯТЬ!*/; i++)
			{
				vertices[i].X			= position[i, 0];
				vertices[i].Y			= position[i, 1];
				vertices[i].Z			= position[i, 2];
				vertices[i].Tu			= position[i, 3];
				vertices[i].Tv			= position[i, 4];
			}

			m_vertexBuffer.Unlock();
		}

		protected virtual void DisposeBuffers()
		{
			if(m_vertexBuffer != null)
			{
				m_vertexBuffer.Dispose();
				m_vertexBuffer		= null;
			}
		}

		public override bool RestoreDeviceObjects()
		{
			if(false == base.RestoreDeviceObjects())
				return false;

			CreateBuffers();

			return true;
		}

		public override bool InvalidateDeviceObjects()
		{
			// The buffer sits in the default pool, which Direct3D requires to be released before a
			// device reset.
			DisposeBuffers();

			return base.InvalidateDeviceObjects();
		}

		public override bool Render(MaterialSubset materialSubset)
		{
			try
			{
				// The buffer is null between invalidate and restore, and other subsets are drawn
				// by their own owners.
				if((m_vertexBuffer != null) && (materialSubset.instance == this))
				{
					// A corner of the unit cube lies sqrt(3) from the centre. Scaling by
					// far/sqrt(3) keeps the corners at the far plane, capped at 100. For example,
					// a far plane of 100 gives about 57.7, while 1000 gives 100.
					float viewingDistance = Math.Min((float)Math.Sqrt(Client.camera.fFarPlane * Client.camera.fFarPlane / 3), 100);
					// Translating to the eye point keeps the box centred on the camera, so it can
					// never be approached.
					device.Transform.World	= Matrix.Scaling(viewingDistance, viewingDistance, viewingDistance) * Matrix.Translation(Client.camera.eyePt);

					device.SetStreamSource(0, m_vertexBuffer, 0, VertexInformation.GetFormatSize(VertexFormats.Position | VertexFormats.Texture1));
					device.VertexFormat		= VertexFormats.Position | VertexFormats.Texture1;

					ShaderManager.Shader.SetShaderCommonConstants(materialSubset);

					for(int i = 0; i < 6; i++)
					{
						// An empty slot draws its face with no texture.
						device.SetTexture(0, m_texture[i] == null ? null : m_texture[i].textureHandle);
						// Four fan vertices make two triangles per face.
						device.DrawPrimitives(PrimitiveType.TriangleFan, i * 4, 2);
					}
				}
			}
			catch(Exception ex)
			{
				// Errors are logged and the method still reports success.
				Console.Error.WriteLine(ex);
			}

			return true;
		}

		[XmlAttribute()]
		public string shader
		{
			get
			{
				// The getter always returns null; only the setter does any work.
				return null;
			}
			set
			{
				m_materialSubset.instance						= this;
				m_materialSubset.order							= MaterialManager.OrderType.Sky;
				// The material is named after the subset's hash code.
				m_materialSubset.material						= Client.materialManager.Add(m_materialSubset.GetHashCode().ToString());
				m_materialSubset.material.shader				= Client.shaderManager.Add(value);

				Client.materialManager.Add(m_materialSubset);
			}
		}

		[XmlAttribute()]
		public string texturetop
		{
			get
			{
				return null;
			}
			set
			{
				// Adds the named texture through the texture manager and keeps the result in slot
				// 0.
				m_texture[0]				= Client.textureManager.Add(value);
			}
		}

		[XmlAttribute()]
		public string textureleft
		{
			get
			{
				return null;
			}
			set
			{
				m_texture[1]				= Client.textureManager.Add(value);
			}
		}

		[XmlAttribute()]
		public string textureright
		{
			get
			{
				return null;
			}
			set
			{
				m_texture[2]				= Client.textureManager.Add(value);
			}
		}

		[XmlAttribute()]
		public string texturefront
		{
			get
			{
				return null;
			}
			set
			{
				m_texture[3]				= Client.textureManager.Add(value);
			}
		}

		[XmlAttribute()]
		public string textureback
		{
			get
			{
				return null;
			}
			set
			{
				m_texture[4]				= Client.textureManager.Add(value);
			}
		}

		[XmlAttribute()]
		public string texturebottom
		{
			get
			{
				return null;
			}
			set
			{
				m_texture[5]				= Client.textureManager.Add(value);
			}
		}
	}
}
