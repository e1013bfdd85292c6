/*
 * Draws a mesh as a sequence of quads that appear one after another as its animation time
 * advances. The constructor registers a material subset with an opaque black diffuse color and the
 * default shader, and Dispose removes it. Times loaded through the TraceTimeList XML element give
 * each quad the moment it becomes visible. Render draws the quads in order and stops at the first
 * one whose time lies ahead of the animation controller's current time.
 */
using System;
using System.Xml.Serialization;

using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace VDX3D.Extend
{
    public class Trace : Mesh
    {
        public class XMLTraceTime
        {
            [XmlAttribute]
            public Int16  id;
            [XmlAttribute]
            public Single time;

            public XMLTraceTime()
            {
            }
        }

        #region member

        private Single[]          m_traceTimes;
        private MaterialManager.MaterialSubset m_materialSubset = new MaterialManager.MaterialSubset();

        #endregion

        public Trace()
            : base()
        {
            m_materialSubset.instance = this;
            m_materialSubset.material = Client.materialManager.Add(m_materialSubset.GetHashCode().ToString());
            m_materialSubset.material.diffuse = Color.FromArgb(255, 0, 0, 0);
            m_materialSubset.material.shader = Client.shaderManager.Add("shaders/default.sha");
            Client.materialManager.Add(m_materialSubset);
        }

        public override void Dispose()
        {
            Client.materialManager.Remove(m_materialSubset);
            base.Dispose();
        }

        public override Boolean Render(MaterialManager.MaterialSubset materialSubset)
        {
            try
            {
                if(vertexBuffer == null || materialSubset.instance != this)
                {
                    return true;
                }
                // Skips drawing when the bounds fall outside the full world-view-projection
                // transform.
                if(bounds != null && bounds.Cull(offsetMatrix * transform * Client.camera.matView * Client.camera.matProj))
                {
                    return true;
                }
                device.Transform.World = offsetMatrix * transform;
                device.VertexFormat = vertexFormat;
                // Quads are drawn straight from the vertex buffer, so any index buffer left bound
                // by another object is cleared.
                device.Indices = null;
                device.SetStreamSource(0, vertexBuffer, 0, VertexInformation.GetFormatSize(vertexFormat));
                ShaderManager.Shader.SetShaderCommonConstants(materialSubset);
                Single time = animationController.time;
                for(Int32 i = 0; i < vertices.Length; i += 4)
                {
                    // Drawing stops at the first quad not yet due, so later quads stay hidden even
                    // if their own times have passed. With no times loaded, every quad is drawn.
                    if(m_traceTimes != null && m_traceTimes[i / 4] > time)
                    {
                        break;
                    }
                    device.DrawPrimitives(PrimitiveType.TriangleFan, i, 2);
                }
            }
            catch(Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return true;
        }

        [XmlArray("TraceTimeList"), XmlArrayItem("TraceTime")]
        public XMLTraceTime[] XMLtraceTime
        {
            get
            {
                return null;
            }
            set
            {
                if(value != null && value.Length > 0)
                {
                    m_traceTimes = new Single[value.Length];
                    foreach(XMLTraceTime tt in value)
                    {
                        // Each entry's id is its quad index, and ids must be below the entry
                        // count. Quads with no entry keep time 0 and show from the start.
                        m_traceTimes[tt.id] = tt.time;
                    }
                }
            }
        }
    }
}
