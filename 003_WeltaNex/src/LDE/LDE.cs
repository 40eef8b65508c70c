/*
 * Declares local COM interop definitions that carry TypeIdentifier, so the runtime can treat them
 * as equivalent to the host's own types. There are two kinds: enumerations whose integer values
 * cross the COM boundary, and two ComImport interfaces whose members are reached by dispatch ID.
 * Code elsewhere receives IDatabase and IField objects from the host and reads settings, the
 * working folder and field metadata through them. Every enum's TypeIdentifier names the same scope
 * GUID together with the enum's full name, and equivalence is matched on that pair, so changing
 * either breaks the match.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LDE

{
    #region Enumerations

    /// <summary>
    /// Determines the available types of conditions.
    /// </summary>
    [
    TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.ConditionTypeEnum")
    ]
    public enum ConditionTypeEnum
    {
        /// <summary>
        /// Only the numeric values are shared with the host, so each member must keep its number
        /// even if it is renamed or moved within the list.
        /// </summary>
        lkConditionTypeUnspecified = 0,
        lkConditionTypeFormula = 1,
        lkConditionTypeFilter = 2,
        lkConditionTypePool = 3,
        lkConditionTypeField = 4,
        lkConditionTypeSQL = 5
    }

    /// <summary>
    /// Determines the different types of data that may be contained in a Field
    /// </summary>
    [
    TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.DataTypeEnum")
    ]
    public enum DataTypeEnum
    {
        /// <summary>
        /// Values are listed out of numeric order and with gaps (Long is 3, Text is 8, Array is
        /// 8192); the order here carries no meaning, only the numbers do.
        /// </summary>
        lkDataTypeUnspecified = 0,
        lkDataTypeText = 8,
        lkDataTypeLong = 3,
        lkDataTypeDateTime = 7,
        lkDataTypeDouble = 5,
        lkDataTypeObject = 9,
        lkDataTypeArray = 8192,
        lkDataTypeBoolean = 11,
        lkDataTypeCurrency = 6,
        lkDataTypeVariant = 12
    }

    /// <summary>
    /// Determines if a field should be made invisible in different parts of the software.
    /// </summary>
    [
    TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.FieldInvisibleEnum")
    ]
    public enum FieldInvisibleEnum
    {
        lkFieldInvisibleNo = 0,
        lkFieldInvisibleInspector = 1,
        lkFieldInvisibleExplorer = 2,
        /// <summary>
        /// Everywhere is 65535, all sixteen low bits set, so bitwise it also contains the bits of
        /// Inspector and Explorer: 65535 &amp; 2 = 2.
        /// </summary>
        lkFieldInvisibleEverywhere = 65535
    }

    /// <summary>
    /// Determines the different types of labels, which is predefined in the fields, you can use to identify it.
    /// </summary>
    [
    TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.FieldLabelEnum")
    ]
    public enum FieldLabelEnum
    {
        /// <summary>
        /// The numbering skips 11, 12 and 35 to 37, so a label's value cannot be derived from its
        /// position in the list.
        /// </summary>
        lkFieldLabelUnspecified = 0,
        lkFieldLabelName = 1,
        lkFieldLabelKey = 2,
        lkFieldLabelDescription = 3,
        lkFieldLabelStartValue = 4,
        lkFieldLabelEndValue = 5,
        lkFieldLabelCategory = 6,
        lkFieldLabelCompleted = 7,
        lkFieldLabelNotes = 8,
        lkFieldLabelPriority = 9,
        lkFieldLabelResponsibleCoworker = 10,
        lkFieldLabelHomeTelephoneNumber = 13,
        lkFieldLabelBusinessTelephoneNumber = 14,
        lkFieldLabelMobileTelephoneNumber = 15,
        lkFieldLabelHomeFaxNumber = 16,
        lkFieldLabelBusinessFaxNumber = 17,
        lkFieldLabelBirthday = 18,
        lkFieldLabelHomeAddress = 19,
        lkFieldLabelBusinessAddress = 20,
        lkFieldLabelBusinessHomePage = 21,
        lkFieldLabelPersonalHomePage = 22,
        lkFieldLabelPrimaryEmailAddress = 23,
        lkFieldLabelSecondaryEmailAddress = 24,
        lkFieldLabelJobTitle = 25,
        lkFieldLabelNickName = 26,
        lkFieldLabelReceivedTime = 27,
        lkFieldLabelSentTime = 28,
        lkFieldLabelLocation = 29,
        lkFieldLabelFirstName = 30,
        lkFieldLabelLastName = 31,
        lkFieldLabelInactive = 32,
        lkFieldLabelCompanyNumber = 33,
        lkFieldLabelVisitingAddress = 34,
        lkFieldLabelStreetAddress = 38,
        lkFieldLabelZipCode = 39,
        lkFieldLabelCity = 40,
        lkFieldLabelCountry = 41,
        lkFieldLabelCustomerNumber = 42,
        lkFieldLabelGeography = 43,
        lkFieldLabelBusinessAddress2 = 44,
        lkFieldLabelVistingStreetAddress = 45,
        lkFieldLabelVistingStreetAddress2 = 46,
        lkFieldLabelVistingZipCode = 47,
        lkFieldLabelVistingCity = 48,
        lkFieldLabelVistingCountry = 49
    }

    /// <summary>
    /// Determines the different options you can return subsystem fields with, both active and/or inactive.
    /// </summary>
    [
    TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.FieldOptionsEnum")
    ]
    public enum FieldOptionsEnum
    {
        /// <summary>
        /// Active is 0, so an uninitialised value and an explicit Active select the same set; the
        /// IField indexer also defaults to Active.
        /// </summary>
        lkFieldOptionsActive = 0,
        lkFieldOptionsInactive = 1,
        lkFieldOptionsAll = 2
    }

    /// <summary>
    /// Determines the different types of Fields that exist.
    /// </summary>
    [
    TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.FieldTypeEnum")
    ]
    public enum FieldTypeEnum
    {
        /// <summary>
        /// Values are written out explicitly and run from 0 to 44 without gaps, so moving lines
        /// changes nothing, but renumbering breaks the match with the host.
        /// </summary>
        lkFieldTypeUnspecified = 0,
        lkFieldTypePrimaryKey = 1,
        lkFieldTypeText = 2,
        lkFieldTypePhone = 3,
        lkFieldTypeFax = 4,
        lkFieldTypeInteger = 5,
        lkFieldTypeDecimal = 6,
        lkFieldTypeHistory = 7,
        lkFieldTypeCurrency = 8,
        lkFieldTypePercent = 9,
        lkFieldTypeTime = 10,
        lkFieldTypeDate = 11,
        lkFieldTypeDateTime = 12,
        lkFieldTypeEMail = 13,
        lkFieldTypeURL = 14,
        lkFieldTypeYesNo = 15,
        lkFieldTypeLink = 16,
        lkFieldTypeUser = 17,
        lkFieldTypeSet = 18,
        lkFieldTypeOption = 19,
        lkFieldTypeColor = 20,
        lkFieldTypeMultiLink = 21,
        lkFieldTypeMemo = 22,
        lkFieldTypeGrade = 23,
        lkFieldTypeDescription = 24,
        lkFieldTypeTimeStamp = 25,
        lkFieldTypeSMS = 26,
        lkFieldTypeDocument = 27,
        lkFieldTypeTextOption = 28,
        lkFieldTypeSQL = 29,
        lkFieldTypeAutomatic = 30,
        lkFieldTypeDateQuarter = 31,
        lkFieldTypeDateYear = 32,
        lkFieldTypeDateWeek = 33,
        lkFieldTypeDateMonth = 34,
        lkFieldTypeDateFourMonths = 35,
        lkFieldTypeDateSixMonths = 36,
        lkFieldTypeLimeURL = 37,
        lkFieldTypeDateTimeSeconds = 38,
        lkFieldTypeXMLNode = 39,
        lkFieldTypeXMLNodeList = 40,
        lkFieldTypeHTML = 41,
        lkFieldTypeGeography = 42,
        lkFieldTypeSmiley = 43,
        lkFieldTypeCoordinates = 44
    }

    /// <summary>
    /// Determines the available types of files that can be read from the database.
    /// </summary>
    [
    TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.FileTypeEnum")
    ]
    public enum FileTypeEnum
    {
        lkFileTypeUndefined = 0,
        lkFileTypeField = 1,
        lkFileTypeOptionQuery = 2,
        lkFileTypeFieldIcon = 3,
        lkFileTypeFieldImage = 4,
        lkFileTypeTableIcon = 11,
        lkFileTypeAccessQuery = 22,
        lkFileTypeFilter = 111,
        lkFileTypeView = 112,
        lkFileTypeDocumentTemplate = 113,
        lkFileTypeReport = 114,
        lkFileTypeVBA = 121,
        lkFileTypeSettings = 122,
        lkFileTypeClientActionPad = 123,
        ldcFileTypeScriptArchive = 124,
        lkFileTypeGeneric = 131
    }

    /// <summary>
    /// Determines the valid special options that can decorate a filter.
    /// </summary>
    [
    TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.FilterDecoratorEnum")
    ]
    public enum FilterDecoratorEnum
    {
        lkFilterDecoratorNone = 0,
        lkFilterDecoratorYear = 1,
        lkFilterDecoratorMonth = 2,
        lkFilterDecoratorWeek = 3,
        lkFilterDecoratorDay = 4,
        lkFilterDecoratorHour = 5,
        lkFilterDecoratorMinute = 6,
        lkFilterDecoratorCount = 7,
        lkFilterDecoratorSum = 8,
        lkFilterDecoratorMin = 9,
        lkFilterDecoratorMax = 10,
        lkFilterDecoratorAvg = 11,
        /// <summary>
        /// Decorators 1 to 11 fit in the low 16 bits that Mask (65535) covers, and Parameter
        /// (65536) is the next bit above, so the two can be combined: Sum | Parameter = 65544, and
        /// 65544 &amp; Mask = 8 gives back Sum.
        /// </summary>
        lkFilterDecoratorMask = 65535,
        lkFilterDecoratorParameter = 65536
    }

    /// <summary>
    /// Determines the available filter types
    /// </summary>
    [
    TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.FilterTypeEnum")
    ]
    public enum FilterTypeEnum
    {
        /// <summary>
        /// Unspecified is 0, which is also the value of an uninitialised FilterTypeEnum field.
        /// </summary>
        lkFilterTypeUnspecified = 0,
        lkFilterTypeDynamic = 1,
        lkFilterTypeStatic = 2,
        lkFilterTypeMyFilter = 3
    }
    #endregion

    #region Interfaces

    /// <summary>
    /// TypeIdentifier has no arguments here, so equivalence with the host's interface is matched
    /// through the Guid attribute instead.
    /// </summary>
    [
        ComImport(),
        Guid("A5D9D5D0-9037-4A57-B4EF-06238EEF511D"),
        TypeIdentifier()
    ]
    public interface IDatabase
    {
        /// <summary>
        /// Reads a setting by section and key; the VARIANT result arrives as object, so callers
        /// must cast it. Default is optional, and when it is omitted C# passes Type.Missing, which
        /// reaches the host as a missing argument.
        /// </summary>
        [
            DispId(257)
        ]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetSetting([In, MarshalAs(UnmanagedType.BStr)] string Section, [In, MarshalAs(UnmanagedType.BStr)] string Key, [Optional, MarshalAs(UnmanagedType.Struct)] object Default);

        /// <summary>
        /// Read-only path returned as a BSTR and converted to a .NET string.
        /// </summary>
        [
            DispId(533)
        ]
        string WorkingFolder
        {
            [
                DispId(533)
            ]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    /// <summary>
    /// Read-only view of one host field's metadata; every member shown is a getter, so nothing here
    /// changes the field.
    /// </summary>
    [
        ComImport(),
        Guid("05D5F969-3218-11D4-847A-0050DA346D7F"),
        TypeIdentifier()
    ]
    public interface IField
    {
        [
            DispId(313)
        ]
        string Name
        {
            [
                DispId(313)
            ]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [
            DispId(294)
        ]
        string LocalName
        {
            [
                DispId(294)
            ]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Enum getters such as this one carry no MarshalAs and cross as their underlying 32-bit
        /// integer.
        /// </summary>
        [
            DispId(435)
        ]
        FieldTypeEnum Type
        {
            [
                DispId(435)
            ]
            get;
        }

        /// <summary>
        /// Exported under the name Options rather than Item; the argument chooses active, inactive
        /// or all options and defaults to active only.
        /// </summary>
        [
            IndexerName("Options"),
            DispId(331)
        ]
        Options this[[In] FieldOptionsEnum Type = FieldOptionsEnum.lkFieldOptionsActive]
        {
            [
                DispId(331)
            ]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Class and LinkedField return other host objects as COM interface pointers
        /// (UnmanagedType.Interface).
        /// </summary>
        [
            DispId(163)
        ]
        Class Class
        {
            [
                DispId(163)
            ]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [
            DispId(290)
        ]
        Field LinkedField
        {
            [
                DispId(290)
            ]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [
            DispId(193)
        ]
        DataTypeEnum DataType
        {
            [
                DispId(193)
            ]
            get;
        }

        /// <summary>
        /// With no MarshalAs, a bool on a COM interface member is marshalled as VARIANT_BOOL.
        /// </summary>
        [
            DispId(152)
        ]
        bool BuiltIn
        {
            [
                DispId(152)
            ]
            get;
        }

        /// <summary>
        /// A bitwise AND test for Inspector also matches lkFieldInvisibleEverywhere, since it sets
        /// all low bits, while an equality test does not.
        /// </summary>
        [
            DispId(808)
        ]
        FieldInvisibleEnum Invisible
        {
            [
                DispId(808)
            ]
            get;
        }
    }
    #endregion
}
