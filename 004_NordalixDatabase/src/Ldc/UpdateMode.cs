/*
 * Lists four update modes, Direct and Batch plus their async forms, numbered 0 to 3.
 */
#pragma warning disable 1591 // remove warning about missing xml comment tags.
namespace Nordalix.Database.Ldc
{
    public enum UpdateMode
    {
        Direct,
        Batch,
        DirectAsync,
        BatchAsync
    }
}
#pragma warning restore 1591
