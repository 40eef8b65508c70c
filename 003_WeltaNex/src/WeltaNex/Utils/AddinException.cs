/*
 * Exception types with localized messages. AddinException passes its message through LoadString.
 * ResAddinException builds the message from a resource key and up to five values for the %1 to %5
 * placeholders, and keeps a second copy in m_sMessageEnUs. MessageEnUs returns that copy when it
 * is non-empty and otherwise falls back to Message. ShowError uses MessageEnUs for the log.
 */
using System;

namespace WeltaNex.Utils
{
  class AddinException : Exception
  {
    /// <summary>
    /// Empty unless a subclass sets it, in which case MessageEnUs returns Message.
    /// </summary>
    protected String m_sMessageEnUs = "";

    public AddinException () : base("") {}
    
    public AddinException(String sMessage) : base(AddinLocalizer.LoadString(sMessage)) {}

    public String MessageEnUs
    {
      get 
      {
        if (m_sMessageEnUs.Length > 0) 
          return m_sMessageEnUs; 
        return this.Message; 
      }
    }

  }

  class ResAddinException : AddinException
  {
    public ResAddinException(String sResId) : base(AddinLocalizer.LoadString(sResId)) 
    {
      // This is the same LoadString call as the base constructor makes, so with the current
      // translator it holds the same text as Message.
      m_sMessageEnUs = AddinLocalizer.LoadString(sResId);
    }

    public ResAddinException(String sResId, String p1) : base(AddinLocalizer.LoadString(sResId, p1)) 
    {
      m_sMessageEnUs = AddinLocalizer.LoadString(sResId, p1);
    }

    public ResAddinException(String sResId, String p1, String p2) : base(AddinLocalizer.LoadString(sResId, p1, p2)) 
    {
      m_sMessageEnUs = AddinLocalizer.LoadString(sResId, p1, p2);
    }

    public ResAddinException(String sResId, String p1, String p2, String p3) : base(AddinLocalizer.LoadString(sResId, p1, p2, p3)) 
    {
      m_sMessageEnUs = AddinLocalizer.LoadString(sResId, p1, p2, p3);
    }

    public ResAddinException(String sResId, String p1, String p2, String p3, String p4) : base(AddinLocalizer.LoadString(sResId, p1, p2, p3, p4)) 
    {
      m_sMessageEnUs = AddinLocalizer.LoadString(sResId, p1, p2, p3, p4);
    }

    public ResAddinException(String sResId, String p1, String p2, String p3, String p4, String p5) : base(AddinLocalizer.LoadString(sResId, p1, p2, p3, p4, p5)) 
    {
      m_sMessageEnUs = AddinLocalizer.LoadString(sResId, p1, p2, p3, p4, p5);
    }
  }
}
