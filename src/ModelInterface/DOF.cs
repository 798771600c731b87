using System;

namespace ModelInterface
{
	/// <summary>
	/// Degres of freedom expression
	/// </summary>
	[Flags]
	public enum DOF
	{
		/// <summary>
		/// Flags can be combined; None is zero, so all translations are Tx|Ty|Tz = 7.
		/// </summary>
		None,
		/// <summary>
		/// Translation in X direction
		/// </summary>
		Tx = 1,

		/// <summary>
		/// Translation in Y direction
		/// </summary>
		Ty = 2,

		/// <summary>
		/// Translation in Z direction
		/// </summary>
		Tz = 4,

		/// <summary>
		/// Rotation about X axis
		/// </summary>
		Rx = 8,

		/// <summary>
		/// Rotation about Y axis
		/// </summary>
		Ry = 16,

		/// <summary>
		/// Rotation about Z axis
		/// </summary>
		Rz = 32,

	}
}
