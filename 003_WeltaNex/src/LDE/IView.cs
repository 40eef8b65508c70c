/*
 * Declares an embedded COM view of fields, enumerable and indexable through its default Item
 * member with a variant index. Exists tests an index, and Add appends a field by name.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LDE
{
	[ComImport, TypeIdentifier, Guid("16F3C044-87C4-11D4-847A-0050DA346D7F"), DefaultMember("Item")]
	public interface IView : IEnumerable
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(0)]
		ViewItem Item([In][MarshalAs(UnmanagedType.Struct)] object Index);
		/// <summary>
		/// With only FieldName passed, the defaults add the field unsorted, visible and with an
		/// empty alias.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(121)]
		void Add([In][MarshalAs(UnmanagedType.BStr)] string FieldName, [In] SortOrderEnum SortOrder = SortOrderEnum.lkSortNone, [In] bool Visible = true, [In][MarshalAs(UnmanagedType.BStr)] string Alias = "");
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(220)]
		bool Exists([In][MarshalAs(UnmanagedType.Struct)] object Index);
	}
}
