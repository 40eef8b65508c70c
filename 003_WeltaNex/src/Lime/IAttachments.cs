/*
 * Declares an embedded COM attachment collection that is enumerable and indexed through its
 * default Item member. Add takes a file name and an optional display value and returns an
 * Attachment.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Lime
{
	[ComImport, TypeIdentifier, Guid("A849BF98-99BE-4DD4-846D-983E63D78540"), DefaultMember("Item")]
	public interface IAttachments : IEnumerable
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Attachment Item([In][MarshalAs(UnmanagedType.Struct)] object Index);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(121)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Attachment Add([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In][MarshalAs(UnmanagedType.BStr)] string DisplayValue = "");
	}
}
