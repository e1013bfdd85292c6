/*
 * Builds a closed-looking rounded-rectangle outline as a GraphicsPath. It adds four corner arcs
 * joined by straight edges and clamps corner radii so opposite arcs never overlap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace V.Core.Utils.Drawing.Drawing2D
{
	public class GraphicsPath
	{
		public static System.Drawing.Drawing2D.GraphicsPath GraphicsPathFromRoundRectangle(float x, float y, float width, float height, float arcWidth, float arcHeight)
		{
		    try
		    {		    
				System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
				
				// Radii are limited to half the side: width 40 with arcWidth 30 gives 20.
				float fwidth = Math.Min(arcWidth,width/2);
				float fheight = Math.Min(arcHeight,height/2);
			       
				float left = x;
				float top = y;
				// Inner points where arcs meet the straight edges.
				float x2 = x + fwidth;
				float y2 = y + fheight;
				float x3 = x - fwidth + width;
				float y3 = y - fheight + height;
				float right = x + width;
				float bottom = y + height;
			       
				// Upper left corner.
				gp.AddArc(left, top, fwidth * 2, fheight * 2, 180, 90);
				// The upper-left, upper-right, lower-right and lower-left arcs are joined by the
				// top, right, bottom and left edges.
				gp.AddLine(x2,top, x3, top);
			       
				// Upper right corner.
				gp.AddArc(x3 - fwidth, top, fwidth * 2, fheight * 2, 270, 90);
				gp.AddLine(right, y2, right, y3);
			       
				// Lower right corner.
				gp.AddArc(x3 - fwidth, y3 - fheight, fwidth * 2, fheight * 2, 0, 90);
				gp.AddLine(x2, bottom, x3, bottom);
			       
				// Lower left corner.
				gp.AddArc(left, y3 - fheight, fwidth * 2, fheight * 2, 90, 90);
				gp.AddLine(left, y2, left, y3);
			       
				return gp;
			}
			catch (Exception exc)
			{
				// Any exception is written to standard error and null is returned.
				Console.Error.WriteLine(exc);
			}
			
			return null;
		}

		/// <summary>
		/// Unpacks the rectangle into the main overload.
		/// </summary>
		public static System.Drawing.Drawing2D.GraphicsPath GraphicsPathFromRoundRectangle(RectangleF rc, float arcWidth, float arcHeight)
		{		return GraphicsPathFromRoundRectangle(rc.X, rc.Y, rc.Width, rc.Height, arcWidth, arcHeight);	}
	}
}
