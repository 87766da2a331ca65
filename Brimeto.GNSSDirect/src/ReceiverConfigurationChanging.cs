using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// This <c>EventArgs</c> indicates that a receiver's configuration is about to be applied.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ReceiverConfigurationChanging
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the receiver configuration that is attempting to be applied to the platform.
		/// </summary>
		public ReceiverConfiguration Attempted { get; private set; }

		/// <summary>
		/// Gets the changeset to be used to apply the configuration to the platform, which indicates both the configuration and if applied.
		/// </summary>
		public ReceiverConfigurationChangeset AttemptedChanges { get; private set; }

		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a <see cref="ReceiverConfigurationChanging"/> instance.
		/// </summary>
		/// <param name="configuration">The configuration that is attempting to be applied</param>
		/// <param name="changes">The set of configuration changes that are attempting to be applied</param>
		internal ReceiverConfigurationChanging(ReceiverConfiguration configuration, ReceiverConfigurationChangeset changes)
		{
			// Stored by reference, so a handler that changes Attempted changes the caller's object
			// too.
			Attempted = configuration;
			AttemptedChanges = changes;
		}
		#endregion
	}
}
