/*
 * Defines two parameter directions; In is 0 and InOut is 1 by default numbering.
 */
#pragma warning disable 1591 // remove warning about missing xml comment tags.
namespace Nordalix.Database.Ldc
{
    public enum ParameterDirection
    {
        In,
        InOut
    }
}
#pragma warning restore 1591
