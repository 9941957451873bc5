/*
 * Holds data records for shape cutting. LayerCutInfo gathers the indices, intersection points and
 * flags of one cut. MCEdge links two vertices with a CutType that records the winding direction or
 * directions in which the edge is cut. CombineCutTypes merges two cut types: None acts as neutral,
 * and two different directions become Both.
 */
using UnityEngine;
namespace MCShape
{
	internal struct LayerCutInfo
	{
		public bool valid;

		public int repeatStartIndex;

		public int repeatEndIndex;

		public int cutStartIndex;

		public int cutEndIndex;

		public bool cutSuccess;

		public bool mainShapeTangled;

		public iSlash.IntersectionPoint intersection1;

		public iSlash.IntersectionPoint intersection2;

		public Vector3 actualCutPointUsed1;

		public Vector3 actualCutPointUsed2;

		public Vector3 childIntersection1;

		public Vector3 childIntersection2;

		public bool addChildIntersection1;

		public bool addChildIntersection2;

		/// <summary>
		/// Prints only the cut indices and the two flags, not the points.
		/// </summary>
		public override string ToString()
		{
			return string.Concat(new object[]
			{
				"LayerCutInfo: cutStartIndex, cutEndIndex: (",
				this.cutStartIndex,
				", ",
				this.cutEndIndex,
				"), cutSuccess: ",
				this.cutSuccess,
				", mainShapeTangled: ",
				this.mainShapeTangled
			});
		}
	}
	public class MCEdge
	{
		public CutType cutType;
		public MCVertex v1;
		public MCVertex v2;
		public MCEdge(MCVertex vertex1, MCVertex vertex2, CutType aCutType)
		{
			this.v1 = vertex1;
			this.v2 = vertex2;
			this.cutType = aCutType;
		}
		/// <summary>
		/// For example, Clockwise with CounterClockwise gives Both, None with Clockwise gives
		/// Clockwise, and equal types come back unchanged.
		/// </summary>
		public static CutType CombineCutTypes(CutType type1, CutType type2)
		{
			if (type1 == type2)
			{
				return type1;
			}

			if (type1 == CutType.None)
			{
				return type2;
			}

			if (type2 == CutType.None)
			{
				return type1;
			}

			return CutType.Both;
		}
		/// <summary>
		/// Returns a new edge with the same cut type. Only the chosen endpoint differs, and the
		/// receiver is left unchanged.
		/// </summary>
		public MCEdge CopyWithChangedVertex(bool first, MCVertex v)
		{
			MCEdge copy = new MCEdge(this.v1, this.v2, this.cutType);
			if (first)
			{
				copy.v1 = v;
			}
			else
			{
				copy.v2 = v;
			}
			return copy;
		}
		public MCVertex GetVertex(bool first)
		{
			if (first)
			{
				return this.v1;
			}
			return this.v2;
		}
		/// <summary>
		/// Both counts as cut in either direction, here and in IsCutCounterClockWise.
		/// </summary>
		public bool IsCutClockWise()
		{
			return this.cutType == CutType.Both || this.cutType == CutType.Clockwise;
		}
		public bool IsCutCounterClockWise()
		{
			return this.cutType == CutType.Both || this.cutType == CutType.CounterClockwise;
		}
	}
}
