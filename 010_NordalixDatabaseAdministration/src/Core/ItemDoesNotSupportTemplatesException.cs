/*
 * Reports that items of a given owner take no templates; the message reads Owner from the supplied
 * item.
 */
namespace Nordalix.Database.Administration.Core
{
    public class ItemDoesNotSupportTemplatesException : ItemException
    {
        public ItemDoesNotSupportTemplatesException(SimpleItem item)
            : base(string.Format("Items where owner is '{0}' does not support templates.", item.Owner))
        {
        }
    }
}
