namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when a attempt to add a
    /// new relation has failed.
    /// </summary>
    public class AddRelationException : RelationException
    {
        /// <summary>
        /// The text "Add relation failed." comes before the inner message.
        /// </summary>
        public AddRelationException(Exception innerException)
            : base(
                "Add relation failed.",
                innerException
            )
        {
        }
    }
}
