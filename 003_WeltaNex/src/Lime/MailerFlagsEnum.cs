/*
 * Mirrors COM mailer flags: single bits 1, 2 and 4, with Unspecified as 0.
 */
using System.Runtime.InteropServices;

namespace Lime
{
	[TypeIdentifier("908CAFD0-7640-11D3-9325-444553540000", "Lime.MailerFlagsEnum")]
	public enum MailerFlagsEnum
	{
		lkMailerFlagUnspecified,
		lkMailerFlagPreview,
		lkMailerFlagSuppressSave,
		lkMailerFlagAlwaysSave = 4
	}
}
