using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Brimeto.GNSSDirect.HardwareStatus is a data structure containing the receiver's hardware status.
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.HardwareStatus"/>
	[CLSCompliant(true)]
	public sealed class HardwareStatus
	{
		/// <summary>
		/// Is the receiver charging?
		/// </summary>
		public bool IsCharging { get; internal set; }			//N022

		/// <summary>
		/// Battery power supplied to receiver
		/// </summary>
		public double PowerPercent { get; internal set; }		//N034

		/// <summary>
		/// Charge level below which receiver will go into low power mode (default 50.0)
		/// </summary>
		public double BatteryLowPercent { get; internal set; }			//N033

		/// <summary>
		/// Charge level below which receiver will shut down (default 25.0)
		/// </summary>
		public double BatteryDeadPercent { get; internal set; }			//N031

		/// <summary>
		/// Is productDevice Antenna connected?
		/// </summary>
		public bool AntennaConnected { get; internal set; }		//N055

		/// <summary>
		/// Does receiver support external antenna?
		/// </summary>
		public bool ExternalAntenna { get; internal set; }		//N056

        /// <summary>
        /// Copy constructor
        /// </summary>
        public HardwareStatus(HardwareStatus other)
        {
            // Throws ArgumentNullException with no parameter name.
            if (other == null)
            {
                throw new ArgumentNullException();
            }

            // Every field is a value type, so a field-by-field copy is a full copy.
            IsCharging = other.IsCharging;
            PowerPercent = other.PowerPercent;
            BatteryLowPercent = other.BatteryLowPercent;
            BatteryDeadPercent = other.BatteryDeadPercent;
            AntennaConnected = other.AntennaConnected;
            ExternalAntenna = other.ExternalAntenna;
        }

        /// <summary>
        /// Constructor
        /// </summary>
		internal HardwareStatus()
		{
		}
	}
}
