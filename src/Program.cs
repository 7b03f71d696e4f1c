/*
 * Holds the application's shared state in static fields, along with the entry point and the import
 * helpers. Main sets up logging and global exception handlers, copies the delimiter and header-row
 * preferences, and runs MainForm. TryLoadExcelWorksheet fills dtt with the non-empty rows of one
 * worksheet, which other forms such as Preview read alongside lstMapping.
 * ApplyAutoCsvImportSettings reads a CSV's first bytes and first line to set CsvReadingEncoding,
 * CsvEncodingName, CsvDelimiterString and CsvFirstRowIsHeader, and GetCsvEncoding turns the name
 * back into an Encoding. The setText overloads, setAllControls, ProcessChildControls and
 * updateHeadersDataGridView walk controls and captions through LanguageLoader, keeping the first
 * caption in Tag so later passes translate from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Excel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ExcelCsvToVCard
{
    static class Program
    {
        public static List<string> sheetNames = new List<string>();
        public static ArrayList arrSheets = new ArrayList();
        public static bool isDemo = true;
        public static string InputExcel = string.Empty;
        /// <summary>
        /// Preview.GetMappingColumn searches this list in order, so the first entry for a
        /// spreadsheet column decides its vCard name.
        /// </summary>
        public static List<MappingClass> lstMapping = new List<MappingClass>();
        public static string FileEncoding = "utf-8";
        /// <summary>
        /// ApplyAutoCsvImportSettings sets this to a single character, with tab stored as "\t".
        /// </summary>
        public static string CsvDelimiterString = ",";
        /// <summary>Saved CSV/vCard field encoding (ANSI, UTF-8, UTF-8 (BOM), UTF-16, UTF-16 BE).</summary>
        public static string CsvEncodingName = "UTF-8";
        /// <summary>Import layout: true = first CSV row is column names (default).</summary>
        public static bool CsvFirstRowIsHeader = true;
        /// <summary>Encoding detected for the imported CSV. Null = use <see cref="CsvEncodingName"/>.</summary>
        public static Encoding CsvReadingEncoding = null;
        /// <summary>
        /// When false, ApplyAutoCsvImportSettings forces a comma delimiter. Main loads it from
        /// ExportPreferences.
        /// </summary>
        public static bool CsvUseAutoDelimiterDetect = true;
        public static string ExportMultiValueSeparator = ",";
        public static string ExportCompatibilityPreset = "Generic";
        public static bool show = false;
        public static string selectedSheet = string.Empty;
        /// <summary>
        /// The current import table, which TryLoadExcelWorksheet replaces with a new table instead
        /// of editing it.
        /// </summary>
        public static DataTable dtt = new DataTable();
        public static DataTable sheets1 = new DataTable();
        public static string selectedSheet1 = string.Empty;
        /// <summary>
        /// When this is true and tempFromText is false, setText and updateHeadersDataGridView only
        /// retranslate captions already saved in Tag.
        /// </summary>
        public static bool pickFromTag = false;
        public static bool tempFromText = false;
        public static DataTable distinctTable = new DataTable();

        public static string language_Text = "english";
        public static string language_Text_Full = "English";
        public static ArrayList arrControls = new ArrayList();

        public static bool ignoreDuplicateContacts = true;

        public static bool UseMainScreenExportPrefs = false;

        /// <summary>Main-screen export: vCard version string from UI.</summary>
        public static string MainExportVCardVersion = "3.0";

        public static string MainExportDuplicateMode = "Skip";

        public static string MainExportPhotoMode = "From Excel Path";

        /// <summary>Main-screen export: output folder from main screen.</summary>
        public static string MainExportOutputFolder = string.Empty;

        public static bool MainExportSingleVcf = true;

        public static bool MainExportOnlyValidRows = false;

        public static string ExcelFileName;

        /// <summary>Message from the last <see cref="TryLoadExcelWorksheet"/> failure (null when success or not attempted).</summary>
        public static string LastExcelSheetLoadError { get; private set; }

        /// <summary>Opens the workbook for reading while another process (e.g. Excel worker) may still hold the file.</summary>
        public static FileStream OpenExcelFileForReadShared(string filePath)
        {
            // FileShare.ReadWrite lets the open succeed even when another handle has the file open
            // for writing.
            return new FileStream(filePath, FileMode.Open, FileAccess.Read,
                FileShare.ReadWrite);
        }

        /// <summary>
        /// Loads the specified worksheet into <see cref="Program.dtt"/> and updates <see cref="Program.selectedSheet"/>
        /// only after the table is ready. Returns false if the file is missing, cannot be opened, or the sheet does not exist.
        /// </summary>
        public static bool TryLoadExcelWorksheet(string filePath, string sheetName)
        {
            // Cleared first so an earlier failure's message is never reported for this call. The
            // blank-argument return leaves it null.
            LastExcelSheetLoadError = null;
            if (string.IsNullOrWhiteSpace(filePath) || string.IsNullOrWhiteSpace(sheetName))
                return false;

            if (!File.Exists(filePath))
            {
                LastExcelSheetLoadError = "File not found.";
                return false;
            }

            try
            {
                using (FileStream stream = OpenExcelFileForReadShared(filePath))
                {
                    IExcelDataReader excelReader;
                    // Only .xls, in any letter case, uses the binary reader, and every other
                    // extension goes to the OpenXml reader.
                    if (Path.GetExtension(filePath).Equals(".xls", StringComparison.OrdinalIgnoreCase))
                        excelReader = ExcelReaderFactory.CreateBinaryReader(stream);
                    else
                        excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream);

                    // The header flag comes from ExportPreferences.Current rather than
                    // CsvFirstRowIsHeader.
                    excelReader.IsFirstRowAsColumnNames = ExportPreferences.Current.FirstRowHeader;
                    DataSet result = excelReader.AsDataSet();
                    // The whole workbook is already in the DataSet, so the reader can be closed
                    // here, and the using block closes the stream.
                    excelReader.Close();

                    // The untrimmed name is used for the lookup, while selectedSheet stores the
                    // trimmed form.
                    if (!result.Tables.Contains(sheetName))
                    {
                        LastExcelSheetLoadError = "Worksheet not found: " + sheetName;
                        return false;
                    }

                    DataTable rawSheet = result.Tables[sheetName];
                    // Clone copies columns but no rows, so only the rows kept below end up in the
                    // table.
                    DataTable table = rawSheet.Clone();
                    foreach (DataRow dr in rawSheet.Rows)
                    {
                        // A row is dropped only when every cell is null, DBNull (whose text is
                        // empty) or whitespace. For example, ("", " ", DBNull) is dropped, while
                        // ("", "x") is kept.
                        bool isEmptyRow = true;
                        foreach (object val in dr.ItemArray)
                        {
                            if (val != null && val.ToString().Trim() != "")
                            {
                                isEmptyRow = false;
                                break;
                            }
                        }
                        if (!isEmptyRow)
                            table.Rows.Add(dr.ItemArray);
                    }

                    // dtt and selectedSheet change only on success, so any false return leaves the
                    // previous sheet loaded.
                    dtt = table;
                    selectedSheet = sheetName.Trim();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure from opening, reading or the reader becomes false, and the message
                // is kept for the caller.
                LastExcelSheetLoadError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// With Tag empty and translation from text allowed, it saves the current caption in Tag
        /// and shows the translation of Text. Once Tag holds a caption, each call translates that
        /// saved caption, so switching languages always starts from the first caption. Blank Text
        /// changes nothing.
        /// </summary>
        public static void setText(Control control, string Text)
        {
            try
            {
                if (control == null)
                    return;
                string newText = Text ?? string.Empty;
                string liveText = control.Text ?? string.Empty;
                string savedTag = control.Tag == null ? string.Empty : control.Tag.ToString();

                // When pickFromTag is true and tempFromText is false, a control with an empty Tag
                // is left untouched.
                if ((!Program.pickFromTag || Program.tempFromText)
                    && (control.Tag == null || string.IsNullOrEmpty(control.Tag.ToString())))
                {
                    if (newText.Trim().Length > 0)
                    {
                        if (string.IsNullOrEmpty(savedTag))
                            control.Tag = liveText;
                        control.Text = LanguageLoader.returnLanguageText(newText);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(savedTag))
                        control.Text = LanguageLoader.returnLanguageText(savedTag);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does the same for menu and tool strip items, which are not Controls and so need their
        /// own overload.
        /// </summary>
        public static void setText(System.Windows.Forms.ToolStripItem control, string Text)
        {
            try
            {
                if (control == null)
                    return;
                string newText = Text ?? string.Empty;
                string liveText = control.Text ?? string.Empty;
                string savedTag = control.Tag == null ? string.Empty : control.Tag.ToString();
                if ((!Program.pickFromTag || Program.tempFromText)
                    && string.IsNullOrEmpty(savedTag))
                {
                    if (newText.Trim().Length > 0)
                    {
                        if (string.IsNullOrEmpty(savedTag))
                            control.Tag = liveText;
                        control.Text = LanguageLoader.returnLanguageText(newText);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(savedTag))
                        control.Text = LanguageLoader.returnLanguageText(savedTag);
                }
            }
            catch
            {
            }
        }

        public static ArrayList arrAllControls = new ArrayList();
        /// <summary>
        /// Recursively records the parent and every descendant. The Contains checks keep each
        /// control once when the same form is added again.
        /// </summary>
        public static void addAllControls(Control parent)
        {
            if (!arrAllControls.Contains(parent))
                arrAllControls.Add(parent);
            foreach (Control ctrl in parent.Controls)
            {
                if (!arrAllControls.Contains(ctrl))
                    arrAllControls.Add(ctrl);
                if (ctrl.HasChildren)
                {
                    addAllControls(ctrl);
                }
            }
        }

        public static void setAllControls(Control parent)
        {
            // The container's own caption is set first.
            setText(parent, parent.Text.Trim());
            
            // Tab pages are captioned individually and their children handled by
            // ProcessChildControls, which calls back into this method for any child that has
            // children.
            if (parent is System.Windows.Forms.TabControl)
            {
                foreach (System.Windows.Forms.TabPage item in ((System.Windows.Forms.TabControl)parent).TabPages)
                {
                    setText(item, item.Text.Trim());

                    Program.ProcessChildControls(item);
                }
            }
            if (parent is ContextMenuStrip || parent is MenuStrip || parent is ToolStrip)
            {
                foreach (System.Windows.Forms.ToolStripItem item in ((System.Windows.Forms.ToolStrip)parent).Items)
                {
                    // The item named drpLanguage, or captioned Language, keeps its text so the
                    // language picker stays readable.
                    if (item.Name != "drpLanguage" && item.Text != "Language")
                    {
                        setText(item, item.Text.Trim());
                        if (item is System.Windows.Forms.ToolStripDropDownButton)
                        {
                            setText(item, item.Text.Trim());
                            // Covers two levels of drop-down items: the button's items and the
                            // sub-items of any menu item among them.
                            foreach (var itemInner in ((System.Windows.Forms.ToolStripDropDownButton)item).DropDownItems)
                            {
                                setText((System.Windows.Forms.ToolStripItem)itemInner, itemInner.ToString());
                                if (itemInner is System.Windows.Forms.ToolStripMenuItem)
                                {
                                    foreach (var itemInner1 in ((System.Windows.Forms.ToolStripMenuItem)itemInner).DropDownItems)
                                    {
                                        setText((System.Windows.Forms.ToolStripItem)itemInner1, itemInner1.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the dataGridView header captions based on selected culture.
        /// </summary>
        public static void updateHeadersDataGridView(DataGridView dataGridView)
        {
            foreach (DataGridViewColumn item in dataGridView.Columns)
            {
                // Header captions follow the same Tag scheme as setText: the original header is
                // saved once, and later passes translate from it.
                if ((!Program.pickFromTag || Program.tempFromText)
                    && (item.Tag == null || string.IsNullOrEmpty(item.Tag.ToString())))
                {
                    if (item.Tag == null || string.IsNullOrEmpty(item.Tag.ToString()))
                        item.Tag = item.HeaderText;
                    item.HeaderText = LanguageLoader.returnLanguageText(item.HeaderText);
                }
                else if (item.Tag != null)
                    item.HeaderText = LanguageLoader.returnLanguageText(item.Tag.ToString());
            }  
        }

        /// <summary>
        /// Captions each direct child and sends children that have their own children to
        /// setAllControls. An exception ends the walk for the remaining siblings.
        /// </summary>
        public static void ProcessChildControls(Control parent)
        {

            try
            {
                foreach (Control ctrl in parent.Controls)
                {
                    setText(ctrl, ctrl.Text);

                    if (ctrl.HasChildren)
                    {
                        setAllControls(ctrl);
                    }
                }
                
            }
            catch { }
        }
        /// <summary>
        /// Matches the name by substring after upper-casing, checking big-endian before plain
        /// UTF-16 because "UTF-16 BE" also contains "UTF-16". Null and any other name, including
        /// "UTF-8 (BOM)", give UTF-8 without a BOM.
        /// </summary>
        public static Encoding GetCsvEncoding()
        {
            string n = (CsvEncodingName ?? "UTF-8").Trim().ToUpperInvariant();
            if (n.Contains("ANSI"))
                return System.Text.Encoding.Default;
            if (n.Contains("UTF-16 BE") || n.Contains("UTF16 BE") || n.Contains("BIGENDIAN"))
                return System.Text.Encoding.BigEndianUnicode;
            if (n.Contains("UTF-16") || n == "UTF16" || n.Contains("UNICODE"))
                return System.Text.Encoding.Unicode;
            return new System.Text.UTF8Encoding(false);
        }

        /// <summary>
        /// Called when a .csv/.txt is imported: delimiter auto-guess and encoding from header signature.
        /// </summary>
        public static void ApplyAutoCsvImportSettings(string filePath)
        {
            // Reset first so a missing file does not keep the previous file's detected encoding.
            CsvReadingEncoding = null;
            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
                return;

            var enc = DetectCsvFileEncoding(filePath);
            CsvReadingEncoding = enc;

            string firstLine;
            // Passing true lets a byte order mark in the file override enc. Only the first line is
            // read.
            using (var sr = new StreamReader(filePath, enc, true))
                firstLine = sr.ReadLine() ?? string.Empty;

            // Counts each candidate delimiter in the first line, including any inside quoted
            // fields.
            int nc = firstLine.Count(c => c == ',');
            int ns = firstLine.Count(c => c == ';');
            int np = firstLine.Count(c => c == '|');
            int nt = firstLine.Count(c => c == '\t');
            int m = Math.Max(nc, Math.Max(ns, Math.Max(np, nt)));

            // Stores a name that GetCsvEncoding maps back to the same kind of encoding. UTF-8 with
            // a BOM preamble becomes "UTF-8 (BOM)", and any other code page becomes "ANSI".
            if (enc is System.Text.UTF8Encoding)
                CsvEncodingName = enc.GetPreamble().Length > 0 ? "UTF-8 (BOM)" : "UTF-8";
            else if (enc.CodePage == System.Text.Encoding.Unicode.CodePage)
                CsvEncodingName = "UTF-16";
            else if (enc.CodePage == System.Text.Encoding.BigEndianUnicode.CodePage)
                CsvEncodingName = "UTF-16 BE";
            else
                CsvEncodingName = "ANSI";

            string low = firstLine.ToLowerInvariant();
            // Plain lowercase substring checks, so a header such as "Username" matches "name".
            bool looksHeaderRow = low.Contains("name") || low.Contains("email") || low.Contains("phone")
                || low.Contains("mobile") || low.Contains("company");

            if (!CsvUseAutoDelimiterDetect)
            {
                CsvDelimiterString = ",";
                // With detection off, the delimiter is always a comma, and the first line is
                // treated as data only if it has no keyword and none of the four delimiter
                // characters.
                CsvFirstRowIsHeader = looksHeaderRow || nc > 0 || ns > 0 || np > 0 || nt > 0;
                return;
            }

            char bestDelim = ',';
            // Ties are settled in this order: semicolon, pipe, tab, comma. For example, "a;b,c;d"
            // has 1 comma and 2 semicolons, giving ';', and "a,b;c" also gives ';'. With no
            // delimiters at all, m is 0 and a comma is kept.
            if (m > 0)
            {
                if (m == ns) bestDelim = ';';
                else if (m == np) bestDelim = '|';
                else if (m == nt) bestDelim = '\t';
                else bestDelim = ',';
            }
            CsvDelimiterString = bestDelim == '\t' ? "\t" : bestDelim.ToString();
            CsvFirstRowIsHeader = looksHeaderRow || m > 0;
        }

        /// <summary>
        /// Checks, in order, for a byte order mark, then whether the first 256 KiB decode as strict
        /// UTF-8, then for a UTF-16 little-endian pattern, and otherwise falls back to the current
        /// culture's ANSI code page.
        /// </summary>
        private static Encoding DetectCsvFileEncoding(string path)
        {
            using (var fs = File.OpenRead(path))
            {
                var preamble = new byte[4];
                // Files shorter than four bytes return a smaller n, which the length checks below
                // account for.
                int n = fs.Read(preamble, 0, 4);
                if (n >= 3 && preamble[0] == 0xEF && preamble[1] == 0xBB && preamble[2] == 0xBF)
                    return new System.Text.UTF8Encoding(true);
                if (n >= 2 && preamble[0] == 0xFF && preamble[1] == 0xFE)
                    return System.Text.Encoding.Unicode;
                if (n >= 2 && preamble[0] == 0xFE && preamble[1] == 0xFF)
                    return System.Text.Encoding.BigEndianUnicode;
            }

            // 1 << 18 is 262144, so at most 256 KiB of the file is inspected.
            int len = (int)Math.Min(new FileInfo(path).Length, 1 << 18);
            // An empty file is treated as UTF-8 without a BOM.
            if (len <= 0)
                return new System.Text.UTF8Encoding(false);

            byte[] buf = new byte[len];
            using (var fs = File.OpenRead(path))
                fs.Read(buf, 0, len);

            try
            {
                using (var ms = new MemoryStream(buf, false))
                using (var sr = new StreamReader(ms, new System.Text.UTF8Encoding(false, throwOnInvalidBytes: true), false))
                    sr.ReadToEnd();
                return new System.Text.UTF8Encoding(false);
            }
            catch
            {
            }

            // Reached only when strict UTF-8 decoding failed. Within the first 4000 bytes it
            // counts pairs of a printable ASCII byte followed by a zero byte, and more than 8 such
            // pairs selects little-endian UTF-16.
            if (buf.Length >= 2 && buf.Length % 2 == 0)
            {
                int nullHi = 0;
                int chkLen = Math.Min(buf.Length, 4000);
                for (int i = 0; i + 1 < chkLen; i += 2)
                {
                    if (buf[i + 1] == 0 && buf[i] >= 32 && buf[i] < 127)
                        nullHi++;
                }
                if (nullHi > 8)
                    return System.Text.Encoding.Unicode;
            }

            return System.Text.Encoding.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
        }

        [STAThread]
        static void Main()
        {
            // The logger is initialized before the handlers are attached, so they can write from
            // the first exception.
            AppLogger.Initialize();
            // All three handlers are attached before Application.Run so exceptions from the UI
            // thread, other threads and tasks are logged.
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            AppLogger.Info("Application started.");

            // The saved preferences are copied before MainForm exists, so the first import uses
            // them.
            Program.CsvUseAutoDelimiterDetect = ExportPreferences.Current.CsvDelimiterAutoDetect;
            Program.CsvFirstRowIsHeader = ExportPreferences.Current.FirstRowHeader;
            Application.Run(new MainForm());
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            AppLogger.Error("UI thread exception", e.Exception);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
                AppLogger.Error("Unhandled domain exception", ex);
            else
                AppLogger.Info("Unhandled domain exception (non-exception object): " + Convert.ToString(e.ExceptionObject));
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            AppLogger.Error("Unobserved task exception", e.Exception);
            // Marks the exception as observed so the runtime does not treat it as unhandled once
            // it has been logged.
            e.SetObserved();
        }
    }
}
