namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// A user, full or simple.
    /// </summary>
    public interface IUser
    {
        int Id { get; }

        string Username { get; }
    }
}
