/*
 * Value holder for the thirteen box-with-stiffeners dimensions passed to
 * FemShapeBoxWithRectangularStiffeners' constructor; as a struct it is copied when passed.
 */
namespace Entity.Shapes
{
	public struct ShapeParametersBoxWithRectangularStiffeners
	{
		public double H { get; set; }

		public double W { get; set; }

		public double Winner { get; set; }

		public double Tbottom { get; set; }

		public double Ttop { get; set; }

		public double Tleft { get; set; }

		public double Tright { get; set; }

		/// <summary>
		/// Counts are integers here but stored as doubles by the shape.
		/// </summary>
		public int SverCount { get; set; }

		public int ShorCount { get; set; }

		public double SverHeight { get; set; }

		public double SverThickness { get; set; }

		public double ShorHeight { get; set; }

		public double ShorThickness { get; set; }
	}
}
