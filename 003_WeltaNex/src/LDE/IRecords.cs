/*
 * Declares the COM view of a record collection that can be counted, enumerated and indexed through
 * Item. It also exposes a read-only Pool and a Source filter that can be read or replaced. Count
 * uses DispId 182, the same ID used by IFields and IFilter.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Reflection;
namespace LDE
{

	//Records
	[ComImport]
	[TypeIdentifier()]
	[Guid("BC2F6AE9-386A-11D4-847A-0050DA346D7F")]
	[DefaultMember("Item")]
	public interface IRecords : IEnumerable
	{
		[DispId(182)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(182)]
			get;
		}

		/// <summary>
		/// Index is optional and carried as a VARIANT. DispId 0 makes this the default member,
		/// matching the DefaultMember attribute on the interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		LDE.Record Item([In][Optional][MarshalAs(UnmanagedType.Struct)] Object Index);

		[DispId(342)]
		LDE.Pool Pool
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(342)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(408)]
		LDE.Filter Source
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(408)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(408)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

	}
}
