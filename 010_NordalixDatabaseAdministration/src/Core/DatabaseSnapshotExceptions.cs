/*
 * Defines DatabaseSnapshotExceptions as the base for snapshot errors, with a two-argument
 * constructor that appends the inner message on a new line, and one subclass that names a file the
 * snapshot lacks.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    public class DatabaseSnapshotExceptions : Exception
    {
        #region Constructors

        public DatabaseSnapshotExceptions(string message)
            : base(message)
        {
        }

        public DatabaseSnapshotExceptions(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        public DatabaseSnapshotExceptions(string message, Exception innerException)
            : base(string.Format("{0}\n{1}", message, innerException.Message), innerException)
        {
        }

        #endregion Constructors

    }

    public class DatabaseSnapshotFileDoesNotExistException : DatabaseSnapshotExceptions
    {
        #region Constructors

        /// <summary>
        /// For 'data.xml' the message reads The snapshot does not contain the required file
        /// 'data.xml'.
        /// </summary>
        public DatabaseSnapshotFileDoesNotExistException(string file) : base(string.Format("The snapshot does not contain the required file '{0}'.", file))
        {
        }

        #endregion Constructors

    }
}
