/*
 * Declares the COM view of a filter. A caller builds it with AddCondition for field tests and
 * AddOperator for operators, then reads the entries back by position through Item and Count. Name,
 * GUID, Policy and XML can be read and written, while Empty, Count and Type are read-only.
 * HitCount sends a class to the COM object and gets back an int. As with the other collections
 * here, inheriting IEnumerable lets foreach walk the entries.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Reflection;
namespace LDE
{

	//Filter
	//
	// Filter is a collection of numerous conditions or subFilters forming a logic.
	//
	[ComImport]
	[TypeIdentifier()]
	[Guid("D6DF43DC-A820-46C4-9F0C-5D0761B17583")]
	[DefaultMember("Item")]
	public interface IFilter : IEnumerable
	{
		/// <summary>
		/// Unlike AddCondition, this sends no field name or value; only the operator enum crosses
		/// to the COM object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (128)]
		void AddOperator([In] LDE.OperatorEnum Op);
		/// <summary>
		/// Value is marshaled as a VARIANT, so it must be a type COM can carry. If Type and
		/// Decorator are omitted, they fall back to lkConditionTypeUnspecified and
		/// lkFilterDecoratorNone.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (123)]
		void AddCondition([In][MarshalAs(UnmanagedType.BStr)] string FieldName, [In] LDE.OperatorEnum Op, [In][MarshalAs(UnmanagedType.Struct)] Object Value, [In] LDE.ConditionTypeEnum Type = ConditionTypeEnum.lkConditionTypeUnspecified, [In] LDE.FilterDecoratorEnum Decorator = FilterDecoratorEnum.lkFilterDecoratorNone);
		/// <summary>
		/// Item returns a VARIANT rather than a typed interface, so the caller must check what each
		/// position holds before casting it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (0)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Item([In] int Index);
		[DispId(341)]
		int Policy
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(341)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(341)]
			[param: In]
			set;
		}

		[DispId(313)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(313)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(313)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(214)]
		bool Empty
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(214)]
			get;
		}

		[DispId(182)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(182)]
			get;
		}

		/// <summary>
		/// Type shares DispId 435 with the Type properties of IReport and IReportFactory, but here
		/// it returns FilterTypeEnum instead of a string.
		/// </summary>
		[DispId(435)]
		LDE.FilterTypeEnum Type
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(435)]
			get;
		}

		/// <summary>
		/// XML has both a getter and a setter, so the filter's state can be taken out as a BSTR and
		/// assigned back from one.
		/// </summary>
		[DispId(465)]
		string XML
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(465)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(465)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(265)]
		string GUID
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(265)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(265)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId (783)]
		int HitCount([In][MarshalAs(UnmanagedType.Interface)] LDE.Class Class);
	}
}
