/*
 * Mirrors a COM operator enumeration numbered implicitly from 0 to 19, so inserting or reordering
 * members changes the values passed to COM.
 */
using System.Runtime.InteropServices;
using LDE;

namespace LDE
{
	[TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.OperatorEnum")]
	public enum OperatorEnum
	{
		lkOpUnspecified,
		lkOpEqual,
		lkOpNotEqual,
		lkOpLess,
		lkOpLessOrEqual,
		lkOpGreater,
		lkOpGreaterOrEqual,
		lkOpLike,
		lkOpIn,
		lkOpAnd,
		lkOpOr,
		lkOpNot,
		lkOpNotIn,
		lkOpNotLike,
		lkOpStartsWith,
		lkOpEndsWith,
		lkOpNotStartsWith,
		lkOpNotEndsWith,
		lkOpIsNull,
		lkOpNotIsNull,
	}
}
