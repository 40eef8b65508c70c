using System;

namespace Nordalix.MicrosoftOffice
{
	/// <summary>
	/// Raised by the Office helpers when they are called with arguments they cannot work with.
	/// </summary>
	class OfficeException : Exception
	{
		public OfficeException(string message)
			: base(message)
		{
		}
	}
}
