/*
 * Wraps either a filter or plain text as an entry for an image combo box. Image picks an icon from
 * the filter's GUID, type and policy, and Text and ToString show the filter's name, or the stored
 * text when no filter is set.
 */
using System;
using WeltaNex.Interfaces;
using WeltaNex.Utils;

namespace WeltaNex.Controls
{
    internal class FilterComboBoxItem : IComboBoxImageItem
    {
        /// <summary>
        /// A filter whose GUID is exactly equal to this string, compared case-sensitively, gets the
        /// lock icon, whatever its type.
        /// </summary>
        public const string LockFilterGuid = "{616B1DBF-6458-4567-8897-BFCA7E36DF0D}";
        private LDE.Filter m_pFilter;
        private string m_sText = "";

        /// <summary>
        /// Filter-backed entry; m_sText stays empty and Text returns the filter's name.
        /// </summary>
        public FilterComboBoxItem(LDE.Filter pFilter)
        {
            m_pFilter = pFilter;
        }

        public FilterComboBoxItem(string sText)
        {
            m_sText = sText;
        }

        public LDE.Filter Filter
        {
            get
            {
                return m_pFilter;
            }
            set
            {
                m_pFilter = value;
            }
        }

        /// <summary>
        /// Returns None when no filter is set or its type is none of the three handled. Dynamic and
        /// static filters split on whether Policy equals the user-private value, for example a
        /// static private filter returns PrivateStatic.
        /// </summary>
        public int Image
        {
            get
            {
                FilterIconEnum nImage = FilterIconEnum.None;

                if (m_pFilter != null)
                {
                    if (LockFilterGuid == m_pFilter.GUID)
                    {
                        nImage = FilterIconEnum.Lock;
                    } 
                    else
                    {
                        switch (m_pFilter.Type)
                        {
                            case LDE.FilterTypeEnum.lkFilterTypeDynamic:
                            
                                if (m_pFilter.Policy == (int)LDE.FilterPolicyEnum.lkFilterPolicyUserPrivate)
                                {
                                    nImage = FilterIconEnum.PrivateDynamic;
                                }
                                else
                                {
                                    nImage = FilterIconEnum.Dynamic;
                                }

                                break;
                            case LDE.FilterTypeEnum.lkFilterTypeStatic:

                                if (m_pFilter.Policy == (int)LDE.FilterPolicyEnum.lkFilterPolicyUserPrivate)
                                {
                                    nImage = FilterIconEnum.PrivateStatic;
                                }
                                else
                                {
                                    nImage = FilterIconEnum.Static;
                                }

                                break;
                            case LDE.FilterTypeEnum.lkFilterTypeMyFilter:
                                nImage = FilterIconEnum.MyFilter;
                                break;
                        }
                    }
                }

                return (int) nImage;
            }
        }

        /// <summary>
        /// The filter's name always wins, so setting Text while a filter is present changes the
        /// stored text but not what the getter returns.
        /// </summary>
        public string Text
        {
            get
            {
                if (m_pFilter != null)
                {
                    return m_pFilter.Name;
                }
                else
                {
                    return m_sText;
                }
            }
            set
            {
                m_sText = value;
            }
        }

        /// <summary>
        /// Matches the Text getter, so controls that display ToString show the same label.
        /// </summary>
        public override string ToString()
        {
            if (m_pFilter != null)
            {
                return m_pFilter.Name;
            }
            else
            {
                return m_sText;
            }
        }		
    }
}
