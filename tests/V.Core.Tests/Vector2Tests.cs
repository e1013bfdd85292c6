using V.Core;
using Xunit;

namespace V.Core.Tests
{
	/// <summary>
	/// The vector2 rules the jobs rest on.
	/// </summary>
	public class Vector2Tests
	{
		private static readonly vector2[] s_path = { new vector2(0, 0), new vector2(10, 0), new vector2(10, 10) };

		[Fact]
		public void OperatorsAreDotAndCross()
		{
			vector2 a = new vector2(1, 2), b = new vector2(3, 4);
			Assert.Equal(11, a % b);
			Assert.Equal(-2, a ^ b);
			Assert.Equal(new vector2(-2, 1).x, a.normal.x);
		}

		[Fact]
		public void DistanceToAPathGivesFootSegmentAndSideThatOffsetPathFollows()
		{
			int segment;
			vector2 dir;
			double dist;
			vector2 pt = new vector2(4, 3);
			vector2 foot = vector2.distance(pt, s_path, 0, s_path.Length, out segment, out dir, out dist);
			Assert.True(foot.equals(new vector2(4, 0)));
			Assert.Equal(1, segment);
			Assert.Equal(3, System.Math.Abs(dist), 9);
			// the path offset by the signed distance runs through the point (CreatePolygonByPath, DrawRoad)
			vector2[] offset = vector2.offsetPath(s_path, dist);
			double onOffset, otherSide;
			vector2.distance(pt, offset, 0, offset.Length, out segment, out dir, out onOffset);
			Assert.Equal(0, onOffset, 9);
			vector2.distance(new vector2(4, -3), s_path, 0, s_path.Length, out segment, out dir, out otherSide);
			Assert.True(dist * otherSide < 0);
		}

		[Fact]
		public void SliceCutsAPathAtAPoint()
		{
			double length;
			vector2[] after = vector2.slice(s_path, new vector2(4, 0), 1, true, out length);
			Assert.Equal(3, after.Length);
			Assert.True(after[0].equals(new vector2(4, 0)) && after[2].equals(new vector2(10, 10)));
			Assert.Equal(4, length, 9);
			vector2[] before = vector2.slice(s_path, new vector2(10, 5), 2, false, out length);
			Assert.True(before[before.Length - 1].equals(new vector2(10, 5)));
			Assert.Equal(15, length, 9);
		}

		[Fact]
		public void PointInPolygonAndPolygonsOverlap()
		{
			vector2[] square = { new vector2(0, 0), new vector2(2, 0), new vector2(2, 2), new vector2(0, 2) };
			Assert.True(vector2.testPointIn(new vector2(1, 1), square));
			Assert.True(vector2.testPointIn(new vector2(1, 1), square, true));
			Assert.False(vector2.testPointIn(new vector2(3, 1), square));
			Assert.True(new vector2(-1, 0.5).testPointIn(new vector2(1, 1)));
			Assert.True(vector2.testIntersect(square, vector2.transform(square, 0.3, new vector2(1.5, 1.5))));
			Assert.False(vector2.testIntersect(square, vector2.transform(square, 0, new vector2(2.5, 0))));
		}

		[Fact]
		public void DeformMovesTheCrushedCornerOntoTheContactLine()
		{
			vector2[] body = { new vector2(-2, -1), new vector2(2, -1), new vector2(2, 1), new vector2(-2, 1) };
			vector2[] dented = vector2.deform(body, new vector2(1.8, 0.8), new vector2(1, 1), new vector2(2, 0));
			Assert.True(dented[2].equals(new vector2(1.5, 0.5)));
			Assert.True(dented[0].equals(body[0]) && dented[1].equals(body[1]) && dented[3].equals(body[3]));
			Assert.NotSame(body[0], dented[0]);
		}
	}
}
