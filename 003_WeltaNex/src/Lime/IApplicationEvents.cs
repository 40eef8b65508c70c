/*
 * Declares the application's COM event source. IApplicationEvents is the dispatch sink and the
 * delegate gives the handler signature. ComEventInterface ties IApplicationEvents_Event, which
 * exposes the callback as a .NET event, to that source interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Lime
{
	[ComImport, TypeIdentifier, Guid("3A8283A6-7331-11D3-9325-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IApplicationEvents
	{
		/// <summary>
		/// The COM source fires DispId 131, and an IDispatch sink is matched by that number, not by
		/// the method name.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(131)]
		void AfterActiveInspectorChanged();
	}
	[TypeIdentifier("908CAFD0-7640-11D3-9325-444553540000", "Lime.IApplicationEvents_AfterActiveInspectorChangedEventHandler")]
	public delegate void IApplicationEvents_AfterActiveInspectorChangedEventHandler();
	[TypeIdentifier("908CAFD0-7640-11D3-9325-444553540000", "Lime.IApplicationEvents_Event")]
	[ComEventInterface(typeof(IApplicationEvents), typeof(IApplicationEvents))]
	public interface IApplicationEvents_Event
	{
		event IApplicationEvents_AfterActiveInspectorChangedEventHandler AfterActiveInspectorChanged;
	}
}
