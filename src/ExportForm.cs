/*
 * Turns the loaded spreadsheet rows into vCard files, either one file per contact or one combined
 * file, and drives the quick export window around that work. The button handler copies the chosen
 * options from ExportPreferences.Current into fields, then starts ExportVCards on a worker thread,
 * which only reads those fields and Program's table and mapping. For each row it builds a
 * VCardClass from the column mapping, then cleans, dedups, validates and names it. It then passes
 * the row to ExtractVCard, which saves an Aspose.Email MapiContact to a temp vCard file. The
 * reshape methods then rewrite that file's VERSION line, apply the target's line profile, and
 * append the extra properties, photo and folding. Progress flows back to the UI through SetValue,
 * and a summary goes to the optional log file and report.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

using System.IO;
using System.Text;

using Aspose.Email.Mapi;
using Aspose.Email;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Globalization;


namespace ExcelCsvToVCard
{
public partial class ExportForm : Form
{
    /// <summary>
    /// Line-level formatting profile built from the export target and type tokens in
    /// CaptureAdvancedExportOptions; when null, the TEL, EMAIL and ADR key builders fall back to
    /// "TYPE=" syntax and the compatibility formatter is not run.
    /// </summary>
    private VCardExportLineProfile _activeLineProfile;
    private bool _nameOrderLastFirst;
    private bool _writeEmptyVCardFields;
    private bool _combineFirstLastName;
    /// <summary>
    /// Reset to zero at the start of every export and counted in the loop; read again by the log
    /// and report summaries.
    /// </summary>
    private int _skippedExistingFiles;
    /// <summary>
    /// When true, MaybeFoldVCard folds each finished card's text, including the appended photo
    /// line.
    /// </summary>
    private bool _vCardLineFolding;

    /// <summary>
    /// Shared handler for all five target radios. The IsHandleCreated guard skips changes made
    /// before the window exists. Changes made during Load still run, so ticking a radio there
    /// writes the textbox back into the preferences.
    /// </summary>
    private void ExportTargetRadioChanged(object sender, EventArgs e)
    {
        if (!IsHandleCreated) return;
        SyncMainUiToPreferences();
        UpdateVCardVersionLabel();
    }

    private void UpdateVCardVersionLabel()
    {
        // Called from the radio handler, from Load and after the advanced dialog, so the label may
        // not be built yet.
        if (lblVCardVersionInfo == null) return;
        var p = ExportPreferences.Current;
        // The label shows the same version string that btnExport_Click later maps onto the VERSION
        // line.
        var eff = p.GetEffectiveVCardVersion();
        if (p.OverrideVCardVersion)
            lblVCardVersionInfo.Text = "vCard version: " + eff + " (manual — change in Advanced → Format)";
        else
            lblVCardVersionInfo.Text = "vCard version: " + eff + " (automatic for this export target)";
    }
    public ExportForm()
    {
        // Handlers are attached only after InitializeComponent, so the designer's default tick on
        // the Google radio does not fire them.
        InitializeComponent();
        rbCompatOutlook.CheckedChanged += ExportTargetRadioChanged;
        rbCompatGoogle.CheckedChanged += ExportTargetRadioChanged;
        rbCompatIPhone.CheckedChanged += ExportTargetRadioChanged;
        rbCompatAndroid.CheckedChanged += ExportTargetRadioChanged;
        rbCompatMac.CheckedChanged += ExportTargetRadioChanged;
    }

    /// <summary>
    /// Path of this export's log file, or empty when logging is off; AppendLog and the summary
    /// writers treat empty as "do not log".
    /// </summary>
    private string logFile = string.Empty;
    private string OutputLocationLogs = string.Empty;
    /// <summary>
    /// Compared case-sensitively with "Skip" and "Replace"; any other value exports every row to
    /// its own file while still recording keys.
    /// </summary>
    private string duplicateMode = "Skip";
    /// <summary>
    /// Only its "From Folder Match" prefix changes behaviour; other text leaves each row's mapped
    /// photo path as it is.
    /// </summary>
    private string photoMode = "From Excel Path";
    private string photoFolderPath = string.Empty;
    private bool exportOnlyValidRows = false;
    private bool _exportWriteLogFile = true;
    private bool _splitMultiValue = true;
    private bool _trimSpaces = true;
    private bool _removeEmptyContacts;
    private bool _includePhoto = true;
    private bool _fixInvalidChars = true;
    private bool _generateExportReport = true;
    private bool _openFolderAfterExport = true;
    /// <summary>
    /// 0 lets the line profile pick the date layout; 1 and 2 force the layouts in
    /// FormatParsedDateForVCard.
    /// </summary>
    private int _dateFormatChoice;

    /// <summary>
    /// Switch value for ResolveFileBaseNameForExport: 1 first/last, 2 company, 3 e-mail local part,
    /// 4 custom column, anything else the display name.
    /// </summary>
    private int _fileNamingIndex;
    private string _customNamingColumnName = string.Empty;

    public string ExcelFileName = string.Empty;
    private string OutputLocation = string.Empty;

    /// <summary>
    /// Whole replacement line written over the temp card's VERSION line; reset from the effective
    /// version before each export starts.
    /// </summary>
    private string version = "VERSION:2.1";
    /// <summary>
    /// When true, cards are gathered in sbSingleVCard and written once after the loop, instead of
    /// one copy per contact.
    /// </summary>
    private bool isSingleVCF = false;

    private void btnBrowseOutput_Click(object sender, EventArgs e)
    {
        // Any failure of the folder dialog is ignored and leaves the previous folder in place.
        try
        {
            if (folderBrowserDialog1.ShowDialog() != DialogResult.OK) return;
            // Both the export folder and the log folder follow the chosen folder.
            OutputLocation = folderBrowserDialog1.SelectedPath;
            txtOutput.Text = OutputLocation;
            OutputLocationLogs = folderBrowserDialog1.SelectedPath;
        }
        catch { }
    }

    /// <summary>
    /// Base folder for the per-contact temp files; ExtractVCard joins "tempfiles" directly onto it.
    /// </summary>
    string tempFolder = Path.GetTempPath();
    /// <summary>
    /// Kept so btnExport_Click can refuse a second export while this one is still running.
    /// </summary>
    private Thread exportThread;
    /// <summary>
    /// Cleared at the start of each export so a second run does not repeat the first run's cards.
    /// </summary>
    private StringBuilder sbSingleVCard = new StringBuilder();
    /// <summary>
    /// Compared case-insensitively with "Skip" and "Rename"; any other value lets File.Copy
    /// overwrite the existing file.
    /// </summary>
    private string _fileExistsMode = "Overwrite";

    /// <summary>
    /// Writes the radio choice and output folder into the shared preferences. It runs before every
    /// export and on every radio change, so the preferences always match what the window shows.
    /// </summary>
    internal void SyncMainUiToPreferences()
    {
        var p = ExportPreferences.Current;
        // The radios form one group, so at most one is ticked; when none is, the final else treats
        // the choice as Google Contacts.
        if (rbCompatOutlook.Checked)
            p.CompatibilityFamily = VCardCompatibilityFamily.Outlook;
        else if (rbCompatGoogle.Checked)
            p.CompatibilityFamily = VCardCompatibilityFamily.GoogleContacts;
        else if (rbCompatIPhone.Checked)
            p.CompatibilityFamily = VCardCompatibilityFamily.IPhone;
        else if (rbCompatAndroid.Checked)
            p.CompatibilityFamily = VCardCompatibilityFamily.Android;
        else if (rbCompatMac.Checked)
            p.CompatibilityFamily = VCardCompatibilityFamily.MacICloud;
        else
            p.CompatibilityFamily = VCardCompatibilityFamily.GoogleContacts;

        // Without a manual override, the version follows the target, so switching radios also
        // switches the vCard version.
        if (!p.OverrideVCardVersion)
            p.VCardVersion = VCardExportTargeting.RecommendedVersion(p.CompatibilityFamily);

        // Trims the folder so a value with stray spaces is stored clean.
        p.OutputFolder = txtOutput != null ? txtOutput.Text.Trim() : string.Empty;
    }

    /// <summary>
    /// Pushes the stored preferences into the radios and folder box. Used by Load, once normally
    /// and again after main-screen values are applied.
    /// </summary>
    private void ApplyPreferencesToMainUi()
    {
        var p = ExportPreferences.Current;
        // Read before the radios change: ticking a radio fires ExportTargetRadioChanged, which
        // copies the current textbox over p.OutputFolder and would otherwise lose the stored
        // folder.
        string outputFolder = p.OutputFolder;
        if (!p.OverrideVCardVersion)
            p.VCardVersion = VCardExportTargeting.RecommendedVersion(p.CompatibilityFamily);
        // Any family without its own radio, Google included, lands on the Google radio.
        switch (p.CompatibilityFamily)
        {
            case VCardCompatibilityFamily.Outlook:
                rbCompatOutlook.Checked = true;
                break;
            case VCardCompatibilityFamily.IPhone:
                rbCompatIPhone.Checked = true;
                break;
            case VCardCompatibilityFamily.Android:
                rbCompatAndroid.Checked = true;
                break;
            case VCardCompatibilityFamily.MacICloud:
                rbCompatMac.Checked = true;
                break;
            default:
                rbCompatGoogle.Checked = true;
                break;
        }
        if (txtOutput != null) txtOutput.Text = outputFolder ?? string.Empty;
        // Keeps Program's CSV delimiter setting in step with the loaded preferences.
        Program.CsvUseAutoDelimiterDetect = p.CsvDelimiterAutoDetect;
        UpdateVCardVersionLabel();
    }

    /// <summary>
    /// The dialog gets this form and is disposed before the settings are read back; Cancel leaves
    /// the CSV settings, sheet and label untouched.
    /// </summary>
    private void btnAdvanced_Click(object sender, EventArgs e)
    {
        using (var dlg = new ExportAdvancedSettingsForm(this))
        {
            if (dlg.ShowDialog(this) != DialogResult.OK) return;
        }
        // The advanced dialog may change how CSV files are parsed, so Program's copies are
        // refreshed at once.
        Program.CsvUseAutoDelimiterDetect = ExportPreferences.Current.CsvDelimiterAutoDetect;
        Program.CsvFirstRowIsHeader = ExportPreferences.Current.FirstRowHeader;
        TryReloadWorksheetFromPrefsAfterAdvanced();
        UpdateVCardVersionLabel();
    }

    /// <summary>
    /// Loads the worksheet chosen in the advanced dialog, but only for .xlsx or .xls files. It only
    /// loads a sheet that is known, not empty and different from the sheet already loaded, so an
    /// unchanged choice does not reload.
    /// </summary>
    private void TryReloadWorksheetFromPrefsAfterAdvanced()
    {
        var p = ExportPreferences.Current;
        if (string.IsNullOrWhiteSpace(Program.ExcelFileName)) return;
        var ext = Path.GetExtension(Program.ExcelFileName).ToLowerInvariant();
        if (ext != ".xlsx" && ext != ".xls") return;
        var want = p.LastSelectedExcelSheet;
        if (string.IsNullOrWhiteSpace(want) || Program.sheetNames == null || Program.sheetNames.Count == 0) return;
        if (!Program.sheetNames.Contains(want)) return;
        if (string.Equals(want, Program.selectedSheet, StringComparison.Ordinal)) return;
        Program.TryLoadExcelWorksheet(Program.ExcelFileName, want);
    }

    /// <summary>
    /// Checks the inputs on the UI thread and copies every option into fields before the worker
    /// thread starts, so the worker never reads the live preferences.
    /// </summary>
    private void btnExport_Click(object sender, EventArgs e)
    {
        try
        {
            // Clicks while an export thread is alive are ignored instead of starting a second
            // writer.
            if (exportThread != null && exportThread.IsAlive) return;
            SyncMainUiToPreferences();
            var p = ExportPreferences.Current;

            // A sheet stored in the preferences wins over the loaded sheet only if the workbook
            // still lists it.
            string exportSheet = Program.selectedSheet;
            if (Program.sheetNames != null && Program.sheetNames.Count > 0
                && !string.IsNullOrWhiteSpace(p.LastSelectedExcelSheet)
                && Program.sheetNames.Contains(p.LastSelectedExcelSheet))
                exportSheet = p.LastSelectedExcelSheet;

            if (!string.IsNullOrWhiteSpace(Program.ExcelFileName))
            {
                string ext = Path.GetExtension(Program.ExcelFileName).ToLowerInvariant();
                // The sheet is reloaded only for Excel files and only when it differs; a failed
                // load stops the export with the loader's error text.
                if ((ext == ".xlsx" || ext == ".xls")
                    && !string.IsNullOrWhiteSpace(exportSheet)
                    && !string.Equals(exportSheet, Program.selectedSheet, StringComparison.Ordinal))
                {
                    if (!Program.TryLoadExcelWorksheet(Program.ExcelFileName, exportSheet))
                    {
                        MessageBox.Show("Could not load the selected worksheet.\r\n" + (Program.LastExcelSheetLoadError ?? string.Empty));
                        return;
                    }
                }
            }

            // Snapshots name order, empty fields, file-exists mode, folding and the line profile;
            // the lines below copy the remaining options.
            CaptureAdvancedExportOptions();
            // Empty duplicate handling counts as "Skip".
            duplicateMode = string.IsNullOrWhiteSpace(p.DuplicateHandling) ? "Skip" : p.DuplicateHandling;
            photoMode = p.GetPhotoModeText();
            exportOnlyValidRows = p.ExportOnlyValidRows;
            _splitMultiValue = p.SplitMultiValue;
            _trimSpaces = p.TrimSpaces;
            _removeEmptyContacts = p.RemoveEmptyContacts;
            _includePhoto = p.IncludePhotoInVCard;
            _fixInvalidChars = p.FixInvalidChars;
            _generateExportReport = p.GenerateExportReport;
            _openFolderAfterExport = p.OpenFolderAfterExport;
            _dateFormatChoice = p.DateFormatIndex;
            _fileNamingIndex = p.FileNamingIndex;
            _customNamingColumnName = p.CustomNamingColumn ?? string.Empty;
            // An empty separator falls back to a comma; the worker uses this for multi-value
            // splitting and custom fields.
            Program.ExportMultiValueSeparator = string.IsNullOrEmpty(p.MultiValueSeparator) ? "," : p.MultiValueSeparator;
            Program.ignoreDuplicateContacts = duplicateMode == "Skip";
            isSingleVCF = p.SingleVcfFile;
            if (Program.ExcelFileName == string.Empty)
            {
                MessageBox.Show("Please load an Excel or CSV file first.");
                return;
            }

            if (txtOutput.Text == string.Empty)
            {
                MessageBox.Show("Please select output folder.");
                return;
            }
            OutputLocation = txtOutput.Text.Trim();
            OutputLocationLogs = OutputLocation;

            // Folder matching needs a real folder; when the stored one is missing the user is
            // asked, and the choice is saved back to the preferences.
            if (photoMode.StartsWith("From Folder Match", StringComparison.OrdinalIgnoreCase))
            {
                photoFolderPath = p.PhotoFolderPath ?? string.Empty;
                if (string.IsNullOrWhiteSpace(photoFolderPath) || !Directory.Exists(photoFolderPath))
                {
                    folderBrowserDialog1.Description = "Select photo folder for file-name matching";
                    if (folderBrowserDialog1.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(folderBrowserDialog1.SelectedPath))
                    {
                        MessageBox.Show("Please choose a valid photo folder, or switch photo mode to \"From Excel Path\".");
                        return;
                    }
                    photoFolderPath = folderBrowserDialog1.SelectedPath;
                    p.PhotoFolderPath = photoFolderPath;
                }
            }
            else
                photoFolderPath = string.Empty;

            lblMessage.Text = "Processing...please wait...";
            _exportWriteLogFile = p.GenerateLogFile;
            logFile = string.Empty;
            if (_exportWriteLogFile)
            {
                // The name gets three characters of a new GUID so successive runs usually write
                // separate logs.
                logFile = Path.Combine(OutputLocationLogs, "LogFile" + Guid.NewGuid().ToString().Substring(0, 3) + ".txt");
                // Collapses doubled backslashes after the first two characters, so a leading "\\"
                // of a network path stays intact while "C:\\out\\\\Log" becomes "C:\\out\\Log".
                logFile = logFile.Substring(0, 2) + logFile.Substring(2).Replace("\\\\", "\\");
                // A log that cannot be created only loses its opening line; later appends try
                // again and fail silently.
                try { File.WriteAllText(logFile, "Start Logging...", VCardLineFolder.Utf8NoBom); }
                catch { }
            }

            string ver = p.GetEffectiveVCardVersion();
            // Any effective version other than "2.1" or "4.0" is written as 3.0.
            if (ver == "2.1") version = "VERSION:2.1";
            else if (ver == "4.0") version = "VERSION:4.0";
            else version = "VERSION:3.0";

            // Sets the preset name that the next line writes to the app log.
            Program.ExportCompatibilityPreset = VCardExportTargeting.LoggingPresetName(p.CompatibilityFamily, ver);

            AppLogger.Info("Export profile: " + Program.ExportCompatibilityPreset + ", multi-value sep: " + Program.ExportMultiValueSeparator);

            // The worker runs on its own thread so the window keeps repainting; progress comes
            // back through SetValue.
            exportThread = new Thread(ExportVCards);
            exportThread.Start();
        }
        catch (Exception ex)
        {
            MessageBox.Show("Export failed." + Environment.NewLine + ex.Message);
        }
    }

    /// <summary>
    /// Runs on the worker thread and processes each row of a snapshot of the loaded table in a
    /// fixed order. The order is: map cells, split multi-values, build the full name, drop empty
    /// rows, dedup, resolve the photo, validate, choose the path, apply the file-exists rule, then
    /// write. Each row has its own try/catch, so one bad row only raises failedRows.
    /// </summary>
    private void ExportVCards()
    {
        try
        {
            AppLogger.Info("Export started.");
            string val;
            int i = 0;
            int j = 0;
            int pr = 1;
            int cntr = 0;
            int exportedCount = 0;
            int skippedDuplicates = 0;
            int replacedDuplicates = 0;
            int invalidRows = 0;
            int photoMatched = 0;
            int photoMissing = 0;
            int failedRows = 0;
            int customFieldsWritten = 0;
            int removedEmptyRows = 0;
            int totalRows = 0;
            _skippedExistingFiles = 0;
            sbSingleVCard.Clear();
            // Maps each duplicate key to the file path of the first row that claimed it; "Replace"
            // rows reuse that path.
            var dedupKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var sw = Stopwatch.StartNew();
            // ToTable copies the table's default view, so the export works on a fixed snapshot
            // that matches the view's filter and sort.
            Program.distinctTable = Program.dtt.DefaultView.ToTable();
            totalRows = Program.distinctTable.Rows.Count;
            // -3 asks SetValue to set the progress maximum to the snapshot's row count.
            SetValue(-3);

            for (i = 0; i < Program.distinctTable.Rows.Count; i++)
            {
                try
                {
                // In demo mode cntr counts every row looked at, including later-skipped ones, so
                // the loop stops after the first ten rows.
                if(Program.isDemo)
                {
                if (++cntr > 10)
                {
                    break;
                }
                }

                var obj = new VCardClass();
                string displayName = string.Empty;

                // Cells are read by position; each column's name is looked up in the mapping, and
                // unmapped columns give an empty vCard field that matches no case.
                for (j = 0; j < Program.distinctTable.Columns.Count; j++)
                {
                    var colName = Program.distinctTable.Columns[j].ColumnName;
                    var mappingItem = GetMappingItem(colName);
                    var v = mappingItem == null ? string.Empty : mappingItem.VCardColumn;
                    // Empty cells (DBNull gives "") are skipped, so only filled cells set a
                    // property; when two columns map to one property, the later filled one wins.
                    var cellVal = Program.distinctTable.Rows[i][j].ToString();
                    if (_trimSpaces) cellVal = cellVal.Trim();
                    if (cellVal != string.Empty)
                    {
                        val = cellVal;
                        switch (v)
                        {
                            // FullName always sets the display name; FirstName and LastName only
                            // fill it while it is still blank, so a full-name column wins whatever
                            // its position.
                            case "FullName":
                                obj.FullName = val;
                                displayName = val;
                                break;
                            case "FirstName":
                                obj.FirstName = val;
                                if (displayName.Trim() == string.Empty) displayName = val;
                                break;
                            case "MiddleName":
                                obj.MiddleName = val;
                                break;
                            case "LastName":
                                obj.LastName = val;
                                if (displayName.Trim() == string.Empty) displayName = val;
                                break;
                            case "NickName":
                                obj.NickName = val;
                                break;
                            case "BusinessAddressCity":
                                obj.BusinessAddressCity = val;
                                break;
                            case "EmailAddress":
                            case "Email":
                                obj.EmailAddress = val;
                                break;
                            case "EmailAddress2":
                            case "Email2":
                                obj.EmailAddress2 = val;
                                break;
                            case "EmailAddress3":
                            case "Email3":
                                obj.EmailAddress3 = val;
                                break;
                            case "JobTitle":
                                obj.JobTitle = val;
                                break;
                            case "MobileTelephoneNumber":
                            case "MobilePhone":
                                obj.MobileTelephoneNumber = val;
                                break;
                            case "CompanyName":
                            case "Company":
                                obj.CompanyName = val;
                                break;
                            case "BusinessAddress":
                                obj.BusinessAddress = val;
                                break;
                            case "BusinessAddressCountry":
                                obj.BusinessAddressCountry = val;
                                break;
                            case "BusinessAddressPostalCode":
                                obj.BusinessAddressPostalCode = val;
                                break;
                            case "BusinessAddressState":
                                obj.BusinessAddressState = val;
                                break;
                            case "BusinessAddressStreet":
                                obj.BusinessAddressStreet = val;
                                break;
                            case "BusinessFaxNumber":
                                obj.BusinessFaxNumber = val;
                                break;
                            case "BusinessTelephoneNumber":
                            case "BusinessPhone":
                                obj.BusinessTelephoneNumber = val;
                                break;
                            case "Department":
                                obj.Department = val;
                                break;
                            case "HomeAddress":
                                obj.HomeAddress = val;
                                break;
                            case "HomeAddressCity":
                                obj.HomeAddressCity = val;
                                break;
                            case "HomeAddressCountry":
                                obj.HomeAddressCountry = val;
                                break;
                            case "HomeAddressPostalCode":
                                obj.HomeAddressPostalCode = val;
                                break;
                            case "HomeAddressState":
                                obj.HomeAddressState = val;
                                break;
                            case "HomeAddressStreet":
                                obj.HomeAddressStreet = val;
                                break;
                            case "HomeFaxNumber":
                                obj.HomeFaxNumber = val;
                                break;
                            case "HomeTelephoneNumber":
                            case "HomePhone":
                                obj.HomeTelephoneNumber = val;
                                break;
                            case "OtherPhone":
                                obj.OtherTelephoneNumber = val;
                                break;
                            case "BusinessHomePage":
                            case "Website":
                                obj.BusinessHomePage = val;
                                break;
                            case "PersonalWebPage":
                                obj.PersonalWebPage = val;
                                break;
                            case "Notes":
                                obj.Notes = val;
                                break;
                            case "Birthday":
                                obj.Birthday = val;
                                break;
                            case "Anniversary":
                                obj.Anniversary = val;
                                break;
                            case "Categories":
                                obj.Categories = val;
                                break;
                            case "PhotoPath":
                            case "Photo":
                                obj.PhotoPath = val;
                                break;
                            case "Gender":
                                obj.Gender = val;
                                break;
                            case "Spouse":
                                obj.Spouse = val;
                                break;
                            case "Children":
                                obj.Children = val;
                                break;
                            case "Manager":
                                obj.Manager = val;
                                break;
                            case "Assistant":
                                obj.Assistant = val;
                                break;
                            case "OfficeLocation":
                                obj.OfficeLocation = val;
                                break;
                            case "OtherAddress":
                                obj.OtherAddress = val;
                                break;
                            case "X-GST":
                                obj.CustomGST = val;
                                break;
                            case "X-PAN":
                                obj.CustomPAN = val;
                                break;
                            case "X-AADHAAR":
                                obj.CustomAadhaar = val;
                                break;
                            case "X-CUSTOMER-ID":
                                obj.CustomCustomerId = val;
                                break;
                            case "X-REFERENCE":
                                obj.CustomReference = val;
                                break;
                            case "X-URL2":
                            case "URL2":
                                obj.CustomUrl2 = val;
                                break;
                            case "X-CUSTOM-1":
                                obj.CustomField1 = val;
                                break;
                            case "X-CUSTOM-2":
                                obj.CustomField2 = val;
                                break;
                            case "X-CUSTOM-3":
                                obj.CustomField3 = val;
                                break;
                            case "X-CUSTOM-4":
                                obj.CustomField4 = val;
                                break;
                            default:
                                // Unknown targets are kept only when the mapping is marked custom
                                // and the name starts with "X-"; all others are dropped.
                                if (mappingItem != null && mappingItem.IsCustom && v.StartsWith("X-", StringComparison.OrdinalIgnoreCase))
                                    AddCustomFieldEntry(obj, mappingItem, val);
                                break;
                        }
                    }
                }

                    ApplyStandardMultiSplit(obj, _splitMultiValue, Program.ExportMultiValueSeparator ?? ",");

                    if (_combineFirstLastName)
                    {
                        if (string.IsNullOrWhiteSpace(obj.FullName))
                        {
                            // Only used when no full name was mapped; "Ann" and empty last name
                            // give "Ann", and "Ann" with "Lee" gives "Ann Lee".
                            string combined = ((obj.FirstName ?? "").Trim() + " " + (obj.LastName ?? "").Trim()).Trim();
                            if (!string.IsNullOrWhiteSpace(combined))
                                obj.FullName = combined;
                        }
                    }

                    if (_removeEmptyContacts && IsExportRowEssentiallyEmpty(obj))
                    {
                        removedEmptyRows++;
                        AppendLog("Skipped empty row " + (i + 1).ToString());
                        continue;
                    }

                // The fallback name is displayName, or "VCard_7" for zero-based row 7 when it is
                // blank. It is stripped of bad characters, and "/" and spaces become "_", so "Ann
                // Lee" becomes "Ann_Lee".
                var nameForFileFallback = displayName;
                if (nameForFileFallback.Trim() == string.Empty)
                    nameForFileFallback = "VCard_" + i.ToString();
                nameForFileFallback = returnValidFileName(nameForFileFallback);
                nameForFileFallback = nameForFileFallback.Replace("/", "_").Replace(" ", "_");

                    string dupKey = GetDuplicateKey(obj);
                bool hasDupKey = !string.IsNullOrWhiteSpace(dupKey);
                // In Skip mode every later row with a seen key is dropped; rows without any key
                // are never treated as duplicates.
                if (hasDupKey && duplicateMode == "Skip" && dedupKeys.ContainsKey(dupKey))
                {
                    skippedDuplicates++;
                    AppendLog("Skipped duplicate row " + (i + 1).ToString() + " key: " + dupKey);
                    continue;
                }

                // With photos off the path is cleared so BuildPhotoLine adds nothing; in folder
                // mode a hit counts as matched, and a miss counts as missing only when a folder is
                // set.
                if (!_includePhoto)
                    obj.PhotoPath = string.Empty;
                else if (photoMode.StartsWith("From Folder Match", StringComparison.OrdinalIgnoreCase))
                {
                    var matched = ResolvePhotoByFolder(obj, photoFolderPath);
                    if (!string.IsNullOrWhiteSpace(matched))
                    {
                        obj.PhotoPath = matched;
                        photoMatched++;
                    }
                    else if (!string.IsNullOrWhiteSpace(photoFolderPath))
                        photoMissing++;
                }

                string validReason;
                // Invalid rows are dropped only with "export only valid rows"; otherwise they are
                // written with a warning in the log.
                if (!ValidateContact(obj, out validReason))
                {
                    if (exportOnlyValidRows)
                    {
                        invalidRows++;
                        AppendLog("Invalid row " + (i + 1).ToString() + ": " + validReason);
                        continue;
                    }
                    AppendLog("Warning row " + (i + 1).ToString() + ": " + validReason);
                }

                // In Replace mode the later row gets the earlier row's path, so its card
                // overwrites the earlier file; in single-file mode both cards stay in the combined
                // text.
                if (hasDupKey && duplicateMode == "Replace" && dedupKeys.ContainsKey(dupKey))
                {
                    obj.FileName = dedupKeys[dupKey];
                    replacedDuplicates++;
                }
                else
                {
                    obj.FileName = BuildVcfOutputFilePath(obj, nameForFileFallback, i);
                    // The key is claimed before the file-exists check, so a row skipped because
                    // its file exists still blocks later duplicates.
                    if (hasDupKey) dedupKeys[dupKey] = obj.FileName;
                }

                    // Skip leaves any existing file alone; Rename looks for a free "_1", "_2"...
                    // name. The check runs in single-file mode too, even though no per-contact
                    // file is written there.
                    if (string.Equals(_fileExistsMode, "Skip", StringComparison.OrdinalIgnoreCase) && File.Exists(obj.FileName))
                        {
                            _skippedExistingFiles++;
                            AppendLog("Skipped (file exists): " + obj.FileName);
                            continue;
                        }
                        if (string.Equals(_fileExistsMode, "Rename", StringComparison.OrdinalIgnoreCase) && File.Exists(obj.FileName))
                            obj.FileName = MakeUniqueVcfPath(obj.FileName);

                // False means the contact could not be built or written; the exception itself is
                // swallowed inside ExtractVCard.
                var ok = ExtractVCard(obj);

                    if (ok)
                    {
                        // pr counts successful writes only, so the bar never passes the row count
                        // set by -3.
                        SetValue(pr++);
                        exportedCount++;
                        if (obj.CustomFieldEntries != null)
                            customFieldsWritten += obj.CustomFieldEntries.Count;
                    }
                    else
                    {
                        failedRows++;
                        AppendLog("Failed export row " + (i + 1).ToString());
                    }
                }
                catch (Exception rowEx)
                {
                    failedRows++;
                    // A row exception goes to the log only, with its full stack trace, and the
                    // loop moves on to the next row.
                    try { if (!string.IsNullOrWhiteSpace(logFile)) File.AppendAllText(logFile, Environment.NewLine + rowEx.ToString(), VCardLineFolder.Utf8NoBom); } catch { }
                }
            }
                // All cards from sbSingleVCard are written once into a file whose name has three
                // GUID characters.
                if (isSingleVCF)
                {
                    string singleOut = Path.Combine(OutputLocation, "single_VCF_" + Guid.NewGuid().ToString().Substring(0, 3) + ".vcf");
                    File.WriteAllText(singleOut, sbSingleVCard.ToString(), VCardLineFolder.Utf8NoBom);
                }

                sw.Stop();
                // In demo mode the bar is not forced to full, since only ten rows were used.
                if (!Program.isDemo)
                    SetValue(-2);
                var extraTrialNote = string.Empty;
                if (Program.isDemo)
                    extraTrialNote = Environment.NewLine + "As you are using Trial Version, so maximum 10 top rows will be used here."
                                     + Environment.NewLine + "Click on Buy now to purchase the full version.";
                // Each summary line is appended on its own; a write error drops the rest of the
                // summary but not the export.
                try
                {
                    if (!string.IsNullOrWhiteSpace(logFile))
                    {
                        File.AppendAllText(logFile, Environment.NewLine + "Export Summary", VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Total rows: " + totalRows.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Success: " + exportedCount.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Skipped duplicates: " + skippedDuplicates.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Replaced duplicates: " + replacedDuplicates.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Invalid rows: " + invalidRows.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Empty rows removed: " + removedEmptyRows.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Skipped (file exists): " + _skippedExistingFiles.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Photo matched: " + photoMatched.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Photo missing: " + photoMissing.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Custom field lines: " + customFieldsWritten.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Failed rows: " + failedRows.ToString(), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "Time: " + sw.Elapsed.ToString(@"hh\:mm\:ss"), VCardLineFolder.Utf8NoBom);
                        File.AppendAllText(logFile, Environment.NewLine + "End Logs", VCardLineFolder.Utf8NoBom);
                    }
                }
                catch { }
                var reportSuffix = string.Empty;
                // The report is written to the output folder with a time-stamped name; its path is
                // added to the final message only if the write succeeded.
                if (_generateExportReport && !string.IsNullOrWhiteSpace(OutputLocation))
                {
                    try
                    {
                        var reportPath = Path.Combine(OutputLocation, "ExportReport_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt");
                        var report = new System.Text.StringBuilder();
                        report.AppendLine("Export Report");
                        report.AppendLine("--------------------------");
                        report.AppendLine("Total rows: " + totalRows.ToString());
                        report.AppendLine("Exported: " + exportedCount.ToString());
                        report.AppendLine("Duplicate skipped: " + skippedDuplicates.ToString());
                        report.AppendLine("Duplicate replaced: " + replacedDuplicates.ToString());
                        report.AppendLine("Invalid rows: " + invalidRows.ToString());
                        report.AppendLine("Empty removed: " + removedEmptyRows.ToString());
                        report.AppendLine("Skipped (file exists): " + _skippedExistingFiles.ToString());
                        report.AppendLine("Photo missing: " + photoMissing.ToString());
                        report.AppendLine("Custom field lines: " + customFieldsWritten.ToString());
                        report.AppendLine("Failed: " + failedRows.ToString());
                        report.AppendLine("Time taken: " + sw.Elapsed.ToString(@"hh\:mm\:ss"));
                        report.AppendLine("--------------------------");
                        File.WriteAllText(reportPath, report.ToString(), VCardLineFolder.Utf8NoBom);
                        reportSuffix = Environment.NewLine + "Report: " + reportPath;
                    }
                    catch { }
                }
                var logSuffix = string.IsNullOrWhiteSpace(logFile) ? string.Empty
                    : Environment.NewLine + "Log: " + logFile;
                if (isSingleVCF)
                    MessageBox.Show("Single VCF file generated successfully." + extraTrialNote + logSuffix + reportSuffix);
                else
                    MessageBox.Show("Export finished." + extraTrialNote + logSuffix + reportSuffix);
                AppLogger.Info("Export finished. Success=" + exportedCount.ToString()
                               + ", Skipped=" + skippedDuplicates.ToString()
                               + ", Replaced=" + replacedDuplicates.ToString()
                               + ", Invalid=" + invalidRows.ToString()
                               + ", Failed=" + failedRows.ToString());
                // Opening the folder is best effort; a failure is ignored.
                if (_openFolderAfterExport)
                {
                    try { Process.Start(OutputLocation); } catch { }
                }
}
            catch (Exception ex)
            {
                // Reached only for errors outside the per-row handler, such as the snapshot, the
                // combined file write or the messages.
                AppLogger.Error("Export failed", ex);
                try
                {
                    if (!string.IsNullOrWhiteSpace(logFile))
                        File.AppendAllText(logFile, Environment.NewLine + ex.ToString(), VCardLineFolder.Utf8NoBom);
                }
                catch { }
                MessageBox.Show("Export failed." + Environment.NewLine + ex.Message);
            }
        }

    /// <summary>
    /// Removes every character found in either invalid-name list, so "A/B:C" becomes "ABC"; any
    /// exception gives an empty string, which callers replace with a fallback.
    /// </summary>
    private string returnValidFileName(string filename)
    {
        try
        {
            string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            foreach (char c in invalidChars)
            {
                filename = filename.Replace(c.ToString(), "");
            }
            return filename;
        }
        catch
        { }
        return string.Empty;
    }

    /// <summary>
    /// Splits the three e-mail and four phone properties on the export separator. The first part
    /// stays in the property and the rest go to the extra lists. AppendCustomVCardLines later
    /// writes those extras as additional EMAIL and TEL lines.
    /// </summary>
    private void ApplyStandardMultiSplit(VCardClass obj, bool enabled, string sep)
    {
        if (!enabled || obj == null || string.IsNullOrEmpty(sep)) return;
        obj.EmailAddress = SplitOneEmailField(obj.EmailAddress, obj, sep);
        obj.EmailAddress2 = SplitOneEmailField(obj.EmailAddress2, obj, sep);
        obj.EmailAddress3 = SplitOneEmailField(obj.EmailAddress3, obj, sep);
        obj.MobileTelephoneNumber = SplitOneTelField(obj.MobileTelephoneNumber, obj, sep);
        obj.BusinessTelephoneNumber = SplitOneTelField(obj.BusinessTelephoneNumber, obj, sep);
        obj.HomeTelephoneNumber = SplitOneTelField(obj.HomeTelephoneNumber, obj, sep);
        obj.OtherTelephoneNumber = SplitOneTelField(obj.OtherTelephoneNumber, obj, sep);
    }

    private string SplitOneEmailField(string primary, VCardClass obj, string sep)
    {
        // Values without the separator are returned unchanged, so no extra list is created.
        if (string.IsNullOrWhiteSpace(primary) || string.IsNullOrEmpty(sep) || !primary.Contains(sep))
            return primary;
        var parts = primary.Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries)
            .Select(p => _trimSpaces ? p.Trim() : p)
            .Where(p => !string.IsNullOrEmpty(p))
            .ToArray();
        // If only one non-empty part remains, the original text is kept, including any separator
        // it had.
        if (parts.Length <= 1) return primary;
        for (int k = 1; k < parts.Length; k++)
        {
            if (obj.SplitExtraEmails == null) obj.SplitExtraEmails = new List<string>();
            obj.SplitExtraEmails.Add(parts[k]);
        }
        return parts[0];
    }

    /// <summary>
    /// Same splitting rule as SplitOneEmailField, but the extras go to SplitExtraTels and are
    /// written later as TEL lines.
    /// </summary>
    private string SplitOneTelField(string primary, VCardClass obj, string sep)
    {
        if (string.IsNullOrWhiteSpace(primary) || string.IsNullOrEmpty(sep) || !primary.Contains(sep))
            return primary;
        var parts = primary.Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries)
            .Select(p => _trimSpaces ? p.Trim() : p)
            .Where(p => !string.IsNullOrEmpty(p))
            .ToArray();
        if (parts.Length <= 1) return primary;
        for (int k = 1; k < parts.Length; k++)
        {
            if (obj.SplitExtraTels == null) obj.SplitExtraTels = new List<string>();
            obj.SplitExtraTels.Add(parts[k]);
        }
        return parts[0];
    }

    private static bool HasNonEmptyField(string s) => !string.IsNullOrWhiteSpace(s);

    /// <summary>
    /// A row counts as empty when it has no name, company, e-mail or phone; a row with only an
    /// address or notes is removed when that option is on.
    /// </summary>
    private bool IsExportRowEssentiallyEmpty(VCardClass obj)
    {
        if (obj == null) return true;
        if (HasNonEmptyField(obj.FullName) || HasNonEmptyField(obj.FirstName) || HasNonEmptyField(obj.LastName))
            return false;
        if (HasNonEmptyField(obj.CompanyName)) return false;
        if (HasNonEmptyField(obj.EmailAddress) || HasNonEmptyField(obj.EmailAddress2) || HasNonEmptyField(obj.EmailAddress3))
            return false;
        if (HasNonEmptyField(obj.MobileTelephoneNumber) || HasNonEmptyField(obj.BusinessTelephoneNumber) || HasNonEmptyField(obj.HomeTelephoneNumber) || HasNonEmptyField(obj.OtherTelephoneNumber))
            return false;
        return true;
    }

    /// <summary>
    /// Builds "&lt;base&gt;_&lt;row&gt;.vcf" in the output folder from the zero-based row index, so
    /// "Ann_Lee" on row 7 gives "Ann_Lee_00007.vcf". The index suffix keeps equal names from
    /// colliding.
    /// </summary>
    private string BuildVcfOutputFilePath(VCardClass obj, string displayFallback, int rowIndex)
    {
        string baseName = ResolveFileBaseNameForExport(obj, displayFallback, rowIndex);
        baseName = returnValidFileName(baseName);
        // If cleaning leaves nothing, the base becomes "Contact_00007", so the file is named
        // "Contact_00007_00007.vcf".
        if (string.IsNullOrWhiteSpace(baseName))
            baseName = "Contact_" + rowIndex.ToString("D5");
        if (_fixInvalidChars)
            baseName = SanitizeFileNameSegment(baseName);
        return Path.Combine(OutputLocation, baseName + "_" + rowIndex.ToString("D5") + ".vcf");
    }

    /// <summary>
    /// Picks the file base name from the naming option; any missing value or exception falls back
    /// to the display-name fallback.
    /// </summary>
    private string ResolveFileBaseNameForExport(VCardClass obj, string displayFallback, int rowIndex)
    {
        try
        {
            switch (_fileNamingIndex)
            {
                case 1:
                    {
                        string fn = (obj.FirstName ?? "").Trim();
                        string ln = (obj.LastName ?? "").Trim();
                        // Trim('_') drops the joiner when one part is blank: "Ann" with no last
                        // name gives "Ann", not "Ann_".
                        string combo = (fn + "_" + ln).Trim('_');
                        return string.IsNullOrWhiteSpace(combo) ? displayFallback : combo.Replace(' ', '_');
                    }
                case 2:
                    return !string.IsNullOrWhiteSpace(obj.CompanyName) ? obj.CompanyName.Trim() : displayFallback;
                case 3:
                    if (!string.IsNullOrWhiteSpace(obj.EmailAddress) && obj.EmailAddress.Contains("@"))
                        return obj.EmailAddress.Split('@')[0].Trim();
                    return displayFallback;
                case 4:
                    {
                        // The row index refers to the same snapshot table the export loop reads.
                        string col = GetExcelColumnValueForRow(rowIndex, _customNamingColumnName);
                        return !string.IsNullOrWhiteSpace(col) ? col : displayFallback;
                    }
                default:
                    return displayFallback;
            }
        }
        catch
        {
            return displayFallback;
        }
    }

    /// <summary>
    /// Finds the named column case-insensitively in the snapshot and returns that row's cell text;
    /// a blank name, no table or no such column gives an empty string.
    /// </summary>
    private string GetExcelColumnValueForRow(int rowIndex, string excelColumn)
    {
        if (string.IsNullOrWhiteSpace(excelColumn) || Program.distinctTable == null) return string.Empty;
        System.Data.DataColumn col = null;
        foreach (System.Data.DataColumn dc in Program.distinctTable.Columns)
        {
            if (string.Equals(dc.ColumnName, excelColumn, StringComparison.OrdinalIgnoreCase))
            {
                col = dc;
                break;
            }
        }
        if (col == null) return string.Empty;
        // Convert.ToString turns DBNull into an empty string, so empty cells fall back to the
        // display name.
        var value = Convert.ToString(Program.distinctTable.Rows[rowIndex][col]);
        return _trimSpaces ? value.Trim() : value;
    }

    /// <summary>
    /// Drops control characters and invalid file-name characters, then trims; a name that ends up
    /// empty becomes "Contact".
    /// </summary>
    private static string SanitizeFileNameSegment(string name)
    {
        if (string.IsNullOrEmpty(name)) return name;
        var sb = new StringBuilder(name.Length);
        foreach (var ch in name)
        {
            if (ch < 0x20) continue;
            if (Array.IndexOf(Path.GetInvalidFileNameChars(), ch) >= 0) continue;
            sb.Append(ch);
        }
        var t = sb.ToString().Trim();
        return string.IsNullOrEmpty(t) ? "Contact" : t;
    }

    private string GetMappingColumn(string colName)
    {
        try
        {
            foreach (MappingClass item in Program.lstMapping)
            {
                string excelCol = item.ExcelColumn.ToString();
                string vcardCol = item.VCardColumn.ToString();
                if (excelCol == colName) return vcardCol;
            }
        }
        catch
        {
        }
        return string.Empty;
    }

    private void releaseObject(object obj)
    {
        try
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
            obj = null;
        }
        catch (Exception ex)
        {
            obj = null;
            MessageBox.Show("Unable to release the Object " + ex.ToString());
        }
        finally
        {
            GC.Collect();
        }
    }

    /// <summary>
    /// Hands the form's groups and labels to Program.arrControls and its buttons to
    /// Program.arrAllControls, passes them through Program.addAllControls and Program.setText, and
    /// then loads the preferences into the window.
    /// </summary>
    private void ExportForm_Load(object sender, EventArgs e)
    {
        Program.tempFromText = true;
        Program.arrControls.Clear();
        Program.arrAllControls.Clear();
        Program.arrControls.Add(groupBoxCompat);
        Program.arrControls.Add(groupBoxOutputFolder);
        Program.arrControls.Add(lblQuickTitle);
        Program.arrControls.Add(lblVCardVersionInfo);
        Program.arrControls.Add(lblTip);
        Program.arrAllControls.Add(lblOutput);
        Program.arrAllControls.Add(btnBrowseOutput);
        Program.arrAllControls.Add(btnExport);
        Program.arrAllControls.Add(btnAdvanced);
        Program.arrControls.Add(this);

        foreach (Control c in Program.arrControls)
        {
            Program.addAllControls(c);
        }
        foreach (Control c in Program.arrAllControls)
        {
            Program.setText(c, c.Text);
        }
        progressBar1.Style = ProgressBarStyle.Continuous;
        ApplyPreferencesToMainUi();
        // A one-shot flag: values passed from the main screen override the stored preferences once
        // and the flag is cleared.
        if (Program.UseMainScreenExportPrefs)
        {
            Program.UseMainScreenExportPrefs = false;
            var p = ExportPreferences.Current;
            if (!string.IsNullOrWhiteSpace(Program.MainExportOutputFolder))
            {
                p.OutputFolder = Program.MainExportOutputFolder;
                txtOutput.Text = Program.MainExportOutputFolder;
                OutputLocation = Program.MainExportOutputFolder;
                OutputLocationLogs = Program.MainExportOutputFolder;
            }
            string mv = Program.MainExportVCardVersion ?? "3.0";
            // Only "2.1", "3.0" and "4.0" are accepted, anything else becomes "3.0", and the
            // override is set so the target radio cannot change it.
            p.VCardVersion = mv == "2.1" || mv == "3.0" || mv == "4.0" ? mv : "3.0";
            p.OverrideVCardVersion = true;
            p.DuplicateHandling = Program.MainExportDuplicateMode ?? "Skip";
            // Photo source 1 (folder) is chosen when the main-screen mode text contains "Folder";
            // otherwise 0.
            p.PhotoSourceIndex = Program.MainExportPhotoMode != null && Program.MainExportPhotoMode.IndexOf("Folder", StringComparison.OrdinalIgnoreCase) >= 0 ? 1 : 0;
            p.SingleVcfFile = Program.MainExportSingleVcf;
            p.ExportOnlyValidRows = Program.MainExportOnlyValidRows;
            // Applied again so the radios, folder box and label show the overridden values.
            ApplyPreferencesToMainUi();
            UpdateVCardVersionLabel();
        }
    }

    /// <summary>
    /// Fills an Aspose.Email MapiContact, saves it as a vCard in the temp folder, and reshapes the
    /// text. The text is then appended to the combined card, or copied to obj.FileName with
    /// overwrite. Any exception returns false so the caller counts a failed row.
    /// </summary>
    private bool ExtractVCard(VCardClass obj)
    {
        try
        {
            MapiContact contact = new MapiContact();
            contact.NameInfo.DisplayName = obj.FullName;

            // When no full name is given, the display name is built as "First Last", or whichever
            // of the two is present.
            if (contact.NameInfo.DisplayName == null ||
                contact.NameInfo.DisplayName.Trim() == string.Empty)
            {
                if (obj.FirstName != null && obj.FirstName != string.Empty)
                {
                    if (obj.LastName != null && obj.LastName != string.Empty)
                    {
                        contact.NameInfo.DisplayName = obj.FirstName + " " + obj.LastName;
                    }
                    else
                        contact.NameInfo.DisplayName = obj.FirstName;
                }
                else
                    if (obj.LastName != null && obj.LastName != string.Empty)
                {
                    contact.NameInfo.DisplayName = obj.LastName;
                }
            }

            // Last-first order overrides the display name: "Lee" and "Ann" give "Lee, Ann", and a
            // single part is used alone.
            if (_nameOrderLastFirst)
            {
                string last = (obj.LastName ?? "").Trim();
                string first = (obj.FirstName ?? "").Trim();
                if (!string.IsNullOrEmpty(last) || !string.IsNullOrEmpty(first))
                {
                    string re = string.IsNullOrEmpty(last) ? first : (string.IsNullOrEmpty(first) ? last : last + ", " + first);
                    if (!string.IsNullOrWhiteSpace(re)) contact.NameInfo.DisplayName = re;
                }
            }

            contact.NameInfo.GivenName = obj.FirstName;
            contact.NameInfo.MiddleName = obj.MiddleName;
            contact.NameInfo.Surname = obj.LastName;

            try
            {
                // A missing given name is taken from the first word of the full name; if the full
                // name is null, the exception is swallowed and the name stays empty.
                if (String.IsNullOrEmpty(contact.NameInfo.GivenName))
                {
                    contact.NameInfo.GivenName = obj.FullName.Split(' ')[0].Trim();
                }
            }
            catch
            {
            }

            try
            {
                if (String.IsNullOrEmpty(contact.NameInfo.Surname))
                {
                    // A missing surname is taken from the second word, so "Ann Marie Lee" gives
                    // "Marie"; a one-word full name throws here and the surname stays empty.
                    contact.NameInfo.Surname = obj.FullName.Split(' ')[1].Trim();
                }
            }
            catch
            {
            }

            contact.PersonalInfo.PersonalHomePage = obj.PersonalWebPage;
            contact.Telephones.MobileTelephoneNumber = obj.MobileTelephoneNumber;
            contact.PhysicalAddresses.WorkAddress.City = obj.BusinessAddressCity;
            contact.ElectronicAddresses.Email1 = obj.EmailAddress;

            contact.ElectronicAddresses.Email2.EmailAddress = obj.EmailAddress2;
            contact.ElectronicAddresses.Email3.EmailAddress = obj.EmailAddress3;

            contact.ProfessionalInfo.Title = obj.JobTitle;
            contact.ProfessionalInfo.CompanyName = obj.CompanyName;
            contact.PhysicalAddresses.WorkAddress.Country = obj.BusinessAddressCountry;
            contact.PhysicalAddresses.WorkAddress.PostalCode = obj.BusinessAddressPostalCode;
            contact.PhysicalAddresses.WorkAddress.StateOrProvince = obj.BusinessAddressState;
            // With a street value, the work street is the BusinessAddress text followed straight
            // by the street text, with no separator; otherwise it is BusinessAddress alone.
            if (obj.BusinessAddressStreet != null)
                contact.PhysicalAddresses.WorkAddress.Street = obj.BusinessAddress + obj.BusinessAddressStreet;
            else
                if (obj.BusinessAddress != null) contact.PhysicalAddresses.WorkAddress.Street = obj.BusinessAddress;
            contact.ElectronicAddresses.BusinessFax.FaxNumber = obj.BusinessFaxNumber;
            contact.Telephones.BusinessTelephoneNumber = obj.BusinessTelephoneNumber;
            contact.ProfessionalInfo.DepartmentName = obj.Department;
            contact.PhysicalAddresses.HomeAddress.Address = obj.HomeAddress;
            contact.PhysicalAddresses.HomeAddress.City = obj.HomeAddressCity;
            contact.PhysicalAddresses.HomeAddress.Country = obj.HomeAddressCountry;
            contact.PhysicalAddresses.HomeAddress.PostalCode = obj.HomeAddressPostalCode;
            contact.PhysicalAddresses.HomeAddress.StateOrProvince = obj.HomeAddressState;
            contact.PhysicalAddresses.HomeAddress.Street = obj.HomeAddressStreet;
            contact.ElectronicAddresses.HomeFax.FaxNumber = obj.HomeFaxNumber;
            contact.Telephones.HomeTelephoneNumber = obj.HomeTelephoneNumber;
            contact.PersonalInfo.BusinessHomePage = obj.BusinessHomePage;
            contact.Body = obj.Notes;

            // In single-file mode the temp card is read back as text, added to the combined
            // builder, and the temp file deleted.
            if (isSingleVCF)
            {
                string fileName = string.Empty;
                String TempDir = tempFolder + "tempfiles";
                string tempName = System.Guid.NewGuid().ToString();
                string vCardText = string.Empty;

                fileName = TempDir + "\\" + tempName + ".vcf";

                if (!System.IO.Directory.Exists(TempDir)) System.IO.Directory.CreateDirectory(TempDir);

                contact.Save(fileName, ContactSaveFormat.VCard);
                vCardText = ReadReshapedVCard(TempDir, fileName, obj);

                sbSingleVCard.AppendLine(vCardText);
                try { System.IO.File.Delete(fileName); }
                catch { }
            }
            else
            {
                String TempDir = tempFolder + "tempfiles";
                string tempName = System.Guid.NewGuid().ToString();
                string fileName = TempDir + "\\" + tempName + ".vcf";
                if (!System.IO.Directory.Exists(TempDir)) System.IO.Directory.CreateDirectory(TempDir);
                contact.Save(fileName, ContactSaveFormat.VCard);
                // The reshaped text goes into a second temp file and is then copied over the
                // destination; both temp files are deleted even if the copy fails.
                var reshapedFile = WriteReshapedVCard(TempDir, fileName, obj);
                try
                {
                    System.IO.File.Copy(reshapedFile, obj.FileName, true);
                }
                finally
                {
                    try
                    {
                        System.IO.File.Delete(fileName);
                        System.IO.File.Delete(reshapedFile);
                    }
                    catch
                    {
                    }
                }
            }

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Folding runs only when enabled, with 75 passed to VCardLineFolder.FoldLines as the width.
    /// </summary>
    private string MaybeFoldVCard(string text)
    {
        if (!_vCardLineFolding || string.IsNullOrEmpty(text)) return text;
        return VCardLineFolder.FoldLines(text, 75);
    }

    /// <summary>
    /// Reads the saved card, swaps every line that starts with "version" (any case) for the chosen
    /// VERSION line, and then applies the profile, extra lines and folding. It returns the text for
    /// the combined file.
    /// </summary>
    private string ReadReshapedVCard(String tDir, string tFile, VCardClass obj)
    {
        string[] lineArray = File.ReadAllLines(tFile, Encoding.UTF8);
        StringBuilder sb = new StringBuilder();
        foreach (var line in lineArray)
        {
            if (line.ToLower().StartsWith("version"))
                sb.AppendLine(version);
            else
                sb.AppendLine(line);
        }
        var encodedlines = sb.ToString();
        // Runs the target formatter before the extra lines are added, so the appended lines are
        // not passed through it.
        if (_activeLineProfile != null)
            encodedlines = VCardCompatibilityFormatter.ApplyToVCardBody(encodedlines, _activeLineProfile);
        encodedlines = MaybeFoldVCard(AppendCustomVCardLines(encodedlines, obj));
        return encodedlines;
    }


    /// <summary>
    /// Progress reporter with codes: -3 sets the maximum, -2 marks completion and fills the bar,
    /// and any other value is the count of written cards. From the worker thread it re-invokes
    /// itself on the UI thread and waits.
    /// </summary>
    private void SetValue(int val)
    {
        try
        {
            if (lblMessage.InvokeRequired)
            {
                _SetValue x = new _SetValue(SetValue);
                this.Invoke(x, new object[] { val });
            }
            else
            {
                if (val == -2)
                {
                    lblMessage.Text = "All records processed.";
                    progressBar1.Value = progressBar1.Maximum;
                }
                else if (val == -3)
                {
                    // The maximum comes from the snapshot's row count; a failure leaves the old
                    // maximum.
                    try { progressBar1.Maximum = Program.distinctTable.Rows.Count; } catch { }
                }
                else if (val == 1)
                {
                    // Singular wording for one card; the text says "records processed" in
                    // single-file mode and "v-cards exported" otherwise.
                    if (isSingleVCF)
                        lblMessage.Text = "1 record processed";
                    else
                        lblMessage.Text = "1 v-card exported";
                    progressBar1.Value = val;
                }
                else
                {
                    if (isSingleVCF)
                        lblMessage.Text = val.ToString() + " records processed";
                    else
                        lblMessage.Text = val.ToString() + " v-cards exported";
                    progressBar1.Value = val;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString());
        }
    }

    /// <summary>
    /// Delegate used by SetValue to marshal itself onto the UI thread.
    /// </summary>
    private delegate void _SetValue(int val);


    /// <summary>
    /// Same reshaping as ReadReshapedVCard, but the result is written as UTF-8 without BOM to a new
    /// GUID-named temp file whose path is returned for copying.
    /// </summary>
    private string WriteReshapedVCard(String tDir, string tFile, VCardClass obj)
    {
        string[] lineArray = File.ReadAllLines(tFile, Encoding.UTF8);
        StringBuilder sb = new StringBuilder();
        foreach (var line in lineArray)
        {
            if (line.ToLower().StartsWith("version"))
                sb.AppendLine(version);
            else
                sb.AppendLine(line);
        }
        var encodedlines = sb.ToString();
        if (_activeLineProfile != null)
            encodedlines = VCardCompatibilityFormatter.ApplyToVCardBody(encodedlines, _activeLineProfile);
        encodedlines = MaybeFoldVCard(AppendCustomVCardLines(encodedlines, obj));
        var newFileName = System.Guid.NewGuid().ToString();
        var newFilePath = tDir + "\\" + newFileName + ".vcf";

        System.IO.File.WriteAllText(newFilePath, encodedlines, VCardLineFolder.Utf8NoBom);

        return newFilePath;
    }
    /// <summary>
    /// Inserts extra properties just before the last END:VCARD, in this order: fixed and X-
    /// properties, mapped X- fields, custom entries, split e-mails and phones, then the photo. Text
    /// with no END:VCARD, or with nothing to add, is returned unchanged.
    /// </summary>
    private string AppendCustomVCardLines(string vCardText, VCardClass obj)
    {
        if (string.IsNullOrWhiteSpace(vCardText))
            return vCardText;

        var endTagIndex = vCardText.LastIndexOf("END:VCARD", StringComparison.OrdinalIgnoreCase);
        if (endTagIndex < 0)
            return vCardText;

        var sb = new StringBuilder();
        AppendVCardLine(sb, BuildTelPropertyKeyForExport("OTHER"), EscapeVCardValue(obj.OtherTelephoneNumber));
        AppendVCardLine(sb, "NICKNAME", EscapeVCardValue(obj.NickName));
        AppendVCardLine(sb, "BDAY", FormatVCardDate(obj.Birthday));
        AppendVCardLine(sb, "ANNIVERSARY", FormatVCardDate(obj.Anniversary));
        // Each comma-separated category is escaped and then rejoined with plain commas, so
        // "Work,Family" stays a two-item list; empty categories produce an empty value.
        AppendVCardLine(sb, "CATEGORIES", string.Join(",", (obj.Categories ?? string.Empty).Split(',').Select(EscapeVCardValue)));
        AppendVCardLine(sb, "GENDER", EscapeVCardValue(obj.Gender));
        AppendVCardLine(sb, "X-SPOUSE", EscapeVCardValue(obj.Spouse));
        AppendVCardLine(sb, "X-CHILDREN", EscapeVCardValue(obj.Children));
        AppendVCardLine(sb, "X-MANAGER", EscapeVCardValue(obj.Manager));
        AppendVCardLine(sb, "X-ASSISTANT", EscapeVCardValue(obj.Assistant));
        AppendVCardLine(sb, "X-OFFICE-LOCATION", EscapeVCardValue(obj.OfficeLocation));
        AppendVCardLine(sb, "X-GST", EscapeVCardValue(obj.CustomGST));
        AppendVCardLine(sb, "X-PAN", EscapeVCardValue(obj.CustomPAN));
        AppendVCardLine(sb, "X-AADHAAR", EscapeVCardValue(obj.CustomAadhaar));
        AppendVCardLine(sb, "X-CUSTOMER-ID", EscapeVCardValue(obj.CustomCustomerId));
        AppendVCardLine(sb, "X-REFERENCE", EscapeVCardValue(obj.CustomReference));
        AppendVCardLine(sb, "X-URL2", EscapeVCardValue(obj.CustomUrl2));
        AppendVCardLine(sb, "X-CUSTOM-1", EscapeVCardValue(obj.CustomField1));
        AppendVCardLine(sb, "X-CUSTOM-2", EscapeVCardValue(obj.CustomField2));
        AppendVCardLine(sb, "X-CUSTOM-3", EscapeVCardValue(obj.CustomField3));
        AppendVCardLine(sb, "X-CUSTOM-4", EscapeVCardValue(obj.CustomField4));
        // The other address is written with the profile's ADR key and a seven-part value whose
        // street slot holds the text.
        AppendVCardLine(sb, BuildAdrOtherPropertyKey(), BuildOtherAddressValue(obj.OtherAddress));

        if (obj.CustomXFields != null)
        {
            foreach (var custom in obj.CustomXFields)
            {
                if (string.IsNullOrWhiteSpace(custom.Key))
                    continue;
                var fieldName = custom.Key.Trim().ToUpperInvariant();
                AppendVCardLine(sb, fieldName, EscapeVCardValue(custom.Value));
            }
        }

        if (obj.CustomFieldEntries != null)
        {
            foreach (var entry in obj.CustomFieldEntries)
            {
                if (entry == null || string.IsNullOrWhiteSpace(entry.FieldName) || string.IsNullOrWhiteSpace(entry.Value))
                    continue;
                WriteCustomFieldLine(sb, entry);
            }
        }

        if (obj.SplitExtraEmails != null)
        {
            foreach (var em in obj.SplitExtraEmails)
            {
                if (!string.IsNullOrWhiteSpace(em))
                    AppendVCardLine(sb, BuildEmailPropertyKeyForExport(), EscapeVCardValue(em));
            }
        }
        if (obj.SplitExtraTels != null)
        {
            foreach (var tel in obj.SplitExtraTels)
            {
                if (!string.IsNullOrWhiteSpace(tel))
                    AppendVCardLine(sb, BuildTelPropertyKeyForExport("VOICE"), EscapeVCardValue(tel));
            }
        }

        var photoLine = BuildPhotoLine(obj.PhotoPath);
        if (!string.IsNullOrEmpty(photoLine))
        {
            sb.AppendLine(photoLine);
        }

        if (sb.Length == 0)
            return vCardText;

        var head = vCardText.Substring(0, endTagIndex);
        var tail = vCardText.Substring(endTagIndex);
        // Makes sure the inserted block starts on its own line, even when the card did not end
        // with a newline.
        if (!head.EndsWith(Environment.NewLine))
            head += Environment.NewLine;

        return head + sb + tail;
    }

    /// <summary>
    /// Blank values add nothing, unless "write empty fields" is on; then a bare "KEY:" line is
    /// added.
    /// </summary>
    private void AppendVCardLine(StringBuilder sb, string key, string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            if (_writeEmptyVCardFields && !string.IsNullOrEmpty(key))
                sb.AppendLine(key + ":");
            return;
        }

        sb.AppendLine(key + ":" + value);
    }

    /// <summary>
    /// Tries the fixed layouts first, then the current culture, then the invariant culture, and
    /// returns an empty string when none parse. ValidateContact uses that empty result to reject
    /// bad birthday and anniversary values.
    /// </summary>
    private string FormatVCardDate(string rawDate)
    {
        if (string.IsNullOrWhiteSpace(rawDate))
            return string.Empty;

        DateTime parsed;
        var formats = new[]
        {
            "yyyy-MM-dd", "dd-MM-yyyy", "MM-dd-yyyy",
            "dd/MM/yyyy", "MM/dd/yyyy", "yyyy/MM/dd",
            "yyyyMMdd", "ddMMyyyy", "MMddyyyy"
        };

        // Fixed layouts are tried in list order, so "03-04-2020" is read as 3 April through
        // "dd-MM-yyyy" before "MM-dd-yyyy".
        if (DateTime.TryParseExact(rawDate.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            return FormatBirthdayForExport(parsed);

        if (DateTime.TryParse(rawDate.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
            return FormatBirthdayForExport(parsed);

        if (DateTime.TryParse(rawDate.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            return FormatBirthdayForExport(parsed);

        return string.Empty;
    }

    /// <summary>
    /// Option 1 gives "1990-07-15", option 2 gives "15/07/1990", and any other value gives
    /// "19900715".
    /// </summary>
    private string FormatParsedDateForVCard(DateTime parsed)
    {
        if (_dateFormatChoice == 1)
            return parsed.ToString("yyyy-MM-dd");
        if (_dateFormatChoice == 2)
            return parsed.ToString("dd/MM/yyyy");
        return parsed.ToString("yyyyMMdd");
    }
    /// <summary>
    /// Backslashes are doubled first, so the escapes added after them are not doubled again: "Lee;
    /// Ann, Jr" becomes "Lee\\; Ann\\, Jr". CRLF is replaced before LF, so a Windows line break
    /// becomes one "\\n".
    /// </summary>
    private string EscapeVCardValue(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return string.Empty;
        var safe = value.Trim().Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        if (_fixInvalidChars)
        {
            var sb = new System.Text.StringBuilder(safe.Length);
            foreach (var ch in safe)
            {
                // With the fix option, control characters other than tab are dropped after
                // escaping, so a lone CR that survives the newline escapes is removed.
                if (ch < 0x20 && ch != '\t') continue;
                sb.Append(ch);
            }
            safe = sb.ToString();
        }
        return safe;
    }

    private string BuildOtherAddressValue(string otherAddress)
    {
        if (string.IsNullOrWhiteSpace(otherAddress))
            return string.Empty;

        // Builds a seven-part ADR value with the text in the third (street) slot: ";;" + text +
        // ";;;;".
        return ";;" + EscapeVCardValue(otherAddress) + ";;;;";
    }

    /// <summary>
    /// Embeds the photo file as base64 on one PHOTO line, with its type taken from the extension
    /// and defaulting to JPEG. A missing, empty or unreadable file gives no line.
    /// </summary>
    private string BuildPhotoLine(string photoPath)
    {
        if (string.IsNullOrWhiteSpace(photoPath))
            return string.Empty;
        try
        {
            var path = photoPath.Trim();
            if (!File.Exists(path))
                return string.Empty;
            byte[] bytes = File.ReadAllBytes(path);
            if (bytes == null || bytes.Length == 0)
                return string.Empty;
            var ext = Path.GetExtension(path).ToLowerInvariant();
            string photoType = "JPEG";
            if (ext == ".png") photoType = "PNG";
            else if (ext == ".gif") photoType = "GIF";
            else if (ext == ".bmp") photoType = "BMP";
            var b64 = Convert.ToBase64String(bytes);
            return "PHOTO;ENCODING=b;TYPE=" + photoType + ":" + b64;
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Picks the first key available, in this order: e-mail, mobile digits, other-phone digits,
    /// then the combined name. "+1 (555) 010-2000" gives "mobile:15550102000"; a contact with none
    /// of these gets an empty key and is never deduplicated.
    /// </summary>
    private string GetDuplicateKey(VCardClass obj)
    {
        var email = SafeLower(obj.EmailAddress);
        var mobile = NormalizePhone(obj.MobileTelephoneNumber);
        // Name key joins full, first and last names, so "Ann Lee" with first "Ann" and last "Lee"
        // gives "ann lee ann lee".
        var name = SafeLower((obj.FullName + " " + obj.FirstName + " " + obj.LastName).Trim());

        if (!string.IsNullOrWhiteSpace(email)) return "email:" + email;
        if (!string.IsNullOrWhiteSpace(mobile)) return "mobile:" + mobile;
        var otherPhone = NormalizePhone(obj.OtherTelephoneNumber);
        if (!string.IsNullOrWhiteSpace(otherPhone)) return "other:" + otherPhone;
        if (!string.IsNullOrWhiteSpace(name)) return "name:" + name;
        return string.Empty;
    }

    /// <summary>
    /// Returns the first failing check with its reason: no name and no e-mail or phone, a malformed
    /// primary e-mail, or a birthday or anniversary that FormatVCardDate cannot parse.
    /// </summary>
    private bool ValidateContact(VCardClass obj, out string reason)
    {
        reason = string.Empty;
        var hasName = !string.IsNullOrWhiteSpace(obj.FullName) || !string.IsNullOrWhiteSpace(obj.FirstName) || !string.IsNullOrWhiteSpace(obj.LastName);
        var hasContactField = !string.IsNullOrWhiteSpace(obj.EmailAddress) || !string.IsNullOrWhiteSpace(obj.MobileTelephoneNumber) || !string.IsNullOrWhiteSpace(obj.BusinessTelephoneNumber) || !string.IsNullOrWhiteSpace(obj.HomeTelephoneNumber) || !string.IsNullOrWhiteSpace(obj.OtherTelephoneNumber);
        if (!hasName && !hasContactField)
        {
            reason = "No usable name/contact fields.";
            return false;
        }

        if (!string.IsNullOrWhiteSpace(obj.EmailAddress) && !IsValidEmail(obj.EmailAddress))
        {
            reason = "Invalid EmailAddress.";
            return false;
        }

        if (!string.IsNullOrWhiteSpace(obj.Birthday) && string.IsNullOrWhiteSpace(FormatVCardDate(obj.Birthday)))
        {
            reason = "Invalid Birthday format.";
            return false;
        }
        if (!string.IsNullOrWhiteSpace(obj.Anniversary) && string.IsNullOrWhiteSpace(FormatVCardDate(obj.Anniversary)))
        {
            reason = "Invalid Anniversary format.";
            return false;
        }
        return true;
    }

    private bool IsValidEmail(string email)
    {
        try
        {
            var addr = new System.Net.Mail.MailAddress(email);
            return addr.Address == email;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Returns an existing photo path as is. Otherwise it tries each candidate name with .jpg,
    /// .jpeg, .png, .gif and .bmp in turn and returns the first file found. "Ann Lee" tries "Ann
    /// Lee.jpg" before "AnnLee.jpg".
    /// </summary>
    private string ResolvePhotoByFolder(VCardClass obj, string folderPath)
    {
        if (string.IsNullOrWhiteSpace(folderPath) || !Directory.Exists(folderPath))
            return string.Empty;

        if (!string.IsNullOrWhiteSpace(obj.PhotoPath) && File.Exists(obj.PhotoPath))
            return obj.PhotoPath;

        var candidates = new List<string>();
        AddPhotoCandidate(candidates, obj.FullName);
        AddPhotoCandidate(candidates, (obj.FirstName + " " + obj.LastName).Trim());
        if (!string.IsNullOrWhiteSpace(obj.EmailAddress))
            AddPhotoCandidate(candidates, obj.EmailAddress.Split('@')[0]);
        // Mobile digits are a last resort, so a photo named "15550102000.png" matches.
        AddPhotoCandidate(candidates, NormalizePhone(obj.MobileTelephoneNumber));

        var exts = new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };
        foreach (var c in candidates)
        {
            foreach (var ext in exts)
            {
                var file = Path.Combine(folderPath, c + ext);
                if (File.Exists(file))
                    return file;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Adds the trimmed value and a form with spaces, hyphens and underscores removed, skipping
    /// exact repeats to keep the order of first appearance.
    /// </summary>
    private void AddPhotoCandidate(List<string> candidates, string value)
    {
        if (string.IsNullOrWhiteSpace(value)) return;
        var t = value.Trim();
        if (!candidates.Contains(t)) candidates.Add(t);
        var noSpace = t.Replace(" ", "").Replace("-", "").Replace("_", "");
        if (!candidates.Contains(noSpace)) candidates.Add(noSpace);
    }

    private string NormalizePhone(string phone)
    {
        if (string.IsNullOrWhiteSpace(phone)) return string.Empty;
        var sb = new StringBuilder();
        foreach (var ch in phone)
        {
            if (char.IsDigit(ch)) sb.Append(ch);
        }
        return sb.ToString();
    }

    private string SafeLower(string value)
    {
        return string.IsNullOrWhiteSpace(value) ? string.Empty : value.Trim().ToLowerInvariant();
    }

    /// <summary>
    /// Adds one line to the current log; it does nothing when logging is off, and write errors are
    /// swallowed so logging never stops an export.
    /// </summary>
    private void AppendLog(string message)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(logFile)) return;
            File.AppendAllText(logFile, Environment.NewLine + message, VCardLineFolder.Utf8NoBom);
        }
        catch { }
    }

    private void SetDynamicCustomField(VCardClass obj, string key, string value)
    {
        if (obj == null || string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(value)) return;
        var normalized = key.Trim().ToUpperInvariant();
        if (!normalized.StartsWith("X-")) return;

        if (obj.CustomXFields == null)
            obj.CustomXFields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        obj.CustomXFields[normalized] = value;
    }

    /// <summary>
    /// Returns the first mapping whose spreadsheet column matches exactly (case-sensitive), or null
    /// when none matches or the list cannot be read.
    /// </summary>
    private MappingClass GetMappingItem(string colName)
    {
        try
        {
            foreach (MappingClass item in Program.lstMapping)
            {
                if (item != null && string.Equals(item.ExcelColumn, colName, StringComparison.Ordinal))
                    return item;
            }
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// A mapping separator that is blank or a comma defers to the export-wide separator, so a "|"
    /// export setting also splits comma-mapped fields; any other mapping separator, such as ";", is
    /// kept.
    /// </summary>
    private static string ResolveCustomFieldSeparator(MappingClass mappingItem)
    {
        if (mappingItem == null) return ",";
        var sep = mappingItem.Separator;
        if (string.IsNullOrWhiteSpace(sep) || sep == ",")
        {
            var exportSep = Program.ExportMultiValueSeparator;
            return string.IsNullOrWhiteSpace(exportSep) ? "," : exportSep;
        }

        return sep;
    }

    /// <summary>
    /// Stores a mapped X- value with its upper-cased name, type (default "Text"), multi flag and
    /// separator; blank names or values are not stored.
    /// </summary>
    private void AddCustomFieldEntry(VCardClass obj, MappingClass mappingItem, string rawValue)
    {
        if (obj == null || mappingItem == null || string.IsNullOrWhiteSpace(mappingItem.VCardColumn) || string.IsNullOrWhiteSpace(rawValue))
            return;
        if (obj.CustomFieldEntries == null)
            obj.CustomFieldEntries = new List<CustomFieldEntry>();
        obj.CustomFieldEntries.Add(new CustomFieldEntry
        {
            FieldName = mappingItem.VCardColumn.Trim().ToUpperInvariant(),
            Value = rawValue,
            FieldType = string.IsNullOrWhiteSpace(mappingItem.CustomFieldType) ? "Text" : mappingItem.CustomFieldType,
            AllowMultiple = mappingItem.AllowMultiple,
            Separator = ResolveCustomFieldSeparator(mappingItem)
        });
    }

    /// <summary>
    /// Writes one line per value, splitting on the entry's separator when multiple values are
    /// allowed. Phone and e-mail types become TEL and EMAIL lines whatever the field's name. URL
    /// values are written unescaped, and date values that do not parse give an empty value.
    /// </summary>
    private void WriteCustomFieldLine(StringBuilder sb, CustomFieldEntry entry)
    {
        var values = entry.AllowMultiple && !string.IsNullOrWhiteSpace(entry.Separator)
            ? entry.Value.Split(new[] { entry.Separator }, StringSplitOptions.RemoveEmptyEntries)
            : new[] { entry.Value };

        foreach (var v in values)
        {
            var trimmed = v.Trim();
            if (trimmed == string.Empty) continue;

            switch ((entry.FieldType ?? "Text").Trim().ToLowerInvariant())
            {
                case "date":
                    AppendVCardLine(sb, entry.FieldName, FormatVCardDate(trimmed));
                    break;
                case "phone":
                    AppendVCardLine(sb, BuildTelPropertyKeyForExport("VOICE"), EscapeVCardValue(trimmed));
                    break;
                case "email":
                    AppendVCardLine(sb, BuildEmailPropertyKeyForExport(), EscapeVCardValue(trimmed));
                    break;
                case "url":
                    AppendVCardLine(sb, entry.FieldName, trimmed);
                    break;
                case "number":
                case "text":
                default:
                    AppendVCardLine(sb, entry.FieldName, EscapeVCardValue(trimmed));
                    break;
            }
        }
    }

    /// <summary>
    /// Copies the remaining options from the preferences into fields before the worker starts, and
    /// builds the line profile from the target and its phone, e-mail and address type tokens.
    /// </summary>
    private void CaptureAdvancedExportOptions()
    {
        var p = ExportPreferences.Current;
        _nameOrderLastFirst = p.NameOrderLastFirst;
        _writeEmptyVCardFields = p.WriteEmptyVCardFields;
        _combineFirstLastName = p.CombineFirstLastForFullName;
        _fileExistsMode = string.IsNullOrWhiteSpace(p.FileExistsMode) ? "Overwrite" : p.FileExistsMode;
        _dateFormatChoice = p.DateFormatIndex;
        _vCardLineFolding = p.VCardLineFolding;
        _activeLineProfile = VCardExportLineProfile.Create(
            p.CompatibilityFamily,
            p.GetPhoneTypeToken(),
            p.GetEmailTypeToken(),
            p.GetAdrTypeToken());
    }

    /// <summary>
    /// A profile phone type other than "AUTO" replaces the given subtype. Outlook-style profiles
    /// give "TEL;CELL"; others give "TEL;TYPE=CELL"; without a profile "OTHER" gives
    /// "TEL;TYPE=OTHER".
    /// </summary>
    private string BuildTelPropertyKeyForExport(string fallbackSubtype)
    {
        var sub = (fallbackSubtype ?? "VOICE").Trim().ToUpperInvariant();
        var pref = _activeLineProfile != null ? _activeLineProfile.DefaultPhoneType : "AUTO";
        if (!string.IsNullOrEmpty(pref) && !pref.Equals("AUTO", StringComparison.OrdinalIgnoreCase))
            sub = pref;
        if (_activeLineProfile != null && _activeLineProfile.UseOutlookShortTelSyntax)
            return "TEL;" + sub;
        return "TEL;TYPE=" + sub;
    }

    /// <summary>
    /// Outlook-style profiles write a bare "EMAIL" key; others add the profile's type, or
    /// "INTERNET" without a profile.
    /// </summary>
    private string BuildEmailPropertyKeyForExport()
    {
        var ty = _activeLineProfile != null ? _activeLineProfile.EmailParamType : "INTERNET";
        if (_activeLineProfile != null && _activeLineProfile.UseOutlookShortTelSyntax)
            return "EMAIL";
        return "EMAIL;TYPE=" + ty;
    }

    private string BuildAdrPropertyKeyForExport()
    {
        var ty = _activeLineProfile != null ? _activeLineProfile.AddressParamType : "WORK";
        if (_activeLineProfile != null && _activeLineProfile.UseOutlookShortTelSyntax)
            return "ADR;" + ty;
        return "ADR;TYPE=" + ty;
    }

    private string BuildAdrOtherPropertyKey()
    {
        if (_activeLineProfile != null && _activeLineProfile.UseOutlookShortTelSyntax)
            return "ADR;OTHER";
        return "ADR;TYPE=OTHER";
    }

    /// <summary>
    /// A forced layout wins. With option 0, a profile that prefers ISO gives "1990-07-15", any
    /// other profile gives "19900715", and without a profile FormatParsedDateForVCard also gives
    /// "19900715".
    /// </summary>
    private string FormatBirthdayForExport(DateTime parsed)
    {
        if (_dateFormatChoice != 0)
            return FormatParsedDateForVCard(parsed);
        if (_activeLineProfile != null && _activeLineProfile.PreferIsoBirthday)
            return parsed.ToString("yyyy-MM-dd");
        if (_activeLineProfile != null)
            return parsed.ToString("yyyyMMdd");
        return FormatParsedDateForVCard(parsed);
    }

    /// <summary>
    /// Adds "_1", "_2" and so on until no such file exists, so "Ann_00003.vcf" becomes
    /// "Ann_00003_1.vcf". The loop stops once the counter reaches 100000 and returns the last path
    /// tried.
    /// </summary>
    private static string MakeUniqueVcfPath(string path)
    {
        var dir = Path.GetDirectoryName(path) ?? string.Empty;
        var nameNoExt = Path.GetFileNameWithoutExtension(path);
        var ext = Path.GetExtension(path);
        var n = 1;
        string next;
        do
        {
            next = Path.Combine(dir, nameNoExt + "_" + n.ToString() + ext);
            n++;
        } while (File.Exists(next) && n < 100000);

        return next;
    }
}
}
