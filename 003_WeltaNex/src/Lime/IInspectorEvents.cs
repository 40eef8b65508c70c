/*
 * Declares the inspector's COM event source with two callbacks, AfterShow and AfterClose.
 * IInspectorEvents is the IDispatch sink and the two delegates give the handler signatures.
 * ComEventInterface ties IInspectorEvents_Event, which surfaces both callbacks as .NET events, to
 * that sink interface.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Lime
{
	[ComImport, TypeIdentifier, Guid("90FC9EBC-4C82-4D66-8EDA-43552FDE3E68"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IInspectorEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(514)]
		void AfterShow();
		/// <summary>
		/// The members are declared out of DispId order (514, then 479), which is harmless because
		/// an IDispatch sink is matched by DispId and not by position.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(479)]
		void AfterClose();
	}
	[TypeIdentifier("908CAFD0-7640-11D3-9325-444553540000", "Lime.IInspectorEvents_AfterCloseEventHandler")]
	public delegate void IInspectorEvents_AfterCloseEventHandler();
	[TypeIdentifier("908CAFD0-7640-11D3-9325-444553540000", "Lime.IInspectorEvents_AfterShowEventHandler")]
	public delegate void IInspectorEvents_AfterShowEventHandler();
	[TypeIdentifier("908CAFD0-7640-11D3-9325-444553540000", "Lime.IInspectorEvents_Event")]
	[ComEventInterface(typeof(IInspectorEvents), typeof(IInspectorEvents))]
	public interface IInspectorEvents_Event
	{
		event IInspectorEvents_AfterShowEventHandler AfterShow;
		event IInspectorEvents_AfterCloseEventHandler AfterClose;
	}
}
