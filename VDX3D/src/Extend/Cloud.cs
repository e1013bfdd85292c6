/*
 * Animates a layer of textured cloud quads that drift across a dome centered on the camera.
 * CreateBuffers fills a dynamic vertex buffer with one four-vertex quad per cloud at a random
 * position. FrameMove then shifts every quad along X each frame, bends it onto a cosine dome,
 * fades it near the edges and wraps it back to the left once it passes X = 2. Render scales this
 * unit layout by a distance taken from the camera far plane and moves it to the eye point. The
 * buffer is created in the default pool, so it is rebuilt in RestoreDeviceObjects and released in
 * InvalidateDeviceObjects.
 */
using System;
using System.Xml.Serialization;

using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace VDX3D.Extend
{
    public class Cloud : VDX3D.D3DDeviceBase
    {
        #region DirectX member

        private VertexBuffer           m_vertexBuffer;

        #endregion
        #region member

        private TextureManager.VTexture       m_texture;
        /// <summary>
        /// Number of quads, so the vertex buffer holds four times this many vertices; a new value
        /// only takes effect when the buffers are next created.
        /// </summary>
        private int                           m_cloudCount  = 30;
        /// <summary>
        /// Half the edge length of each quad, in layout units.
        /// </summary>
        private float                         m_cloudSize   = 0.5f;
        /// <summary>
        /// Layout units moved along X per unit of elapsed time.
        /// </summary>
        private float                         m_cloudSpeed  = 0.7f;
        private MaterialManager.MaterialSubset m_materialSubset = new MaterialManager.MaterialSubset();
        private Random                        m_rnd = new Random();

        #endregion

        public Cloud()
            : base()
        {
        }

        public override void Dispose()
        {
            // Unregisters the subset that the shader setter added, so the material manager no
            // longer hands it to this object.
            Client.materialManager.Remove(m_materialSubset);
            base.Dispose();
        }

        protected virtual void CreateBuffers()
        {
            // Dynamic usage because FrameMove rewrites every vertex each frame.
            m_vertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionColoredTextured), m_cloudCount * 4, device, Usage.Dynamic, CustomVertex.PositionColoredTextured.Format, Pool.Default);

            CustomVertex.PositionColoredTextured[] vertices = (CustomVertex.PositionColoredTextured[])m_vertexBuffer.Lock(0, 0);
            for(Int32 j = 0; j < m_cloudCount * 4; j += 4)
            {
                // Next(0, 400) yields 0 to 399, so each starting center lies between -2.00 and
                // 1.99 on both axes.
                CreateCloud(vertices, j, m_rnd.Next(0, 400) / 100.0f - 2.0f, m_rnd.Next(0, 400) / 100.0f - 2.0f, 1.0f);
            }
            m_vertexBuffer.Unlock();
        }

        protected virtual void DisposeBuffers()
        {
            if(m_vertexBuffer != null)
            {
                m_vertexBuffer.Dispose();
                m_vertexBuffer = null;
            }
        }

        /// <summary>
        /// Writes one quad at vertices[id..id+3] in fan order: bottom-left, bottom-right,
        /// top-right, top-left. It gives them matching 0..1 texture coordinates and fully
        /// transparent white, so the quad stays invisible until FrameMove sets an alpha.
        /// </summary>
        protected void CreateCloud(CustomVertex.PositionColoredTextured[] vertices, Int32 id, Single x, Single y, Single z)
        {
            vertices[id].X = vertices[id + 3].X = x - m_cloudSize;
            vertices[id + 1].X = vertices[id + 2].X = x + m_cloudSize;
            vertices[id].Y = vertices[id + 1].Y = y - m_cloudSize;
            vertices[id + 2].Y = vertices[id + 3].Y = y + m_cloudSize;
            vertices[id].Z = vertices[id + 1].Z = vertices[id + 2].Z = vertices[id + 3].Z = z;
            vertices[id].Tu = vertices[id + 3].Tu = 0.0f;
            vertices[id + 1].Tu = vertices[id + 2].Tu = 1.0f;
            vertices[id].Tv = vertices[id + 1].Tv = 0.0f;
            vertices[id + 2].Tv = vertices[id + 3].Tv = 1.0f;
            vertices[id].Color = vertices[id + 1].Color = vertices[id + 2].Color = vertices[id + 3].Color = Color.FromArgb(0, Color.White).ToArgb();
        }

        public override Boolean RestoreDeviceObjects()
        {
            if(!base.RestoreDeviceObjects())
            {
                return false;
            }
            CreateBuffers();
            return true;
        }

        public override Boolean InvalidateDeviceObjects()
        {
            DisposeBuffers();
            return base.InvalidateDeviceObjects();
        }

        public override Boolean FrameMove(Single elapsedTime)
        {
            if(!base.FrameMove(elapsedTime))
            {
                return false;
            }
            try
            {
                CustomVertex.PositionColoredTextured[] vertices = (CustomVertex.PositionColoredTextured[])m_vertexBuffer.Lock(0, 0);
                Single move = elapsedTime * m_cloudSpeed;
                for(Int32 j = 0; j < m_cloudCount * 4; j += 4)
                {
                    // Moves both left corners and both right corners by the same step, so the quad
                    // keeps its width.
                    vertices[j + 3].X = vertices[j].X += move;
                    vertices[j + 2].X = vertices[j + 1].X += move;
                    // The left and bottom edges plus the half size give the quad center.
                    Single x = vertices[j].X + m_cloudSize;
                    Single y = vertices[j].Y + m_cloudSize;
                    // Spreads clouds over three height layers by index: 0.1, 0.2, 0.3, then
                    // repeating.
                    Single z = (j / 4) % 3 * 0.1f + 0.1f;
                    Single distance = (Single)(Math.Max(Math.Abs(x), Math.Abs(y)) * 0.5);
                    // Alpha follows the larger center coordinate. For a center at (1, 0.5), 1 *
                    // 0.5 = 0.5 gives 1 - 0.5 = 0.5, about alpha 127. At 2 or beyond, the cloud is
                    // fully transparent.
                    distance = 1.0f - Math.Min(Math.Max(distance, 0.0f), 1.0f);
                    for(Int32 i = 0; i < 4; i++)
                    {
                        // Each corner's height is the cosine of its distance from the origin
                        // divided by four, plus the layer offset. This curves the flat layout into
                        // a dome that is highest at the center.
                        vertices[j + i].Z = (Single)Math.Cos(Math.Sqrt(vertices[j + i].X * vertices[j + i].X + vertices[j + i].Y * vertices[j + i].Y)) / 4.0f + z;
                    }
                    vertices[j].Color = vertices[j + 1].Color = vertices[j + 2].Color = vertices[j + 3].Color = Color.FromArgb((Int32)(distance * 255.0f), Color.White).ToArgb();
                    // Once the center reaches X = 2, the quad is rebuilt 4 units to the left with
                    // a new random Y; its Z and alpha are recomputed on the next frame.
                    if(x >= 2.0f)
                    {
                        CreateCloud(vertices, j, x - 4.0f, m_rnd.Next(0, 400) / 100.0f - 2.0f, 1.0f);
                    }
                }
                m_vertexBuffer.Unlock();
            }
            catch(Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return true;
        }

        public override Boolean Render(MaterialManager.MaterialSubset materialSubset)
        {
            try
            {
                // Only this object's own subset is drawn; any other subset passed in is ignored.
                if(m_vertexBuffer == null || materialSubset.instance != this)
                {
                    return true;
                }
                // The far plane divided by the square root of three, capped at 100: a far plane of
                // 120 gives about 69.3, and one of 300 gives 100.
                Single dist = Math.Min((Single)Math.Sqrt(Client.camera.fFarPlane * Client.camera.fFarPlane / 3.0f), 100.0f);
                // Translating to the eye point keeps the clouds fixed relative to the camera
                // wherever it moves.
                device.Transform.World = Matrix.Scaling(dist, dist, dist) * Matrix.Translation(Client.camera.eyePt);
                device.SetStreamSource(0, m_vertexBuffer, 0, VertexInformation.GetFormatSize(CustomVertex.PositionColoredTextured.Format));
                device.VertexFormat = CustomVertex.PositionColoredTextured.Format;
                device.SetTexture(0, (m_texture != null) ? m_texture.textureHandle : null);
                ShaderManager.Shader.SetShaderCommonConstants(materialSubset);
                for(Int32 i = 0; i < m_cloudCount; i++)
                {
                    // Each cloud is a two-triangle fan starting at its first vertex.
                    device.DrawPrimitives(PrimitiveType.TriangleFan, i * 4, 2);
                }
            }
            catch(Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return true;
        }

        [XmlAttribute]
        public Int32 count
        {
            get
            {
                return m_cloudCount;
            }
            set
            {
                m_cloudCount = value;
            }
        }
            
        [XmlAttribute]
        public Single size
        {
            get
            {
                return m_cloudSize;
            }
            set
            {
                m_cloudSize = value;
            }
        }

        [XmlAttribute]
        public Single speed
        {
            get
            {
                return m_cloudSpeed;
            }
            set
            {
                m_cloudSpeed = value;
            }
        }

        [XmlAttribute]
        public String texture
        {
            get
            {
                // The getter returns null, so serialization does not write this attribute back.
                return null;
            }
            set
            {
                // Obtains the texture from the shared texture manager; while this field is null,
                // Render binds no texture.
                m_texture = Client.textureManager.Add(value);
            }
        }

        [XmlAttribute]
        public String shader
        {
            get
            {
                return null;
            }
            set
            {
                // Setting the shader is what ties a material subset to this cloud. Render draws
                // only when it is called with this subset. The material is keyed by the subset's
                // hash code, so each cloud gets its own.
                m_materialSubset.instance = this;
                m_materialSubset.order = MaterialManager.OrderType.Cloud;
                m_materialSubset.material = Client.materialManager.Add(m_materialSubset.GetHashCode().ToString());
                m_materialSubset.material.shader = Client.shaderManager.Add(value);
                Client.materialManager.Add(m_materialSubset);
            }
        }
    }
}
