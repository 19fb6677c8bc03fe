/*
 * An integer grid position (X, Y and height Z) with vector arithmetic, equality and an isometric
 * conversion to a screen position. Equality and hashing look only at X and Y, so positions that
 * differ only in Z compare equal and hash alike.
 */
namespace BrateVo.DotRike.Pages.Home
{
	using UnityEngine;

	public struct NodePosition
	{
		// マスターで指定した位置とこのクラスでの位置をあわせるためのオフセット値
		private const float NodeBaseX = 40f;
		private const float NodeBaseY = -171f;
		private const float NodeW = 80f;
		private const float NodeH = 40f;
		private const float NodeHeightW = 30f;
		private const float NodeHeightH = 44f;

		public NodePosition(int x, int y, int z = 0)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public int X { get; set; }

		public int Y { get; set; }

		public int Z { get; set; }

		/// <summary>
		/// Addition and subtraction act on all three components, including Z, even though equality
		/// ignores Z.
		/// </summary>
		public static NodePosition operator +(NodePosition a, NodePosition b)
		{
			return new NodePosition(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}

		public static NodePosition operator -(NodePosition a, NodePosition b)
		{
			return new NodePosition(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}

		public static bool operator ==(NodePosition lhs, NodePosition rhs)
		{
			return lhs.X == rhs.X && lhs.Y == rhs.Y;
		}

		public static bool operator !=(NodePosition lhs, NodePosition rhs)
		{
			return lhs.X != rhs.X || lhs.Y != rhs.Y;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is NodePosition))
			{
				return false;
			}
			var n = (NodePosition)obj;
			return this.X == n.X && this.Y == n.Y;
		}

		public override int GetHashCode()
		{
			// X and Y are combined with a fixed seed and multiplier. This matches the X/Y-only
			// Equals, so equal positions give equal hashes.
			var n = 1861411795;
			n = (n * -1521134295) + this.X.GetHashCode();
			n = (n * -1521134295) + this.Y.GetHashCode();
			return n;
		}

		public Vector2 ToVector(Vector2 basePosition)
		{
			var x = this.X + this.Y;
			var y = this.X - this.Y;
			// Isometric projection from basePosition: X+Y moves right, X-Y moves down. Example:
			// (1,0,0) from (40,-171) gives x=1, y=1, so (40+80, -171-40) = (120, -211).
			var n = new Vector2(basePosition.x + (NodeW * x), basePosition.y - (NodeH * y));
			// Each Z step raises the point by NodeHeightH. For example, Z = 2 adds 88 to y.
			n.y += this.Z * NodeHeightH;
			return n;
		}
	}
}
