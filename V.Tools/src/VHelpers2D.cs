using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using V.Core;

/// <summary>
/// Triangles in the plane for the 3-D scene export: an area is covered by triangles, clipped to
/// its outline, and the outlines of other meshes are cut out of it. The results become vertex and
/// index lists. Every triangle keeps the winding of the triangle it was cut from.
/// </summary>
public class VHelpers2D
{
	/// <summary>
	/// One triangle.
	/// </summary>
	public class Tripple
	{
		public vector2 a, b, c;

		public Tripple(vector2 a, vector2 b, vector2 c)
		{
			this.a = a;
			this.b = b;
			this.c = c;
		}

		public vector2[] points
		{
			get
			{
				return new vector2[] { a, b, c };
			}
		}
	}

	/// <summary>
	/// The triangles of one mesh and the frame they cover.
	/// </summary>
	public class TripplesMap
	{
		public ArrayList tripples;
		public RectangleF frame;

		public TripplesMap(ArrayList tripples, RectangleF frame)
		{
			this.tripples = tripples;
			this.frame = frame;
		}

		/// <summary>
		/// Keeps only the parts of the triangles inside path; frame is the boundary of path.
		/// </summary>
		public void Clip(vector2[] path, RectangleF frame)
		{
			ArrayList ears = Triangulate(path);
			ArrayList result = new ArrayList();
			foreach (Tripple t in tripples)
			{
				if (!Boundary(t.points).IntersectsWith(frame)) continue;
				// The ears do not overlap, so the parts of t inside them do not overlap either.
				foreach (vector2[] ear in ears)
				{
					vector2[] piece = t.points;
					for (int i = 0; i < 3 && piece.Length > 2; i++)
						piece = ClipHalf(piece, ear[i], ear[(i + 1) % 3], true);
					AddFan(result, piece);
				}
			}
			tripples = result;
		}

		/// <summary>
		/// Cuts the area of path out of the triangles; frame is the boundary of path.
		/// </summary>
		public void Exclude(vector2[] path, RectangleF frame)
		{
			ArrayList ears = null;
			ArrayList result = new ArrayList();
			foreach (Tripple t in tripples)
			{
				if (!Boundary(t.points).IntersectsWith(frame))
				{
					result.Add(t);
					continue;
				}
				if (ears == null) ears = Triangulate(path);
				ArrayList pieces = new ArrayList();
				pieces.Add(t.points);
				foreach (vector2[] ear in ears)
				{
					// A convex piece minus a triangle leaves at most three convex pieces: the part
					// outside the first edge, the part inside it and outside the second, and the
					// part inside both and outside the third.
					ArrayList rest = new ArrayList();
					RectangleF earFrame = Boundary(ear);
					foreach (vector2[] piece in pieces)
					{
						// A piece the ear does not overlap stays whole rather than being split
						// along the ear's edges.
						vector2[] common = Boundary(piece).IntersectsWith(earFrame) ? piece : new vector2[0];
						for (int i = 0; i < 3 && common.Length > 2; i++)
							common = ClipHalf(common, ear[i], ear[(i + 1) % 3], true);
						if (Area(common) <= epsilon)
						{
							rest.Add(piece);
							continue;
						}
						vector2[] inside = piece;
						for (int i = 0; i < 3 && inside.Length > 2; i++)
						{
							vector2[] outside = ClipHalf(inside, ear[i], ear[(i + 1) % 3], false);
							if (outside.Length > 2) rest.Add(outside);
							inside = ClipHalf(inside, ear[i], ear[(i + 1) % 3], true);
						}
					}
					pieces = rest;
				}
				foreach (vector2[] piece in pieces)
					AddFan(result, piece);
			}
			tripples = result;
		}
	}

	protected const double epsilon = 1e-9;

