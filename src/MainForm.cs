/*
 * Turns a loaded spreadsheet or CSV into a column-to-vCard field mapping and keeps the main
 * window's views in step with it. A load request clears Program.show and starts timer1. Its tick
 * opens the browse dialog and starts timer2, which waits for Program.ExcelFileName. OpenFile then
 * fills the shared Program.dtt through ReadCsvFile or ReadExcelFile, and ShowLoadedColumns rebinds
 * the source grid and rebuilds the mapping grid. The mapping grid has one row per source column, a
 * target combo and four hidden settings columns; auto-mapping, the list-based mapping panel, the
 * custom field dialog and profile loading all write into those cells. CommitMappingsFromGrid
 * rebuilds Program.lstMapping from the grid, and the summary line, the right tabs and profile
 * saving read that list, so it runs after any grid change and just before the preview and export
 * dialogs open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CsvHelper;
using CsvHelper.Configuration;
using Excel;



namespace ExcelCsvToVCard
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set to true only while the custom field handler writes back into its own row, so the
        /// CellValueChanged events raised by those writes return early instead of opening the
        /// custom field dialog again.
        /// </summary>
        private bool suppressCustomFieldPrompt = false;

        /// <summary>
        /// Keeps the last custom field settings chosen for each source column name, matched
        /// ignoring case; ApplyCustomConfigToRow writes it, and a later choice for the same column
        /// replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, CustomFieldConfig> customFieldConfigs = new Dictionary<string, CustomFieldConfig>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Target names offered in the mapping grid's combo, in drpOutput and in the target list
        /// box. "Please Select" marks a row as unmapped and is skipped when mappings are committed.
        /// "Custom Field..." is not a target; choosing it opens the custom field dialog. Several
        /// names overlap, such as Email and EmailAddress or MobilePhone and MobileTelephoneNumber,
        /// and the preview and Info tab lookups accept either spelling. Any name starting with "X-"
        /// counts as a custom field when committed.
        /// </summary>
        private readonly List<string> vCardFieldOptions = new List<string>

        {

            "Please Select",
            "FirstName",
            "MiddleName",
            "LastName",
            "FullName",
            "NickName",
            "MobilePhone",
            "HomePhone",
            "BusinessPhone",
            "OtherPhone",
            "Email",
            "Email2",
            "Email3",
            "EmailAddress",
            "EmailAddress2",
            "EmailAddress3",
            "HomeAddress",
            "HomeAddressStreet",
            "HomeAddressCity",
            "HomeAddressState",
            "HomeAddressPostalCode",
            "HomeAddressCountry",
            "BusinessAddress",
            "BusinessAddressStreet",
            "BusinessAddressCity",
            "BusinessAddressState",
            "BusinessAddressPostalCode",
            "BusinessAddressCountry",
            "OtherAddress",
            "Company",
            "CompanyName",
            "Department",
            "JobTitle",
            "Birthday",
            "Anniversary",
            "Gender",
            "Website",
            "URL2",
            "PersonalWebPage",
            "BusinessHomePage",
            "Notes",
            "Categories",
            "PhotoPath",
            "Photo",
            "MobileTelephoneNumber",
            "HomeTelephoneNumber",
            "BusinessTelephoneNumber",
            "BusinessFaxNumber",
            "HomeFaxNumber",
            "OfficeLocation",
            "Spouse",
            "Children",
            "Manager",
            "Assistant",
            "X-GST",
            "X-PAN",
            "X-AADHAAR",
            "X-CUSTOMER-ID",
            "X-REFERENCE",
            "X-URL2",
            "X-CUSTOM-1",
            "X-CUSTOM-2",
            "X-CUSTOM-3",
            "X-CUSTOM-4",
            "Custom Field..."
        };

        /// <summary>
        /// Keys are source headers after AutoMapGridFields strips spaces, hyphens and underscores,
        /// and they are compared ignoring case. A header "E-Mail 2" becomes "EMail2", matches
        /// "email2" and maps to EmailAddress2. Short generic headers get fixed targets: "Name" maps
        /// to FullName, "Phone" to BusinessTelephoneNumber and "URL" to BusinessHomePage.
        /// </summary>
        private readonly Dictionary<string, string> autoMapAliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "firstname", "FirstName" },
            { "first_name", "FirstName" },
            { "givenname", "FirstName" },
            { "middlename", "MiddleName" },
            { "middle_name", "MiddleName" },
            { "lastname", "LastName" },
            { "last_name", "LastName" },
            { "surname", "LastName" },
            { "fullname", "FullName" },
            { "displayname", "FullName" },
            { "name", "FullName" },
            { "nickname", "NickName" },
            { "nick", "NickName" },
            { "email", "EmailAddress" },
            { "email1", "EmailAddress" },
            { "emailaddress", "EmailAddress" },
            { "email2", "EmailAddress2" },
            { "emailaddress2", "EmailAddress2" },
            { "email3", "EmailAddress3" },
            { "emailaddress3", "EmailAddress3" },
            { "mobile", "MobileTelephoneNumber" },
            { "mobilephone", "MobileTelephoneNumber" },
            { "cell", "MobileTelephoneNumber" },
            { "homephone", "HomeTelephoneNumber" },
            { "phonehome", "HomeTelephoneNumber" },
            { "businessphone", "BusinessTelephoneNumber" },
            { "workphone", "BusinessTelephoneNumber" },
            { "phone", "BusinessTelephoneNumber" },
            { "company", "CompanyName" },
            { "organization", "CompanyName" },
            { "org", "CompanyName" },
            { "department", "Department" },
            { "title", "JobTitle" },
            { "jobtitle", "JobTitle" },
            { "website", "BusinessHomePage" },
            { "url", "BusinessHomePage" },
            { "otherphone", "OtherPhone" },
            { "other_phone", "OtherPhone" },
            { "phone2", "OtherPhone" },
            { "url2", "URL2" },
            { "website2", "URL2" },
            { "notes", "Notes" },
            { "note", "Notes" },
            { "birthday", "Birthday" },
            { "birthdate", "Birthday" },
            { "anniversary", "Anniversary" },
            { "categories", "Categories" },
            { "photo", "PhotoPath" },
            { "photopath", "PhotoPath" },
            { "image", "PhotoPath" },
            { "gender", "Gender" },
            { "spouse", "Spouse" },
            { "children", "Children" },
            { "manager", "Manager" },
            { "assistant", "Assistant" },
            { "officelocation", "OfficeLocation" },
            { "otheraddress", "OtherAddress" },
            { "gst", "X-GST" },
            { "pan", "X-PAN" },
            { "aadhaar", "X-AADHAAR" },
            { "aadhar", "X-AADHAAR" },
            { "customerid", "X-CUSTOMER-ID" },
            { "customer-id", "X-CUSTOMER-ID" },
            { "reference", "X-REFERENCE" }
        };


        /// <summary>
        /// ShowLoadedColumns refills this with the names of the loaded table's columns, skipping
        /// names that are blank after trimming.
        /// </summary>
        public ArrayList arrColumns = new ArrayList();
        /// <summary>
        /// Only creates the designer controls here. Grid columns, layout and the first file prompt
        /// are set up in MainForm_Load, once the controls exist.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Applies the Aspose.Email license from a file path relative to the working directory. Any
        /// failure, including a missing file, is swallowed so startup continues.
        /// </summary>
        void ReadEncodedLicenceRead()
        {
            try
            {
                Aspose.Email.License l = new Aspose.Email.License();
                l.SetLicense("Aspose.Email.lic");
            }
            catch { }
        }
        /// <summary>
        /// Gives a grid its base look: bold blue headers, light alternating rows and no row
        /// headers. The selection colours equal the normal colours, so selected cells are not
        /// highlighted. SetupMappingGrid calls this and then replaces the fonts with smaller ones.
        /// </summary>
        private void StyleDataGridView(DataGridView dgv)
        {
            dgv.DefaultCellStyle.Font = new Font("Segoe UI", 11, FontStyle.Regular);
            dgv.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 12, FontStyle.Bold);
            dgv.EnableHeadersVisualStyles = false;

            dgv.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(30, 144, 255);
            dgv.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            dgv.ColumnHeadersHeight = 40;

            dgv.DefaultCellStyle.BackColor = Color.White;
            dgv.DefaultCellStyle.ForeColor = Color.Black;
            dgv.DefaultCellStyle.SelectionBackColor = Color.White;
            dgv.DefaultCellStyle.SelectionForeColor = Color.Black;

            dgv.GridColor = Color.LightGray;
            dgv.BorderStyle = BorderStyle.None;
            dgv.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dgv.RowHeadersVisible = false;

            dgv.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(240, 248, 255);
            dgv.RowTemplate.Height = 35;
        }
        /// <summary>
        /// Loads a workbook into Program.dtt. An .xls extension selects the binary reader; any
        /// other extension selects the Open XML reader. Every sheet is read into a DataSet and the
        /// sheet names go to Program.sheetNames. The chosen sheet is then copied without the rows
        /// whose cells are all null or whitespace. If Program.selectedSheet ends up empty, the
        /// method returns early and Program.dtt keeps the empty table that OpenFile created.
        /// </summary>
        public void ReadExcelFile(string filePath)
        {
            using (FileStream fs = Program.OpenExcelFileForReadShared(filePath))
            {
                IExcelDataReader dataReader;

                if (Path.GetExtension(filePath).Equals(".xls", StringComparison.OrdinalIgnoreCase))
                {
                    dataReader = ExcelReaderFactory.CreateBinaryReader(fs);
                }
                else
                {
                    dataReader = ExcelReaderFactory.CreateOpenXmlReader(fs);
                }

                // Must be set before AsDataSet, because that call decides whether the first row
                // becomes the column names or stays as data.
                dataReader.IsFirstRowAsColumnNames = ExportPreferences.Current.FirstRowHeader;
                DataSet dataSet = dataReader.AsDataSet();
                dataReader.Close();
                List<string> sheets = new List<string>();
                foreach (DataTable dt in dataSet.Tables)
                {
                    sheets.Add(dt.TableName);
                }


                Program.sheetNames = sheets;
                // A single sheet is taken without asking. With two or more sheets, the frmSheetNo
                // dialog is shown modally, and the code then reads Program.selectedSheet, which
                // that dialog is expected to fill.
                if (sheets.Count == 1)
                    Program.selectedSheet = Program.sheetNames[0].Trim();
                else
                {
                    frmSheetNo sf = new frmSheetNo();
                    sf.ShowDialog();
                }
                if (string.IsNullOrEmpty(Program.selectedSheet))
                    return;

                DataTable dtt = dataSet.Tables[Program.selectedSheet];

                // Clone copies the columns but no rows, so the filtered table has the same schema
                // as the sheet.
                DataTable filteredDt = dtt.Clone();
                foreach (DataRow dr in dtt.Rows)
                {
                    // A row is kept as soon as one cell holds non-whitespace text: ["", " ", null]
                    // is dropped, while ["", "x", null] is kept.
                    bool isNullRow = true;
                    foreach (var item in dr.ItemArray)
                    {
                        if (item != null && item.ToString().Trim() != "")
                        {
                            isNullRow = false;
                            break;
                        }
                    }
                    if (!isNullRow)
                        filteredDt.Rows.Add(dr.ItemArray);
                }
                Program.dtt = filteredDt;
            }
        }
        /// <summary>
        /// Draws a 1 px grey line along the bottom of the file info panel. The line sits at y =
        /// Height − 1 so it falls on the last visible pixel row. Panels shorter than 2 px are
        /// skipped.
        /// </summary>
        private void panelTopInfo_Paint(object sender, PaintEventArgs e)
        {
            Panel panel = sender as Panel;
            if (panel == null || panel.ClientSize.Height < 2)
                return;

            using (Pen borderPen = new Pen(Color.FromArgb(189, 195, 199), 1f))
            {
                float y = panel.ClientSize.Height - 1f;
                e.Graphics.DrawLine(borderPen, 0f, y, panel.ClientSize.Width, y);
            }
        }
        /// <summary>
        /// Runs startup steps in an order that matters. The list-based mapping controls and the
        /// mapping grid's columns exist before anything reads mapping cells. The source grid's
        /// binding handler is attached before the first bind. The preview grid has its columns
        /// before UpdateRightTabs adds rows. The default split width is set before
        /// ApplyResponsiveLayout recomputes it from the panel size. The window title depends on
        /// Program.isDemo.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            AppLogger.Info("Main form loaded.");
            if (Program.isDemo)
                this.Text = "Bellano Excel to Vcard Converter - Trial Version 7.0";
            else
                this.Text = "Bellano Excel to Vcard Converter - Full Version 7.0";
            ReadEncodedLicenceRead();
            drpOutput.Items.Clear();
            drpOutput.Items.AddRange(vCardFieldOptions.ToArray());
            drpOutput.SelectedIndex = 0;
            SetupEasyMappingUI();
            SetupMappingGrid();
            ConfigureSourceGridAppearance();
            BindSourceGridAdaptive();
            SetupContactPreviewGrid();
            SetMappingPanelDefaultSplit();
            UpdateTopDataSummary();
            HookRightTabsEvents();
            StyleRightTabs();
            ApplyResponsiveLayout();
            UpdateRightTabs();
            btnAutoMap.Text = "Auto Map";
            this.Resize += MainForm_Resize;

            // BeginInvoke queues the file prompt to run after Load returns, so the main window
            // exists before the browse dialog opens. The prompt itself comes from timer1 seeing
            // Program.show set to false.
            this.BeginInvoke(new Action(() =>
            {
                AppLogger.Info("Showing file browse on startup.");
                Program.show = false;
                timer1.Enabled = true;
            }));
        }
        /// <summary>
        /// Follows the same path as startup: clearing Program.show and enabling timer1 makes the
        /// next tick open the browse dialog, instead of opening it inside this click handler.
        /// </summary>
        private void btnAddFile_Click(object sender, EventArgs e)
        {
            AppLogger.Info("Open file clicked.");
            Program.show = false;
            timer1.Enabled = true;
        }
        /// <summary>
        /// Returns how many fields the current CSV record has, never less than 1. It looks up
        /// public properties by name through reflection, in this order: FieldCount on the reader,
        /// FieldCount on its Parser, the length of Parser.Record, then the length of CurrentRecord.
        /// The first positive value wins, and reflection errors are ignored. If none of these gives
        /// a value, it calls GetField for indexes 0 to 1023 until one throws. For a record "a,b,c"
        /// with no usable property, GetField(0..2) succeed, GetField(3) throws, and 3 is returned.
        /// </summary>
        private static int GetCsvFieldCountOnCurrentRow(CsvReader csv) {
            // A null reader counts as one field, so the caller always creates at least one column.
            if (csv == null)
                return 1;
            try {
                PropertyInfo fieldCountProp = csv.GetType().GetProperty(
                    "FieldCount",
                    BindingFlags.Public | BindingFlags.Instance);
                if (fieldCountProp != null) {
                    object val = fieldCountProp.GetValue(csv, null);
                    if (val is int && (int)val > 0)
                        return (int)val;
                }
                PropertyInfo parserProp = csv.GetType().GetProperty(
                    "Parser",
                    BindingFlags.Public | BindingFlags.Instance);
                if (parserProp != null) {
                    object parser = parserProp.GetValue(csv, null);
                    if (parser != null) {
                        fieldCountProp = parser.GetType().GetProperty(
                            "FieldCount",
                            BindingFlags.Public | BindingFlags.Instance);
                        if (fieldCountProp != null) {
                            object fc = fieldCountProp.GetValue(parser, null);
                            if (fc is int && (int)fc > 0)
                                return (int)fc;
                        }
                        PropertyInfo recordProp = parser.GetType().GetProperty(
                            "Record",
                            BindingFlags.Public | BindingFlags.Instance);
                        if (recordProp != null) {
                            object rec = recordProp.GetValue(parser, null);
                            if (rec is string[] arr && arr.Length > 0)
                                return arr.Length;
                        }
                    }
                }
                PropertyInfo currentRecordProp = csv.GetType().GetProperty(
                    "CurrentRecord",
                    BindingFlags.Public | BindingFlags.Instance);
                if (currentRecordProp != null) {
                    object cur = currentRecordProp.GetValue(csv, null);
                    if (cur is string[] arr && arr.Length > 0)
                        return arr.Length;
                }
            }
            catch { }

            // Fallback probe: the count is one more than the last index GetField accepted. A
            // record where even index 0 fails is reported as 1.
            int count = 0;
            for (int i = 0; i < 1024; i++) {
                try {
                    csv.GetField(i);
                    count = i + 1;
                }
                catch {
                    break;
                }
            }
            return count > 0 ? count : 1;
        }

        /// <summary>
        /// Appends the CSV's columns and rows to Program.dtt, which OpenFile has just replaced with
        /// an empty table. Encoding, delimiter (comma by default) and header flag come from Program
        /// settings. Parsing follows RFC 4180 and trims values. The StreamReader is told to detect
        /// byte order marks, so a BOM in the file overrides the chosen encoding. Afterwards the
        /// file name without extension becomes Program.selectedSheet and is added to
        /// Program.arrSheets.
        /// </summary>
        private void ReadCsvFile(string filePath)
        {
            Encoding enc = Program.CsvReadingEncoding ?? Program.GetCsvEncoding();
            string delimStr = string.IsNullOrEmpty(Program.CsvDelimiterString) ? "," : Program.CsvDelimiterString;
            CsvConfiguration config = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                HasHeaderRecord = Program.CsvFirstRowIsHeader,
                Mode = CsvMode.RFC4180,
                TrimOptions = TrimOptions.Trim,
                Delimiter = delimStr
            };

            using (StreamReader sr = new StreamReader(filePath, enc, true))
            using (CsvReader csv = new CsvReader(sr, config))
            {
                if (Program.CsvFirstRowIsHeader)
                {
                    // CsvHelper needs a Read before ReadHeader. The first record read is therefore
                    // the header, and the loop continues without adding it as data.
                    bool isHeaderRead = false;
                    while (csv.Read())
                    {
                        if (!isHeaderRead)
                        {
                            csv.ReadHeader();
                            foreach (string header in csv.HeaderRecord)
                            {
                                string clean = (header ?? string.Empty).Trim();
                                // A blank header is named from the current column count: a blank
                                // third header becomes "Column3", without the space used when the
                                // file has no header row.
                                if (string.IsNullOrEmpty(clean))
                                    clean = "Column" + (Program.dtt.Columns.Count + 1);
                                string name = clean;
                                int suffix = 1;
                                // Duplicate names get a counter after the cleaned name, so headers
                                // "Name", "Name", "Name" become Name, Name_1 and Name_2.
                                while (Program.dtt.Columns.Contains(name))
                                    name = clean + "_" + suffix++;
                                Program.dtt.Columns.Add(name);
                            }
                            isHeaderRead = true;
                            continue;
                        }

                        DataRow dRow = Program.dtt.NewRow();
                        // Copies only as many fields as both the table and the current record
                        // have. Extra fields in a long record are dropped, and missing ones in a
                        // short record stay DBNull.
                        for (int i = 0; i < Program.dtt.Columns.Count && i < csv.Parser.Count; i++)
                        {
                            dRow[i] = csv.GetField(i);
                        }
                        Program.dtt.Rows.Add(dRow);
                    }
                }
                else
                {
                    bool schemaFromRow1 = false;
                    while (csv.Read()) {
                        if (!schemaFromRow1) {
                            // The first record fixes the column count. Its columns are named
                            // "Column 1", "Column 2" and so on, and the record is also kept as the
                            // first data row. Later records are cut or left short by the copy loop
                            // below.
                            int fieldCount = GetCsvFieldCountOnCurrentRow(csv);
                            for (int i = 0; i < fieldCount; i++)
                                Program.dtt.Columns.Add("Column " + (i + 1));
                            schemaFromRow1 = true;
                        }

                        DataRow dRow = Program.dtt.NewRow();
                        for (int i = 0; i < Program.dtt.Columns.Count && i < csv.Parser.Count; i++)
                        {
                            dRow[i] = csv.GetField(i);
                        }
                        Program.dtt.Rows.Add(dRow);
                    }
                }
            }

            // A CSV is treated as one sheet named after the file, so contacts.csv becomes
            // "contacts".
            Program.selectedSheet = Path.GetFileNameWithoutExtension(filePath);
            Program.arrSheets.Add(Program.selectedSheet);
        }

        /// <summary>
        /// Reloads Program.dtt from Program.ExcelFileName, choosing the reader by the lower-cased
        /// extension, and then refreshes the grids through ShowLoadedColumns. Program.dtt is
        /// replaced with a new empty table, and the sheet list and CSV encoding are cleared first,
        /// so nothing from an earlier file carries over. An unsupported extension only shows a
        /// message; the refresh still runs and shows the empty source grid.
        /// </summary>
        private void OpenFile()
        {
            AppLogger.Info("Loading file: " + Program.ExcelFileName);
            Program.dtt = new DataTable();
            Program.arrSheets.Clear();
            Program.CsvReadingEncoding = null;

            string path = Program.ExcelFileName;
            string ext = Path.GetExtension(path).ToLower();

            if (ext == ".csv")
            {
                // Detection runs first and the header preference is applied after it, so the
                // preference decides Program.CsvFirstRowIsHeader regardless of what detection
                // found.
                Program.ApplyAutoCsvImportSettings(path);
                Program.CsvFirstRowIsHeader = ExportPreferences.Current.FirstRowHeader;
                // A tab delimiter is logged as the word TAB so the log line stays readable.
                AppLogger.Info(string.Format(
                    "CSV auto-detect: delimiter={0}, encoding={1}, header={2}",
                    (Program.CsvDelimiterString ?? ",").Replace("\t", "TAB"),
                    Program.CsvEncodingName ?? "UTF-8",
                    Program.CsvFirstRowIsHeader));
                ReadCsvFile(path);
            }
            else if (ext == ".xlsx" || ext == ".xls")
            {
                ReadExcelFile(path);
            }
            else
            {

                MessageBox.Show("Unsupported file format. Please select an Excel (.xlsx, .xls) or CSV (.csv) file.");
            }

            ShowLoadedColumns();
            AppLogger.Info("File loaded. Rows: " + ((Program.dtt == null) ? 0 : Program.dtt.Rows.Count));
        }

        /// <summary>
        /// UI update step. x = 0 hides the loading picture; x = 1 rebinds the source grid and
        /// rebuilds the mapping from Program.dtt; other values do nothing. Calls from another
        /// thread are sent back through Invoke. For x = 1 with at least one column, the order is
        /// fixed: fill the input lists, recreate one mapping row per column, auto-map those rows,
        /// then commit, so Program.lstMapping and the tabs match the new file. Any exception is
        /// shown in a message box.
        /// </summary>
        private void SetValue(int x, DataGridViewComboBoxColumn cmb)
        {
            try
            {
                if (picLoading.InvokeRequired)
                {
                    _SetValue sv = new _SetValue(SetValue);
                    this.Invoke(sv, new object[] { x, cmb });
                }
                else
                {
                    if (x == 0)
                        picLoading.Visible = false;
                    else if (x == 1)
                    {
                        BindSourceGridAdaptive();
                        if (Program.dtt != null && Program.dtt.Columns.Count > 0)
                        {
                            drpInput.Items.Clear();
                            foreach (DataColumn dc in Program.dtt.Columns)
                            {
                                drpInput.Items.Add(dc.ColumnName);
                            }
                            if (drpInput.Items.Count > 0)
                                drpInput.SelectedIndex = 0;

                            PopulateInputFieldList();
                            BuildMappingGridRows();
                            AutoMapGridFields();
                            CommitMappingsFromGrid();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to show the loaded file." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Matches SetValue's signature so SetValue can be passed to Control.Invoke.
        /// </summary>
        private delegate void _SetValue(int x, DataGridViewComboBoxColumn cmb);



        /// <summary>
        /// Rebinds and rebuilds through SetValue(1), refills arrColumns with the non-blank column
        /// names, then hides the loading picture through SetValue(0). The outer loop runs exactly
        /// once, and exceptions are swallowed.
        /// </summary>
        void ShowLoadedColumns()
        {
            try
            {
                SetValue(1, null);
                string columnName;
                int shtcount = 0;
                int clmCount = 0;
                arrColumns.Clear();
                for (shtcount = 1; shtcount <= 1; shtcount++)
                {
                    for (clmCount = 0; clmCount < Program.dtt.Columns.Count; clmCount++)
                    {
                        columnName = Program.dtt.Columns[clmCount].ColumnName;

                        if (columnName.Trim() != string.Empty)
                            arrColumns.Add(columnName);
                    }
                }
                try
                {
                    SetValue(0, null);
                }
                catch { }

            }
            catch { }

        }
        /// <summary>
        /// Prepares and opens the export dialog. The attempts to select the first two cells of the
        /// first mapping row are wrapped in try blocks, so an empty grid does not stop the export.
        /// The grid is committed to Program.lstMapping immediately before ExportForm opens, and
        /// Program.UseMainScreenExportPrefs is cleared first.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            AppLogger.Info("Export requested.");
            try
            {
                dataGridView1.Rows[0].Cells[0].Selected = true;
            }
            catch { }
            try
            {
                dataGridView1.Rows[0].Cells[1].Selected = true;
            }
            catch { }
            CommitMappingsFromGrid();
            Program.UseMainScreenExportPrefs = false;
            ExportForm ef = new ExportForm();
            ef.ShowDialog();
        }
        /// <summary>
        /// Acts only when Program.show is false, then sets it to true so each request is handled
        /// once. Program.ExcelFileName is cleared and timer2 enabled before the modal BrowseForm
        /// opens. WinForms timers keep ticking during a modal dialog, so timer2 returns on each
        /// tick until a file name appears. ChangeLanguage runs after the dialog closes.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!Program.show)
            {
                Program.ExcelFileName = string.Empty;
                timer1.Enabled = false;
                timer2.Enabled = true;
                Program.show = true;
                BrowseForm bs = new BrowseForm(this);
                bs.ShowDialog();
                ChangeLanguage();
            }
        }
        /// <summary>
        /// Waits until Program.ExcelFileName is non-blank, then stops itself, shows the loading
        /// picture and queues OpenFile with BeginInvoke, so the load runs after this tick handler
        /// returns.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Program.ExcelFileName))
                return;
            timer2.Enabled = false;
            picLoading.Visible = true;
            this.BeginInvoke(new Action(OpenFile));
        }

        /// <summary>
        /// Also wired to the Save Map button in the file info panel.
        /// </summary>
        private void saveMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveMappingProfile();
        }

        /// <summary>
        /// Also wired to the Load Map button in the file info panel.
        /// </summary>
        private void loadMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadMappingProfile();
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Environment.Exit ends the process at once with exit code 0, bypassing the normal form
        /// close sequence.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Closing the main window ends the whole process here, including any other windows of the
        /// application.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            AppLogger.Info("Application closing.");
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Opens the support page through Process.Start and ignores any exception. The toolbar
        /// Support button also uses this handler.
        /// </summary>
        private void supportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {

                System.Diagnostics.Process.Start("http://www.converter-vendor.example/contact-us");
            }
            catch { }
        }

        /// <summary>
        /// Behaves like the toolbar Export VCF button, including committing the grid before the
        /// export dialog opens.
        /// </summary>
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnSave_Click(null, null);
        }

        /// <summary>
        /// Shows the log viewer modally, owned by this form, and disposes it afterwards. A failure
        /// is written to the log and shown to the user.
        /// </summary>
        private void logsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                AppLogger.Info("Opening log viewer.");
                using (LogViewerForm form = new LogViewerForm())
                {
                    form.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                AppLogger.Error("Failed to open log viewer", ex);
                MessageBox.Show("Unable to open logs right now.\r\n" + ex.Message);
            }
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Environment.Exit(0);
        }

        private void aboutUsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About ab = new About();
            ab.ShowDialog();
        }

        /// <summary>
        /// Opens the purchase page through Process.Start. The toolbar Buy button uses this handler
        /// as well.
        /// </summary>
        private void buyNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("https://www.converter-vendor.example/buy-excel-to-vcard-converter");
        }

        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {

        }

        private void LastColumnComboSelectionChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A combo cell change normally stays pending until the cell loses focus. Committing on the
        /// dirty-state change makes CellValueChanged fire as soon as a target is picked, which lets
        /// choosing "Custom Field..." open its dialog immediately.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            catch { }
        }

        /// <summary>
        /// Same preparation as export: the grid is committed to Program.lstMapping right before the
        /// modal Preview dialog opens.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                dataGridView1.Rows[0].Cells[0].Selected = true;
            }
            catch { }
            try
            {
                dataGridView1.Rows[0].Cells[1].Selected = true;
            }
            catch { }
            CommitMappingsFromGrid();
            Preview p = new Preview();
            p.ShowDialog();
        }

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Re-runs alias matching over all mapping rows. This replaces manual choices, custom X-
        /// targets included, with the alias result or "Please Select", and leaves the hidden
        /// settings cells as they are. A loaded table with columns is required.
        /// </summary>
        private void btnAutoMap_Click(object sender, EventArgs e)
        {
            if (Program.dtt == null || Program.dtt.Columns.Count == 0)
            {
                MessageBox.Show("Please load Excel/CSV first.");
                return;
            }

            AppLogger.Info("Auto mapping started.");
            AutoMapGridFields();
            CommitMappingsFromGrid();
            UpdateRightTabs();
            AppLogger.Info("Auto mapping completed.");
            MessageBox.Show("Auto mapping completed.");
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {

        }
        /// <summary>
        /// Recreates the mapping grid: a read-only InputField text column, the VCardField combo
        /// filled from vCardFieldOptions, and four hidden text columns. The hidden columns hold the
        /// custom field settings as strings ("True"/"False", a type name, a separator) for
        /// CommitMappingsFromGrid to parse. Clearing the columns also drops any combo items that
        /// EnsureVCardOptionExists added. Each of the three handlers is detached before it is
        /// attached, so calling this on every file load never stacks duplicate handlers.
        /// </summary>
        private void SetupMappingGrid()
        {
            dataGridView1.Columns.Clear();
            dataGridView1.Rows.Clear();
            dataGridView1.ReadOnly = false;
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dataGridView1.ScrollBars = ScrollBars.Both;

            DataGridViewTextBoxColumn colInputField = new DataGridViewTextBoxColumn();
            colInputField.Name = "InputField";
            colInputField.HeaderText = "Excel Field";
            colInputField.ReadOnly = true;
            colInputField.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colInputField.FillWeight = 34f;
            colInputField.MinimumWidth = 120;

            DataGridViewComboBoxColumn colVCardField = new DataGridViewComboBoxColumn();
            colVCardField.Name = "VCardField";
            colVCardField.HeaderText = "V-Card Field";
            colVCardField.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colVCardField.FillWeight = 66f;
            colVCardField.MinimumWidth = 260;
            colVCardField.FlatStyle = FlatStyle.Flat;
            // The column draws no dropdown button. DataGridView1_CellPainting_VCardDropdownCue
            // paints a small arrow and the text instead.
            colVCardField.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            colVCardField.Items.AddRange(vCardFieldOptions.ToArray());
            // Custom mapping columns:
            // IsCustom     = whether mapped VCardField is user-defined
            // FieldType    = Text/Date/URL/Phone/Email/Number
            // AllowMultiple= true/false
            // Separator    = value separator for multiple values
            dataGridView1.Columns.Add(colInputField);
            dataGridView1.Columns.Add(colVCardField);
            dataGridView1.Columns.Add("IsCustom", "IsCustom");
            dataGridView1.Columns.Add("CustomFieldType", "CustomFieldType");
            dataGridView1.Columns.Add("AllowMultiple", "AllowMultiple");
            dataGridView1.Columns.Add("Separator", "Separator");

            dataGridView1.Columns["IsCustom"].Visible = false;
            dataGridView1.Columns["CustomFieldType"].Visible = false;
            dataGridView1.Columns["AllowMultiple"].Visible = false;
            dataGridView1.Columns["Separator"].Visible = false;

            // Hidden columns are taken out of Fill sizing and fixed at 2 px;
            // StretchMappingGridColumns repeats this after layout changes.
            foreach (DataGridViewColumn col in dataGridView1.Columns)
            {
                if (!col.Visible)
                {
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    col.MinimumWidth = 2;
                    col.Width = 2;
                }
            }

            StyleDataGridView(dataGridView1);
            dataGridView1.DefaultCellStyle.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular);
            dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 10.5f, FontStyle.Bold);
            dataGridView1.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            dataGridView1.CellValueChanged -= dataGridView1_CellValueChanged_CustomField;
            dataGridView1.CellValueChanged += dataGridView1_CellValueChanged_CustomField;
            dataGridView1.DataError -= dataGridView1_DataError;
            dataGridView1.DataError += dataGridView1_DataError;
            dataGridView1.CellPainting -= DataGridView1_CellPainting_VCardDropdownCue;
            dataGridView1.CellPainting += DataGridView1_CellPainting_VCardDropdownCue;
            // Program.tempFromText is set before updateHeadersDataGridView, the same pairing
            // ChangeLanguage uses for this grid.
            Program.tempFromText = true;
            Program.updateHeadersDataGridView(dataGridView1);
        }

        /// <summary>
        /// Draws a small dropdown chevron so the VCard column does not look like a flat plain box.
        /// </summary>
        private void DataGridView1_CellPainting_VCardDropdownCue(object sender,
            DataGridViewCellPaintingEventArgs e)
        {
            // Negative indexes are header cells, which keep the default painting.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            if (dataGridView1.Columns[e.ColumnIndex].Name != "VCardField")
                return;
            if (dataGridView1.Rows[e.RowIndex].IsNewRow)
                return;
            // The cell being edited shows its combo editing control, so custom painting is skipped
            // for it.
            if (dataGridView1.IsCurrentCellInEditMode
                && dataGridView1.CurrentCell != null
                && dataGridView1.CurrentCell.ColumnIndex == e.ColumnIndex
                && dataGridView1.CurrentCell.RowIndex == e.RowIndex)
                return;

            // Setting Handled stops the default painting. e.Paint then draws every part except the
            // content foreground, so the value text is drawn by hand below, after the arrow.
            e.Handled = true;
            e.Paint(e.ClipBounds,
                DataGridViewPaintParts.Background | DataGridViewPaintParts.Border
                | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ErrorIcon
                | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);

            // Uses the selection text colour for selected cells; StyleDataGridView makes it the
            // same as the normal colour.
            Color textFore = (e.State & DataGridViewElementStates.Selected) != 0
                ? e.CellStyle.SelectionForeColor
                : e.CellStyle.ForeColor;

            // The arrow is a downward triangle centred on xRight = left + 9, with points (xRight −
            // 4, mid − 2), (xRight + 4, mid − 2) and (xRight, mid + 3), so it is 8 px wide and 5
            // px tall. For a cell at left 100, top 0 and height 30: xRight is 109, mid is 15, and
            // the points are (105,13), (113,13) and (109,18).
            Rectangle cb = e.CellBounds;
            const int insetX = 4;
            int xRight = cb.Left + insetX + 5;
            int yMid = cb.Top + cb.Height / 2;

            // The Graphics object is shared with the rest of the grid's painting, so the smoothing
            // mode is restored after the arrow is drawn.
            SmoothingMode savedSmoothing = e.Graphics.SmoothingMode;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush chevronBrush = new SolidBrush(Color.FromArgb(100, 100, 100)))
            {
                Point[] pts =
                {
                    new Point(xRight - 4, yMid - 2),
                    new Point(xRight + 4, yMid - 2),
                    new Point(xRight, yMid + 3)
                };
                e.Graphics.FillPolygon(chevronBrush, pts);
            }
            e.Graphics.SmoothingMode = savedSmoothing;

            // Text starts VCardDropdownGlyphWidth + 2 = 18 px from the cell's left edge, leaving 4
            // px on the right and 2 px at top and bottom; widths are clamped at 0. A 300 px wide
            // cell gets a 278 px text box. WordBreak lets long names wrap, which works with the
            // grid's row auto-sizing.
            int textLeft = cb.Left + VCardDropdownGlyphWidth + 2;
            Rectangle textRc = new Rectangle(
                textLeft,
                cb.Y + 2,
                Math.Max(0, cb.Width - (textLeft - cb.X) - 4),
                Math.Max(0, cb.Height - 4));
            string str = e.FormattedValue != null ? e.FormattedValue.ToString() : string.Empty;
            TextFormatFlags flags = TextFormatFlags.EndEllipsis
                | TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak;
            TextRenderer.DrawText(e.Graphics, str, e.CellStyle.Font, textRc, textFore, flags);
        }

        /// <summary>
        /// Rebuilds the mapping grid from Program.dtt. The grid is recreated through
        /// SetupMappingGrid, and each source column gets a row with "Please Select" and the default
        /// non-custom settings: False, Text, False and a comma. Nothing happens when no table is
        /// loaded.
        /// </summary>
        private void BuildMappingGridRows()
        {

            if (Program.dtt == null) return;
            SetupMappingGrid();
            foreach (DataColumn c in Program.dtt.Columns)
            {
                dataGridView1.Rows.Add(
                    c.ColumnName,
                    "Please Select",
                    "False",
                    "Text",
                    "False",
                    ",");
            }

            StretchMappingGridColumns();
        }

        /// <summary>
        /// For each row with an input name, strips spaces, hyphens and underscores and looks the
        /// result up in autoMapAliases. Failing that, it uses the raw header if it equals a target
        /// name exactly, case included. "Job Title" becomes JobTitle through the alias "jobtitle".
        /// "X-GST" normalises to "XGST", which is no alias, but the raw header matches the X-GST
        /// target. "Fax" matches nothing and gets "Please Select". Each such row is overwritten,
        /// and its hidden settings are left untouched.
        /// </summary>
        private void AutoMapGridFields()
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.IsNewRow || row.Cells["InputField"].Value == null)
                    continue;

                string excelColumn = Convert.ToString(row.Cells["InputField"].Value);
                string normalized = excelColumn.Replace(" ", "")
                                               .Replace("-", "")
                                               .Replace("_", "")
                                               .Trim();

                string mapped = null;

                if (autoMapAliases.ContainsKey(normalized))
                {
                    mapped = autoMapAliases[normalized];
                }
                else if (vCardFieldOptions.Contains(excelColumn))
                {
                    mapped = excelColumn;
                }

                row.Cells["VCardField"].Value = mapped ?? "Please Select";
            }
        }

        /// <summary>
        /// Rebuilds Program.lstMapping from scratch from the grid. Rows with a null, blank or
        /// "Please Select" cell are skipped. Flags that fail to parse read as false, a blank type
        /// becomes Text, and a blank separator becomes a comma. If two columns map to the same
        /// target, both stay in the list. The summary line and the right tabs are refreshed at the
        /// end.
        /// </summary>
        private void CommitMappingsFromGrid()
        {
            Program.lstMapping.Clear();
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.IsNewRow || row.Cells["InputField"].Value == null || row.Cells["VCardField"].Value == null)
                    continue;

                string excelCol = row.Cells["InputField"].Value.ToString().Trim();
                string vcardCol = row.Cells["VCardField"].Value.ToString().Trim();

                if (excelCol == string.Empty || vcardCol == string.Empty || vcardCol == "Please Select")
                    continue;

                bool isCustom = false;
                bool.TryParse(Convert.ToString(row.Cells["IsCustom"].Value), out isCustom);

                bool allowMultiple = false;
                bool.TryParse(Convert.ToString(row.Cells["AllowMultiple"].Value), out allowMultiple);

                string fieldType = Convert.ToString(row.Cells["CustomFieldType"].Value);
                if (string.IsNullOrWhiteSpace(fieldType))
                    fieldType = "Text";

                string separator = Convert.ToString(row.Cells["Separator"].Value);
                if (string.IsNullOrWhiteSpace(separator))
                    separator = ",";

                // IsCustom is also forced on for any target beginning with X-, ignoring case, so
                // list entries such as X-GST count as custom even though they were picked from the
                // catalog.
                Program.lstMapping.Add(new MappingClass
                {
                    ExcelColumn = excelCol,
                    VCardColumn = vcardCol,
                    IsCustom = isCustom || vcardCol.StartsWith("X-", StringComparison.OrdinalIgnoreCase),
                    CustomFieldType = fieldType,
                    AllowMultiple = allowMultiple,
                    Separator = separator
                });
            }

            UpdateTopDataSummary();
            UpdateRightTabs();
        }
        /// <summary>
        /// Styles the source grid and attaches the binding-complete handler, detached first, which
        /// numbers the rows and sizes the columns after each bind.
        /// </summary>
        private void ConfigureSourceGridAppearance()
        {
            dataGridView2.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(0, 120, 215);
            dataGridView2.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            dataGridView2.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            dataGridView2.DefaultCellStyle.Font = new Font("Segoe UI", 9f, FontStyle.Regular);
            dataGridView2.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(248, 250, 252);
            dataGridView2.RowHeadersVisible = true;
            dataGridView2.RowHeadersWidth = 48;
            dataGridView2.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridView2.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(236, 240, 245);
            dataGridView2.RowHeadersDefaultCellStyle.ForeColor = Color.FromArgb(64, 64, 64);
            dataGridView2.RowHeadersDefaultCellStyle.Font = new Font("Segoe UI", 9f, FontStyle.Regular);
            dataGridView2.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView2.TopLeftHeaderCell.Value = string.Empty;
            dataGridView2.AllowUserToResizeColumns = true;
            dataGridView2.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            dataGridView2.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
            dataGridView2.ShowCellToolTips = true;
            dataGridView2.DataBindingComplete -= DataGridView2_DataBindingComplete_RowNumbers;
            dataGridView2.DataBindingComplete += DataGridView2_DataBindingComplete_RowNumbers;
        }
        private void DataGridView2_DataBindingComplete_RowNumbers(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            UpdateSourceGridRowHeaderNumbers();
            ApplySourceGridColumnWidthsFromHeadersAndSampleCells();
        }
        /// <summary>
        /// Sizes each bound column to fit its header and its first 40 rows. The width is the
        /// largest of 130, the measured header text + 28, and each measured cell text + 28, where
        /// cell text is cut to 120 characters; the result is then capped at 520. A header measuring
        /// 40 px gives 68 and a cell measuring 300 px gives 328, so the column gets 328; a 600 px
        /// cell would give 628, capped to 520. The empty A–H grid is skipped because it uses Fill
        /// sizing.
        /// </summary>
        private void ApplySourceGridColumnWidthsFromHeadersAndSampleCells()
        {
            if (dataGridView2 == null || dataGridView2.Columns.Count == 0)
                return;
            if (dataGridView2.DataSource == _placeholderSourceGrid)
                return;

            const int padding = 28;
            dataGridView2.SuspendLayout();
            try
            {
                Font headerF = dataGridView2.ColumnHeadersDefaultCellStyle.Font ?? dataGridView2.Font;
                Font cellF = dataGridView2.DefaultCellStyle.Font ?? dataGridView2.Font;

                foreach (DataGridViewColumn col in dataGridView2.Columns)
                {
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    col.MinimumWidth = 80;

                    int maxW = 130;

                    string headerText = col.HeaderText ?? string.Empty;
                    if (headerText.Length > 0)
                    {
                        int hw = TextRenderer.MeasureText(headerText, headerF).Width + padding;
                        maxW = Math.Max(maxW, hw);
                    }

                    int sampleRows = Math.Min(40, dataGridView2.Rows.Count);
                    for (int i = 0; i < sampleRows; i++)
                    {
                        DataGridViewRow row = dataGridView2.Rows[i];
                        if (row.IsNewRow)
                            continue;

                        object v = row.Cells[col.Index].Value;
                        if (v == null)
                            continue;

                        string t = Convert.ToString(v);
                        if (t.Length == 0)
                            continue;

                        if (t.Length > 120)
                            t = t.Substring(0, 120);

                        int cw = TextRenderer.MeasureText(t, cellF).Width + padding;
                        maxW = Math.Max(maxW, cw);
                    }

                    maxW = Math.Min(Math.Max(maxW, 130), 520);
                    col.Width = maxW;
                }
            }
            finally
            {
                dataGridView2.ResumeLayout();
            }
        }
        /// <summary>
        /// Writes 1-based numbers into the row header cells. It runs after each binding because a
        /// new binding brings new rows with no header values.
        /// </summary>
        private void UpdateSourceGridRowHeaderNumbers()
        {
            if (dataGridView2 == null) return;
            for (int i = 0; i < dataGridView2.Rows.Count; i++)
            {
                DataGridViewRow row = dataGridView2.Rows[i];
                if (row.IsNewRow) continue;
                row.HeaderCell.Value = (i + 1).ToString();
            }
        }
        // Placeholder shown when no data is loaded: letter headers and empty rows.
        private DataTable EnsurePlaceholderSourceGrid()
        {
            // Built once and reused; ApplySourceGridColumnWidthsFromHeadersAndSampleCells
            // recognises this table by reference.
            if (_placeholderSourceGrid != null)
                return _placeholderSourceGrid;
            _placeholderSourceGrid = new DataTable();
            // Eight text columns headed A to H, like spreadsheet column letters, followed by
            // twelve empty rows.
            for (int c = 0; c < 8; c++)
                _placeholderSourceGrid.Columns.Add(((char)('A' + c)).ToString(), typeof(string));
            for (int r = 0; r < 12; r++)
                _placeholderSourceGrid.Rows.Add(_placeholderSourceGrid.NewRow());
            return _placeholderSourceGrid;
        }

        /// <summary>
        /// The empty grid is read-only, and its columns fill the width.
        /// </summary>
        private void BindPlaceholderSourceGrid()
        {
            dataGridView2.ReadOnly = true;
            dataGridView2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView2.DataSource = EnsurePlaceholderSourceGrid();
        }
        /// <summary>
        /// Shows Program.dtt when it has columns, and the empty A–H grid otherwise. DataSource and
        /// columns are cleared first so no columns from an earlier table remain; a failure while
        /// clearing rows is ignored. With real data the grid is editable, and edits go into
        /// Program.dtt's rows.
        /// </summary>
        private void BindSourceGridAdaptive()
        {
            if (dataGridView2 == null)
                return;

            dataGridView2.DataSource = null;
            dataGridView2.Columns.Clear();
            try { dataGridView2.Rows.Clear(); } catch { }

            if (Program.dtt != null && Program.dtt.Columns.Count > 0)
            {
                dataGridView2.ReadOnly = false;
                dataGridView2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                dataGridView2.DataSource = Program.dtt;
            }
            else
                BindPlaceholderSourceGrid();
        }
        /// <summary>
        /// Two read-only, unsortable columns for the field name and its value, sharing the width in
        /// a 38 to 62 ratio.
        /// </summary>
        private void SetupContactPreviewGrid()
        {
            if (dataGridViewContactPreview == null)
                return;

            dataGridViewContactPreview.AutoGenerateColumns = false;
            dataGridViewContactPreview.Columns.Clear();

            DataGridViewTextBoxColumn colLabel = new DataGridViewTextBoxColumn
            {
                Name = "PreviewField",
                HeaderText = "Field",
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                FillWeight = 38f,
                MinimumWidth = 72
            };

            DataGridViewTextBoxColumn colValue = new DataGridViewTextBoxColumn
            {
                Name = "PreviewValue",
                HeaderText = "Value",
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                FillWeight = 62f,
                MinimumWidth = 100
            };

            dataGridViewContactPreview.Columns.Add(colLabel);
            dataGridViewContactPreview.Columns.Add(colValue);
            dataGridViewContactPreview.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewContactPreview.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
        }

        /// <summary>
        /// Fills the two file info labels. Unmapped is the number of source columns minus the
        /// number of mapping entries, never below 0. Duplicates is Program.dtt's row count minus
        /// the row count of a distinct copy of its default view across all columns: 10 rows
        /// containing two pairs of identical rows give 8 distinct rows, so 2 duplicates. A failure
        /// in that count leaves 0. For CSV files the label also shows the delimiter, encoding and
        /// header settings.
        /// </summary>
        private void UpdateTopDataSummary()
        {
            if (lblExcelFile == null || lblDataStats == null)
                return;

            string fileName = string.IsNullOrWhiteSpace(Program.ExcelFileName)
                ? "(not selected)"
                : System.IO.Path.GetFileName(Program.ExcelFileName);
            string ext = string.IsNullOrWhiteSpace(Program.ExcelFileName)
                ? string.Empty
                : System.IO.Path.GetExtension(Program.ExcelFileName).ToLowerInvariant();

            lblExcelFile.Text = ext == ".csv"
                ? "File: " + fileName
                : "Excel File: " + fileName;

            int totalRows = Program.dtt == null ? 0 : Program.dtt.Rows.Count;
            int mappedFields = Program.lstMapping == null ? 0 : Program.lstMapping.Count;
            int sourceColumns = Program.dtt == null ? 0 : Program.dtt.Columns.Count;
            int unmapped = sourceColumns - mappedFields;
            if (unmapped < 0) unmapped = 0;
            int duplicates = 0;
            try
            {
                if (Program.dtt != null && Program.dtt.Rows.Count > 0)
                {
                    duplicates = Program.dtt.Rows.Count - Program.dtt.DefaultView.ToTable(true).Rows.Count;
                }
            }
            catch { }
            if (duplicates < 0) duplicates = 0;

            if (ext == ".csv")
            {
                string delimLabel = FormatDelimiterLabel(Program.CsvDelimiterString);
                lblDataStats.Text =
                    $"Delimiter: {delimLabel} | Encoding: {Program.CsvEncodingName ?? "UTF-8"} | " +
                    $"Header: {(Program.CsvFirstRowIsHeader ? "Yes" : "No")} | " +
                    $"Rows: {totalRows} | Mapped: {mappedFields} | Unmapped: {unmapped} | Duplicates: {duplicates}";
            }
            else
            {
                lblDataStats.Text = $"Total Rows: {totalRows} | Mapped fields: {mappedFields} | Unmapped columns: {unmapped} | Duplicates: {duplicates}";
            }
        }
        /// <summary>
        /// Names the common delimiters. A null or empty value reads as Comma, matching the comma
        /// default in ReadCsvFile; any other delimiter is shown as itself.
        /// </summary>
        private static string FormatDelimiterLabel(string delim)
        {
            if (string.IsNullOrEmpty(delim) || delim == ",") return "Comma";
            if (delim == ";") return "Semicolon";
            if (delim == "|") return "Pipe";
            if (delim == "\t") return "Tab";
            return delim;
        }
        /// <summary>
        /// Any selection change in the source grid or the mapping grid refreshes the right tabs.
        /// Each handler is detached before it is attached, so it is attached only once.
        /// </summary>
        private void HookRightTabsEvents()
        {
            dataGridView2.SelectionChanged -= DataGridView2_SelectionChanged_UpdateTabs;
            dataGridView2.SelectionChanged += DataGridView2_SelectionChanged_UpdateTabs;
            dataGridView1.SelectionChanged -= DataGridView1_SelectionChanged_UpdateTabs;
            dataGridView1.SelectionChanged += DataGridView1_SelectionChanged_UpdateTabs;
        }

        private void DataGridView2_SelectionChanged_UpdateTabs(object sender, EventArgs e)
        {
            UpdateRightTabs();
        }

        private void DataGridView1_SelectionChanged_UpdateTabs(object sender, EventArgs e)
        {
            UpdateRightTabs();
        }

        /// <summary>
        /// All three tabs read Program.lstMapping and the selected source row, so they are
        /// refreshed together whenever either changes.
        /// </summary>
        private void UpdateRightTabs()
        {
            UpdateContactPreviewTab();
            UpdatePhotoPreviewTab();
            UpdateMappingInfoTab();
        }

        private void StyleRightTabs()
        {
            if (tabControlRight == null)
                return;

            tabControlRight.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            tabControlRight.Padding = new Point(16, 6);
            tabControlRight.Appearance = TabAppearance.Normal;

            tabPreview.BackColor = Color.White;
            tabPhoto.BackColor = Color.White;
            tabInfo.BackColor = Color.White;

            if (dataGridViewContactPreview != null)
            {
                dataGridViewContactPreview.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(0, 120, 215);
                dataGridViewContactPreview.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
                dataGridViewContactPreview.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
                dataGridViewContactPreview.DefaultCellStyle.Font = new Font("Segoe UI", 9f, FontStyle.Regular);
                dataGridViewContactPreview.DefaultCellStyle.ForeColor = Color.FromArgb(32, 32, 32);
                dataGridViewContactPreview.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(248, 250, 252);
            }

            lblInfoSummary.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            lblInfoRequired.ForeColor = Color.FromArgb(32, 32, 32);
            picContactPhoto.BackColor = Color.FromArgb(245, 248, 252);
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            ApplyResponsiveLayout();
        }

        /// <summary>
        /// Splits panel1's width among the mapping group box, the docked mapping grid in the middle
        /// and the right tab panel. The right panel aims for 29% of the width, within 260–520 px.
        /// If less than 700 px would remain, the right panel shrinks toward 260 px to leave 440 px
        /// for the middle and 260 px for mapping. The mapping box takes 40% of what remains, within
        /// 260–500 px. To keep the middle at 440 px, the mapping box is reduced first and then the
        /// right panel. Exceptions are ignored.
        /// </summary>
        private void ApplyResponsiveLayout()
        {
            try
            {
                if (panel1 == null || panel1.ClientSize.Width <= 0 ||
                    groupBox1 == null || panelRightTabs == null ||
                    splitterRight == null || splitterMapping == null)
                    return;

                int panelWidth = panel1.ClientSize.Width;
                int panelHeight = panel1.ClientSize.Height;

                int splitterLeftW = splitterRight.Width;
                int splitterMidW = splitterMapping.Width;
                int splitterTotal = splitterLeftW + splitterMidW;

                int rightMin = 260;
                // Worked example with a 1289 px panel and two 6 px splitters: right = 373,
                // available = 904, map = 361, middle = 543. At 1000 px, a right width of 290
                // leaves 698, so right becomes max(260, 1000 − 12 − 440 − 260) = 288 and available
                // becomes 700. Then map = 280 and middle = 420, so 20 px comes off the map, giving
                // map 260 and middle 440.
                int rightTarget = (int)(panelWidth * 0.29);
                int rightWidth = Math.Max(rightMin, Math.Min(520, rightTarget));

                int available = panelWidth - rightWidth - splitterTotal;
                int mapMin = 260;
                int middleMin = 440;
                if (available < 700)
                {
                    int rightAdjusted = Math.Max(rightMin, panelWidth - splitterTotal - middleMin - mapMin);
                    rightWidth = rightAdjusted;
                    available = panelWidth - rightWidth - splitterTotal;
                }

                int mapWidth = Math.Max(mapMin, Math.Min(500, (int)(available * 0.40)));
                int middleWidth = available - mapWidth;
                if (middleWidth < middleMin)
                {
                    int need = middleMin - middleWidth;
                    int reducibleMap = Math.Max(0, mapWidth - mapMin);
                    int mapReduce = Math.Min(need, reducibleMap);
                    mapWidth -= mapReduce;
                    need -= mapReduce;
                    if (need > 0)
                        rightWidth = Math.Max(rightMin, rightWidth - need);
                }

                groupBox1.Width = mapWidth;
                panelRightTabs.Width = rightWidth;

                // Keeps the mapping splitter against the group box's right edge and as tall as the
                // panel.
                splitterMapping.Top = 0;
                splitterMapping.Left = groupBox1.Width;
                splitterMapping.Height = Math.Max(0, panelHeight);

                StretchMappingGridColumns();
            }
            catch { }
        }
        /// <summary>
        /// Switches the grid to per-column sizing. InputField and VCardField fill the width in a 34
        /// to 66 ratio, with minimums of 120 and 260 px, so at 600 px they get about 204 and 396.
        /// Hidden columns stay at 2 px. Returns early if the grid is disposed or its two main
        /// columns do not exist yet.
        /// </summary>
        private void StretchMappingGridColumns()
        {
            if (dataGridView1 == null || dataGridView1.IsDisposed)
                return;

            if (dataGridView1.Columns["InputField"] == null || dataGridView1.Columns["VCardField"] == null)
                return;

            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            DataGridViewColumn inputField = dataGridView1.Columns["InputField"];
            DataGridViewColumn vcardField = dataGridView1.Columns["VCardField"];

            inputField.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            inputField.FillWeight = 34f;
            inputField.MinimumWidth = 120;

            vcardField.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            vcardField.FillWeight = 66f;
            vcardField.MinimumWidth = 260;

            foreach (DataGridViewColumn col in dataGridView1.Columns)
            {
                if (!col.Visible)
                {
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    col.MinimumWidth = 2;
                    col.Width = 2;
                }
            }
        }
        /// <summary>
        /// Rebuilds the Preview tab for the selected source row. With no data, seven rows each show
        /// a dash. Otherwise each label takes the first non-blank value among its targets in the
        /// order listed; for example, Phone tries business and then home telephone under both
        /// spellings. Custom field rows follow.
        /// </summary>
        private void UpdateContactPreviewTab()
        {
            if (dataGridViewContactPreview == null)
                return;

            dataGridViewContactPreview.Rows.Clear();
            DataRow row = GetSelectedSourceRow();
            if (row == null)
            {
                AddContactPreviewRow("Name", "-");
                AddContactPreviewRow("Company", "-");
                AddContactPreviewRow("Email", "-");
                AddContactPreviewRow("Mobile", "-");
                AddContactPreviewRow("Phone", "-");
                AddContactPreviewRow("Birthday", "-");
                AddContactPreviewRow("Website", "-");
                return;
            }

            string fullName = GetMappedValue(row, "FullName");
            // A blank FullName falls back to the first and last names joined and trimmed: "Ann"
            // and "" give "Ann", and two blanks give "", which shows as a dash.
            if (string.IsNullOrWhiteSpace(fullName))
                fullName = (GetMappedValue(row, "FirstName") + " " + GetMappedValue(row, "LastName")).Trim();

            AddContactPreviewRow("Name", ToDisplay(fullName));
            AddContactPreviewRow("Company", ToDisplay(GetMappedValue(row, "CompanyName", "Company")));
            AddContactPreviewRow("Email", ToDisplay(GetMappedValue(row, "EmailAddress", "Email")));
            AddContactPreviewRow("Mobile", ToDisplay(GetMappedValue(row, "MobileTelephoneNumber", "MobilePhone")));
            AddContactPreviewRow("Phone", ToDisplay(GetMappedValue(row, "BusinessTelephoneNumber", "HomeTelephoneNumber", "BusinessPhone", "HomePhone")));
            AddContactPreviewRow("Birthday", FormatPreviewBirthday(GetMappedValue(row, "Birthday")));
            AddContactPreviewRow("Website", ToDisplay(GetMappedValue(row, "BusinessHomePage", "Website", "PersonalWebPage")));
            AddContactPreviewRow("URL 2", ToDisplay(GetMappedValue(row, "URL2", "X-URL2")));
            AddContactPreviewRow("Other phone", ToDisplay(GetMappedValue(row, "OtherPhone")));
            AppendCustomFieldPreviewRows(row);
        }

        /// <summary>
        /// Blank values are shown as a dash.
        /// </summary>
        private void AddContactPreviewRow(string fieldLabel, string cellValue)
        {
            if (dataGridViewContactPreview == null)
                return;

            dataGridViewContactPreview.Rows.Add(
                fieldLabel,
                string.IsNullOrWhiteSpace(cellValue) ? "-" : cellValue);
        }
        /// <summary>
        /// Parses with the current culture and shows the date as yyyy-MM-dd, so "3/4/1990" under an
        /// en-US culture shows 1990-03-04. Text that does not parse is shown trimmed, and blank
        /// text as a dash. Custom Date fields use this too.
        /// </summary>
        private static string FormatPreviewBirthday(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
                return "-";
            string t = raw.Trim();
            DateTime dt;
            if (DateTime.TryParse(t, out dt))
                return dt.ToString("yyyy-MM-dd");
            return t;
        }

        /// <summary>
        /// Adds one row for each custom mapping (flagged, or named with an X- prefix) whose source
        /// column exists and has a non-blank value in this row; the label is the vCard name. Date
        /// fields are formatted like the birthday, and other values are shown trimmed; multiple
        /// values are not split.
        /// </summary>
        private void AppendCustomFieldPreviewRows(DataRow row)
        {
            if (row == null || Program.lstMapping == null)
                return;

            foreach (MappingClass m in Program.lstMapping)
            {
                if (m == null || string.IsNullOrWhiteSpace(m.VCardColumn) || string.IsNullOrWhiteSpace(m.ExcelColumn))
                    continue;

                bool isCustom = m.IsCustom || m.VCardColumn.StartsWith("X-", StringComparison.OrdinalIgnoreCase);
                if (!isCustom)
                    continue;

                if (!row.Table.Columns.Contains(m.ExcelColumn))
                    continue;

                string raw = Convert.ToString(row[m.ExcelColumn]);
                if (string.IsNullOrWhiteSpace(raw))
                    continue;

                string ft = (m.CustomFieldType ?? "Text").Trim();
                if (string.Equals(ft, "Date", StringComparison.OrdinalIgnoreCase))
                {
                    AddContactPreviewRow(m.VCardColumn, FormatPreviewBirthday(raw));
                }
                else
                {
                    AddContactPreviewRow(m.VCardColumn, raw.Trim());
                }
            }
        }
        /// <summary>
        /// Shows the photo named by the PhotoPath or Photo mapping, disposing the earlier image
        /// first. The file is opened with Image.FromFile and copied into a new Bitmap, so the file
        /// is released when the loaded image is disposed. The size is shown in whole kilobytes, at
        /// least 1: 1500 bytes shows 1 KB and 250000 bytes shows 244 KB. A blank path, missing file
        /// or load error shows "Photo: N/A".
        /// </summary>
        private void UpdatePhotoPreviewTab()
        {
            if (picContactPhoto == null || lblPhotoMeta == null)
                return;

            try
            {
                picContactPhoto.Image?.Dispose();
                DataRow selectedRow = GetSelectedSourceRow();
                string photoPath = GetMappedValue(selectedRow, "PhotoPath", "Photo");

                if (string.IsNullOrWhiteSpace(photoPath) || !File.Exists(photoPath))
                {
                    picContactPhoto.Image = null;
                    lblPhotoMeta.Text = "Photo: N/A";
                    return;
                }

                using (Image loaded = Image.FromFile(photoPath))
                {
                    picContactPhoto.Image = new Bitmap(loaded);
                    FileInfo info = new FileInfo(photoPath);
                    long sizeKb = Math.Max(1, info.Length / 1024);
                    lblPhotoMeta.Text = $"File: {Path.GetFileName(photoPath)} | Size: {sizeKb} KB | {loaded.Width}x{loaded.Height}";
                }
            }
            catch
            {
                picContactPhoto.Image = null;
                lblPhotoMeta.Text = "Photo: N/A";
            }
        }

        /// <summary>
        /// Treats four fields as required: first name, email, mobile and full name. Each one
        /// without a mapping adds 1, so the missing count runs from 0 to 4. Email and mobile accept
        /// either spelling of their targets. The custom field summary for the selected row is
        /// appended when it is not blank.
        /// </summary>
        private void UpdateMappingInfoTab()
        {
            if (lblInfoSummary == null || lblInfoRequired == null)
                return;

            int totalExcel = Program.dtt == null ? 0 : Program.dtt.Columns.Count;
            int mapped = Program.lstMapping == null ? 0 : Program.lstMapping.Count;
            int unmapped = totalExcel - mapped;
            if (unmapped < 0) unmapped = 0;

            bool hasFirstName = HasMappedTarget("FirstName");
            bool hasEmail = HasMappedTarget("EmailAddress") || HasMappedTarget("Email");
            bool hasMobile = HasMappedTarget("MobileTelephoneNumber") || HasMappedTarget("MobilePhone");
            bool hasFullName = HasMappedTarget("FullName");
            int missingRequired = 0;
            if (!hasFirstName) missingRequired++;
            if (!hasEmail) missingRequired++;
            if (!hasMobile) missingRequired++;
            if (!hasFullName) missingRequired++;

            lblInfoSummary.Text =
                "Mapping Summary" + Environment.NewLine +
                "---------------------------" + Environment.NewLine +
                "Total Excel Fields: " + totalExcel + Environment.NewLine +
                "Mapped Fields: " + mapped + Environment.NewLine +
                "Unmapped Fields: " + unmapped + Environment.NewLine +
                "Required Fields Missing: " + missingRequired;

            lblInfoRequired.Text =
                "Required Fields" + Environment.NewLine +
                "✔ First Name: " + (hasFirstName ? "Yes" : "No") + Environment.NewLine +
                "✔ Email: " + (hasEmail ? "Yes" : "No") + Environment.NewLine +
                "✔ Mobile: " + (hasMobile ? "Yes" : "No") + Environment.NewLine +
                "✔ Full Name: " + (hasFullName ? "Yes" : "No");

            string customSummary = GetCustomFieldMappingSummary(GetSelectedSourceRow());
            if (!string.IsNullOrWhiteSpace(customSummary))
            {
                lblInfoRequired.Text += Environment.NewLine + Environment.NewLine + customSummary;
            }
        }

        /// <summary>
        /// Returns at most two "name=value" pairs from the row's custom mappings, in mapping order
        /// and skipping blank values, for example "Custom: X-GST=abc | X-PAN=xyz". Returns an empty
        /// string when there are none.
        /// </summary>
        private string GetCustomFieldPreview(DataRow row)
        {
            if (row == null || Program.lstMapping == null || Program.lstMapping.Count == 0)
                return string.Empty;

            List<string> items = new List<string>();
            foreach (MappingClass m in Program.lstMapping)
            {
                if (m == null || string.IsNullOrWhiteSpace(m.VCardColumn) || string.IsNullOrWhiteSpace(m.ExcelColumn))
                    continue;

                bool isCustom = m.IsCustom || m.VCardColumn.StartsWith("X-", StringComparison.OrdinalIgnoreCase);
                if (!isCustom)
                    continue;

                if (!row.Table.Columns.Contains(m.ExcelColumn))
                    continue;

                string value = Convert.ToString(row[m.ExcelColumn]);
                if (string.IsNullOrWhiteSpace(value))
                    continue;

                items.Add(m.VCardColumn + "=" + value.Trim());
                if (items.Count >= 2)
                    break;
            }

            if (items.Count == 0)
                return string.Empty;

            return "Custom: " + string.Join(" | ", items.ToArray());
        }

        /// <summary>
        /// Lists the distinct custom target names in mapping order, comparing duplicates with the
        /// list's default case-sensitive comparison. X-GST mapped from two columns plus X-PAN gives
        /// "Custom Fields: 2" and "X-GST, X-PAN", followed by the values from
        /// GetCustomFieldPreview. With mappings but no custom ones, it returns "Custom Fields:
        /// None". With no mappings at all, it returns an empty string, which the Info tab does not
        /// append.
        /// </summary>
        private string GetCustomFieldMappingSummary(DataRow row)
        {
            if (Program.lstMapping == null || Program.lstMapping.Count == 0)
                return string.Empty;

            List<string> mapped = new List<string>();
            foreach (MappingClass m in Program.lstMapping)
            {
                if (m == null || string.IsNullOrWhiteSpace(m.VCardColumn))
                    continue;

                bool isCustom = m.IsCustom || m.VCardColumn.StartsWith("X-", StringComparison.OrdinalIgnoreCase);
                if (!isCustom)
                    continue;

                if (!mapped.Contains(m.VCardColumn))
                    mapped.Add(m.VCardColumn);
            }

            if (mapped.Count == 0)
                return "Custom Fields: None";

            string previewValues = GetCustomFieldPreview(row);
            string s = "Custom Fields: " + mapped.Count + Environment.NewLine + string.Join(", ", mapped.ToArray());
            if (!string.IsNullOrWhiteSpace(previewValues))
            {
                s += Environment.NewLine + previewValues;
            }
            return s;
        }

        /// <summary>
        /// True when any mapping targets exactly this name, ignoring case.
        /// </summary>
        private bool HasMappedTarget(string vcardTarget)
        {
            foreach (MappingClass map in Program.lstMapping)
            {
                if (map == null)
                    continue;
                if (string.Equals(map.VCardColumn, vcardTarget, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the row behind the source grid's current row when that row belongs to
        /// Program.dtt, which excludes the empty A–H grid. Otherwise it returns the first loaded
        /// row, so previews show data as soon as a file is loaded. Returns null when nothing is
        /// loaded.
        /// </summary>
        private DataRow GetSelectedSourceRow()
        {
            if (Program.dtt == null || Program.dtt.Rows.Count == 0)
                return null;

            if (dataGridView2 != null && dataGridView2.CurrentRow != null)
            {
                if (dataGridView2.CurrentRow.DataBoundItem is DataRowView view && view.Row.Table == Program.dtt)
                    return view.Row;
            }

            return Program.dtt.Rows[0];
        }

        /// <summary>
        /// Targets are tried in the order given, and for each target the mappings are tried in list
        /// order. The first trimmed non-blank value wins, and DBNull reads as blank. With
        /// CompanyName mapped to an empty column and Company mapped to a column holding "Sales", a
        /// call with ("CompanyName", "Company") returns "Sales". Returns an empty string when the
        /// row is null or nothing matches.
        /// </summary>
        private string GetMappedValue(DataRow row, params string[] vcardTargets)
        {
            if (row == null || Program.lstMapping == null)
                return string.Empty;

            foreach (string target in vcardTargets)
            {
                foreach (MappingClass m in Program.lstMapping)
                {
                    if (m == null || string.IsNullOrWhiteSpace(m.ExcelColumn) || string.IsNullOrWhiteSpace(m.VCardColumn))
                        continue;
                    if (!string.Equals(m.VCardColumn, target, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (!Program.dtt.Columns.Contains(m.ExcelColumn))
                        continue;

                    string value = Convert.ToString(row[m.ExcelColumn]).Trim();
                    if (!string.IsNullOrWhiteSpace(value))
                        return value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Blank or whitespace values show as a dash, like the empty preview rows.
        /// </summary>
        private string ToDisplay(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? "-" : value;
        }

        /// <summary>
        /// Shared by all language menu items. The item's text is stored in Program both lower-cased
        /// and as shown, before the texts are reloaded.
        /// </summary>
        private void languageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem menu)
            {
                string menuText = menu.Text;

                Program.language_Text = menuText.ToLower();
                Program.language_Text_Full = menuText;
                ChangeLanguage();
            }
        }
        /// <summary>
        /// Re-applies the current language to the window. For each top-level menu and its direct
        /// submenu items: when the Program.pickFromTag / Program.tempFromText condition holds and
        /// Tag is empty, the current text is kept in Tag and then translated. Otherwise the text is
        /// translated from Tag, so later passes start from the stored text rather than an already
        /// translated one. All of the form's controls, except one named drpLanguage, are then
        /// passed to Program.setText, and the toolbar to Program.setAllControls. The mapping grid
        /// headers are refreshed, and Program.pickFromTag is true on exit.
        /// </summary>
        void ChangeLanguage()
        {
            Program.tempFromText = false;

            // The loader's cached dictionaries are cleared so that texts are read for the newly
            // chosen language.
            LanguageLoader.languageDictionaries.Clear();
            foreach (ToolStripMenuItem item in menuStrip1.Items)
            {
                foreach (ToolStripItem mItem in item.DropDownItems)
                {
                    if (mItem is ToolStripMenuItem)
                    {
                        if ((!Program.pickFromTag || Program.tempFromText) && (mItem.Tag == null || string.IsNullOrEmpty(mItem.Tag.ToString())))
                        {
                            if (mItem.Tag == null || string.IsNullOrEmpty(mItem.Tag.ToString()))
                                mItem.Tag = mItem.Text;

                            mItem.Text = LanguageLoader.returnLanguageText(mItem.Text.Trim());
                        }
                        else
                            mItem.Text = LanguageLoader.returnLanguageText(mItem.Tag.ToString().Trim());
                    }
                }

                if ((!Program.pickFromTag || Program.tempFromText) && (item.Tag == null || string.IsNullOrEmpty(item.Tag.ToString())))
                {
                    if (item.Tag == null || string.IsNullOrEmpty(item.Tag.ToString()))

                        item.Tag = item.Text;

                    item.Text = LanguageLoader.returnLanguageText(item.Text.Trim());
                }
                else
                    item.Text = LanguageLoader.returnLanguageText(item.Tag.ToString().Trim());
            }


            Program.arrControls.Clear();
            Program.arrControls.Add(this);
            foreach (Control t in Program.arrControls)
            {
                Program.addAllControls(t);
            }
            foreach (Control t in Program.arrAllControls)
            {
                if (t.Name != "drpLanguage")
                    Program.setText(t, t.Text);
            }

            Program.arrControls.Clear();
            Program.arrControls.Add(toolStrip1);
            foreach (Control t in Program.arrControls)
            {
                Program.setAllControls(t);
            }
            Program.tempFromText = true;
            Program.updateHeadersDataGridView(dataGridView1);
            // The summary line is rebuilt only when a file is loaded.
            if (!string.IsNullOrWhiteSpace(Program.ExcelFileName))
                UpdateTopDataSummary();

            Program.pickFromTag = true;
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Commits the grid, then writes the mapping to a chosen file, one line per mapping. Each
        /// line has six tab-separated fields: source column, target, IsCustom, field type,
        /// AllowMultiple and separator, for example Mobile, MobileTelephoneNumber, False, Text,
        /// False and a comma. Text fields are escaped so tabs and line breaks inside them cannot
        /// split a line. Encoding.UTF8 writes a byte order mark, which the UTF-8 read in
        /// LoadMappingProfile skips. Errors are shown in a message box.
        /// </summary>
        private void SaveMappingProfile()
        {
            try
            {
                CommitMappingsFromGrid();
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Mapping Profile (*.map)|*.map|Text Files (*.txt)|*.txt";
                sfd.FileName = "mapping_profile.map";
                if (sfd.ShowDialog() != DialogResult.OK)
                    return;

                List<string> lines = new List<string>();
                foreach (MappingClass mapping in Program.lstMapping)
                {
                    if (mapping == null)
                        continue;
                    string excelColumn = EscapeMapValue(mapping.ExcelColumn);
                    string vcardColumn = EscapeMapValue(mapping.VCardColumn);
                    string isCustom = mapping.IsCustom ? "True" : "False";
                    string fieldType = EscapeMapValue(string.IsNullOrWhiteSpace(mapping.CustomFieldType) ? "Text" : mapping.CustomFieldType);
                    string allowMultiple = mapping.AllowMultiple ? "True" : "False";
                    string separator = EscapeMapValue(string.IsNullOrWhiteSpace(mapping.Separator) ? "," : mapping.Separator);
                    lines.Add(excelColumn + "\t" + vcardColumn + "\t" + isCustom + "\t" + fieldType + "\t" + allowMultiple + "\t" + separator);
                }

                File.WriteAllLines(sfd.FileName, lines.ToArray(), Encoding.UTF8);
                MessageBox.Show("Mapping profile saved.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save mapping profile." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Applies a saved profile to the current grid and needs a loaded table. Blank lines and
        /// lines with fewer than two fields are skipped, and each line splits into at most six
        /// fields. Names match ignoring case, and a later line for the same column replaces an
        /// earlier one. Every grid row is set: columns absent from the file go back to "Please
        /// Select" but keep their hidden settings. Unknown targets, such as custom X- names, are
        /// added to the combo first. IsCustom and AllowMultiple are stored raw, while type and
        /// separator are unescaped; missing fields get defaults. The method ends with a commit.
        /// </summary>
        private void LoadMappingProfile()
        {
            try
            {
                if (Program.dtt == null || Program.dtt.Columns.Count == 0)
                {
                    MessageBox.Show("Please load Excel/CSV first.");
                    return;
                }

                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "Mapping Profile (*.map)|*.map|Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
                if (ofd.ShowDialog() != DialogResult.OK)
                    return;

                Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                Dictionary<string, string[]> metaMap = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                string[] lines = File.ReadAllLines(ofd.FileName, Encoding.UTF8);
                foreach (string line in lines)
                {
                    if (string.IsNullOrWhiteSpace(line))
                        continue;
                    string[] parts = line.Split(new[] { '\t' }, 6);
                    if (parts.Length < 2)
                        continue;

                    string excelColumn = UnescapeMapValue(parts[0]).Trim();
                    string vcardColumn = UnescapeMapValue(parts[1]).Trim();
                    if (excelColumn != string.Empty && vcardColumn != string.Empty)
                    {
                        map[excelColumn] = vcardColumn;
                        metaMap[excelColumn] = parts;
                    }
                }

                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    if (row.IsNewRow || row.Cells["InputField"].Value == null)
                        continue;
                    string excelColumn = row.Cells["InputField"].Value.ToString();
                    string mapped = map.ContainsKey(excelColumn) ? map[excelColumn] : "Please Select";
                    EnsureVCardOptionExists(mapped);
                    row.Cells["VCardField"].Value = mapped;

                    if (metaMap.ContainsKey(excelColumn))
                    {
                        string[] m = metaMap[excelColumn];
                        row.Cells["IsCustom"].Value = m.Length >= 3 ? m[2] : "False";
                        row.Cells["CustomFieldType"].Value = m.Length >= 4 ? UnescapeMapValue(m[3]) : "Text";
                        row.Cells["AllowMultiple"].Value = m.Length >= 5 ? m[4] : "False";
                        row.Cells["Separator"].Value = m.Length >= 6 ? UnescapeMapValue(m[5]) : ",";
                    }
                }

                CommitMappingsFromGrid();
                MessageBox.Show("Mapping profile loaded.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to load mapping profile." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Backslashes are doubled first, so the backslashes added later for tab, carriage return
        /// and newline are not doubled again.
        /// </summary>
        private string EscapeMapValue(string value)
        {
            if (value == null) return string.Empty;
            return value.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Works in one left-to-right pass, so an escaped backslash is consumed before the next
        /// character can be read as an escape. The two characters backslash and n are saved as
        /// backslash, backslash, n and read back as backslash and n, not as a newline.
        /// </summary>
        private string UnescapeMapValue(string value)
        {
            if (value == null) return string.Empty;
            return System.Text.RegularExpressions.Regex.Replace(value, @"\\([\\trn])",
                m => m.Value == "\\t" ? "\t" : m.Value == "\\r" ? "\r" : m.Value == "\\n" ? "\n" : "\\");
        }

        /// <summary>
        /// Builds the list-based mapping panel inside the group box, once, and hides the designer's
        /// combo boxes, labels and arrow pictures. The layout has header labels in a 26 px row, the
        /// two lists filling the middle row, and a 44 px button row spanning both columns. Adding
        /// btnAutoMap to the flow panel moves it out of the group box. Double-clicking either list,
        /// or clicking the add button, applies the selected pair. The target list shows every
        /// option except "Please Select".
        /// </summary>
        private void SetupEasyMappingUI()
        {
            if (groupBox1 == null || lstInputFields != null) // already built once
                return;

            // Hide the old single-pair mapping controls
            drpInput.Visible = false;
            drpOutput.Visible = false;
            label1.Visible = false;
            label2.Visible = false;
            pictureBox1.Visible = false;
            pictureBox2.Visible = false;

            // Clean mapping header styling
            groupBox1.Padding = new Padding(8);

            lblInputList = new Label();
            lblInputList.Text = "Excel Fields";
            lblInputList.AutoSize = false;
            lblInputList.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            lblInputList.TextAlign = ContentAlignment.MiddleLeft;
            lblInputList.Dock = DockStyle.Fill;
            lblInputList.Padding = new Padding(8, 0, 0, 0);
            lblInputList.BackColor = Color.FromArgb(0, 120, 215);
            lblInputList.ForeColor = Color.White;

            lblOutputList = new Label();
            lblOutputList.Text = "VCard Fields";
            lblOutputList.AutoSize = false;
            lblOutputList.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            lblOutputList.TextAlign = ContentAlignment.MiddleLeft;
            lblOutputList.Dock = DockStyle.Fill;
            lblOutputList.Padding = new Padding(8, 0, 0, 0);
            lblOutputList.BackColor = Color.FromArgb(0, 120, 215);
            lblOutputList.ForeColor = Color.White;

            lstInputFields = new ListBox();
            lstInputFields.Font = new Font("Segoe UI", 9f);
            lstInputFields.Dock = DockStyle.Fill;
            lstInputFields.BorderStyle = BorderStyle.FixedSingle;
            lstInputFields.IntegralHeight = false; // full-height fill
            lstInputFields.BackColor = Color.White;
            lstInputFields.SelectionMode = SelectionMode.One;
            lstInputFields.DoubleClick += (s, e) => ApplySelectedMapping();

            lstVCardFields = new ListBox();
            lstVCardFields.Font = new Font("Segoe UI", 9f);
            lstVCardFields.Dock = DockStyle.Fill;
            lstVCardFields.BorderStyle = BorderStyle.FixedSingle;
            lstVCardFields.IntegralHeight = false; // full-height fill
            lstVCardFields.BackColor = Color.White;
            lstVCardFields.SelectionMode = SelectionMode.One;
            lstVCardFields.DoubleClick += (s, e) => ApplySelectedMapping();

            btnAddSelectedMapping = new Button();
            btnAddSelectedMapping.Text = "Add Selected Mapping";
            btnAddSelectedMapping.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            btnAddSelectedMapping.AutoSize = true;
            btnAddSelectedMapping.Height = 34;
            btnAddSelectedMapping.Padding = new Padding(12, 4, 12, 4);
            btnAddSelectedMapping.FlatStyle = FlatStyle.Flat;
            btnAddSelectedMapping.FlatAppearance.BorderSize = 0;
            btnAddSelectedMapping.BackColor = Color.FromArgb(0, 120, 215);
            btnAddSelectedMapping.ForeColor = Color.White;
            btnAddSelectedMapping.Click += (s, e) => ApplySelectedMapping();
            btnAutoMap.FlatStyle = FlatStyle.Flat;
            btnAutoMap.FlatAppearance.BorderSize = 0;
            btnAutoMap.BackColor = Color.FromArgb(30, 144, 255);
            btnAutoMap.ForeColor = Color.White;
            btnAutoMap.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            btnAutoMap.AutoSize = true;
            btnAutoMap.Height = 34;
            btnAutoMap.Padding = new Padding(12, 4, 12, 4);

            easyMapLayout = new TableLayoutPanel();
            easyMapLayout.Dock = DockStyle.Fill;
            easyMapLayout.ColumnCount = 2;
            easyMapLayout.RowCount = 3;
            easyMapLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            easyMapLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            easyMapLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
            easyMapLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            easyMapLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 44f));

            FlowLayoutPanel buttonFlow = new FlowLayoutPanel();
            buttonFlow.Dock = DockStyle.Fill;
            buttonFlow.FlowDirection = FlowDirection.LeftToRight;
            buttonFlow.WrapContents = false;
            buttonFlow.Padding = new Padding(0, 4, 0, 0);
            buttonFlow.Controls.Add(btnAutoMap);
            buttonFlow.Controls.Add(btnAddSelectedMapping);

            easyMapLayout.Controls.Add(lblInputList, 0, 0);
            easyMapLayout.Controls.Add(lblOutputList, 1, 0);
            easyMapLayout.Controls.Add(lstInputFields, 0, 1);
            easyMapLayout.Controls.Add(lstVCardFields, 1, 1);
            easyMapLayout.Controls.Add(buttonFlow, 0, 2);
            easyMapLayout.SetColumnSpan(buttonFlow, 2);

            groupBox1.Controls.Add(easyMapLayout);
            easyMapLayout.BringToFront();

            // Target field catalog
            lstVCardFields.Items.Clear();
            foreach (string option in vCardFieldOptions)
            {
                if (!string.Equals(option, "Please Select", StringComparison.OrdinalIgnoreCase))
                    lstVCardFields.Items.Add(option);
            }
        }

        /// <summary>
        /// Clears the list, then adds every source column name, blank names included. The list
        /// stays empty when no table is loaded.
        /// </summary>
        private void PopulateInputFieldList()
        {
            if (lstInputFields == null)
                return;

            lstInputFields.Items.Clear();
            if (Program.dtt == null)
                return;

            foreach (DataColumn col in Program.dtt.Columns)
            {
                lstInputFields.Items.Add(col.ColumnName);
            }
        }

        /// <summary>
        /// Maps the selected source field to the selected target on the first grid row whose input
        /// name matches, ignoring case. Choosing "Custom Field..." opens the dialog, and the row
        /// stays as it was if the dialog is cancelled or the name is invalid. Any other target
        /// resets the hidden settings to non-custom defaults, so switching away from a custom field
        /// clears them. The grid write raises CellValueChanged, but the custom field handler
        /// ignores it because the value is not "Custom Field...". A selected field with no grid row
        /// shows a message.
        /// </summary>
        private void ApplySelectedMapping()
        {
            if (lstInputFields == null || lstVCardFields == null)
                return;

            if (lstInputFields.SelectedItem == null || lstVCardFields.SelectedItem == null)
            {
                MessageBox.Show("Please select one Excel field and one VCard field.");
                return;
            }

            string excelField = lstInputFields.SelectedItem.ToString();
            string vcardField = lstVCardFields.SelectedItem.ToString();

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.IsNewRow || row.Cells["InputField"].Value == null)
                    continue;

                if (string.Equals(Convert.ToString(row.Cells["InputField"].Value), excelField, StringComparison.OrdinalIgnoreCase))
                {
                    if (string.Equals(vcardField, "Custom Field...", StringComparison.OrdinalIgnoreCase))
                    {
                        CustomFieldConfig cfg = PromptCustomFieldConfig();
                        if (cfg == null || string.IsNullOrWhiteSpace(cfg.FieldName))
                            return;
                        ApplyCustomConfigToRow(row, cfg);
                    }
                    else
                    {
                        EnsureVCardOptionExists(vcardField);
                        row.Cells["VCardField"].Value = vcardField;
                        row.Cells["IsCustom"].Value = "False";
                        row.Cells["CustomFieldType"].Value = "Text";
                        row.Cells["AllowMultiple"].Value = "False";
                        row.Cells["Separator"].Value = ",";
                    }

                    CommitMappingsFromGrid();
                    UpdateTopDataSummary();
                    return;
                }
            }

            MessageBox.Show("Selected input field is not available in mapping grid.");
        }

        /// <summary>
        /// Opens the custom field dialog when a VCardField cell changes to "Custom Field...". The
        /// flag is set after the dialog returns and before the row is written, because those writes
        /// raise this event again. Cancelling, or entering an invalid name, puts the row back to
        /// "Please Select" with IsCustom set to False; otherwise the chosen settings are written.
        /// The grid is committed afterwards in both cases.
        /// </summary>
        private void dataGridView1_CellValueChanged_CustomField(object sender, DataGridViewCellEventArgs e)
        {
            if (suppressCustomFieldPrompt || e.RowIndex < 0 || dataGridView1.Columns[e.ColumnIndex].Name != "VCardField")
                return;

            string value = Convert.ToString(dataGridView1.Rows[e.RowIndex].Cells["VCardField"].Value);
            if (!string.Equals(value, "Custom Field...", StringComparison.OrdinalIgnoreCase))
                return;

            CustomFieldConfig cfg = PromptCustomFieldConfig();
            suppressCustomFieldPrompt = true;
            if (cfg == null || string.IsNullOrWhiteSpace(cfg.FieldName))
            {
                dataGridView1.Rows[e.RowIndex].Cells["VCardField"].Value = "Please Select";
                dataGridView1.Rows[e.RowIndex].Cells["IsCustom"].Value = "False";
            }
            else
            {
                ApplyCustomConfigToRow(dataGridView1.Rows[e.RowIndex], cfg);
            }
            suppressCustomFieldPrompt = false;
            CommitMappingsFromGrid();
        }

        /// <summary>
        /// Shows a modal dialog built in code and returns the chosen settings, or null on cancel or
        /// an invalid name. The using declaration disposes the dialog when the method returns,
        /// after its controls have been read. The separator list is enabled only while Multiple
        /// Values is checked, but its selection (a comma by default) is returned either way. The
        /// preview line follows the name as it is typed.
        /// </summary>
        private CustomFieldConfig PromptCustomFieldConfig()
        {
            using Form dialog = new Form();
            dialog.Text = "Add Custom vCard Field";
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.MinimizeBox = false;
            dialog.MaximizeBox = false;
            dialog.ClientSize = new Size(430, 240);
            dialog.Font = new Font("Segoe UI", 9f);

            Label lblName = new Label { Text = "Field Name:", Left = 16, Top = 18, Width = 90 };
            TextBox txtName = new TextBox { Left = 112, Top = 14, Width = 290, Text = "X-CUSTOM" };

            Label lblType = new Label { Text = "Field Type:", Left = 16, Top = 52, Width = 90 };
            ComboBox cmbType = new ComboBox { Left = 112, Top = 48, Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbType.Items.AddRange(new object[] { "Text", "Date", "URL", "Phone", "Email", "Number" });
            cmbType.SelectedIndex = 0;

            GroupBox grpValue = new GroupBox { Text = "Applies To", Left = 16, Top = 80, Width = 386, Height = 70 };
            RadioButton rbSingle = new RadioButton { Text = "Single Value", Left = 14, Top = 28, Width = 110, Checked = true };
            RadioButton rbMulti = new RadioButton { Text = "Multiple Values", Left = 136, Top = 28, Width = 120 };
            Label lblSep = new Label { Text = "Separator:", Left = 258, Top = 30, Width = 62 };
            ComboBox cmbSep = new ComboBox { Left = 323, Top = 26, Width = 50, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbSep.Items.AddRange(new object[] { ",", ";", "|" });
            cmbSep.SelectedIndex = 0;
            cmbSep.Enabled = false;
            rbMulti.CheckedChanged += (s, e) => cmbSep.Enabled = rbMulti.Checked;

            grpValue.Controls.Add(rbSingle);
            grpValue.Controls.Add(rbMulti);
            grpValue.Controls.Add(lblSep);
            grpValue.Controls.Add(cmbSep);

            Label lblPreview = new Label { Text = "Preview: X-CUSTOM:12345", Left = 16, Top = 160, Width = 386 };
            EventHandler updatePreview = (s, e) =>
            {
                string fieldName = NormalizeCustomFieldName(txtName.Text);
                lblPreview.Text = "Preview: " + fieldName + ":12345";
            };
            txtName.TextChanged += updatePreview;
            updatePreview(null, null);

            Button btnOk = new Button { Text = "OK", Left = 246, Top = 190, Width = 75, DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", Left = 327, Top = 190, Width = 75, DialogResult = DialogResult.Cancel };

            dialog.Controls.Add(lblName);
            dialog.Controls.Add(txtName);
            dialog.Controls.Add(lblType);
            dialog.Controls.Add(cmbType);
            dialog.Controls.Add(grpValue);
            dialog.Controls.Add(lblPreview);
            dialog.Controls.Add(btnOk);
            dialog.Controls.Add(btnCancel);

            dialog.AcceptButton = btnOk;
            dialog.CancelButton = btnCancel;

            if (dialog.ShowDialog(this) != DialogResult.OK)
                return null;

            string fieldNameFinal = NormalizeCustomFieldName(txtName.Text);
            // After normalising, the name must keep the X- prefix and have at least one more
            // character: an empty text box normalises to "X-", which has length 2 and is rejected.
            if (!fieldNameFinal.StartsWith("X-", StringComparison.OrdinalIgnoreCase) || fieldNameFinal.Length < 3)
            {
                MessageBox.Show("Custom field must start with X- and contain valid characters.");
                return null;
            }

            return new CustomFieldConfig
            {
                FieldName = fieldNameFinal,
                FieldType = Convert.ToString(cmbType.SelectedItem),
                AllowMultiple = rbMulti.Checked,
                Separator = Convert.ToString(cmbSep.SelectedItem)
            };
        }

        /// <summary>
        /// Upper-cases the name, turns spaces and underscores into hyphens, ensures an X- prefix
        /// and keeps only A–Z, 0–9 and hyphens. A leading X without a hyphen gets one, so "xgst"
        /// gives "X-GST". Any other name gets X- in front, so "loyalty id" gives "X-LOYALTY-ID".
        /// "x_ref#1" becomes "X-REF#1" and then "X-REF1" once the # is dropped.
        /// </summary>
        private string NormalizeCustomFieldName(string field)
        {
            string cleaned = field.Trim().ToUpperInvariant().Replace(" ", "-").Replace("_", "-");
            if (!cleaned.StartsWith("X-"))
            {
                if (cleaned.StartsWith("X"))
                    cleaned = "X-" + cleaned.Substring(1);
                else
                    cleaned = "X-" + cleaned;
            }

            StringBuilder sb = new StringBuilder();
            foreach (char ch in cleaned)
            {
                if ((ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9') || ch == '-')
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A combo cell's value must be one of the column's items, or the grid raises DataError.
        /// Values from a profile or the custom dialog are therefore added when missing, compared
        /// ignoring case. Added items last until SetupMappingGrid recreates the column.
        /// </summary>
        private void EnsureVCardOptionExists(string value)
        {
            if (string.IsNullOrWhiteSpace(value) || dataGridView1.Columns["VCardField"] == null)
                return;

            DataGridViewComboBoxColumn combo = dataGridView1.Columns["VCardField"] as DataGridViewComboBoxColumn;
            if (combo == null)
                return;

            bool exists = false;
            foreach (object item in combo.Items)
            {
                if (string.Equals(Convert.ToString(item), value, StringComparison.OrdinalIgnoreCase))
                {
                    exists = true;
                    break;
                }
            }

            if (!exists)
                combo.Items.Add(value);
        }

        /// <summary>
        /// Suppresses the grid's default error dialog, for example for a cell value that is not
        /// among the combo's items.
        /// </summary>
        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        /// <summary>
        /// Writes the custom settings into the row's five cells as the strings
        /// CommitMappingsFromGrid parses, defaulting to Text and a comma. It also makes sure the
        /// combo offers the name and records the settings under the source column name.
        /// </summary>
        private void ApplyCustomConfigToRow(DataGridViewRow row, CustomFieldConfig cfg)
        {
            if (row == null || cfg == null)
                return;

            EnsureVCardOptionExists(cfg.FieldName);
            row.Cells["VCardField"].Value = cfg.FieldName;
            row.Cells["IsCustom"].Value = "True";
            row.Cells["CustomFieldType"].Value = string.IsNullOrWhiteSpace(cfg.FieldType) ? "Text" : cfg.FieldType;
            row.Cells["AllowMultiple"].Value = cfg.AllowMultiple ? "True" : "False";
            row.Cells["Separator"].Value = string.IsNullOrWhiteSpace(cfg.Separator) ? "," : cfg.Separator;

            string excelColumn = Convert.ToString(row.Cells["InputField"].Value);
            if (!string.IsNullOrWhiteSpace(excelColumn))
                customFieldConfigs[excelColumn] = cfg;

            AppLogger.Info("Custom field mapped: " + cfg.FieldName + " <= " + excelColumn);
        }

        /// <summary>
        /// Gives the mapping group box half of panel1's width, at least 250 px, so a 1289 px panel
        /// gives 644. ApplyResponsiveLayout, called after this in MainForm_Load and on each resize,
        /// sets the width again unless panel1 has no width.
        /// </summary>
        private void SetMappingPanelDefaultSplit()
        {
            if (panel1 == null || groupBox1 == null)
                return;

            int half = panel1.ClientSize.Width / 2;
            if (half < 250)
                half = 250;
            groupBox1.Width = half;
        }

        /// <summary>
        /// Settings returned by the custom field dialog: an X- name normalised by
        /// NormalizeCustomFieldName, one of six type names, the multiple-values choice, and a
        /// separator that is a comma, semicolon or pipe.
        /// </summary>
        private class CustomFieldConfig
        {
            public string FieldName { get; set; }
            public string FieldType { get; set; }
            public bool AllowMultiple { get; set; }
            public string Separator { get; set; }
        }
    }
}
