/*
 * Draws a minimap overlay at the centre of the screen from three textured quads: a background
 * image, a marker at the camera's position inside a world rectangle, and a marker turned to the
 * camera's view direction. The constructor registers the shader and textures with the client's
 * managers. Render reads the shared camera each frame, and SetPosition turns mouse input on the
 * map into changes to that same camera. Each public method catches and prints its own exceptions
 * instead of throwing.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace VDX3D.Extend
{
	public class Radar
	{
		/// <summary>
		/// frame is the world rectangle the map covers. If a registration throws, the error is
		/// printed and the fields not yet set keep their null or empty defaults.
		/// </summary>
		public Radar(string shader,string textureCurPos,string textureCurDir,Bitmap imgBack,RectangleF frame)
		{
			try{
				m_shader=Client.shaderManager.Add(shader);
				m_textureCurPos=Client.textureManager.Add(textureCurPos);
				m_textureCurDir=Client.textureManager.Add(textureCurDir);
				m_textureBack=Client.textureManager.Add(imgBack);
				m_frame=frame;
			}catch(Exception ex){Console.Error.WriteLine(ex);}
		}

		public void Render(Size clientSize)
		{
			try{
				Vector2 t00=new Vector2(0,0);
				Vector2 t10=new Vector2(1,0);
				Vector2 t01=new Vector2(0,1);
				Vector2 t11=new Vector2(1,1);
				Color cBack=Color.White;
				Color cCur=Color.FromArgb(160,Color.White);
			
				float wx=clientSize.Width/2f;
				float hx=clientSize.Height/2f;
				// Maps the eye's X to map pixels so that the larger side of the frame spans
				// 2*c_backDX (256) pixels, clamps the result to 0..255 and shifts it to the
				// background's left edge. For example, frame X=0, width 1000 and eye X=500 give
				// 128, so cx=wx, the screen centre. The 0.01 floor stops an empty frame from
				// causing a division by zero.
				float cx=(float)(Math.Min(Math.Max((Client.camera.eyePt.X-m_frame.X)*c_backDX*2/Math.Max(Math.Max(m_frame.Width,m_frame.Height),0.01f),0),c_backDX*2-1))+wx-c_backDX;
				float cy=(float)(Math.Min(Math.Max((Client.camera.eyePt.Y-m_frame.Y)*c_backDY*2/Math.Max(Math.Max(m_frame.Width,m_frame.Height),0.01f),0),c_backDY*2-1))+hx-c_backDY;
				
				// The π/4 offset turns the heading into the direction of a corner, because the
				// quad below is built from corner vectors that lie 45° off its edges. (dx,dy) has
				// length 32·√2, the half-diagonal of a 64-pixel square.
				double a=Math.Atan2(Client.camera.viewDir.Y,Client.camera.viewDir.X)-Math.PI/4;
				float dx=(float)(Math.Cos(a)*Math.Sqrt(c_compassDX*c_compassDX*2));
				float dy=(float)(Math.Sin(a)*Math.Sqrt(c_compassDY*c_compassDY*2));
				
				// Background quad of 256x256 pixels centred on the client area, drawn with alpha
				// 160. Its vertex order (top-left, top-right, bottom-left, bottom-right) forms a
				// two-triangle strip.
				vertex[] v0={
					new vertex(new Vector4(wx-c_backDX,hx-c_backDY,0,1),cCur,t00), 
					new vertex(new Vector4(wx+c_backDX,hx-c_backDY,0,1),cCur,t10), 
					new vertex(new Vector4(wx-c_backDX,hx+c_backDY,0,1),cCur,t01),
					new vertex(new Vector4(wx+c_backDX,hx+c_backDY,0,1),cCur,t11)
				};

				// Opaque 64x64 position marker centred on (cx,cy).
				vertex[] v=
				{
					new vertex(new Vector4(cx-c_backDX/4,cy-c_backDY/4,0,1),cBack,t00), 
					new vertex(new Vector4(cx+c_backDX/4,cy-c_backDY/4,0,1),cBack,t10), 
					new vertex(new Vector4(cx-c_backDX/4,cy+c_backDY/4,0,1),cBack,t01),
					new vertex(new Vector4(cx+c_backDX/4,cy+c_backDY/4,0,1),cBack,t11)
				};

				// The corners are (dx,dy) rotated by 0°, 90°, 270° and 180°. This keeps the same
				// strip order as the axis-aligned quads.
				vertex[] w=
				{
					new vertex(new Vector4(cx+dx,cy+dy,0,1),cBack,t00),
					new vertex(new Vector4(cx-dy,cy+dx,0,1),cBack,t10), 
					new vertex(new Vector4(cx+dy,cy-dx,0,1),cBack,t01), 
					new vertex(new Vector4(cx-dx,cy-dy,0,1),cBack,t11)
				};
			
				// The vertex format marks positions as pre-transformed screen pixels. Each pass
				// draws the background first and then the two markers.
				m_shader.device.VertexFormat=vertex.Format;
				for(int iPass=m_shader.Begin(),i=0;i<iPass;i++)
				{
					m_shader.BeginPass(i);
					m_shader.device.SetTexture(0,m_textureBack.textureHandle as BaseTexture);
					m_shader.device.DrawUserPrimitives(PrimitiveType.TriangleStrip,2,v0);
					m_shader.device.SetTexture(0,m_textureCurPos.textureHandle as BaseTexture);
					m_shader.device.DrawUserPrimitives(PrimitiveType.TriangleStrip,2,v);
					m_shader.device.SetTexture(0,m_textureCurDir.textureHandle as BaseTexture);
					m_shader.device.DrawUserPrimitives(PrimitiveType.TriangleStrip,2,w);
					m_shader.EndPass();
				}
				m_shader.End();
			}catch(Exception ex){Console.Error.WriteLine(ex);}
		}

		public void SetPosition(Size clientSize,MouseEventArgs e)
		{
			try{
				float wx=clientSize.Width/2f;
				float hx=clientSize.Height/2f;

				// A wheel step turns the view by 5° (π/36) about Z, and the sign of the turn is
				// the opposite of the delta's sign. Only the eye-to-lookat vector is rotated.
				if(e.Delta!=0)
				{
					Matrix m=Matrix.Identity;
					Vector3 d=Client.camera.lookatPt-Client.camera.eyePt;
					m.RotateZ((float)(e.Delta<0 ?Math.PI:-Math.PI)/36);
					d.TransformNormal(m);
					Client.camera.lookatPt=Client.camera.eyePt+d;
				}

				// Inverts Render's mapping without clamping. A click at the screen centre gives
				// frame.X plus half the larger frame side. The camera's current eye position is
				// subtracted so dd is a world offset with no Z part.
				Vector3 dd=new Vector3(
					(e.X-wx+c_backDX)*Math.Max(m_frame.Width,m_frame.Height)/c_backDX/2+m_frame.X-Client.camera.eyePt.X,
					(e.Y-hx+c_backDY)*Math.Max(m_frame.Width,m_frame.Height)/c_backDY/2+m_frame.Y-Client.camera.eyePt.Y,
					0);
				
				// Moving eye and lookat by the same offset keeps the view direction and height
				// unchanged.
				Client.camera.eyePt+=dd;
				Client.camera.lookatPt+=dd;
			}
			catch(Exception ex){Console.Error.WriteLine(ex);}
		}

		/// <summary>
		/// Half-size in pixels of the background quad. The position marker uses a quarter of it.
		/// </summary>
		public const float	c_backDX=128;
		public const float	c_backDY=128;
		/// <summary>
		/// Half-size in pixels of the square that the direction marker fills.
		/// </summary>
		public const float	c_compassDX=32;
		public const float	c_compassDY=32;

		private ShaderManager.Shader m_shader=null;
		private TextureManager.VTexture m_textureCurPos=null;
		private TextureManager.VTexture m_textureCurDir=null;
		private TextureManager.VTexture m_textureBack=null;

		private RectangleF		m_frame=RectangleF.Empty;

		/// <summary>
		/// Field order must match Format: screen position with rhw, ARGB diffuse, then one texture
		/// coordinate pair.
		/// </summary>
		protected struct vertex
		{
			public Vector4 position;
			public int diffuse;
			public Vector2 texture1;

			public static readonly VertexFormats Format=VertexFormats.Transformed|VertexFormats.Diffuse|VertexFormats.Texture1;
			public vertex(Vector4 position,Color diffuse,Vector2 texture){
				this.position=position;
				this.diffuse=diffuse.ToArgb();
				this.texture1=texture;
			}
		}
	};
}
