/*
 * Defines the database exceptions. Most derive directly from DatabaseException, so one catch
 * handles them. DatabaseAuthenticationException and UpdateDatabaseSettingException derive straight
 * from Exception and are not caught that way. Several others pass a label to the
 * NullStringException, ItemAlreadyExistsException, InvalidCharsStringException and
 * ValidCharsStringException bases. Wrapping subclasses supply a fixed sentence and rely on the
 * base to add the cause's message.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;
    using System.Security.Principal;

    #region DatabaseException

    public class DatabaseException : Exception
    {
        #region Constructors

        public DatabaseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Copies the inner message unchanged; innerException must not be null.
        /// </summary>
        public DatabaseException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        /// <summary>
        /// Joins message and the inner message with a newline; innerException must not be null.
        /// Wrapping subclasses use this overload, so a CreateDatabaseException around an error with
        /// message X reads Failed to create a new database., then X on the next line.
        /// </summary>
        public DatabaseException(string message, Exception innerException)
            : base(string.Format("{0}\n{1}", message, innerException.Message), innerException)
        {
        }

        #endregion Constructors

    }

    #endregion

    #region ActivateServerException

    /// <summary>
    /// Wraps the cause with a fixed sentence, and the DatabaseException base adds the inner message
    /// below it; the other wrapping subclasses that follow behave the same way.
    /// </summary>
    public class ActivateServerException : DatabaseException
    {
        #region Constructors

        public ActivateServerException(Exception innerException)
            : base("Failed to activate LIME Pro Server for the database.", innerException)
        {
        }

        #endregion Constructors

    }

    #endregion

    #region AddDatabaseRequestIsNullException

    public class AddDatabaseRequestIsNullException : DatabaseException
    {
        #region Constructors

        public AddDatabaseRequestIsNullException() : base("The AddDatabaseRequest object is null.")
        {
        }

        #endregion Constructors

    }

    #endregion

    #region MissingSqlDatabaseException

    public class MissingSqlDatabaseException : DatabaseException
    {
        #region Constructors

        public MissingSqlDatabaseException()
            : base("Could not find a matching SQL database.")
        {
        }

        #endregion Constructors
    }

    #endregion

    #region AllowedLoginIsRequiredException

    public class AllowedLoginIsRequiredException : DatabaseException
    {
        #region Constructors

        public AllowedLoginIsRequiredException()
            : base("Either Lime Login or Windows Login must be allowed.")
        {
        }

        #endregion Constructors

    }

    #endregion

    #region CollationIsNullException

    /// <summary>
    /// Supplies only the label collation value to its NullStringException base.
    /// </summary>
    public class CollationIsNullException : NullStringException
    {
        #region Constructors

        public CollationIsNullException() : base("collation value")
        {
        }

        #endregion Constructors

    }

    #endregion

    #region CollationNotSupportedException

    public class CollationNotSupportedException : DatabaseException
    {
        #region Constructors

        public CollationNotSupportedException(string collation) : base(string.Format("The collation code '{0}' is not supported.", collation))
        {
        }

        #endregion Constructors
    }

    #endregion

    #region ConfigureDatabaseLanguagesException

    public class ConfigureDatabaseLanguagesException : DatabaseException
    {
        #region Constructors

        public ConfigureDatabaseLanguagesException(Exception innerException)
            : base("Failed to set database language configuration.", innerException)
        {
        }

        #endregion Constructors

    }

    #endregion

    #region ConfigureDatabaseLoginException

    public class ConfigureDatabaseLoginException : DatabaseException
    {
        #region Constructors

        /// <summary>
        /// The method text fills in the login kind, so 'Windows' gives Failed to set Windows Login
        /// configuration., followed by the inner message on the next line.
        /// </summary>
        public ConfigureDatabaseLoginException(string method, Exception innerException)
            : base(
                string.Format("Failed to set {0} Login configuration.", method), innerException)
        {
        }

        #endregion Constructors

    }

    #endregion

    #region CreateDatabaseException

    public class CreateDatabaseException : DatabaseException
    {
        #region Constructors

        public CreateDatabaseException(Exception innerException)
            : base("Failed to create a new database.", innerException)
        {
        }

        #endregion Constructors

    }

    #endregion
    #region DatabaseAuthenticationException

    /// <summary>
    /// Derives from Exception rather than DatabaseException, so a catch for DatabaseException does
    /// not see it. string.Format with no arguments returns the fixed text unchanged, since the text
    /// has no placeholders.
    /// </summary>
    public class DatabaseAuthenticationException : Exception
    {
        #region Constructors

        public DatabaseAuthenticationException()
            : base(string.Format("Login authentication failed for currently logged in Windows user."))
        {
        }

        public DatabaseAuthenticationException(Exception innerException)
            : base(string.Format("Login authentication failed for currently logged in Windows user."), innerException)
        {
        }

        #endregion Constructors

    }

    #endregion

    #region DatabaseDoesNotExistException

    public class DatabaseDoesNotExistException : DatabaseException
    {
        #region Constructors

        /// <summary>
        /// The database name comes first and the server second: ('Sales', 'SQL01') gives There is
        /// no database with the name 'Sales' on the server 'SQL01'.
        /// </summary>
        public DatabaseDoesNotExistException(string databaseName, string serverName) : base(string.Format("There is no database with the name '{0}' on the server '{1}'.", databaseName, serverName))
        {
        }

        #endregion Constructors

    }

    #endregion

    #region DatabaseIsNotMasterException

    public class DatabaseIsNotMasterException : DatabaseException
    {
        #region Constructors

        /// <summary>
        /// Parameterless exceptions such as this one carry a fixed message and no inner exception.
        /// </summary>
        public DatabaseIsNotMasterException() : base("The requested operation is only supported on a master database.")
        {
        }

        #endregion Constructors

    }

    #endregion

    #region DatabaseIsNotOpenException

    public class DatabaseIsNotOpenException : DatabaseException
    {
        #region Constructors

        public DatabaseIsNotOpenException() : base("The requested operation is only supported on an open database.")
        {
        }

        #endregion Constructors

    }

    #endregion

    #region DatabaseIsNullException

    public class DatabaseIsNullException : DatabaseException
    {
        #region Constructors

        public DatabaseIsNullException() : base("The database object is null.")
        {
        }

        #endregion Constructors

    }

    #endregion

    #region DatabaseLoginException

    public class DatabaseLoginException : DatabaseException
    {
        #region Constructors

        /// <summary>
        /// Overloads that take a username put it in the text, and those that take an inner
        /// exception append its message on a new line through the DatabaseException base.
        /// </summary>
        public DatabaseLoginException() : base("Login failed.")
        {
        }

        public DatabaseLoginException(string username) : base(string.Format("Login with username '{0}' failed.", username))
        {
        }

        public DatabaseLoginException(Exception innerException) : base("Login failed.", innerException)
        {
        }

        public DatabaseLoginException(string username, Exception innerException) : base(string.Format("Login with username '{0}' failed.", username), innerException)
        {
        }

        #endregion Constructors

    }

    #endregion

    #region DatabaseNameAlreadyExistsException

    public class DatabaseNameAlreadyExistsException : ItemAlreadyExistsException
    {
        #region Constructors

        /// <summary>
        /// Passes the item kind 'database' and the name to the ItemAlreadyExistsException base.
        /// </summary>
        public DatabaseNameAlreadyExistsException(string name)
            : base("database", name)
        {
        }

        #endregion Constructors
    }

    #endregion

    #region DatabaseNameIsNullException

    public class DatabaseNameIsNullException : NullStringException
    {
        #region Constructors

        /// <summary>
        /// Supplies the label database name to NullStringException, as the data source and initial
        /// catalog variants below do with their own labels.
        /// </summary>
        public DatabaseNameIsNullException() : base("database name")
        {
        }

        #endregion Constructors
    }

    #endregion

    #region DataSourceIsNullException

    public class DataSourceIsNullException : NullStringException
    {
        #region Constructors

        public DataSourceIsNullException() : base("datasource value")
        {
        }

        #endregion Constructors
    }

    #endregion

    #region InvalidDatabaseNameException

    public class InvalidDatabaseNameException : InvalidCharsStringException
    {
        #region Constructors

        /// <summary>
        /// Passes the label database name, the rejected value and the disallowed characters on to
        /// InvalidCharsStringException.
        /// </summary>
        public InvalidDatabaseNameException(string value, string invalidChars)
            : base("database name", value, invalidChars)
        {
        }

        #endregion Constructors
    }

    #endregion

    #region InvalidDatabaseSessionException

    public class InvalidDatabaseSessionException : DatabaseException
    {
        #region Constructors

        public InvalidDatabaseSessionException()
            : base("You session is invalid. It may have timed out or it may have been taken over by another user.")
        {
        }

        /// <summary>
        /// Its own text already holds the inner message, and the DatabaseException base appends it
        /// again, so an inner message X appears twice: the fixed line, then X, then X.
        /// </summary>
        public InvalidDatabaseSessionException(Exception innerException)
            : base(string.Format("You session is invalid.\n{0}", innerException.Message), innerException)
        {
        }

        #endregion Constructors
    }

    #endregion

    #region InvalidInitialCatalogException

    public class InvalidInitialCatalogException : ValidCharsStringException
    {
        #region Constructors

        /// <summary>
        /// Unlike the database name variant, this passes the allowed characters to
        /// ValidCharsStringException, together with its label and the rejected value.
        /// </summary>
        public InvalidInitialCatalogException(string value, string validChars)
            : base("intialcatalog value", value, validChars)
        {
        }

        #endregion Constructors

    }

    #endregion

    #region InitialCatalogIsNullException

    public class InitialCatalogIsNullException : NullStringException
    {
        #region Constructors

        public InitialCatalogIsNullException() : base("initialcatalog value")
        {
        }

        #endregion Constructors

    }

    #endregion

    #region RegisterDatabaseException

    public class RegisterDatabaseException : DatabaseException
    {
        #region Constructors

        /// <summary>
        /// Wraps registration failures the same way ActivateServerException wraps activation
        /// failures.
        /// </summary>
        public RegisterDatabaseException(Exception innerException)
            : base("Failed to register LIME Pro Server database.", innerException)
        {
        }

        #endregion Constructors
    }

    #endregion

    #region NameTooLongException

    public class NameTooLongException : DatabaseException
    {
        #region Constructors

        /// <summary>
        /// The limit is stated only in this fixed message; this class checks no length.
        /// </summary>
        public NameTooLongException()
            : base("The name can have a maximum of 123 characters.")
        {
        }

        #endregion Constructors

    }

    #endregion

    #region UpdateDatabaseSettingException

    /// <summary>
    /// Also derives from Exception directly. Its inner-exception overloads pass the cause to
    /// Exception without appending its message, so ('Timeout', '30', ex) reads only Failed to
    /// update database setting 'Timeout' with value '30'.
    /// </summary>
    public class UpdateDatabaseSettingException : Exception
    {
        #region Constructors

        public UpdateDatabaseSettingException(string name)
            : base(string.Format("Failed to update database setting '{0}'.", name))
        {
        }

        public UpdateDatabaseSettingException(string name, string value)
            : base(string.Format("Failed to update database setting '{0}' with value '{1}'.", name, value))
        {
        }

        public UpdateDatabaseSettingException(string name, Exception innerException)
            : base(string.Format("Failed to update database setting '{0}'.", name), innerException)
        {
        }

        public UpdateDatabaseSettingException(string name, string value, Exception innerException)
            : base(string.Format("Failed to update database setting '{0}' with value '{1}'.", name, value), innerException)
        {
        }

        #endregion Constructors

    }

    #endregion
}
