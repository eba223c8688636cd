using System;

namespace SvOpcDA
{
	/// <summary>Raised per item of a data change: client handle, value, quality, time stamp (FILETIME) and error.</summary>
	public delegate void DataChangedHandler(int handleClient, object value, short quality, long timeStamp, int error);

	/// <summary>Raised when a write ends: client handle, error (0 = OK) and its text.</summary>
	public delegate void FinishWriteHandler(int handleClient, int error, string errorText);
}
