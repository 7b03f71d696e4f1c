/*
 * Drives each user job of the converter through the forms' own private methods, called by name via
 * TestSupport: opening CSV and Excel files, mapping columns to vCard fields, previewing, exporting
 * .vcf, advanced settings, switching the worksheet, logs and About. All tests share static program
 * state, such as Program.dtt, Program.lstMapping, Program.ExcelFileName and
 * ExportPreferences.Current, so the constructor calls TestSupport.Reset, and xUnit builds a new
 * instance for every test. StartedMainForm brings the main window up to the state the user sees,
 * and LoadedMainForm opens a file on top of it. ExportIntoMissingFolder runs an export whose file
 * write fails, then returns the vCard text the form built in memory, so the row rules can be
 * checked without any output file.
 */
using System;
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

        /// <summary>
        /// Column names of the table the program loaded into Program.dtt, in load order.
        /// </summary>
        private static string[] ColumnNames()
        {
            return Program.dtt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
        }

        /// <summary>
        /// The main window after its Load, with the start-up action that Load queues already run.
        /// Not disposed: disposing a loaded main window refreshes its right tabs half torn down.
        /// </summary>
        internal static MainForm StartedMainForm()
        {
            MainForm form = new MainForm();
            // Reading Handle creates the window handle; without it the form cannot receive queued
            // messages, and DoEvents below would not run the start-up action.
            _ = form.Handle;
            TestSupport.Call(form, "MainForm_Load", form, EventArgs.Empty);
            // Pumps the message queue once, so the action Load queued has run before the form is
            // returned.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Starts the main window and opens csvPath through its own OpenFile, as choosing a file in
        /// the program would.
        /// </summary>
        private static MainForm LoadedMainForm(string csvPath)
        {
            MainForm form = StartedMainForm();
            // timer1 is enabled by Load and again by the Add File button, as the first test
            // checks; stopping it keeps that browse step from firing while the test opens the file
            // itself.
            TestSupport.Get<Timer>(form, "timer1").Enabled = false;
            // OpenFile takes no argument and reads the path from Program.ExcelFileName, so the
            // path must be set first.
            Program.ExcelFileName = csvPath;
            TestSupport.Call(form, "OpenFile");
            return form;
        }

        private static string WriteCsv(string text)
        {
            string path = Path.Combine(TestSupport.NewTempDir(), "contacts.csv");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void StartShowsMainWindowAndOpenFileDialog()
        {
            MainForm form = StartedMainForm();
            Timer browseTimer = TestSupport.Get<Timer>(form, "timer1");

            Assert.Equal("Bellano Excel to Vcard Converter - Trial Version 7.0", form.Text);
            Assert.Equal(new[] { "InputField", "VCardField", "IsCustom", "CustomFieldType", "AllowMultiple", "Separator" },
                TestSupport.Get<DataGridView>(form, "dataGridView1").Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
            // An enabled browse timer right after Load is how start-up leads on to the open-file
            // dialog.
            Assert.True(browseTimer.Enabled);

            // The timer is stopped before the click, so the click must be what turns it on again.
            browseTimer.Enabled = false;
            TestSupport.Call(form, "btnAddFile_Click", null, EventArgs.Empty);
            Assert.True(browseTimer.Enabled);
            browseTimer.Enabled = false;
            // Layout check: the mapping grid ends exactly where the right splitter begins.
            Assert.Equal(TestSupport.Get<Splitter>(form, "splitterRight").Left,
                TestSupport.Get<DataGridView>(form, "dataGridView1").Right);
        }

        [Fact]
        public void OpenCsvFile()
        {
            string path = Path.Combine(TestSupport.NewTempDir(), "people.csv");
            // Semicolon-delimited with a UTF-8 BOM, a quoted name that contains the delimiter, and
            // a last row with no Mobile field; the stats label below reports each of these
            // detections.
            File.WriteAllText(path, "Name;Email;Mobile\n\"Berg; Anna\";anna@example.com;555-0100\nCarl Dahl;carl@example.com\n", new UTF8Encoding(true));
            MainForm form = LoadedMainForm(path);

            Assert.Equal(new[] { "Name", "Email", "Mobile" }, ColumnNames());
            Assert.Equal("Berg; Anna", Program.dtt.Rows[0]["Name"]);
            // Email was mapped to EmailAddress automatically on open, with no mapping step by the
            // user; the label shows all three columns mapped.
            Assert.Contains(Program.lstMapping, m => m.ExcelColumn == "Email" && m.VCardColumn == "EmailAddress");
            Assert.Equal("Delimiter: Semicolon | Encoding: UTF-8 (BOM) | Header: Yes | Rows: 2 | Mapped: 3 | Unmapped: 0 | Duplicates: 0",
                TestSupport.Get<Label>(form, "lblDataStats").Text);
            // A row that ends early gets DBNull in its missing fields, not an empty string.
            Assert.Equal(DBNull.Value, Program.dtt.Rows[1]["Mobile"]);

            // With the header preference off, reopening the same file turns the header line into
            // data: columns become "Column n" and every row moves down one, so the second contact
            // is now at index 2.
            ExportPreferences.Current.FirstRowHeader = false;
            TestSupport.Call(form, "OpenFile");

            Assert.Equal(new[] { "Column 1", "Column 2", "Column 3" }, ColumnNames());
            Assert.Equal(new object[] { "Carl Dahl", "carl@example.com", DBNull.Value }, Program.dtt.Rows[2].ItemArray);
        }

        [Fact]
        public void OpenExcelWorkbook()
        {
            MainForm form = LoadedMainForm(TestSupport.DataFile("contacts.xlsx"));

            // Opening a workbook loads one worksheet and records its name in
            // Program.selectedSheet; for this file it is Contacts.
            Assert.Equal("Contacts", Program.selectedSheet);
            Assert.Equal(new[] { "First Name", "Last Name", "Email", "Mobile", "Company" }, ColumnNames());
            // The empty Mobile cell arrives as DBNull and is mapped to null here so the row
            // compares as one array.
            Assert.Equal(new object[] { "Eva", "Ek", "eva@example.com", null, "Ek & Co" },
                Program.dtt.Rows[2].ItemArray.Select(v => v is System.DBNull ? null : v).ToArray());
            // Workbooks get a shorter stats line than CSV files, with no delimiter, encoding or
            // header parts.
            Assert.Equal("Total Rows: 3 | Mapped fields: 5 | Unmapped columns: 0 | Duplicates: 0",
                TestSupport.Get<Label>(form, "lblDataStats").Text);
        }

        [Fact]
        public void OpenWorksheetOfLegacyExcelWorkbook()
        {
            string path = TestSupport.DataFile("contacts.xls");

            // TryLoadExcelWorksheet loads the named sheet of an .xls file into Program.dtt and
            // returns whether that worked.
            Assert.True(Program.TryLoadExcelWorksheet(path, "Other"));
            Assert.Equal("Other", Program.selectedSheet);
            Assert.Equal(new[] { "Name", "Phone" }, ColumnNames());
            Assert.Equal("Otto", Program.dtt.Rows[0]["Name"]);

            // A sheet name that does not exist gives false and an error text, and leaves
            // selectedSheet on the sheet loaded before.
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
                // Options are captured before ExtractVCard, as the export itself does before
                // writing cards.
                TestSupport.Call(form, "CaptureAdvancedExportOptions");
                TestSupport.Set(form, "tempFolder", dir + Path.DirectorySeparatorChar);
                TestSupport.Set(form, "version", "VERSION:3.0");
                VCardClass contact = new VCardClass
                {
                    FirstName = "Anna",
                    LastName = "Berg",
                    EmailAddress = "anna@example.com",
                    MobileTelephoneNumber = "555-0100",
                    CompanyName = "Nordic, AB",
                    Birthday = "1980-04-02",
                    Categories = "Friends, Work",
                    FileName = Path.Combine(dir, "anna.vcf")
                };

                Assert.True((bool)TestSupport.Call(form, "ExtractVCard", contact));

                // Worked example: N is last;first followed by three empty parts, FN is "first
                // last", the comma in ORG is escaped as "\,", the spaces after commas in
                // CATEGORIES are dropped, and EMAIL gets TYPE=INTERNET.
                Assert.Equal(new[]
                {
                    "BEGIN:VCARD", "VERSION:3.0", "N:Berg;Anna;;;", "FN:Anna Berg", "ORG:Nordic\\, AB",
                    "TEL;TYPE=CELL:555-0100", "EMAIL;TYPE=INTERNET:anna@example.com", "BDAY:1980-04-02",
                    "CATEGORIES:Friends,Work", "END:VCARD"
                }, File.ReadAllLines(contact.FileName));

                // A target inside a folder that does not exist makes ExtractVCard return false
                // instead of throwing, and nothing new is written: the only .vcf under dir is the
                // one from the first call.
                contact.FileName = Path.Combine(dir, "missing", "anna.vcf");
                Assert.False((bool)TestSupport.Call(form, "ExtractVCard", contact));
                Assert.Equal(new[] { Path.Combine(dir, "anna.vcf") }, Directory.GetFiles(dir, "*.vcf", SearchOption.AllDirectories));
            }
        }

        /// <summary>
        /// Column 0 of the preview grid holds the field label and column 1 its value; Single fails
        /// when a label is missing or appears twice.
        /// </summary>
        private static string PreviewValue(MainForm form, string field)
        {
            return TestSupport.Get<DataGridView>(form, "dataGridViewContactPreview").Rows.Cast<DataGridViewRow>()
                .Where(r => Convert.ToString(r.Cells[0].Value) == field).Select(r => Convert.ToString(r.Cells[1].Value)).Single();
        }

        [Fact]
        public void MapFields()
        {
            // Name, Phone2 and Company are mapped automatically on open; GST No is not, so it is
            // given a custom field below.
            MainForm form = LoadedMainForm(WriteCsv("Name,Phone2,Company,GST No\nAnna Berg,555-0100,Nordic AB,27AAA\nCarl Dahl,555-0101,Dahl Co,27BBB\n"));
            Assert.Equal("Nordic AB", PreviewValue(form, "Company"));

            // Choosing an input column and a vCard field, then applying, remaps Company from its
            // automatic field to Notes.
            TestSupport.Get<ListBox>(form, "lstInputFields").SelectedItem = "Company";
            TestSupport.Get<ListBox>(form, "lstVCardFields").SelectedItem = "Notes";
            TestSupport.Call(form, "ApplySelectedMapping");

            // CustomFieldConfig is a private nested class of MainForm, so it is created and filled
            // through reflection.
            Type configType = typeof(MainForm).GetNestedType("CustomFieldConfig", System.Reflection.BindingFlags.NonPublic);
            object config = Activator.CreateInstance(configType);
            // Going by the mapping asserted below, NormalizeCustomFieldName turns "gst number"
            // into "X-GST-NUMBER".
            configType.GetProperty("FieldName").SetValue(config, TestSupport.Call(form, "NormalizeCustomFieldName", "gst number"));
            configType.GetProperty("FieldType").SetValue(config, "Text");
            configType.GetProperty("AllowMultiple").SetValue(config, true);
            configType.GetProperty("Separator").SetValue(config, ";");
            // Row 3 of the mapping grid is GST No, the fourth input column.
            DataGridViewRow gstRow = TestSupport.Get<DataGridView>(form, "dataGridView1").Rows[3];
            TestSupport.Call(form, "ApplyCustomConfigToRow", gstRow, config);
            // The assertions below read Program.lstMapping, which reflects the grid only after
            // CommitMappingsFromGrid.
            TestSupport.Call(form, "CommitMappingsFromGrid");

            Assert.Equal(new[] { "Name>FullName", "Phone2>OtherPhone", "Company>Notes", "GST No>X-GST-NUMBER" },
                Program.lstMapping.Select(m => m.ExcelColumn + ">" + m.VCardColumn));
            MappingClass custom = Program.lstMapping[3];
            Assert.True(custom.IsCustom && custom.AllowMultiple && custom.Separator == ";");
            // Once Company feeds Notes, the preview's Company field shows "-" instead of the
            // company name.
            Assert.Equal("-", PreviewValue(form, "Company"));
            Assert.Equal("555-0100", PreviewValue(form, "Other phone"));
            Assert.Equal("27AAA", PreviewValue(form, "X-GST-NUMBER"));
            Assert.Contains("Custom Fields: 1", TestSupport.Get<Label>(form, "lblInfoRequired").Text);
            // Escaping and then unescaping must give back backslashes, the "\n" letters and the
            // tab unchanged.
            Assert.Equal("C:\\temp\\new\tcol", TestSupport.Call(form, "UnescapeMapValue", TestSupport.Call(form, "EscapeMapValue", "C:\\temp\\new\tcol")));

            DataGridView source = TestSupport.Get<DataGridView>(form, "dataGridView2");
            // After a descending sort, grid row order no longer matches Program.dtt, so the
            // preview must follow the selected row itself and not its index.
            source.Sort(source.Columns["Name"], System.ComponentModel.ListSortDirection.Descending);
            foreach (string name in new[] { "Carl Dahl", "Anna Berg" })
            {
                source.CurrentCell = source.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells["Name"].Value) == name).Cells[0];
                Assert.Equal(name, PreviewValue(form, "Name"));
            }
        }

        [Fact]
        public void PreviewListsAndFiltersContacts()
        {
            // Program.dtt is filled directly, without opening a file; Alias and Name both feed
            // FullName, and Alias is always empty.
            Program.dtt.Columns.Add("Alias");
            Program.dtt.Columns.Add("Name");
            Program.dtt.Columns.Add("Email");
            Program.dtt.Columns.Add("Notes");
            Program.dtt.Rows.Add("", "Anna Berg [VIP]", "anna@example.com", "x");
            Program.dtt.Rows.Add("", "Carl Dahl", "carl@example.com", "y");
            Program.dtt.Rows.Add("", "Carl Dahl", "carl@example.com", "y");
            Program.lstMapping.Add(new MappingClass { ExcelColumn = "Alias", VCardColumn = "FullName" });
            Program.lstMapping.Add(new MappingClass { ExcelColumn = "Name", VCardColumn = "FullName" });
            Program.lstMapping.Add(new MappingClass { ExcelColumn = "Email", VCardColumn = "EmailAddress" });
            using (Preview preview = new Preview())
            {
                TestSupport.Call(preview, "BindData");
                DataView view = TestSupport.Get<DataView>(preview, "previewView");
                // The preview table has one column per mapped vCard field, so the two FullName
                // mappings give one column and the unmapped Notes gives none.
                Assert.Equal(new[] { "FullName", "EmailAddress" }, view.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                // With Alias empty, FullName shows the Name value.
                Assert.Equal("Anna Berg [VIP]", view[0]["FullName"]);

                TestSupport.Get<TextBox>(preview, "txtSearch").Text = "ANNA@";

                Assert.Single(view.Cast<DataRowView>());
                // Total Rows counts all three rows, and the two identical rows count as one
                // duplicate.
                Assert.Equal("Total Rows: 3 | Showing: 1 | Mapped Fields: 2 | Unmapped Fields: 2 | Duplicate Found: 1",
                    TestSupport.Get<Label>(preview, "lblStats").Text);

                // The brackets are matched as plain text, so "[vip]" finds only the row that
                // contains "[VIP]".
                TestSupport.Get<TextBox>(preview, "txtSearch").Text = "[vip]";
                Assert.Equal("Anna Berg [VIP]", Assert.Single(view.Cast<DataRowView>())["FullName"]);
            }
        }

        /// <summary>
        /// Exports a single .vcf into a folder that does not exist: the rows are exported into memory,
        /// then writing the file fails and the export says so in a message box (Mono's MessageBoxForm), closed here.
        /// A second click while the export runs must not start another one on the same buffer.
        /// </summary>
        private static string ExportIntoMissingFolder(ExportForm form, string dir)
        {
            // Clearing the log first means the "Export failed" check sees only this export.
            AppLogger.ClearCurrentLog();
            TestSupport.Get<TextBox>(form, "txtOutput").Text = Path.Combine(dir, "missing");
            TestSupport.Set(form, "tempFolder", dir + Path.DirectorySeparatorChar);
            TestSupport.Call(form, "btnExport_Click", null, EventArgs.Empty);
            TestSupport.Call(form, "btnExport_Click", null, EventArgs.Empty);
            Form failure = null;
            // The export runs while the test goes on, so the message box is polled up to 200
            // times, 50 ms apart, about ten seconds in all.
            for (int wait = 0; wait < 200 && failure == null; wait++, System.Threading.Thread.Sleep(50))
                failure = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            Assert.NotNull(failure);
            // Close goes through Invoke so it runs on the thread that owns the message box.
            failure.Invoke(new Action(failure.Close));
            Assert.Contains("Export failed", AppLogger.ReadCurrentLog());
            // sbSingleVCard holds the cards built for the single-file export; it keeps them after
            // the write fails.
            return TestSupport.Get<StringBuilder>(form, "sbSingleVCard").ToString();
        }

        [Fact]
        public void ExportVcfAppliesRowRulesAndTrialLimit()
        {
            string dir = TestSupport.NewTempDir();
            Program.ExcelFileName = Path.Combine(dir, "contacts.csv");
            Program.dtt.Columns.Add("Name");
            Program.dtt.Columns.Add("Email");
            // Row rules in this data: one cell with two addresses, a repeated address, an empty
            // row and an invalid address; the expected list drops the repeat, the empty row and
            // the invalid row.
            Program.dtt.Rows.Add("Anna Berg", "anna@example.com, anna2@example.com");
            Program.dtt.Rows.Add("Anna Again", "anna@example.com");
            Program.dtt.Rows.Add("", "");
            Program.dtt.Rows.Add("Carl Dahl", "carl-at-example");
            // Ten more valid rows, Person 4 to Person 13; Person 10 to 13 are missing from the
            // expected list, cut by the trial limit named in the test.
            for (int i = 4; i < 14; i++)
                Program.dtt.Rows.Add("Person " + i, "p" + i + "@example.com");
            Program.lstMapping.Add(new MappingClass { ExcelColumn = "Name", VCardColumn = "FullName" });
            Program.lstMapping.Add(new MappingClass { ExcelColumn = "Email", VCardColumn = "EmailAddress" });

            using (ExportForm form = new ExportForm())
            {
                string vcards = ExportIntoMissingFolder(form, dir);

                Assert.Equal(new[] { "Anna Berg", "Person 4", "Person 5", "Person 6", "Person 7", "Person 8", "Person 9" },
                    vcards.Split('\n').Where(l => l.StartsWith("FN:")).Select(l => l.Substring(3).Trim()));
                // The second address of the two-address cell becomes its own EMAIL line.
                Assert.Contains("EMAIL;TYPE=INTERNET:anna2@example.com", vcards);
                Assert.Contains("VERSION:3.0", vcards);
            }
        }

        [Fact]
        public void AdvancedSettingsOkAppliesOptions()
        {
            // Set before Load so the test can see Load show them in the compatibility option and
            // the output box.
            ExportPreferences.Current.CompatibilityFamily = VCardCompatibilityFamily.Outlook;
            ExportPreferences.Current.OutputFolder = "/home/anna/contacts";
            using (ExportForm owner = new ExportForm())
            using (ExportAdvancedSettingsForm form = new ExportAdvancedSettingsForm(owner))
            {
                _ = owner.Handle;
                TestSupport.Call(owner, "ExportForm_Load", owner, EventArgs.Empty);
                Assert.True(TestSupport.Get<RadioButton>(owner, "rbCompatOutlook").Checked);
                Assert.Equal("/home/anna/contacts", TestSupport.Get<TextBox>(owner, "txtOutput").Text);

                // Called as the Shown event would call it, so the dialog's controls are filled
                // before the test changes them.
                TestSupport.Call(form, "OnFormShown", form, EventArgs.Empty);
                TestSupport.Get<CheckBox>(form, "_chkLineFold").Checked = false;
                TestSupport.Get<RadioButton>(form, "_rbSeparate").Checked = true;
                TestSupport.Get<ComboBox>(form, "_cmbDuplicate").SelectedIndex = 1;
                TestSupport.Get<CheckBox>(form, "_chkOverrideVcard").Checked = true;
                TestSupport.Get<RadioButton>(form, "_rbNameLastFirst").Checked = true;
                TestSupport.Get<RadioButton>(form, "_rbEmptyWrite").Checked = true;
                TestSupport.Get<RadioButton>(form, "_rbVer40").Checked = true;
                // The OK button is found by its text inside the dialog's only FlowLayoutPanel.
                Button ok = form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "OK");

                TestSupport.Call(ok, "OnClick", EventArgs.Empty);

                ExportPreferences p = ExportPreferences.Current;
                Assert.False(p.VCardLineFolding);
                // Choosing separate files means the export no longer writes one single .vcf.
                Assert.False(p.SingleVcfFile);
                Assert.Equal("Replace", p.DuplicateHandling);
                // The version override gives 4.0, although the Outlook family alone gives 2.1, as
                // RuleTests shows.
                Assert.Equal("4.0", p.GetEffectiveVCardVersion());
                Assert.True(p.NameOrderLastFirst && p.WriteEmptyVCardFields);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void SheetPickerSwitchesExportedWorksheet()
        {
            Program.ExcelFileName = TestSupport.DataFile("contacts.xls");
            // Contacts is loaded first, so only the saved last-selected sheet can lead the export
            // to Other.
            Assert.True(Program.TryLoadExcelWorksheet(Program.ExcelFileName, "Contacts"));
            Program.sheetNames = new System.Collections.Generic.List<string> { "Contacts", "Other" };
            Program.lstMapping.Add(new MappingClass { ExcelColumn = "Name", VCardColumn = "FullName" });
            ExportPreferences.Current.LastSelectedExcelSheet = "Other";
            using (ExportForm form = new ExportForm())
            {
                string vcards = ExportIntoMissingFolder(form, TestSupport.NewTempDir());

                Assert.Equal("Other", Program.selectedSheet);
                // FN:Otto comes from the Other sheet, proof that its rows are the ones exported.
                Assert.Contains("FN:Otto", vcards);
            }
        }

        [Fact]
        public void LogsShowCurrentAndPreviousRunAndClear()
        {
            // Calling Initialize a second time starts a new run; the first run's text is then the
            // previous log.
            AppLogger.Initialize();
            AppLogger.Info("first run");
            AppLogger.Initialize();
            AppLogger.Info("second run");
            using (LogViewerForm form = new LogViewerForm())
            {
                TextBox text = TestSupport.Get<TextBox>(form, "txtLogContent");
                Assert.Contains("second run", text.Text);
                Assert.DoesNotContain("first run", text.Text);

                TestSupport.Call(form, "LoadPreviousLog");
                Assert.Contains("first run", text.Text);

                TestSupport.Call(form, "LoadCurrentLog");
                // Clearing empties the current log and replaces the text box content with a short
                // notice.
                TestSupport.Call(form, "BtnClear_Click", null, EventArgs.Empty);
                Assert.Equal("Current log cleared.", text.Text);
                Assert.Equal(string.Empty, AppLogger.ReadCurrentLog());
            }
        }

        [Fact]
        public void AboutShowsTrialVersion()
        {
            using (About about = new About())
            {
                Assert.Contains(about.Controls.Cast<Control>(), c => c.Text == "Trial Version 7.0");
            }
        }
    }
}
