/*
 * Declares the COM view of a settings store. Read fetches a named value as a VARIANT and sends an
 * optional Default along with it. Item is the default member at DispId 0 and returns an
 * LDE.Settings for a name. Unlike the collection interfaces here, it does not inherit IEnumerable,
 * so it cannot be walked with foreach.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;
namespace LDE
{
	//Settings
	//
	// Takes care of a collection of user settings.
	// 
	[ComImport]
	[TypeIdentifier()]
	[Guid("2E6FBA9F-52C0-4512-9AF1-48FE0123A229")]
	[DefaultMember("Item")]
	public interface ISettings
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (364)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Read([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In][Optional][MarshalAs(UnmanagedType.Struct)] Object Default);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		LDE.Settings Item([In] [MarshalAs(UnmanagedType.BStr)] string Name);
	}
}
