namespace WeltaNex.Controls
{
  /// <summary>
  ///   Item in combo box.
  /// </summary>
  internal class ComboBoxItem
  {
    private object m_pTextObject;
    private object m_pValueObject;
    private object m_pValueObject2;
    private object m_pValueObject3;
    
    /// <summary>
    ///   Class constructor.
    /// </summary>
    public ComboBoxItem(object pTextObject)
    {
      m_pTextObject = pTextObject;
    }

    /// <summary>
    ///   Class constructor.
    /// </summary>
    public ComboBoxItem(object pTextObject, object pValueObject)
    {
      m_pTextObject = pTextObject;
      m_pValueObject = pValueObject;
    }
    
    /// <summary>
    ///   Class constructor.
    /// </summary>
    public ComboBoxItem(object pTextObject, object pValueObject, object pValueObject2)
    {
      m_pTextObject = pTextObject;
      m_pValueObject = pValueObject;
      m_pValueObject2 = pValueObject2;
    }
    
    /// <summary>
    ///   Class constructor.
    /// </summary>
    public ComboBoxItem(object pTextObject, object pValueObject, object pValueObject2, object pValueObject3)
    {
      m_pTextObject = pTextObject;
      m_pValueObject = pValueObject;
      m_pValueObject2 = pValueObject2;
      m_pValueObject3 = pValueObject3;
    }
    
    /// <summary>
    ///   Gets or sets the TextObject property.
    /// </summary>
    public object TextObject
    {
      get
      {
        return m_pTextObject;
      }
      set
      {
        m_pTextObject = value;
      }
    }
    
    /// <summary>
    ///   Overrides the ToString method.
    /// </summary>
    public override string ToString()
    {
      // Throws if the text object is null; this string is what the combo box displays.
      return m_pTextObject.ToString();
    }
    
    /// <summary>
    ///   Gets or sets the ValueObject property.
    /// </summary>
    public object ValueObject
    {
      get
      {
        return m_pValueObject;
      }
      set
      {
        m_pValueObject = value;
      }
    }

    /// <summary>
    ///   Gets or sets the ValueObject2 property.
    /// </summary>
    public object ValueObject2
    {
      get
      {
        return m_pValueObject2;
      }
      set
      {
        m_pValueObject2 = value;
      }
    }

    /// <summary>
    ///   Gets or sets the ValueObject3 property.
    /// </summary>
    public object ValueObject3
    {
      get
      {
        return m_pValueObject3;
      }
      set
      {
        m_pValueObject3 = value;
      }
    }
  
  }
}
