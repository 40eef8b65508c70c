/*
 * Reports an attempt to change a read-only setting, naming the setting in the message.
 */
namespace Nordalix.Database.Administration.Core
{
    public class SettingIsNotWriteableException : SettingException
    {
        public SettingIsNotWriteableException(string name)
            : base(string.Format("The '{0}' setting is read-only and cannot be modified.", name))
        {
        }
    }
}
