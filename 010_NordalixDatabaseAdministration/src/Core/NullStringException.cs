/*
 * Generic error for a required string that is null or empty, labelled by the caller.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;
	public class NullStringException : Exception
	{
        public NullStringException(string name)
            : base(string.Format("The {0} cannot be null or empty.", name))
        {
        }
 	}
}
