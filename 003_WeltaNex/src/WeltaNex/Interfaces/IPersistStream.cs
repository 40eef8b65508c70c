using System;
using System.Runtime.InteropServices;
using IStream = System.Runtime.InteropServices.ComTypes.IStream;

namespace WeltaNex.Interfaces
{
	/// <summary>
	/// COM IPersistStream: the host stores a report in a stream and loads it again. IsDirty returns
	/// S_OK (0) when the object changed since it was last saved, else S_FALSE (1).
	/// </summary>
	[ComImport, Guid("00000109-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IPersistStream
	{
		void GetClassID(out Guid pClassID);

		[PreserveSig]
		int IsDirty();

		void Load([In] IStream pStm);

		void Save([In] IStream pStm, [In, MarshalAs(UnmanagedType.Bool)] bool fClearDirty);

		void GetSizeMax(out long pcbSize);
	}
}
