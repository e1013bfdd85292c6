/*
 * Wraps a GDI font so that a Direct3D text font can be created from it when device objects are
 * initialized, and disposed when they are deleted. Drawing calls go between BeginText and EndText.
 * All three do nothing until InitDeviceObjects succeeds.
 */
using System;
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace VDX3D.Extend
{
	/// <summary>
	/// Extend drawing font to be a managed device object
	/// </summary>
	public class Font : D3DDeviceBase
	{
		protected System.Drawing.Font m_systemFont;
		protected Microsoft.DirectX.Direct3D.Font m_drawingFont;

		public Font(System.Drawing.Font font)
		{
			m_systemFont = font;
		}

		/// <summary>
		/// The size becomes the GDI font's em size; the shorter constructors pass 12.
		/// </summary>
		public Font(String fontName, System.Drawing.FontStyle style, int size)
		{
			m_systemFont = new System.Drawing.Font(fontName, size, style);
		}

		public Font(String fontName)
			: this(fontName, FontStyle.Regular, 12) { }
		public Font(String fontName, System.Drawing.FontStyle style)
			: this(fontName, style, 12) { }

		~Font()
		{
			if (m_systemFont!=null) { m_systemFont.Dispose(); m_systemFont = null; }
		}

		public override bool InitDeviceObjects(Device device)
		{
			if (!base.InitDeviceObjects(device)) return false;
			// If the base init fails, this step is skipped and the text font stays null.
			m_drawingFont = new Microsoft.DirectX.Direct3D.Font(device, m_systemFont);
			return true;
		}

		public override bool DeleteDeviceObjects()
		{
			if (m_drawingFont!=null) { m_drawingFont.Dispose(); m_drawingFont = null; }
			return base.DeleteDeviceObjects ();
		}

		public void BeginText()
		{
			if (m_drawingFont!=null) m_drawingFont.Begin();
		}

		public void DrawText(int x, int y, int color, String text)
		{
			// A zero-size rectangle with NoClip puts the text's top-left corner at (x, y) and
			// draws it unclipped.
			if (m_drawingFont!=null)
				m_drawingFont.DrawText(text, new Rectangle(x,y,0,0), DrawTextFormat.Left | DrawTextFormat.NoClip, color);
		}

		public void EndText()
		{
			if (m_drawingFont!=null) m_drawingFont.End();
		}
	}
}
