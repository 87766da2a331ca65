namespace Brimeto.GNSSDirect.Internal
{
	/// <summary>
	/// Bit values, so a read and a write failure can be held together as ReadError | WriteError.
	/// </summary>
	internal enum ErrorStatus
	{
		None = 0,
		ReadError = 0x0001,		// If client program can't read tcp stream.
		WriteError = 0x0002		// If client program can't write to tcp stream.
	}
}
