/*
 * Declares the COM view of a report context. Name, Range, Class, FileName and PrinterName are
 * read-write properties. Any other named value goes through SetProperty, and GetProperty reads one
 * by name and takes an optional default. IReport's PrintOut and PrintPreview both accept an
 * LDE.ReportContext as an optional argument.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace LDE
{
	//ReportContext
	//
	// A report context is used when print or doing report preview in order to change properties that only has meaning for one report invoque.
	[ComImport]
	[TypeIdentifier()]
	[Guid("ACFE75C3-4DA3-4465-8497-DE6060A6FDC1")]
	public interface IReportContext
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
		/// Range is an untyped VARIANT in both directions, so any value COM can carry may be
		/// assigned, and the reader has to check its type.
		/// </summary>
		[DispId(616)]
		object Range
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(616)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(616)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		[DispId(163)]
		LDE.Class Class
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(163)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(163)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// Name crosses as a BSTR; Default is optional and the result is a VARIANT, so callers cast
		/// it themselves.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (762)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetProperty([In][MarshalAs(UnmanagedType.BStr)] string Name, [In][Optional][MarshalAs(UnmanagedType.Struct)] Object Default);

		/// <summary>
		/// Value is marshaled as a VARIANT, so it must be a type COM can carry; nothing is
		/// returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (763)]
		void SetProperty([In][MarshalAs(UnmanagedType.BStr)] string Name, [In][MarshalAs(UnmanagedType.Struct)] Object Value);

		[DispId(234)]
		string FileName
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(234)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(234)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(792)]
		string PrinterName
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(792)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(792)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

	}
}
