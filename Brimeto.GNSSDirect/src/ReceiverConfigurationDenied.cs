using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// This <c>EventArgs</c> indicates that a receiver's configuration was not applied.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ReceiverConfigurationDenied
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the receiver configuration that was refused to be applied to the platform.
		/// </summary>
		public ReceiverConfiguration Attempted { get; private set; }

		/// <summary>
		/// Gets the changeset that was used to attempt to apply the configuration to the platform, indicating both the configuration and whether applied.
		/// </summary>
		public ReceiverConfigurationChangeset AttemptedChanges { get; private set; }

		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a <see cref="ReceiverConfigurationDenied"/> instance.
		/// </summary>
		/// <param name="attempted">The configuration that wasn't applied</param>
		/// <param name="changes">The set of configuration options that weren't applied</param>
		internal ReceiverConfigurationDenied(ReceiverConfiguration attempted, ReceiverConfigurationChangeset changes)
		{
			// Both values are kept exactly as given, and null is not rejected.
			Attempted = attempted;
			AttemptedChanges = changes;
		}
		#endregion
	}
}
