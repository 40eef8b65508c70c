/*
 * Declares the COM view of a query. Open takes a class, an optional filter and view passed as
 * VARIANTs, a flags value that defaults to lkOpenQueryDefault, and First and Count, both 0 when
 * omitted. XMLText exposes a read-only string from the same object.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace LDE
{
	//Query
	//
	// This is used to perform query.
	//
	[ComImport]
	[TypeIdentifier()]
	[Guid("05D5F96B-3218-11D4-847A-0050DA346D7F")]
	public interface IQuery
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (321)]
		void Open([MarshalAs(UnmanagedType.Interface)] LDE.Class Class, [In][Optional][MarshalAs(UnmanagedType.Struct)] Object Filter, [In][Optional][MarshalAs(UnmanagedType.Struct)] Object View, [In] LDE.OpenQueryEnum Flags = LDE.OpenQueryEnum.lkOpenQueryDefault, [In] int First = 0, [In] int Count = 0);

		[DispId(807)]
		string XMLText
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(807)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
}
