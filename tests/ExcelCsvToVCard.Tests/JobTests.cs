using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ExcelCsvToVCard.Tests
{
    /// <summary>One test for each job, through the program's own code as the program joins it.</summary>
    public class JobTests
    {
        public JobTests()
        {
            TestSupport.Reset();
        }

        private static string[] ColumnNames()
        {
            return Program.dtt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
        }

        [Fact]
        public void OpenCsvFile()
        {
            string path = Path.Combine(TestSupport.NewTempDir(), "people.csv");
            File.WriteAllText(path, "Name;Email;Mobile\n\"Berg; Anna\";anna@example.com;555-0100\nCarl Dahl;carl@example.com;555-0101\n", new UTF8Encoding(true));
            Program.ExcelFileName = path;
            using (MainForm form = new MainForm())
            {
                TestSupport.Call(form, "OpenFile");

                Assert.Equal(new[] { "Name", "Email", "Mobile" }, ColumnNames());
                Assert.Equal("Berg; Anna", Program.dtt.Rows[0]["Name"]);
                Assert.Contains(Program.lstMapping, m => m.ExcelColumn == "Email" && m.VCardColumn == "EmailAddress");
                Assert.Equal("Delimiter: Semicolon | Encoding: UTF-8 (BOM) | Header: Yes | Rows: 2 | Mapped: 3 | Unmapped: 0 | Duplicates: 0",
                    TestSupport.Get<Label>(form, "lblDataStats").Text);
            }
        }

        [Fact]
        public void OpenExcelWorkbook()
        {
            Program.ExcelFileName = TestSupport.DataFile("contacts.xlsx");
            using (MainForm form = new MainForm())
            {
                TestSupport.Call(form, "OpenFile");

                Assert.Equal("Contacts", Program.selectedSheet);
                Assert.Equal(new[] { "First Name", "Last Name", "Email", "Mobile", "Company" }, ColumnNames());
                Assert.Equal(new object[] { "Eva", "Ek", "eva@example.com", null, "Ek & Co" },
                    Program.dtt.Rows[2].ItemArray.Select(v => v is System.DBNull ? null : v).ToArray());
                Assert.Equal("Total Rows: 3 | Mapped fields: 5 | Unmapped columns: 0 | Duplicates: 0",
                    TestSupport.Get<Label>(form, "lblDataStats").Text);
            }
        }

        [Fact]
        public void OpenWorksheetOfLegacyExcelWorkbook()
        {
            string path = TestSupport.DataFile("contacts.xls");

            Assert.True(Program.TryLoadExcelWorksheet(path, "Other"));
            Assert.Equal("Other", Program.selectedSheet);
            Assert.Equal(new[] { "Name", "Phone" }, ColumnNames());
            Assert.Equal("Otto", Program.dtt.Rows[0]["Name"]);

            Assert.False(Program.TryLoadExcelWorksheet(path, "Missing"));
            Assert.Equal("Worksheet not found: Missing", Program.LastExcelSheetLoadError);
            Assert.Equal("Other", Program.selectedSheet);
        }

        [Fact]
        public void ExportContactToVcf()
        {
            string dir = TestSupport.NewTempDir();
            using (ExportForm form = new ExportForm())
            {
                TestSupport.Call(form, "CaptureAdvancedExportOptions");
                TestSupport.Set(form, "SpecialFolder", dir + Path.DirectorySeparatorChar);
                TestSupport.Set(form, "version", "VERSION:3.0");
                VCardClass contact = new VCardClass
                {
                    FirstName = "Anna",
                    LastName = "Berg",
                    EmailAddress = "anna@example.com",
                    MobileTelephoneNumber = "555-0100",
                    CompanyName = "Nordic, AB",
                    Birthday = "1980-04-02",
                    FileName = Path.Combine(dir, "anna.vcf")
                };

                Assert.True((bool)TestSupport.Call(form, "ExtractVCard", contact));

                Assert.Equal(new[]
                {
                    "BEGIN:VCARD", "VERSION:3.0", "N:Berg;Anna;;;", "FN:Anna Berg", "ORG:Nordic\\, AB",
                    "TEL;TYPE=CELL:555-0100", "EMAIL;TYPE=INTERNET:anna@example.com", "BDAY:1980-04-02", "END:VCARD"
                }, File.ReadAllLines(contact.FileName));
            }
        }
    }
}
