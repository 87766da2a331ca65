using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// This <c>EventArgs</c> indicates that a receiver's configuration was successfully applied.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ReceiverConfigurationChanged
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the receive configuration that successfully applied to the platform.
		/// </summary>
		public ReceiverConfiguration Current { get; private set; }

		/// <summary>
		/// Gets the changeset used to apply the configuration to the platform, which indicates both the configuration and if applied.
		/// </summary>
		public ReceiverConfigurationChangeset CurrentChanges { get; private set; }

		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a <see cref="ReceiverConfigurationChanged"/> instance.
		/// </summary>
		/// <param name="configuration">The changed configuration</param>
		/// <param name="changes">The set of configuration options changed</param>
		internal ReceiverConfigurationChanged(ReceiverConfiguration configuration, ReceiverConfigurationChangeset changes)
		{
			// Both objects are stored by reference; handlers see the same instances the caller
			// passed in.
			Current = configuration;
			CurrentChanges = changes;
		}
		#endregion
	}
}
