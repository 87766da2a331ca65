using System;
using System.Globalization;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Describes a version number and date for a Brimeto-Made Firmware, Core, and GPSBox Core products.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class VersionInfo
	{
		/// <summary>
		/// The version number
		/// </summary>
		public double Value { get; private set; }
		/// <summary>
		/// The date the version was prepared if available
		/// </summary>
		public DateTime? Date { get; private set; }

		#region Constructors

		/// <summary>
		/// This is private and is not called anywhere in the class; instances are otherwise shared
		/// by reference, for example in ReceiverInfo.
		/// </summary>
		private VersionInfo(VersionInfo other)
		{
			Value = other.Value;
			Date = other.Date;
		}

		/// <summary>
		/// Constructs a <see cref="VersionInfo"/> from an unparsed string
		/// </summary>
		/// <param name="version">The version string in the format VV DD/MM/YYYY in Invariant Culture</param>
		internal VersionInfo(string version)
		{
			// Splitting on single spaces makes empty tokens when spaces repeat. Example: "7.1
			// 01/02/2020" gives the value 7.1 and a date.
			var details = version.Trim().Split(' ');

			// Split always returns at least one element, so this branch always runs; an empty
			// token makes double.Parse throw FormatException.
			if (details.Length > 0)
			{
				Value = double.Parse(details[0], CultureInfo.InvariantCulture);
			}

			if (details.Length > 1)
			{
				// Any tokens after the second one are ignored. A date that fails to parse throws
				// instead of leaving Date null.
				Date = DateTime.ParseExact(details[1], "d/M/yyyy", DateTimeFormatInfo.InvariantInfo);
			}
		}

		/// <summary>
		/// Constructs a <see cref="VersionInfo"/> from the known values.
		/// </summary>
		/// <param name="version">The version number in the format VV.DD in Invariant Culture</param>
		/// <param name="date">The optional date the software version was prepared for public release</param>
		internal VersionInfo(double version, DateTime? date)
		{
			Value = version;
			Date = date;
		}
		#endregion
	}
}
