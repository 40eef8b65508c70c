/*
 * An InfoException subtype for printing, so ShowError reports it as information and not as an
 * error.
 */
using System;
using WeltaNex.Utils;

namespace WeltaNex.Utils
{
    class PrinterException : InfoException
    {
        public PrinterException(String sMessage) : base(sMessage) {}
    }
}
