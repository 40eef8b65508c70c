/*
 * Declares the COM view of a report factory. Create asks the COM object for a report, typed
 * directly as the IReport interface rather than a class type, while Name and Type are read-only
 * BSTR strings.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace LDE
{
	//ReportFactory
	//
	// The report factory shall create a report instance on demand.
	[ComImport]
	[TypeIdentifier()]
	[Guid("3D212BE9-DD6B-4D8F-BE5B-7492252A776B")]
	public interface IReportFactory
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (183)]
		[return: MarshalAs(UnmanagedType.Interface)]
		LDE.IReport Create();

		[DispId(313)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(313)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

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
