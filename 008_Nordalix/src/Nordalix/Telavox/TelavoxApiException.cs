using System;

namespace Nordalix.Telavox
{
    /// <summary>
    /// A failure reported by the Telavox service or found before calling it. The message is shown to the user as it is.
    /// </summary>
    public class TelavoxApiException : Exception
    {
        public TelavoxApiException(string message)
            : base(message)
        {
        }
    }
}
