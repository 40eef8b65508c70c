/*
 * Declares a COM dialog. Show takes a DialogTypeEnum that defaults to Unspecified and returns a
 * short, and an indexer gets and sets named variant values.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Lime
{
	[ComImport, TypeIdentifier, Guid("3594CADD-185A-4ECA-9E34-9BEEDD14AD84")]
	public interface IDialog
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(400)]
		short Show([In] DialogTypeEnum Type = DialogTypeEnum.lkDialogUnspecified);
		/// <summary>
		/// IndexerName exposes the indexer as Property to COM and other languages, while C# callers
		/// write dialog[name].
		/// </summary>
		[DispId(357)]
		[IndexerName("Property")]
		object this[[MarshalAs(UnmanagedType.BStr)] string Name]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(357)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(357)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}
}