	/// <summary>
	/// Twice the signed area of a, b, c; positive when they turn left.
	/// </summary>
	protected static double Cross(vector2 a, vector2 b, vector2 c)
	{
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	protected static RectangleF Boundary(vector2[] p)
	{
		double minx = p[0].x, maxx = p[0].x, miny = p[0].y, maxy = p[0].y;
		foreach (vector2 v in p)
		{
			minx = Math.Min(minx, v.x);
			maxx = Math.Max(maxx, v.x);
			miny = Math.Min(miny, v.y);
			maxy = Math.Max(maxy, v.y);
		}
		// Inflated by one unit, so shapes that only touch still count as meeting.
		return RectangleF.FromLTRB((float)minx - 1, (float)miny - 1, (float)maxx + 1, (float)maxy + 1);
	}

	/// <summary>
	/// The part of the convex polygon p on the left (inside) or right of the line a to b.
	/// </summary>
	protected static vector2[] ClipHalf(vector2[] p, vector2 a, vector2 b, bool inside)
	{
		ArrayList result = new ArrayList();
		for (int i = 0; i < p.Length; i++)
		{
			vector2 p0 = p[i], p1 = p[(i + 1) % p.Length];
			double d0 = Cross(a, b, p0), d1 = Cross(a, b, p1);
			if (!inside)
			{
				d0 = -d0;
				d1 = -d1;
			}
			if (d0 >= 0) result.Add(p0);
			if ((d0 > 0 && d1 < 0) || (d0 < 0 && d1 > 0))
			{
				double t = d0 / (d0 - d1);
				result.Add(new vector2(p0.x + (p1.x - p0.x) * t, p0.y + (p1.y - p0.y) * t));
			}
		}
		return (vector2[])result.ToArray(typeof(vector2));
	}

	/// <summary>
	/// Twice the area of a convex polygon.
	/// </summary>
	protected static double Area(vector2[] p)
	{
		double area = 0;
		for (int i = 1; i < p.Length - 1; i++)
			area += Math.Abs(Cross(p[0], p[i], p[i + 1]));
		return area;
	}

	/// <summary>
	/// Adds a convex polygon as a fan of triangles, leaving out those without area.
	/// </summary>
	protected static void AddFan(ArrayList tripples, vector2[] p)
	{
		for (int i = 1; i < p.Length - 1; i++)
			if (Math.Abs(Cross(p[0], p[i], p[i + 1])) > epsilon)
				tripples.Add(new Tripple(p[0], p[i], p[i + 1]));
	}

	/// <summary>
	/// Splits a simple polygon into triangles by cutting off ears; each triangle turns left.
	/// A closing point equal to the first is ignored.
	/// </summary>
	protected static ArrayList Triangulate(vector2[] path)
	{
		ArrayList ears = new ArrayList();
		ArrayList p = new ArrayList();
		if (path == null) return ears;
		foreach (vector2 v in path)
			if (p.Count == 0 || !Same((vector2)p[p.Count - 1], v)) p.Add(v);
		if (p.Count > 1 && Same((vector2)p[0], (vector2)p[p.Count - 1])) p.RemoveAt(p.Count - 1);
		double area = 0;
		for (int i = 0; i < p.Count; i++)
		{
			vector2 v0 = (vector2)p[i], v1 = (vector2)p[(i + 1) % p.Count];
			area += v0.x * v1.y - v1.x * v0.y;
		}
		if (area < 0) p.Reverse();
		int guard = 0;
		for (int i = 0; p.Count > 2; i = (i + 1) % p.Count)
		{
			vector2 a = (vector2)p[(i + p.Count - 1) % p.Count], b = (vector2)p[i], c = (vector2)p[(i + 1) % p.Count];
			double turn = Cross(a, b, c);
			bool ear = turn > epsilon;
			for (int j = 0; ear && j < p.Count; j++)
			{
				vector2 v = (vector2)p[j];
				if (Same(v, a) || Same(v, b) || Same(v, c)) continue;
				if (Cross(a, b, v) >= 0 && Cross(b, c, v) >= 0 && Cross(c, a, v) >= 0) ear = false;
			}
			// A point on a straight line is dropped; so is any point once a whole round found no
			// ear, which only a self-crossing outline gives.
			if (ear) ears.Add(new vector2[] { a, b, c });
			if (ear || Math.Abs(turn) <= epsilon || guard > p.Count)
			{
				p.RemoveAt(i);
				i = (i + p.Count - 1) % Math.Max(p.Count, 1);
				guard = 0;
			}
			else guard++;
		}
		return ears;
	}

	protected static bool Same(vector2 a, vector2 b)
	{
		return a.x == b.x && a.y == b.y;
	}

	/// <summary>
	/// Two triangles covering frame, turning as the corners of an image frame do.
	/// </summary>
	public static ArrayList TripplesFromRectangle(RectangleF frame)
	{
		vector2 lt = new vector2(frame.Left, frame.Top), rt = new vector2(frame.Right, frame.Top);
		vector2 rb = new vector2(frame.Right, frame.Bottom), lb = new vector2(frame.Left, frame.Bottom);
		ArrayList tripples = new ArrayList();
		tripples.Add(new Tripple(lt, rt, rb));
		tripples.Add(new Tripple(lt, rb, lb));
		return tripples;
	}

	/// <summary>
	/// The distinct corners of the triangles, in the order they first appear.
	/// </summary>
	public static vector2[] BuildVertices(ArrayList tripples)
	{
		Dictionary<Tuple<double, double>, int> index = new Dictionary<Tuple<double, double>, int>();
		ArrayList vertices = new ArrayList();
		foreach (Tripple t in tripples)
			foreach (vector2 v in t.points)
			{
				Tuple<double, double> key = Tuple.Create(v.x, v.y);
				if (index.ContainsKey(key)) continue;
				index[key] = vertices.Count;
				vertices.Add(v);
			}
		return (vector2[])vertices.ToArray(typeof(vector2));
	}

	/// <summary>
	/// Three indices into vertices per triangle.
	/// </summary>
	public static int[] BuildIndices(ArrayList tripples, vector2[] vertices)
	{
		Dictionary<Tuple<double, double>, int> index = new Dictionary<Tuple<double, double>, int>();
		for (int i = vertices.Length - 1; i >= 0; i--)
			index[Tuple.Create(vertices[i].x, vertices[i].y)] = i;
		int[] indices = new int[tripples.Count * 3];
		int k = 0;
		foreach (Tripple t in tripples)
			foreach (vector2 v in t.points)
				indices[k++] = index[Tuple.Create(v.x, v.y)];
		return indices;
	}
}
