/*
 * Defines the batch exceptions: BatchException as the base, one subclass for failures while
 * building batch XML for an item, and one for failures while running a batch.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    #region BatchException

    public class BatchException : Exception
    {
        #region Constructors

        public BatchException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        /// <summary>
        /// Formats innerException itself rather than its Message, so the text after the newline is
        /// the inner exception's ToString, which includes its type name and stack trace.
        /// </summary>
        public BatchException(string message, Exception innerException)
            : base(string.Format("{0}\n{1}", message, innerException), innerException)
        {
        }

        #endregion Constructors

    }

    #endregion
    #region CreateBatchXmlException

    public class CreateBatchXmlException : BatchException
    {
        #region Constructors

        public CreateBatchXmlException(string owner, int id, ItemState state, Exception innerException)
            : base(string.Format("Failed to create batch xml for '{0}' item with id '{1}' and state '{2}'.", owner, id, state.ToString()), innerException)
        {
        }

        /// <summary>
        /// Placeholders follow the argument order owner, id, state, attribute, although the
        /// attribute is shown first in the text.
        /// </summary>
        public CreateBatchXmlException(string owner, int id, ItemState state, string attribute, Exception innerException)
            : base(string.Format("Failed to create batch xml for the {3} attribute on the '{0}' item with id '{1}' and state '{2}'.", owner, id, state.ToString(), attribute), innerException)
        {
        }

        #endregion Constructors

    }

    #endregion
    #region ExecuteBatchException

    public class ExecuteBatchException : BatchException
    {
        #region Constructors

        public ExecuteBatchException(Exception innerException) : base(innerException)
        {
        }

        #endregion Constructors

    }

    #endregion
}
