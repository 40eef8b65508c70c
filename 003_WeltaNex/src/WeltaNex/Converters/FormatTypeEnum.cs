/*
 * Value format kinds numbered 0 to 3, with None as the zero default.
 */
using System;

namespace WeltaNex.Converters
{
	internal enum FormatTypeEnum
	{
		None,	//no formatting
		Integer,
		Double,
		DateTime
	}
}
