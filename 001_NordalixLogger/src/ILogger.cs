using System.Runtime.InteropServices;

namespace Nordalix.Logger
{
    /// <summary>
    /// Interface for the logger.
    /// </summary>
    /// <remarks>This interface is to be published as a COM interface.</remarks>
    [Guid("A445007F-3129-4F93-835D-0091F69E12EB")]
    [ComVisible(true)]
	[ComImport()]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ILogger
	{
		/// <summary>
		/// Logs information.
		/// </summary>
		[DispId(6)]
		void Log([MarshalAs(UnmanagedType.BStr)] string msg);

		/// <summary>
		/// Logs error message.
		/// </summary>
		[DispId(7)]
		void LogError([MarshalAs(UnmanagedType.BStr)] string msg);

		/// <summary>
		/// Logs a warning message.
		/// </summary>
		[DispId(8)]
		void LogWarning([MarshalAs(UnmanagedType.BStr)] string msg);

		/// <summary>
		/// Gets the category for which this logger instance was configured.
		/// </summary>
		[DispId(13)]
		string Category
		{
			// The getter repeats the property's DispId so the dispatch id stays 13 for callers
			// through IDispatch.
			[DispId(13)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// Gets the component for which this log entries are associated.
		/// </summary>
		[DispId(15)]
		string Component
		{
			// As with Category, DispId 15 is repeated on the getter to keep the dispatch id fixed.
			[DispId(15)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
}
