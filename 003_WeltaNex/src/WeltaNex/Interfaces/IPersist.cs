using System;
using System.Runtime.InteropServices;

namespace WeltaNex.Interfaces
{
	/// <summary>
	/// COM IPersist: gives the class id of an object that can store itself.
	/// </summary>
	[ComImport, Guid("0000010C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IPersist
	{
		void GetClassID(out Guid pClassID);
	}
}
