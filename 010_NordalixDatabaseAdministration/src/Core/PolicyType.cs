namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// What a policy may be applied to; the number is the stored "type" attribute.
    /// </summary>
    public enum PolicyType
    {
        All = 0,
        System = 1,
        File = 2
    }
}
