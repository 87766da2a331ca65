using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// The frequency at which the receiver will compute position solutions.
	/// </summary>
	[CLSCompliant(true)]
	public enum PositionFrequencyType : byte
	{
		/// <summary>
		/// No position computation
		/// </summary>
		None = 0,

		/// <summary>
		/// 1 time per second
		/// </summary>
		OneHz,

		/// <summary>
		/// 2 times per second
		/// </summary>
		TwoHz,

		/// <summary>
		/// 5 times per second
		/// </summary>
		FiveHz,

		/// <summary>
		/// 10 times per second
		/// </summary>
		TenHz
	}
}
