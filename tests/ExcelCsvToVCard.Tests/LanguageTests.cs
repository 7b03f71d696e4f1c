/*
 * Checks language switching: choosing a language in the open-file dialog sets
 * Program.language_Text and translates that dialog, and LanguageLoader.returnLanguageText then
 * returns texts in that language, or the key unchanged when it has no entry. The main window
 * follows through ChangeLanguage and later through its own Language menu, with a file loaded in
 * between. A second test checks that every language offered in either menu has a file that
 * translates "Open File".
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ExcelCsvToVCard.Tests
{
    public class LanguageTests
    {
        public LanguageTests()
        {
            TestSupport.Reset();
        }

        [Fact]
        public void ChangeLanguageInOpenFileDialog()
        {
            using (BrowseForm form = new BrowseForm())
            {
                ComboBox languages = TestSupport.Get<ComboBox>(form, "drpLanguage");
                // Setting SelectedIndex fires the same change event a user's choice would; the
                // language is stored lower-cased.
                languages.SelectedIndex = languages.Items.IndexOf("German");

                Assert.Equal("german", Program.language_Text);
                Assert.Equal("Durchsuchen", TestSupport.Get<Button>(form, "btnBrowse").Text);
                Assert.Equal("Excel- oder CSV-Datei öffnen", form.Text);
                Assert.StartsWith("Willkommen!", TestSupport.Get<TextBox>(form, "txtIntro").Text);
                // The intro text breaks its lines with Environment.NewLine.
                Assert.Contains(Environment.NewLine + "Schritte:" + Environment.NewLine + "1. ", TestSupport.Get<TextBox>(form, "txtIntro").Text);
            }
            // Looked up with "open file" here and with "Open File" in the next test; both find a
            // translation.
            Assert.Equal("Datei öffnen", LanguageLoader.returnLanguageText("open file"));
            Assert.Equal("No such text", LanguageLoader.returnLanguageText("No such text"));

            // The main window switches when the dialog closes, before a file is loaded; later the Language menu switches again.
            MainForm main = JobTests.StartedMainForm();
            TestSupport.Get<Timer>(main, "timer1").Enabled = false;
            // Applies the language the dialog set, as when the dialog closes, before any file is
            // loaded.
            TestSupport.Call(main, "ChangeLanguage");
            Program.ExcelFileName = Path.Combine(TestSupport.NewTempDir(), "contacts.csv");
            File.WriteAllText(Program.ExcelFileName, "Name;Email\nAnna Berg;anna@example.com\n");
            TestSupport.Call(main, "OpenFile");
            ToolStripItem french = TestSupport.Get<ToolStripDropDownButton>(main, "toolStripDropDownButton1").DropDownItems
                .Cast<ToolStripItem>().Single(i => i.Text == "French");
            // After the switch, the file and row labels still describe the loaded file.
            french.PerformClick();

            Assert.Equal("Ouvrir un fichier", TestSupport.Get<ToolStripButton>(main, "btnAddFile").Text);
            Assert.Equal("File: contacts.csv", TestSupport.Get<Label>(main, "lblExcelFile").Text);
            Assert.Contains("Rows: 1 |", TestSupport.Get<Label>(main, "lblDataStats").Text);
        }

        [Fact]
        public void EveryOfferedLanguageHasItsFile()
        {
            using (BrowseForm browse = new BrowseForm())
            using (MainForm main = new MainForm())
            {
                // Languages from both the dialog and the main menu, English left out, each counted
                // once.
                var offered = TestSupport.Get<ComboBox>(browse, "drpLanguage").Items.Cast<string>()
                    .Concat(TestSupport.Get<ToolStripDropDownButton>(main, "toolStripDropDownButton1").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text))
                    .Where(l => l != "English").Distinct().ToList();

                Assert.Equal(20, offered.Count);
                foreach (string language in offered)
                {
                    // The lower-cased menu name is the language value, as "German" gave "german"
                    // above.
                    Program.language_Text = language.ToLower();
                    // An unknown key comes back unchanged, so a different text shows the
                    // language's file was found.
                    Assert.True(LanguageLoader.returnLanguageText("Open File") != "Open File", language + " has no translation");
                }
            }
        }
    }
}
