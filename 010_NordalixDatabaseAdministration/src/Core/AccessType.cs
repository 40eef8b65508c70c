namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// The access a group has through a policy; the number is the stored "access" attribute.
    /// </summary>
    public enum AccessType
    {
        None = 0,
        Read = 1,
        ReadWrite = 2,
        ReadWriteAdd = 3,
        ReadWriteAddDelete = 4
    }
}
