/*
 * Mutable contact records made only of auto-properties with no behaviour. VCardClass holds one
 * contact's fields as strings, with lists for extra emails and telephone numbers and two
 * collections for custom fields. CustomFieldEntry holds one custom value together with its type,
 * multi-value flag and separator. None of the four collection properties is initialized here, so
 * SplitExtraEmails, SplitExtraTels, CustomXFields and CustomFieldEntries are null on a new
 * VCardClass until a caller assigns them. Birthday and Anniversary are plain strings, so no date
 * format is enforced.
 */
using System.Collections.Generic;

namespace ExcelCsvToVCard
{
    public class VCardClass
    {
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string NickName { get; set; }
        public string EmailAddress { get; set; }
        public string EmailAddress2 { get; set; }
        public string EmailAddress3 { get; set; }
        public string JobTitle { get; set; }
        public string CompanyName { get; set; }
        public string BusinessAddress { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string BusinessHomePage { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Department { get; set; }
        public string HomeAddress { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressCountry { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeFaxNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string FileName { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string PersonalWebPage { get; set; }
        public string Notes { get; set; }
        public string Birthday { get; set; }
        public string Anniversary { get; set; }
        public string Categories { get; set; }
        /// <summary>
        /// Holds only a path string, so no image bytes are stored on the object.
        /// </summary>
        public string PhotoPath { get; set; }
        public List<string> SplitExtraEmails { get; set; }
        public List<string> SplitExtraTels { get; set; }
        /// <summary>Extended vCard / custom Excel fields (optional).</summary>
        public string Gender { get; set; }
        public string Spouse { get; set; }
        public string Children { get; set; }
        public string Manager { get; set; }
        public string Assistant { get; set; }
        public string OfficeLocation { get; set; }
        public string OtherAddress { get; set; }
        public string CustomGST { get; set; }
        public string CustomPAN { get; set; }
        public string CustomAadhaar { get; set; }
        public string CustomCustomerId { get; set; }
        public string CustomReference { get; set; }
        public string CustomUrl2 { get; set; }
        public string CustomField1 { get; set; }
        public string CustomField2 { get; set; }
        public string CustomField3 { get; set; }
        public string CustomField4 { get; set; }
        /// <summary>
        /// A Dictionary keeps one value per key, so a repeated field name overwrites the earlier
        /// value through the indexer but throws through Add.
        /// </summary>
        public Dictionary<string, string> CustomXFields { get; set; }
        /// <summary>
        /// Unlike CustomXFields, this list keeps insertion order and accepts duplicate FieldName
        /// entries, so one field can appear more than once.
        /// </summary>
        public List<CustomFieldEntry> CustomFieldEntries { get; set; }

    }

    /// <summary>A custom X- field value of one contact, with the mapping's type and multi-value settings.</summary>
    public class CustomFieldEntry
    {
        public string FieldName { get; set; }
        public string Value { get; set; }
        public string FieldType { get; set; }
        public bool AllowMultiple { get; set; }
        /// <summary>
        /// This has no default and stays null unless set, even when AllowMultiple is true.
        /// </summary>
        public string Separator { get; set; }
    }
}
