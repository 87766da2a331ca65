using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Brimeto.GNSSDirect.RTCStatusITRFEpoch is a data structure containing the RTC Mode determined ITRF frame and Epoch settings.
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.ITRFEpochStatus"/>
	[CLSCompliant(true)]
	public sealed class RTCStatusITRFEpoch
	{
        /// <summary>
        /// Copy constructor
        /// </summary>
        public RTCStatusITRFEpoch(RTCStatusITRFEpoch other)
        {
            // Every field is a value type, so a field-by-field copy is a full copy.
            if (other == null)
            {
                throw new ArgumentNullException();
            }

            FrameFlag = other.FrameFlag;
            Epoch = other.Epoch;
            TectonicPlate = other.TectonicPlate;
            VelocityX = other.VelocityX;
            VelocityY = other.VelocityY;
            VelocityZ = other.VelocityZ;
        }

        /// <summary>
        /// Constructor
        /// </summary>
		internal RTCStatusITRFEpoch()
		{
			// FrameFlag zero is the same value as FrameFlagType.LocalSite, though it is held here
			// as a long.
			FrameFlag = 0;
			Epoch = 0;
			TectonicPlate = 0;
			VelocityX = 0.0f;
			VelocityY = 0.0f;
			VelocityZ = 0.0f;
		}

		/// <summary>
		/// ITRF frame that is currently being used.
		/// </summary>
		public long FrameFlag
		{
			get;
            internal set;
		}

		/// <summary>
		/// ITRF epoch that is currently being used.
		/// </summary>
		public long Epoch
		{
			get;
            internal set;
		}

		/// <summary>
		/// The tectonic plate model that is currently being used.
		/// </summary>
		public long TectonicPlate
		{
			get;
            internal set;
		}

		/// <summary>
		/// The local tectonic plate X-axis correction velocity (meters/year) that is currently being used.
		/// </summary>
		public double VelocityX
		{
			get;
            internal set;
		}

		/// <summary>
		/// The local tectonic plate Y-axis correction velocity (meters/year) that is currently being used.
		/// </summary>
		public double VelocityY
		{
			get;
            internal set;
		}

		/// <summary>
		/// The local tectonic plate Z-axis correction velocity (meters/year) that is currently being used.
		/// </summary>
		public double VelocityZ
		{
			get;
            internal set;
		}
	}
}
