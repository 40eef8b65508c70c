namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// A security group, full or simple.
    /// </summary>
    public interface IGroup
    {
        int Id { get; }

        string Name { get; }
    }
}
