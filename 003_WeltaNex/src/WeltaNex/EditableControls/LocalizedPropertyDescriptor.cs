/*
 * Wraps an existing PropertyDescriptor and forwards value access and metadata to it, but replaces
 * DisplayName and Description with strings looked up through AddinLocalizer. The lookup id comes
 * from a LocalizedPropertyAttribute on the base property if there is one. The section comes from
 * that attribute's table, else the component type name, unless a section was given to the
 * constructor. SetValue catches failures, logs them and resets the property.
 * LocalizedCategoryAttribute loads category names from a resource key in the same way.
 */
using System;
using System.ComponentModel;
using System.Text;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
  public class LocalizedPropertyDescriptor : PropertyDescriptor
  {
    private string m_sLocalizedName = "";
    private string m_sLocalizedDescription = "";
    /// <summary>
    /// When non-empty, this replaces both the attribute table and the component type name as the
    /// lookup section.
    /// </summary>
    private string m_sSection = "";
    private PropertyDescriptor m_pBasePropertyDescriptor;

    public LocalizedPropertyDescriptor(PropertyDescriptor pBasePropertyDescriptor) : base(pBasePropertyDescriptor)
    {
      this.m_pBasePropertyDescriptor = pBasePropertyDescriptor;
    }

    public LocalizedPropertyDescriptor(PropertyDescriptor pBasePropertyDescriptor, string sSection) : base(pBasePropertyDescriptor)
    {
      this.m_pBasePropertyDescriptor = pBasePropertyDescriptor;
      m_sSection = sSection;
    }

    public override bool CanResetValue(object component)
    {
      return m_pBasePropertyDescriptor.CanResetValue(component);
    }

    public override Type ComponentType
    {
      get { return m_pBasePropertyDescriptor.ComponentType; }
    }

    public override string DisplayName
    {
      get
      {
        string sTable = "";
        string sName = "";

        // The type must match exactly, so subclasses of LocalizedPropertyAttribute are ignored; if
        // several match, the last one wins.
        foreach (Attribute attr in m_pBasePropertyDescriptor.Attributes)
          if (attr.GetType().Equals(typeof(LocalizedPropertyAttribute))) {
            sName = ((LocalizedPropertyAttribute)attr).Name;
            sTable = ((LocalizedPropertyAttribute)attr).Table;
          }

        // Fallbacks: a property Width on type Chart with no attribute is looked up as id Width in
        // section Chart, giving key Chart.Width.
        if (sTable.Length == 0) sTable = m_pBasePropertyDescriptor.ComponentType.Name;
        if (sName.Length == 0) sName = m_pBasePropertyDescriptor.DisplayName;
        if (m_sSection.Length > 0)
          m_sLocalizedName = AddinLocalizer.GetString(sName, m_sSection);
        else
          m_sLocalizedName = AddinLocalizer.GetString(sName, sTable);
        return m_sLocalizedName;
      }
    }

    public override string Description
    {
      get
      {
        string sTable = "";
        string sDescription = "";

        foreach (Attribute attr in m_pBasePropertyDescriptor.Attributes)
          if (attr.GetType().Equals(typeof(LocalizedPropertyAttribute))) {
            sDescription = ((LocalizedPropertyAttribute)attr).Description;
            sTable = ((LocalizedPropertyAttribute)attr).Table;
          }

        if (sTable.Length == 0) sTable = m_pBasePropertyDescriptor.ComponentType.Name;
        // The default description id is the display name plus Description, so Width becomes
        // WidthDescription.
        if (sDescription.Length == 0) sDescription = m_pBasePropertyDescriptor.DisplayName + "Description";
        if (m_sSection.Length > 0)
          m_sLocalizedDescription = AddinLocalizer.GetString(sDescription, m_sSection);
        else
          m_sLocalizedDescription = AddinLocalizer.GetString(sDescription, sTable);
        // If the lookup returns the id unchanged, the description is blanked so the grid does not
        // show the raw id.
        if (sDescription.CompareTo(m_sLocalizedDescription) == 0) m_sLocalizedDescription = "";
        return m_sLocalizedDescription;
      }
    }

    public override object GetValue(object component)
    {
      return m_pBasePropertyDescriptor.GetValue(component);
    }

    public override bool IsReadOnly
    {
      get { return m_pBasePropertyDescriptor.IsReadOnly; }
    }

    public override string Name
    {
      get { return m_pBasePropertyDescriptor.Name; }
    }

    public override Type PropertyType
    {
      get { return m_pBasePropertyDescriptor.PropertyType; }
    }

    public override void ResetValue(object component)
    {
      m_pBasePropertyDescriptor.ResetValue(component);
    }

    public override bool ShouldSerializeValue(object component)
    {
      return m_pBasePropertyDescriptor.ShouldSerializeValue(component);
    }

    public override void SetValue(object component, object value)
    {
      try {
        m_pBasePropertyDescriptor.SetValue(component, value);
      } catch (Exception ex) {
        // A failed set is logged and the property is reset instead of letting the exception reach
        // the grid.
        Jalvedor.DebugPrint(ex);
        this.ResetValue(component);
      }
    }
  }

  // Category attribute that retrieves localized category names.
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  class LocalizedCategoryAttribute : CategoryAttribute
  {
    private string m_sResID = "";

    public LocalizedCategoryAttribute(string sResID)
    {
      m_sResID = sResID;
    }

    /// <summary>
    /// The value argument is not read; the text always comes from the resource id given to the
    /// constructor, and LoadString splits it at the dot into section and id.
    /// </summary>
    protected override string GetLocalizedString(string value)
    {
      return AddinLocalizer.LoadString(m_sResID);
    }
  }
}
