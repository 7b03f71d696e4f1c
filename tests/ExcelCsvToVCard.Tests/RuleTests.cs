/*
 * Checks the rules beneath the jobs, each on its own: CSV delimiter, encoding and header
 * detection, vCard line folding, the shaping of TEL, EMAIL, ADR and BDAY lines for each target,
 * ExportPreferences version choice, merge and saving, and ExportForm's row checks, duplicate keys,
 * file names and custom field lines. Private ExportForm members are reached by name through
 * TestSupport or through reflection. The rules read static Program and ExportPreferences state, so
 * TestSupport.Reset runs before each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ExcelCsvToVCard.Tests
{
    /// <summary>The rules the jobs rest on: CSV detection, vCard shaping and folding, preferences, export row rules.</summary>
    public class RuleTests
    {
        public RuleTests()
        {
            TestSupport.Reset();
        }

        /// <summary>
        /// Pipe and tab are found by auto detection, and rows of digits alone give no header with
        /// "," as the delimiter; with auto detection off, "," stays although the text uses ";",
        /// while the BOM and the header are still detected.
        /// </summary>
        [Theory]
        [InlineData("utf8", "a|b|c\n1|2|3\n", true, "|", "UTF-8", true)]
        [InlineData("utf16", "Name\tEmail\nAnna\ta@b.c\n", true, "\t", "UTF-16", true)]
        [InlineData("ansi", "Jos\u00e9;M\u00fcller\n", true, ";", "ANSI", true)]
        [InlineData("utf8", "12345\n67890\n", true, ",", "UTF-8", false)]
        [InlineData("utf8bom", "Name;Email\n", false, ",", "UTF-8 (BOM)", true)]
        public void CsvDelimiterEncodingAndHeaderDetection(string encoding, string text, bool autoDelimiter,
            string delimiter, string encodingName, bool header)
        {
            Encoding enc = encoding == "utf16" ? Encoding.Unicode
                : encoding == "ansi" ? Encoding.GetEncoding(28591)
                : new UTF8Encoding(encoding == "utf8bom");
            string path = Path.Combine(TestSupport.NewTempDir(), "in.csv");
            File.WriteAllText(path, text, enc);
            // A static switch, read by ApplyAutoCsvImportSettings, so it must be set before that
            // call.
            Program.CsvUseAutoDelimiterDetect = autoDelimiter;

            Program.ApplyAutoCsvImportSettings(path);

            Assert.Equal(delimiter, Program.CsvDelimiterString);
            Assert.Equal(encodingName, Program.CsvEncodingName);
            Assert.Equal(header, Program.CsvFirstRowIsHeader);
        }

        [Fact]
        public void LineFoldingNeverCutsACharacter()
        {
            // Mixes characters of 2, 3 and 4 UTF-8 bytes (the emoji is a surrogate pair in C#), so
            // a plain cut at 75 bytes would land inside a character.
            string line = "NOTE:" + string.Concat(Enumerable.Repeat("é€😀a", 30));

            string folded = VCardLineFolder.FoldLines("FN:Anna\n" + line);

            string[] physical = folded.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // The short first line stays whole; folding starts only in the long line.
            Assert.Equal("FN:Anna", physical[0]);
            Assert.True(physical.Length > 3);
            // Every physical line is at most 75 UTF-8 bytes, and each continuation starts with one
            // space.
            Assert.All(physical, l => Assert.True(Encoding.UTF8.GetByteCount(l) <= 75, l));
            Assert.All(physical.Skip(2), l => Assert.StartsWith(" ", l));
            Assert.DoesNotContain('\uFFFD', folded);
            // Removing that one space from each continuation and joining the pieces gives back the
            // original line exactly.
            Assert.Equal(line, string.Concat(physical.Skip(1).Select((l, i) => i == 0 ? l : l.Substring(1))));
        }

        [Theory]
        [InlineData(VCardCompatibilityFamily.Outlook, "AUTO", "TEL;CELL:1|TEL:2|EMAIL:a@b.c|ADR;HOME:;;s;;;;|ADR;WORK:;;x;;;;|BDAY:19800402"
            + "|TEL;CELL;VOICE:3|EMAIL:d@e.f|ADR;HOME;CHARSET=UTF-8:;;h;;;;")]
        [InlineData(VCardCompatibilityFamily.GoogleContacts, "AUTO", "TEL;TYPE=CELL:1|TEL:2|EMAIL;TYPE=INTERNET:a@b.c|ADR;TYPE=HOME:;;s;;;;|ADR;TYPE=WORK:;;x;;;;|BDAY:1980-04-02"
            + "|TEL;TYPE=CELL;TYPE=VOICE:3|EMAIL;TYPE=PREF;TYPE=INTERNET:d@e.f|ADR;TYPE=HOME;CHARSET=UTF-8:;;h;;;;")]
        [InlineData(VCardCompatibilityFamily.IPhone, "WORK", "TEL;TYPE=CELL:1|TEL;TYPE=WORK:2|EMAIL;TYPE=INTERNET:a@b.c|ADR;TYPE=HOME:;;s;;;;|ADR;TYPE=WORK:;;x;;;;|BDAY:1980-04-02"
            + "|TEL;TYPE=CELL;TYPE=VOICE:3|EMAIL;TYPE=PREF;TYPE=INTERNET:d@e.f|ADR;TYPE=HOME;CHARSET=UTF-8:;;h;;;;")]
        [InlineData(VCardCompatibilityFamily.MacICloud, "HOME", "TEL;TYPE=CELL:1|TEL;TYPE=home:2|EMAIL;TYPE=internet:a@b.c|ADR;TYPE=HOME:;;s;;;;|ADR;TYPE=work:;;x;;;;|BDAY:1980-04-02"
            + "|TEL;TYPE=cell;TYPE=voice:3|EMAIL;TYPE=pref;TYPE=internet:d@e.f|ADR;TYPE=home;CHARSET=UTF-8:;;h;;;;")]
        public void TelEmailAdrAndBirthdayShapedForTarget(VCardCompatibilityFamily family, string phoneType, string expected)
        {
            string body = "TEL;TYPE=CELL:1\nTEL:2\nEMAIL:a@b.\n c\nADR;TYPE=HOME:;;s;;;;\nADR:;;x;;;;\nBDAY:1980-04-02\n"
                + "TEL;CELL;VOICE:3\nEMAIL;PREF;INTERNET:d@e.f\nADR;HOME;CHARSET=UTF-8:;;h;;;;\n";
            VCardExportLineProfile profile = VCardExportLineProfile.Create(family, phoneType, null, null);

            string shaped = VCardCompatibilityFormatter.ApplyToVCardBody(body, profile);

            // Worked reading: Outlook drops TYPE= and INTERNET/PREF and writes BDAY as 19800402;
            // the other three keep TYPE=. The phone type fills only the untyped TEL, which stays
            // bare for AUTO, and untyped ADR always becomes WORK. For MacICloud, types converted
            // from bare parameters come out lower-case while the existing TYPE=CELL and TYPE=HOME
            // keep their case.
            Assert.Equal(expected, string.Join("|", shaped.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)));
        }

        [Fact]
        public void VCardVersionAndUserDefaults()
        {
            ExportPreferences p = new ExportPreferences { CompatibilityFamily = VCardCompatibilityFamily.Outlook };
            // Without an override the family decides the version: 2.1 for Outlook.
            Assert.Equal("2.1", p.GetEffectiveVCardVersion());
            p.OverrideVCardVersion = true;
            p.VCardVersion = "4.1";
            // An override with "4.1" gives 3.0, not 4.1.
            Assert.Equal("3.0", p.GetEffectiveVCardVersion());

            ExportPreferences advanced = p.Clone();
            advanced.OverrideVCardVersion = false;
            advanced.DuplicateHandling = "Allow";
            advanced.MultiValueSeparator = "";
            p.CompatibilityFamily = VCardCompatibilityFamily.MacICloud;
            // With the override off in the merged settings, the version follows the new family
            // (4.0 for MacICloud), and an empty separator becomes ",".
            p.MergeAdvancedFrom(advanced);
            Assert.Equal("4.0", p.VCardVersion);
            Assert.Equal("Allow", p.DuplicateHandling);
            Assert.Equal(",", p.MultiValueSeparator);

            p.FileNamingIndex = 3;
            // Saved to ExportPreferences.UserDefaultsPath and read back into a fresh instance, as
            // at the next start.
            ExportPreferences.SaveToUserDefaults(p);
            ExportPreferences nextStart = new ExportPreferences();
            Assert.True(ExportPreferences.TryLoadUserDefaultsInto(nextStart));
            Assert.Equal(VCardCompatibilityFamily.MacICloud, nextStart.CompatibilityFamily);
            Assert.Equal("Allow", nextStart.DuplicateHandling);
            Assert.Equal(3, nextStart.FileNamingIndex);
            // Deleted so that no later test loads these saved defaults.
            File.Delete(ExportPreferences.UserDefaultsPath);
        }

        [Fact]
        public void ExportRowValidationAndDuplicateKey()
        {
            using (ExportForm form = new ExportForm())
            {
                // Notes alone is not enough: a contact needs a usable name or contact field.
                Assert.Equal("No usable name/contact fields.", Validate(form, new VCardClass { Notes = "n" }));
                Assert.Equal("Invalid EmailAddress.", Validate(form, new VCardClass { FullName = "A", EmailAddress = "a@" }));
                Assert.Equal("Invalid Birthday format.", Validate(form, new VCardClass { FullName = "A", Birthday = "someday" }));
                // A day/month/year birthday with slashes passes, and a valid row gives an empty
                // message.
                Assert.Equal("", Validate(form, new VCardClass { FullName = "A", EmailAddress = "a@b.com", Birthday = "02/04/1980" }));

                // Email wins over mobile for the duplicate key, and is trimmed and lower-cased
                // first.
                Assert.Equal("email:a@b.com", TestSupport.Call(form, "GetDuplicateKey", new VCardClass { FullName = "A", EmailAddress = " A@B.com", MobileTelephoneNumber = "1" }));
                // The mobile key keeps digits only: "+1 (555) 0100" becomes 15550100.
                Assert.Equal("mobile:15550100", TestSupport.Call(form, "GetDuplicateKey", new VCardClass { FullName = "A", MobileTelephoneNumber = "+1 (555) 0100" }));
                // With no email or mobile, the key is the lower-cased full name.
                Assert.Equal("name:anna berg", TestSupport.Call(form, "GetDuplicateKey", new VCardClass { FullName = "Anna Berg" }));
            }
        }

        /// <summary>
        /// ValidateContact returns its message through an out parameter, which reflection writes
        /// back into args[1]; the helper also checks that valid means an empty message.
        /// </summary>
        private static string Validate(ExportForm form, VCardClass contact)
        {
            object[] args = { contact, null };
            bool valid = (bool)typeof(ExportForm).GetMethod("ValidateContact", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, args);
            Assert.Equal(valid, (string)args[1] == "");
            return (string)args[1];
        }

        [Fact]
        public void ExportFileNamingAndExistingFiles()
        {
            string dir = TestSupport.NewTempDir();
            Program.distinctTable = new System.Data.DataTable();
            Program.distinctTable.Columns.Add("Id");
            Program.distinctTable.Rows.Add("c-1");
            Program.distinctTable.Rows.Add("c-2");
            VCardClass contact = new VCardClass { FirstName = "Anna", LastName = "Berg", CompanyName = "Nordic/AB", EmailAddress = "anna.b@example.com" };
            using (ExportForm form = new ExportForm())
            {
                TestSupport.Set(form, "OutputLocation", dir);
                TestSupport.Set(form, "_customNamingColumnName", "id");
                string[] names = Enumerable.Range(0, 5).Select(naming =>
                {
                    TestSupport.Set(form, "_fileNamingIndex", naming);
                    // The 1 passed here comes out as _00001, padded to five digits.
                    return Path.GetFileName((string)TestSupport.Call(form, "BuildVcfOutputFilePath", contact, "Shown_Name", 1));
                }).ToArray();
                // Naming 0 uses the shown name, 1 first_last, 2 the company with "/" removed, 3
                // the part of the email before "@", and 4 the custom column: "id" finds the "Id"
                // column, and row 1 of distinctTable gives c-2.
                Assert.Equal(new[] { "Shown_Name_00001.vcf", "Anna_Berg_00001.vcf", "NordicAB_00001.vcf", "anna.b_00001.vcf", "c-2_00001.vcf" }, names);

                string taken = Path.Combine(dir, "Anna_00001.vcf");
                File.WriteAllText(taken, "");
                File.WriteAllText(Path.Combine(dir, "Anna_00001_1.vcf"), "");
                // Anna_00001.vcf and Anna_00001_1.vcf both exist, so MakeUniqueVcfPath, a static
                // method, goes on to _2.
                Assert.Equal(Path.Combine(dir, "Anna_00001_2.vcf"), TestSupport.Call(typeof(ExportForm), "MakeUniqueVcfPath", taken));
            }
        }

        [Fact]
        public void CustomFieldLinesFollowTypeAndSeparator()
        {
            using (ExportForm form = new ExportForm())
            {
                ExportPreferences.Current.CompatibilityFamily = VCardCompatibilityFamily.Outlook;
                TestSupport.Call(form, "CaptureAdvancedExportOptions");
                StringBuilder sb = new StringBuilder();
                foreach (CustomFieldEntry entry in new[]
                {
                    new CustomFieldEntry { FieldName = "X-TAGS", Value = "a, b;;c", FieldType = "Text", AllowMultiple = true, Separator = ";" },
                    new CustomFieldEntry { FieldName = "X-RENEWAL", Value = "2024-03-05", FieldType = "Date" },
                    new CustomFieldEntry { FieldName = "X-FAX", Value = "555 01", FieldType = "Phone" },
                    new CustomFieldEntry { FieldName = "X-MAIL", Value = "x@y.z", FieldType = "Email" },
                    new CustomFieldEntry { FieldName = "X-SITE", Value = "http://a.b/c,d", FieldType = "URL" }
                })
                    TestSupport.Call(form, "WriteCustomFieldLine", sb, entry);

                // Worked example for Outlook: the Text field with ";" splits into "a, b" and "c",
                // dropping the empty piece and escaping the comma; the Date loses its dashes; the
                // Phone and Email types become TEL;VOICE and EMAIL lines; the URL keeps its name
                // and its unescaped comma.
                Assert.Equal(new[] { "X-TAGS:a\\, b", "X-TAGS:c", "X-RENEWAL:20240305", "TEL;VOICE:555 01", "EMAIL:x@y.z", "X-SITE:http://a.b/c,d" },
                    sb.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }
        }
    }
}
