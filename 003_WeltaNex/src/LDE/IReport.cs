/*
 * Declares the COM view of a report. Name, Category, Modified, Policy, Database and GUID can be
 * read and set, while Icon and Type are read-only. Supports asks the COM object about a
 * ReportSupportsEnum value and a parameter. PrintOut and PrintPreview accept an optional
 * ReportContext. Configure can report cancellation through its by-reference flag, and Refresh and
 * Update return nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace LDE
{
	//Report
	[ComImport]
	[TypeIdentifier()]
	[Guid("BB7A84C1-1B33-4AB8-8B8B-75ADF7B79D90")]
	public interface IReport
	{
		[DispId(313)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(313)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(313)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Icon comes back as a VARIANT, so its concrete type is whatever the COM object places in
		/// it.
		/// </summary>
		[DispId(270)]
		object Icon
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(270)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(157)]
		string Category
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(157)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(157)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Parameter is sent as a VARIANT together with the enum value, and the answer comes back
		/// as a plain bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (418)]
		bool Supports([In] LDE.ReportSupportsEnum Type, [In][MarshalAs(UnmanagedType.Struct)] Object Parameter);

		/// <summary>
		/// ShowDialog defaults to true through DefaultParameterValue, so PrintOut() with no
		/// arguments passes true. Context may be left out.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (348)]
		void PrintOut([In][Optional][DefaultParameterValue(true)] bool ShowDialog, [In][Optional][MarshalAs(UnmanagedType.Interface)] LDE.ReportContext Context);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (349)]
		void PrintPreview([In][Optional][MarshalAs(UnmanagedType.Interface)] LDE.ReportContext Context);

		/// <summary>
		/// Cancel is passed by reference, so the COM object can write into the caller's variable;
		/// read it after the call returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (177)]
		void Configure(ref bool Cancel, [In][Optional][MarshalAs(UnmanagedType.Interface)] LDE.Class Class);

		[DispId(461)]
		bool Modified
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(461)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(461)]
			[param: In]
			set;
		}

		/// <summary>
		/// ReloadCache defaults to true, so calling Refresh() with no argument is the same as
		/// Refresh(true).
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (-550)]
		void Refresh([In] bool ReloadCache = true);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (441)]
		void Update();

		[DispId(341)]
		int Policy
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(341)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(341)]
			[param: In]
			set;
		}

		[DispId(189)]
		LDE.Database Database
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(189)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(189)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(265)]
		string GUID
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(265)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(265)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Type is a string here, whereas IFilter's Type at the same DispId 435 is an enum.
		/// </summary>
		[DispId(435)]
		string Type
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(435)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

	}
}
