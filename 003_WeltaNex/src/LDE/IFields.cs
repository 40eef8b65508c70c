/*
 * Declares the COM view of a field collection. Callers can enumerate it and count it, fetch a
 * field with Item, or with Lookup and a lookup kind, and turn a field name into a string with
 * Resolve for a given ResolveTypeEnum. Each member is implemented by the runtime and dispatched to
 * the COM object.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Reflection;
namespace LDE
{

	//Fields
	[ComImport]
	[TypeIdentifier()]
	[Guid("05D5F971-3218-11D4-847A-0050DA346D7F")]
	[DefaultMember("Item")]
	public interface IFields : IEnumerable
	{
		/// <summary>
		/// Index travels as a VARIANT, so a number or a string can be passed. DispId 0 makes Item
		/// the default member, matching the DefaultMember attribute.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		LDE.Field Item([In][MarshalAs(UnmanagedType.Struct)] Object Index);
		[DispId(182)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(182)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (302)]
		[return: MarshalAs(UnmanagedType.Interface)]
		LDE.Field Lookup([In][MarshalAs(UnmanagedType.Struct)] Object Index, [In] LDE.LookupFieldEnum Type = LookupFieldEnum.lkLookupFieldUnspecified);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (383)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Resolve([In] [MarshalAs(UnmanagedType.BStr)] string FieldName, [In] LDE.ResolveTypeEnum Type);
	}
}
