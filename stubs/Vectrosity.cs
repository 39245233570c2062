// Stand-in for Vectrosity, a line renderer: a VectorLine keeps its name, points (the very list it
// was given), width, colour, joins and collider flag; Draw3D draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete, Points }
	public enum Joins { Fill, Weld, None }

	public class VectorLine
	{
		public string name;
		public List<Vector3> points3;
		public float lineWidth;
		public LineType lineType;
		public Color color;
		public Joins joins;
		public bool collider;

		public VectorLine(string name, List<Vector3> points, float width, LineType lineType)
		{
			this.name = name;
			points3 = points;
			lineWidth = width;
			this.lineType = lineType;
		}

		public void SetWidth(float width) => lineWidth = width;
		public void Draw3D() { }
	}
}
