/*
 * Settings stored under the add-in's key below Application\Addins; the string overload appends a
 * subkey.
 */
using System.Windows.Forms;

namespace WeltaNex.Utils
{
  class AddinSettings : SettingsBase
  {
    public AddinSettings() : base(@"Application\Addins\Jalvedor 2.0")
    {
    }

    public AddinSettings(string sKey) : base(@"Application\Addins\Jalvedor 2.0\" + sKey)
    {
    }
  }
}
