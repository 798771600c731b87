/*
 * Holds element quality limits, each paired by name with a bool ending in On. The constructor sets
 * all eight checks on with fixed defaults, for example aspect ratio 10, taper 10, skew 30 and
 * Jacobian 0.6. Callers change any of them through the public setters.
 */
namespace DALTEDOR.FEMInterface
{
	public class ElementQualityData
	{
		public double AspectRatio { get; set; }
		public bool AspectRatioOn { get; set; }

		public double Taper { get; set; }
		public bool TaperOn { get; set; }

		public double AlternateTaper { get; set; }
		public bool AlternateTaperOn { get; set; }

		public double InternalAngle { get; set; }
		public bool InternalAngleOn { get; set; }

		public double Skew { get; set; }
		public bool SkewOn { get; set; }

		public double Warping { get; set; }
		public bool WarpingOn { get; set; }

		public double NastranWarping { get; set; }
		public bool NastranWarpingOn { get; set; }

		public double Jacobian { get; set; }
		public bool JacobianOn { get; set; }

		/// <summary>
		/// Nothing here or in the setters checks ranges, so any double, including zero or a
		/// negative number, is accepted.
		/// </summary>
		public ElementQualityData()
		{
			AspectRatio = 10;
			AspectRatioOn = true;

			Taper = 10;
			TaperOn = true;

			AlternateTaper = 0.5;
			AlternateTaperOn = true;

			InternalAngle = 30;
			InternalAngleOn = true;

			Skew = 30;
			SkewOn = true;

			Warping = 20.0;
			WarpingOn = true;

			NastranWarping = 0.05;
			NastranWarpingOn = true;

			Jacobian = 0.6;
			JacobianOn = true;
		}
	}
}
