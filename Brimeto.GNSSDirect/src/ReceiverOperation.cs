using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Brimeto.GNSSDirect
{
	#region ReceiverOperation
	/// <summary>
	/// A <c>ReceiverOperation</c> includes an operation type, and the user that origionally initiated the operation (if applicable).
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ReceiverOperation
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the type of operation.
		/// </summary>
		public ReceiverOperationType Type { get; set; }

		#endregion

		/// <summary>
		/// Stores the operation type as given; the value is not checked against the enum's defined
		/// members.
		/// </summary>
		public ReceiverOperation(ReceiverOperationType operation)
		{
			// Type keeps a public setter, so this is only the starting value and callers may
			// change it later.
			Type = operation;
		}
	}
	#endregion
	#region ReceiverOperationDenied
	/// <summary>
	/// This <c>EventArgs</c> indicates that a  <c>ReceiverOperation</c> failed to execute.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ReceiverOperationDenied
	{
		#region Constructors
		#endregion
		/// <summary>
		/// Constructs a <see cref="ReceiverOperationDenied"/> instance.
		/// </summary>
		internal ReceiverOperationDenied()
		{
		}
	}
	#endregion
	#region ReceiverOperationOccurred
	/// <summary>
	/// This <c>EventArgs</c> indicates <c>ReceiverOperation</c> occurred successfully.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ReceiverOperationOccurred
	{
		#region  PublicProperties

		/// <summary>
		/// List of <c>ReceiverOperation</c>.
		/// </summary>
		public ReceiverOperation Operation { get; private set; }

		/// <summary>
		/// Whether or not the current instance of the receiver is the caller.
		/// </summary>
		public bool IsOriginator { get; private set; }

		#endregion

		/// <summary>
		/// Only code in this assembly can raise this event data, and it always carries a non-null
		/// operation.
		/// </summary>
		internal ReceiverOperationOccurred(ReceiverOperation operation, bool isOriginator)
		{
			// Rejecting null here means handlers can read Operation without a null check.
			if (operation == null)
			{
				throw new ArgumentNullException("operation");
			}
			// Both values are fixed once set, because their setters are private.
			Operation = operation;
			IsOriginator = isOriginator;
		}
	}
	#endregion
	#region ReceiverOperationOccurring
	/// <summary>
	/// This <c>EventArgs</c> indicates that a <c>ReceiverOperation</c> is going to execute.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ReceiverOperationOccurring
	{
		/// <summary>
		/// List of <c>ReceiverOperation</c>.
		/// </summary>
		public ReceiverOperation Operation { get; private set; }

		/// <summary>
		/// Whether or not the current instance of the receiver is the caller.
		/// </summary>
		public bool IsOriginator { get; private set; }

		#region Constructors
		/// <summary>
		/// Constructs a <see cref="ReceiverOperationOccurring"/> instance.
		/// </summary>
		/// <param name="operation">The operation that occurred</param>
		/// <param name="isOriginator">Whether or not the platform is the initiator of the operation</param>
		internal ReceiverOperationOccurring(ReceiverOperation operation, bool isOriginator)
		{
			// Same rule as the occurred case: the operation must be present before the event is
			// raised.
			if (operation == null)
			{
				throw new ArgumentNullException("operation");
			}
			// The instance is shared by reference, so any change a handler makes to Operation.Type
			// is visible to everyone holding that same operation.
			Operation = operation;
			IsOriginator = isOriginator;
		}
		#endregion
	}
	#endregion
	#region ServerError
	/// <summary>
	/// This <c>EventArgs</c> indicates that a server error occurred during monitoring..
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ServerError
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the type of error the server has experienced.
		/// </summary>
		public ServerErrorType ErrorType { get; private set; }

		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a <see cref="ServerError"/> instance.
		/// </summary>
		/// <param name="reason">The reason or type of the server failure</param>
		internal ServerError(ServerErrorType reason)
		{
			// The error type is stored exactly as passed in; no check is made that it is a defined
			// value.
			ErrorType = reason;
		}
		#endregion
	}
	#endregion
	#region UserPermission
	/// <summary>
	/// This <c>EventArgs</c> indicates that a user's permission within a receiver has changed.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class UserPermission
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the Id whose permission changed.
		/// </summary>
		public Guid Identifier { get; private set; }

		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a <see cref="UserPermission"/> instance.
		/// </summary>
		/// <param name="identifier">The Id whose permission changed</param>
		internal UserPermission(Guid identifier)
		{
			// Guid.Empty is accepted and stored unchanged.
			Identifier = identifier;
		}
		#endregion
	}
	#endregion
}
