// Stand-in for Aspose.Email, a paid library that can't be had here: only the members the program calls.
// License.SetLicense always refuses; MapiContact.Save writes a plain vCard of the values that were set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Aspose.Email
{
    public enum ContactSaveFormat
    {
        VCard
    }

    public class License
    {
        /// <summary>
        /// Aspose.Email's SetLicense loads the named licence file or resource and throws only when
        /// it is missing or invalid; this stub throws for every name.
        /// </summary>
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException("No Aspose.Email licence is available: " + licenseName);
        }
    }
}

namespace Aspose.Email.Mapi
{
    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
    }

    public class MapiContactPersonalInfoPropertySet
    {
        public string PersonalHomePage { get; set; }
        public string BusinessHomePage { get; set; }
    }

    public class MapiContactTelephonePropertySet
    {
        public string MobileTelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
    }

    public class MapiContactPhysicalAddress
    {
        public string Address { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
    }

    public class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress WorkAddress { get; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress HomeAddress { get; } = new MapiContactPhysicalAddress();
    }

    public class MapiContactElectronicAddress
    {
        public string EmailAddress { get; set; }
        public string FaxNumber { get; set; }

        public static implicit operator MapiContactElectronicAddress(string emailAddress)
        {
            return new MapiContactElectronicAddress { EmailAddress = emailAddress };
        }
    }

    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 { get; set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email2 { get; set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email3 { get; set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress BusinessFax { get; set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress HomeFax { get; set; } = new MapiContactElectronicAddress();
    }

    public class MapiContactProfessionalPropertySet
    {
        public string Title { get; set; }
        public string CompanyName { get; set; }
        public string DepartmentName { get; set; }
    }

    public class MapiContact
    {
        public MapiContactNamePropertySet NameInfo { get; } = new MapiContactNamePropertySet();
        public MapiContactPersonalInfoPropertySet PersonalInfo { get; } = new MapiContactPersonalInfoPropertySet();
        public MapiContactTelephonePropertySet Telephones { get; } = new MapiContactTelephonePropertySet();
        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; } = new MapiContactPhysicalAddressPropertySet();
        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; } = new MapiContactElectronicAddressPropertySet();
        public MapiContactProfessionalPropertySet ProfessionalInfo { get; } = new MapiContactProfessionalPropertySet();
        public string Body { get; set; }

        /// <summary>
        /// The format argument is ignored here, whereas Aspose.Email writes the format it is given,
        /// and its ContactSaveFormat also offers Msg. The text written is this stub's own vCard 2.1
        /// of these fields, not Aspose.Email's output.
        /// </summary>
        public void Save(string fileName, ContactSaveFormat format)
        {
            List<string> lines = new List<string> { "BEGIN:VCARD", "VERSION:2.1" };
            Add(lines, "N", Escape(NameInfo.Surname) + ";" + Escape(NameInfo.GivenName) + ";" + Escape(NameInfo.MiddleName) + ";;");
            Add(lines, "FN", Escape(NameInfo.DisplayName));
            Add(lines, "ORG", Escape(ProfessionalInfo.CompanyName) + (string.IsNullOrEmpty(ProfessionalInfo.DepartmentName) ? "" : ";" + Escape(ProfessionalInfo.DepartmentName)));
            Add(lines, "TITLE", Escape(ProfessionalInfo.Title));
            Add(lines, "TEL;TYPE=CELL", Escape(Telephones.MobileTelephoneNumber));
            Add(lines, "TEL;TYPE=WORK", Escape(Telephones.BusinessTelephoneNumber));
            Add(lines, "TEL;TYPE=HOME", Escape(Telephones.HomeTelephoneNumber));
            Add(lines, "TEL;TYPE=WORK;TYPE=FAX", Escape(ElectronicAddresses.BusinessFax.FaxNumber));
            Add(lines, "TEL;TYPE=HOME;TYPE=FAX", Escape(ElectronicAddresses.HomeFax.FaxNumber));
            Add(lines, "EMAIL", Escape(ElectronicAddresses.Email1?.EmailAddress));
            Add(lines, "EMAIL", Escape(ElectronicAddresses.Email2?.EmailAddress));
            Add(lines, "EMAIL", Escape(ElectronicAddresses.Email3?.EmailAddress));
            Add(lines, "ADR;TYPE=WORK", AddressValue(PhysicalAddresses.WorkAddress));
            Add(lines, "ADR;TYPE=HOME", AddressValue(PhysicalAddresses.HomeAddress));
            Add(lines, "URL;TYPE=WORK", Escape(PersonalInfo.BusinessHomePage));
            Add(lines, "URL;TYPE=HOME", Escape(PersonalInfo.PersonalHomePage));
            Add(lines, "NOTE", Escape(Body));
            lines.Add("END:VCARD");
            File.WriteAllText(fileName, string.Join("\r\n", lines) + "\r\n", new UTF8Encoding(false));
        }

        private static string AddressValue(MapiContactPhysicalAddress a)
        {
            string street = string.IsNullOrEmpty(a.Street) ? a.Address : a.Street;
            return ";;" + Escape(street) + ";" + Escape(a.City) + ";" + Escape(a.StateOrProvince) + ";" + Escape(a.PostalCode) + ";" + Escape(a.Country);
        }

        /// <summary>Adds the property unless its value holds nothing but separators.</summary>
        private static void Add(List<string> lines, string name, string value)
        {
            if (value != null && value.Trim(';').Trim().Length > 0)
                lines.Add(name + ":" + value);
        }

        private static string Escape(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            return value.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }
    }
}
