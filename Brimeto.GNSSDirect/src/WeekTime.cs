using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// A class that represents the GPS week and time.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class WeekTime
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the GPS week number.
		/// </summary>
		public int Week { get; private set; }

		/// <summary>
		/// Gets the GPS time of week in milliseconds.
		/// </summary>
		public long TimeOfWeekMS { get; private set; }

		/// <summary>
		/// Gets the UTC Offset in seconds.
		/// </summary>
		public int UTCOffsetSecs { get; private set; }

		#endregion

		public WeekTime(WeekTime weekTime)
		{
			// Copies all three fields. A null argument throws NullReferenceException.
			Week = weekTime.Week;
			TimeOfWeekMS = weekTime.TimeOfWeekMS;
			UTCOffsetSecs = weekTime.UTCOffsetSecs;
		}

		#region Constructors

		/// <summary>
		/// Constructs a <see cref="WeekTime"/> instance.
		/// </summary>
		/// <param name="week">The GPS week number.</param>
		/// <param name="timeOfWeekMS">The GPS time of week in milliseconds.</param>
		/// <param name="utcOffsetSecs">The UTC offset in seconds</param>
		internal WeekTime(int week, long timeOfWeekMS, int utcOffsetSecs)
		{
			// Values are not range-checked. TimeOfWeekMS is expected to be between 0 and
			// 604,800,000, which is one week in milliseconds.
			this.Week = week;
			this.TimeOfWeekMS = timeOfWeekMS;
			this.UTCOffsetSecs = utcOffsetSecs;
		}

		#endregion
	}
}
