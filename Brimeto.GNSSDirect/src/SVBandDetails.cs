using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Details about an individual satellite on a particular band.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class SVBandDetails
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the signal to noise ratio.
		/// </summary>
		public double SNR { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this satellite is tracked.
		/// </summary>
		public bool IsTracking { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this satellite is tracked on the base.
		/// </summary>
		public bool IsTrackingAtBase { get; private set; }

		#endregion

		/// <summary>
		/// Copies the three values. A null argument throws NullReferenceException.
		/// </summary>
		public SVBandDetails(SVBandDetails other)
		{
			SNR = other.SNR;
			IsTracking = other.IsTracking;
			IsTrackingAtBase = other.IsTrackingAtBase;
		}

		#region Constructors

		/// <summary>
		/// Constructs a <see cref="SVBandDetails"/> instance.
		/// </summary>
		/// <param name="snr">Signal to noise</param>        
		/// <param name="isTracking">Whether or not this satellite is tracked</param>        
		/// <param name="isTrackingAtBase">Whether or not this satellite is tracked at base</param>        
		internal SVBandDetails(double snr, bool isTracking, bool isTrackingAtBase)
		{
			// SNR is stored as given, with no range check.
			SNR = snr;            
			IsTracking = isTracking;
			IsTrackingAtBase = isTrackingAtBase;
		}

		/// <summary>
		/// Constructs an empty or invalid <see cref="SVBandDetails"/> instance.
		/// </summary>
		private SVBandDetails()
		{
			// The empty state is zero SNR and not tracking anywhere. Since this constructor is
			// private, only this class can create it.
			this.SNR = 0;            
			this.IsTracking = false;
			this.IsTrackingAtBase = false;
		}

		#endregion
	}
}
