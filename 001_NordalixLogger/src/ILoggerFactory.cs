using System.Runtime.InteropServices;

namespace Nordalix.Logger
{
	/// <summary>
	/// Interface for a logger factory.
	/// </summary>
	/// <remarks>This interface is to be published as a COM interface.</remarks>
	[ComVisible(true)]
	[ComImport()]
	[Guid("891F70EF-BA7F-4D35-9254-E730ACF7D6EF")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface ILoggerFactory
	{
		/// <summary>
		/// Creates a logger for a given category.
		/// </summary>
		/// <param name="Category">The category.</param>
		/// <param name="Component">The component.</param>
		/// <returns>An instance of ILogger.</returns>
		[DispId(1)]

		[return: MarshalAs(UnmanagedType.Interface)]
		ILogger CreateLogger([In, MarshalAs(UnmanagedType.Struct)]object Category,
							 [In, MarshalAs(UnmanagedType.Struct)]object Component);

		/// <summary>
		/// Checks whether a given category is enabled or not.
		/// </summary>
		/// <param name="Category">The category.</param>
		/// <returns>True if the category is enabled, otherwise false.</returns>
		[DispId(2)]
		bool IsEnabled([In, MarshalAs(UnmanagedType.Struct)]object Category);

		/// <summary>
		/// Gets the logger used when no category is given.
		/// </summary>
		[DispId(3)]
		ILogger DefaultLogger { [DispId(3)][return: MarshalAs(UnmanagedType.Interface)] get; }

		/// <summary>
		/// Gets the logger used for errors that belong to no category.
		/// </summary>
		[DispId(4)]
		ILogger DefaultErrorLogger { [DispId(4)][return: MarshalAs(UnmanagedType.Interface)] get; }

		/// <summary>
		/// Registers the component.
		/// </summary>
		[DispId(9)]
		void Register();

		/// <summary>
		/// Unregisters the component.
		/// </summary>
		[DispId(10)]
		void Unregister();

		/// <summary>
		/// Hooks error handling.
		/// </summary>
		[DispId(11)]
		void HookErrorHandling();

		/// <summary>
		/// Checks whether a given category exists.
		/// </summary>
		/// <param name="Category">The category.</param>
		/// <returns>True if the category exists, otherwise false.</returns>
		[DispId(14)]
		bool CategoryExists([In, MarshalAs(UnmanagedType.Struct)]object Category);

		/// <summary>
		/// Initializes the factory with a data source, a folder and an environment.
		/// </summary>
		/// <param name="bstrDSN">The BSTR DSN.</param>
		/// <param name="bstrFolder">The BSTR folder.</param>
		/// <param name="bstrEnvironment">The BSTR environment.</param>
		[DispId(16)]
		void Init([In, MarshalAs(UnmanagedType.BStr)] string bstrDSN,
				  [In, MarshalAs(UnmanagedType.BStr)] string bstrFolder,
				  [In, MarshalAs(UnmanagedType.BStr)] string bstrEnvironment);

		/// <summary>
		/// Adds the tag.
		/// </summary>
		/// <param name="bstrName">Name of the BSTR.</param>
		/// <param name="bstrValue">The BSTR value.</param>
		[DispId(19)]
		void AddTag([In, MarshalAs(UnmanagedType.BStr)] string bstrName,
					[In, MarshalAs(UnmanagedType.BStr)] string bstrValue);

		/// <summary>
		/// Sets the last error with this instance of logger.
		/// </summary>
		/// <param name="errorCode">The error code.</param>
		/// <param name="errorInfo">The error info.</param>
		[DispId(20)]
		void SetLastError([In] int errorCode, [In, MarshalAs(UnmanagedType.Struct)] object errorInfo);

		/// <summary>
		/// Throws the last error that was set in this instance of logger.
		/// </summary>
		[DispId(21)]
		void ThrowLastError();

		/// <summary>
		/// Disables the usage feedback.
		/// </summary>
		[DispId(22)]
		void DisableUsageFeedback();

		/// <summary>
		/// PeekLastError hands back the error set by SetLastError without throwing, unlike
		/// ThrowLastError; the error info comes out as a raw IUnknown object.
		/// </summary>
		[DispId(23)]
		void PeekLastError(out int pErrorCode,
						   [MarshalAs(UnmanagedType.IUnknown)] out object ppErrorInfo);
	}
}
