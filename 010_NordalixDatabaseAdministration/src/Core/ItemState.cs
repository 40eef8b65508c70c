namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// The state of an item relative to what is stored in the database.
    /// </summary>
    public enum ItemState
    {
        Undefined = 0,
        New = 1,
        Modified = 2,
        Deleted = 3,
        Refreshed = 4,
        Normal = 5
    }
}
