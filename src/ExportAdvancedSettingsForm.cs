/*
 * Builds a modal dialog that edits a working copy of the export preferences across eight tabs and
 * merges it back into the shared preferences. When the form is shown, it asks the owning export
 * form to sync its own UI into ExportPreferences.Current, clones that into _working, fills the
 * controls from the clone and then localizes the texts. OK and Save as Default read the controls
 * back into _working, merge it into ExportPreferences.Current and copy the CSV delimiter and
 * header flags into Program. Save as Default also persists the result. Cancel leaves the shared
 * preferences untouched, and Restore Default resets only _working and the controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ExcelCsvToVCard
{
    /// <summary>
    /// Advanced export options: grouped tabs, controls bound to <see cref="ExportPreferences.Current"/> on OK/save.
    /// </summary>
    public sealed class ExportAdvancedSettingsForm : Form
    {
        /// <summary>
        /// The export form that opened the dialog. It must be non-null, and it is asked to sync its
        /// main-screen choices into the shared preferences before they are cloned or merged.
        /// </summary>
        private readonly ExportForm _owner;
        /// <summary>
        /// Working copy edited through the controls. It stays null until the Shown handler clones
        /// it from ExportPreferences.Current, and it is merged back only on OK or Save as Default.
        /// </summary>
        private ExportPreferences _working;

        private TabControl _tabs;
        /// <summary>
        /// A single folder picker reused by the Photo tab's Browse button. Its description is set
        /// during localization.
        /// </summary>
        private FolderBrowserDialog _folderPhoto;

        private CheckBox _chkHeader;
        private CheckBox _chkOnlyValid;
        private CheckBox _chkRemoveEmpty;
        private ComboBox _cmbDuplicate;
        private Label _lblSheet;
        private ComboBox _cmbSheet;
        private RadioButton _rbSingle;
        private RadioButton _rbSeparate;
        private ComboBox _cmbFileNaming;
        private TextBox _txtCustomNaming;
        private Label _lblCustomNaming;
        private ComboBox _cmbFileExists;
        private ComboBox _cmbPhone;
        private ComboBox _cmbEmail;
        private ComboBox _cmbAdr;
        private RadioButton _rbPhotoExcel;
        private RadioButton _rbPhotoFolder;
        private TextBox _txtPhotoFolder;
        private Button _btnPhotoBrowse;
        private CheckBox _chkIncludePhoto;
        private CheckBox _chkSplit;
        private ComboBox _cmbSep;
        private CheckBox _chkTrim;
        private CheckBox _chkFixChars;
        private ComboBox _cmbDateFmt;
        private RadioButton _rbNameFirstLast;
        private RadioButton _rbNameLastFirst;
        private CheckBox _chkCombineNames;
        private RadioButton _rbEmptySkip;
        private RadioButton _rbEmptyWrite;
        private CheckBox _chkReport;
        private CheckBox _chkLog;
        private CheckBox _chkOpenFolder;
        private Label _lblEncoding;
        private CheckBox _chkLineFold;
        private CheckBox _chkCsvAuto;
        private Label _lblCsvHint;
        private CheckBox _chkOverrideVcard;
        private RadioButton _rbVer21;
        private RadioButton _rbVer30;
        private RadioButton _rbVer40;
        private Label _lblVersionHint;

        /// <summary>
        /// Header flag as it was when the dialog opened or was last saved as default. OK and Save
        /// as Default compare against it to decide whether to show the reload notice.
        /// </summary>
        private bool _firstRowHeaderAtOpen;

        /// <summary>
        /// Builds every tab and button without loading any preference values. Values arrive in
        /// OnFormShown, so until the form is shown the controls hold only their built-in defaults.
        /// </summary>
        public ExportAdvancedSettingsForm(ExportForm owner)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));

            Text = "Advanced export settings";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(720, 460);
            Font = new Font("Segoe UI", 9F);

            _folderPhoto = new FolderBrowserDialog();

            _tabs = new TabControl { Location = new Point(12, 12) };
            // With the 720x460 client area the tab control is 696x404. That leaves 56 pixels at
            // the bottom for the button row placed at y=420.
            _tabs.Size = new Size(ClientSize.Width - 24, ClientSize.Height - 56);
            _tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(_tabs);

            // Tabs appear in the order they are built, because each Build method appends its page
            // through NewTab.
            BuildGeneralTab();
            BuildFileTab();
            BuildFieldsTab();
            BuildPhotoTab();
            BuildDataTab();
            BuildFormatTab();
            BuildReportTab();
            BuildAdvancedTab();

            // With RightToLeft flow the first button added sits at the right edge. The row
            // therefore reads, from the right: Cancel, OK, Save as Default, Restore Default.
            FlowLayoutPanel buttons = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.RightToLeft,
                Location = new Point(12, ClientSize.Height - 40),
                Size = new Size(ClientSize.Width - 24, 36),
                Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom,
                WrapContents = false
            };
            // Cancel closes with DialogResult.Cancel without reading the controls, so nothing is
            // merged into the shared preferences.
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true, Margin = new Padding(6, 4, 0, 4) };
            // DialogResult.None keeps the form open when OK is clicked. The handler can then
            // finish merging and show any notice before it sets OK and closes explicitly.
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.None, AutoSize = true, Margin = new Padding(6, 4, 0, 4) };
            Button btnSaveDefault = new Button { Text = "Save as Default", AutoSize = true, Margin = new Padding(6, 4, 0, 4) };
            Button btnRestore = new Button { Text = "Restore Default", AutoSize = true, Margin = new Padding(6, 4, 0, 4) };

            btnOk.Click += delegate
            {
                // Pulls the main screen's choices into ExportPreferences.Current first, so the
                // merge below lands on up-to-date shared preferences.
                _owner.SyncMainUiToPreferences();
                ReadUiToWorking();
                // Captured before the merge, comparing the edited header flag with the baseline
                // recorded at open or last save.
                bool headerChanged = _working.FirstRowHeader != _firstRowHeaderAtOpen;
                ExportPreferences.Current.MergeAdvancedFrom(_working);
                // Program keeps its own copies of the CSV delimiter and header flags, so they are
                // refreshed from the merged preferences after every merge.
                Program.CsvUseAutoDelimiterDetect = ExportPreferences.Current.CsvDelimiterAutoDetect;
                Program.CsvFirstRowIsHeader = ExportPreferences.Current.FirstRowHeader;
                // Changing the header flag does not re-parse data that is already loaded, so the
                // user is told to reload the file before the dialog closes.
                if (headerChanged)
                {
                    MessageBox.Show(
                        this,
                        LanguageLoader.returnLanguageText("You changed whether the first row is treated as a header. Re-open or reload your Excel or CSV file so the change applies to the data already loaded in the app."),
                        LanguageLoader.returnLanguageText("Reload file"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                DialogResult = DialogResult.OK;
                Close();
            };

            btnRestore.Click += delegate
            {
                // Factory defaults would also reset the export target family and the output
                // folder, so both are saved here and put back. The version override is turned off
                // and the version follows the family's recommendation. Only _working and the
                // controls change; nothing reaches the shared preferences unless OK or Save as
                // Default follows.
                VCardCompatibilityFamily family = _working.CompatibilityFamily;
                string outputFolder = _working.OutputFolder;
                _working.ApplyFactoryDefaults();
                _working.CompatibilityFamily = family;
                _working.OutputFolder = outputFolder;
                _working.OverrideVCardVersion = false;
                _working.VCardVersion = VCardExportTargeting.RecommendedVersion(family);
                ApplyWorkingToUi();
            };

            btnSaveDefault.Click += delegate
            {
                // Unlike OK, this reads the controls before syncing the main UI. In both cases the
                // merge and the Program flag refresh happen before SaveToUserDefaults writes
                // ExportPreferences.Current.
                ReadUiToWorking();
                bool headerChanged = _working.FirstRowHeader != _firstRowHeaderAtOpen;
                _owner.SyncMainUiToPreferences();
                ExportPreferences.Current.MergeAdvancedFrom(_working);
                Program.CsvUseAutoDelimiterDetect = ExportPreferences.Current.CsvDelimiterAutoDetect;
                Program.CsvFirstRowIsHeader = ExportPreferences.Current.FirstRowHeader;
                ExportPreferences.SaveToUserDefaults(ExportPreferences.Current);
                string msg = LanguageLoader.returnLanguageText("Current settings were saved as the default for future sessions.");
                if (headerChanged)
                {
                    // The reload notice is appended after a blank line, so a single message box
                    // covers both the save confirmation and the header change.
                    msg += "\r\n\r\n" + LanguageLoader.returnLanguageText("You changed whether the first row is treated as a header. Re-open or reload your Excel or CSV file so the change applies to the data already loaded in the app.");
                }
                MessageBox.Show(
                    this,
                    msg,
                    LanguageLoader.returnLanguageText("Advanced export settings"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                // The form stays open after saving, so the baseline moves to the saved value. A
                // later OK in this session then does not repeat the reload notice for the same
                // change.
                _firstRowHeaderAtOpen = _working.FirstRowHeader;
            };

            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnSaveDefault);
            buttons.Controls.Add(btnRestore);
            Controls.Add(buttons);

            // Escape triggers Cancel and Enter triggers OK, so the keyboard paths run the same
            // handlers as the buttons.
            CancelButton = btnCancel;
            AcceptButton = btnOk;

            // Preferences are loaded on Shown rather than in the constructor, so the dialog
            // reflects the shared preferences as they stand when it appears.
            Shown += OnFormShown;
        }

        /// <summary>
        /// Syncs the main screen into the shared preferences, clones them into _working and records
        /// the header baseline. The sheet list is refilled before ApplyWorkingToUi, and
        /// localization runs after the controls are filled.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            _owner.SyncMainUiToPreferences();
            _working = ExportPreferences.Current.Clone();
            _firstRowHeaderAtOpen = _working.FirstRowHeader;
            RefreshSheetPicker();
            ApplyWorkingToUi();
            ApplyLanguageToForm();
        }

        private void ApplyLanguageToForm()
        {
            _folderPhoto.Description = LanguageLoader.returnLanguageText("Select folder containing contact photos");

            // Program.tempFromText is forced to true for the Program.setText calls below. It is
            // restored in the finally block even if a call throws.
            bool saveTemp = Program.tempFromText;
            Program.tempFromText = true;
            try
            {
                Program.setText(this, Text);
                foreach (TabPage tp in _tabs.TabPages)
                {
                    Program.setText(tp, tp.Text);
                    LocalizeTreeSkippingComboBoxes(tp);
                }

                foreach (Control c in Controls)
                {
                    // The tab control was handled page by page above, so it is skipped here. Among
                    // the remaining top-level controls only the button row is a FlowLayoutPanel,
                    // and its buttons get their texts set directly.
                    if (c == _tabs)
                    {
                        continue;
                    }

                    if (c is FlowLayoutPanel panel)
                    {
                        foreach (Control b in panel.Controls)
                        {
                            Program.setText(b, b.Text);
                        }

                        continue;
                    }
                }
            }
            finally
            {
                Program.tempFromText = saveTemp;
            }

            // Combo boxes were left out of the text pass. Each one, on every tab, is invalidated
            // afterwards so it repaints.
            foreach (ComboBox cb in FindComboBoxes(this))
            {
                cb.Invalidate();
            }
        }

        /// <summary>
        /// Recursively sets the text of every control under parent, descending into containers such
        /// as the name-order and empty-field panels. It neither sets a combo box's text nor
        /// descends into one.
        /// </summary>
        private static void LocalizeTreeSkippingComboBoxes(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is ComboBox)
                {
                    continue;
                }

                Program.setText(c, c.Text);
                if (c.HasChildren)
                {
                    LocalizeTreeSkippingComboBoxes(c);
                }
            }
        }

        /// <summary>
        /// Collects every combo box under root, depth-first, including those nested in tab pages
        /// and panels. A local recursive function appends to one shared list.
        /// </summary>
        private static List<ComboBox> FindComboBoxes(Control root)
        {
            List<ComboBox> list = new List<ComboBox>();
            Walk(root, list);
            return list;

            void Walk(Control p, List<ComboBox> acc)
            {
                foreach (Control c in p.Controls)
                {
                    if (c is ComboBox cb)
                    {
                        acc.Add(cb);
                    }

                    if (c.HasChildren)
                    {
                        Walk(c, acc);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first item whose English text matches, ignoring case, so a stored "replace"
        /// still selects the "Replace" item. A null combo, an empty value or no match returns
        /// without touching the selection. The combo then keeps what it had (none on first load),
        /// and ReadUiToWorking later falls back to its default.
        /// </summary>
        private static void SelectComboByEnglish(ComboBox c, string english)
        {
            if (c == null || string.IsNullOrEmpty(english))
            {
                return;
            }

            for (int i = 0; i < c.Items.Count; i++)
            {
                if (c.Items[i] is LocalizedListItem li && string.Equals(li.English, english, StringComparison.OrdinalIgnoreCase))
                {
                    c.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the English key of a selected LocalizedListItem, or ToString for any other item.
        /// It returns null when nothing is selected or the combo is null, and callers supply a
        /// default with ??.
        /// </summary>
        private static string GetSelectedEnglish(ComboBox c)
        {
            if (c?.SelectedItem is LocalizedListItem li)
            {
                return li.English;
            }

            return c?.SelectedItem?.ToString();
        }

        /// <summary>
        /// The label and combo are shown only for a file whose lower-cased extension is .xlsx or
        /// .xls, so .XLSX counts too, and that has at least one sheet name. Program.selectedSheet
        /// is preselected, otherwise the first sheet. For example, with sheets Contacts and
        /// Archive, selectedSheet Archive picks index 1, while an unknown name picks Contacts.
        /// </summary>
        private void RefreshSheetPicker()
        {
            // Cleared even when the picker will be hidden, so a list from an earlier file never
            // lingers.
            _cmbSheet.Items.Clear();
            string ext = string.IsNullOrWhiteSpace(Program.ExcelFileName)
                ? string.Empty
                : Path.GetExtension(Program.ExcelFileName)
                    .ToLowerInvariant();
            bool isExcel = ext == ".xlsx" || ext == ".xls";
            bool show = isExcel && Program.sheetNames != null && Program.sheetNames.Count > 0;
            _lblSheet.Visible = show;
            _cmbSheet.Visible = show;
            if (!show)
            {
                return;
            }

            foreach (string s in Program.sheetNames)
            {
                _cmbSheet.Items.Add(s);
            }

            int idx = Program.sheetNames.IndexOf(Program.selectedSheet);
            if (idx >= 0)
            {
                _cmbSheet.SelectedIndex = idx;
            }
            else if (_cmbSheet.Items.Count > 0)
            {
                _cmbSheet.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Creates a padded page, appends it to the tab control and returns it for the caller to
        /// fill.
        /// </summary>
        private TabPage NewTab(string title)
        {
            TabPage p = new TabPage(title) { Padding = new Padding(12), UseVisualStyleBackColor = true };
            _tabs.TabPages.Add(p);
            return p;
        }

        /// <summary>
        /// Rows stack by advancing y. The three checks sit at 8, 36 and 64, leaving y at 92. After
        /// the 8-pixel gap the duplicate row sits at 100 with its combo at 98, and the sheet row
        /// follows at 136.
        /// </summary>
        private void BuildGeneralTab()
        {
            TabPage p = NewTab("General");
            int y = 8;

            _chkHeader = AddCheck(p, "Treat first row as header", 12, ref y);
            _chkOnlyValid = AddCheck(p, "Export only valid rows", 12, ref y);
            _chkRemoveEmpty = AddCheck(p, "Remove empty contacts (no name/email/phone)", 12, ref y);

            y += 8;
            AddLabel(p, "Duplicate handling:", 12, y);
            // Combos are placed 2 pixels above their label's y so the two line up. DropDownList
            // limits the choice to the listed items.
            _cmbDuplicate = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(200, y - 2),
                Width = 200
            };
            // Items are stored as LocalizedListItem so that SelectComboByEnglish and
            // GetSelectedEnglish can match and read back the English key.
            foreach (string s in new string[] { "Skip", "Replace", "Allow" })
            {
                _cmbDuplicate.Items.Add(new LocalizedListItem(s));
            }

            p.Controls.Add(_cmbDuplicate);
            y += 36;

            _lblSheet = AddLabel(p, "Excel sheet:", 12, y);
            // The sheet combo holds plain strings. It stays empty here and is filled by
            // RefreshSheetPicker.
            _cmbSheet = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(200, y - 2),
                Width = 420
            };
            p.Controls.Add(_cmbSheet);
        }

        private void BuildFileTab()
        {
            TabPage p = NewTab("File");
            int y = 8;

            // Both radios share the File tab as their parent, so checking one unchecks the other.
            _rbSingle = new RadioButton { Text = "Single .vcf file (all contacts in one file)", Location = new Point(12, y), AutoSize = true };
            y += 28;
            _rbSeparate = new RadioButton { Text = "Separate .vcf per contact", Location = new Point(12, y), AutoSize = true };
            p.Controls.Add(_rbSingle);
            p.Controls.Add(_rbSeparate);
            y += 36;

            AddLabel(p, "File naming:", 12, y);
            _cmbFileNaming = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, y - 2), Width = 500 };
            // Order matters because the preference stores the selected index. Index 4, Custom, is
            // the one UpdateCustomNamingEnabled treats as enabling the custom column box.
            foreach (string item in new[] { "Full name (display)", "First_Last", "Company", "Email (before @)", "Custom (Excel column)" })
            {
                _cmbFileNaming.Items.Add(new LocalizedListItem(item));
            }

            p.Controls.Add(_cmbFileNaming);
            y += 36;

            _lblCustomNaming = AddLabel(p, "Custom name column:", 28, y);
            _txtCustomNaming = new TextBox { Location = new Point(200, y - 2), Width = 420 };
            p.Controls.Add(_txtCustomNaming);
            y += 36;

            AddLabel(p, "If file exists:", 12, y);
            _cmbFileExists = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, y - 2), Width = 200 };
            // These items are matched by English text through FileExistsMode, not by index.
            foreach (string item in new[] { "Overwrite", "Skip", "Rename" })
            {
                _cmbFileExists.Items.Add(new LocalizedListItem(item));
            }

            p.Controls.Add(_cmbFileExists);

            // Wired after the items exist, so any selection change immediately updates the custom
            // column box's enabled state.
            _cmbFileNaming.SelectedIndexChanged += delegate { UpdateCustomNamingEnabled(); };
        }

        private void BuildFieldsTab()
        {
            TabPage p = NewTab("Fields");
            int y = 12;

            AddLabel(p, "Phone type:", 12, y);
            _cmbPhone = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, y - 2), Width = 500 };
            // Phone, email and address types are stored by index. Reordering or inserting items
            // here would change what saved indexes mean.
            foreach (string item in new[] { "Auto detect", "CELL", "HOME", "WORK", "IPHONE", "MAIN", "WORK,FAX" })
            {
                _cmbPhone.Items.Add(new LocalizedListItem(item));
            }

            p.Controls.Add(_cmbPhone);
            y += 36;

            AddLabel(p, "Email type:", 12, y);
            _cmbEmail = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, y - 2), Width = 500 };
            foreach (string item in new[] { "INTERNET", "WORK", "HOME", "OTHER" })
            {
                _cmbEmail.Items.Add(new LocalizedListItem(item));
            }

            p.Controls.Add(_cmbEmail);
            y += 36;

            AddLabel(p, "Address type:", 12, y);
            _cmbAdr = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, y - 2), Width = 500 };
            foreach (string item in new[] { "WORK", "HOME", "OTHER" })
            {
                _cmbAdr.Items.Add(new LocalizedListItem(item));
            }

            p.Controls.Add(_cmbAdr);
        }

        private void BuildPhotoTab()
        {
            TabPage p = NewTab("Photo");
            int y = 8;

            _rbPhotoExcel = new RadioButton { Text = "From Excel path", Location = new Point(12, y), AutoSize = true };
            y += 28;
            _rbPhotoFolder = new RadioButton { Text = "From folder", Location = new Point(12, y), AutoSize = true };
            p.Controls.Add(_rbPhotoExcel);
            p.Controls.Add(_rbPhotoFolder);
            y += 36;

            AddLabel(p, "Photo folder:", 12, y);
            _txtPhotoFolder = new TextBox { Location = new Point(120, y - 2), Width = 480 };
            _btnPhotoBrowse = new Button { Text = "Browse…", Location = new Point(610, y - 4), Width = 88 };
            // The chosen folder replaces the text only when the picker returns OK with a non-blank
            // path. Cancelling keeps whatever path was typed.
            _btnPhotoBrowse.Click += delegate
            {
                if (_folderPhoto.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(_folderPhoto.SelectedPath))
                {
                    _txtPhotoFolder.Text = _folderPhoto.SelectedPath;
                }
            };
            p.Controls.Add(_txtPhotoFolder);
            p.Controls.Add(_btnPhotoBrowse);
            y += 40;

            _chkIncludePhoto = AddCheck(p, "Include photo in vCard (if available)", 12, ref y);

            // Both radios are wired because switching sources raises CheckedChanged on each of
            // them. The handler reads the current state, so running it twice is harmless.
            _rbPhotoExcel.CheckedChanged += delegate { UpdatePhotoFolderEnabled(); };
            _rbPhotoFolder.CheckedChanged += delegate { UpdatePhotoFolderEnabled(); };
        }

        private void BuildDataTab()
        {
            TabPage p = NewTab("Data");
            int y = 8;

            // AddCheck already moved y down 28, so the separator row sits directly under the split
            // checkbox, indented to x=32.
            _chkSplit = AddCheck(p, "Split multiple emails/phones in one cell", 12, ref y);

            AddLabel(p, "Separator:", 32, y);
            _cmbSep = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, y - 2), Width = 56 };
            // The separator is stored as its character through GetSelectedEnglish, not as an
            // index.
            foreach (string s in new[] { ",", ";", "|" })
            {
                _cmbSep.Items.Add(new LocalizedListItem(s));
            }

            p.Controls.Add(_cmbSep);
            y += 32;

            _chkTrim = AddCheck(p, "Trim leading/trailing spaces", 12, ref y);
            _chkFixChars = AddCheck(p, "Fix invalid characters in text and file names", 12, ref y);
        }

        private void BuildFormatTab()
        {
            TabPage p = NewTab("Format");
            int y = 8;

            // A maximum width of 640 with height 0 lets the auto-sized checkbox wrap its long text
            // at 640 pixels while its height grows freely.
            _chkOverrideVcard = new CheckBox
            {
                Text = "Override vCard version (default follows export target: Outlook→2.1, Google/Android/iPhone→3.0, Mac→4.0)",
                Location = new Point(12, y),
                AutoSize = true,
                MaximumSize = new Size(640, 0)
            };
            p.Controls.Add(_chkOverrideVcard);
            y += 32;
            // Version radios start disabled with 3.0 checked. UpdateVersionOverrideUi enables them
            // only while the override box is checked.
            _rbVer21 = new RadioButton { Text = "vCard 2.1", Location = new Point(28, y), AutoSize = true, Enabled = false };
            _rbVer30 = new RadioButton { Text = "vCard 3.0", Location = new Point(140, y), AutoSize = true, Enabled = false, Checked = true };
            _rbVer40 = new RadioButton { Text = "vCard 4.0", Location = new Point(252, y), AutoSize = true, Enabled = false };
            p.Controls.Add(_rbVer21);
            p.Controls.Add(_rbVer30);
            p.Controls.Add(_rbVer40);
            y += 32;
            _lblVersionHint = new Label
            {
                Text = "Line format (TEL/EMAIL/ADR) still follows the export target on the main screen.",
                Location = new Point(28, y),
                Size = new Size(640, 36),
                ForeColor = SystemColors.GrayText
            };
            p.Controls.Add(_lblVersionHint);
            y += 44;
            _chkOverrideVcard.CheckedChanged += delegate { UpdateVersionOverrideUi(); };

            AddLabel(p, "Date format:", 12, y);
            _cmbDateFmt = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, y - 2), Width = 400 };
            foreach (string s in new[] { "yyyyMMdd (vCard standard)", "yyyy-MM-dd", "dd/MM/yyyy" })
            {
                _cmbDateFmt.Items.Add(new LocalizedListItem(s));
            }

            p.Controls.Add(_cmbDateFmt);
            y += 40;

            // The name-order radios sit in their own panel because WinForms groups radio buttons
            // by parent. Without the panel, checking a name option would uncheck the vCard version
            // radios on this tab.
            Panel namePanel = new Panel { Location = new Point(0, y), Size = new Size(640, 52) };
            _rbNameFirstLast = new RadioButton { Text = "Name: First Last", Location = new Point(12, 0), AutoSize = true, Checked = true };
            // y advances by 28 and then 36 while the panel is 52 high, so the next row starts 64
            // pixels below the panel's top.
            y += 28;
            _rbNameLastFirst = new RadioButton { Text = "Name: Last, First", Location = new Point(12, 28), AutoSize = true };
            namePanel.Controls.Add(_rbNameFirstLast);
            namePanel.Controls.Add(_rbNameLastFirst);
            p.Controls.Add(namePanel);
            y += 36;

            _chkCombineNames = AddCheck(p, "Auto create Full Name from First + Last when empty", 12, ref y);

            y += 8;
            // A separate panel keeps the empty-field pair apart from both the version radios and
            // the name-order radios.
            Panel emptyPanel = new Panel { Location = new Point(0, y), Size = new Size(640, 52) };
            _rbEmptySkip = new RadioButton { Text = "If field empty: skip line", Location = new Point(12, 0), AutoSize = true, Checked = true };
            y += 28;
            _rbEmptyWrite = new RadioButton { Text = "If field empty: write empty property", Location = new Point(12, 28), AutoSize = true };
            emptyPanel.Controls.Add(_rbEmptySkip);
            emptyPanel.Controls.Add(_rbEmptyWrite);
            p.Controls.Add(emptyPanel);
        }

        private void BuildReportTab()
        {
            TabPage p = NewTab("Report");
            int y = 12;
            _chkReport = AddCheck(p, "Generate export report", 12, ref y);
            _chkLog = AddCheck(p, "Generate log file", 12, ref y);
            _chkOpenFolder = AddCheck(p, "Open folder after export", 12, ref y);
        }

        private void BuildAdvancedTab()
        {
            TabPage p = NewTab("Advanced");
            int y = 12;
            // The italic font is derived from the form's font. This label is informational only
            // and is not bound to any preference.
            _lblEncoding = new Label
            {
                Text = "Encoding: UTF-8 (VCF export — supports all languages / Unicode)",
                Location = new Point(12, y),
                AutoSize = true,
                ForeColor = SystemColors.GrayText,
                Font = new Font(Font, FontStyle.Italic)
            };
            p.Controls.Add(_lblEncoding);
            y += 32;
            _chkLineFold = AddCheck(p, "Enable vCard long line wrap (RFC-style folding)", 12, ref y);
            _chkCsvAuto = AddCheck(p, "Delimiter auto detect (CSV import)", 12, ref y);
            y += 8;
            _lblCsvHint = new Label
            {
                Text = "When enabled, opening a CSV file detects delimiter and encoding automatically.",
                Location = new Point(28, y),
                Size = new Size(640, 36),
                ForeColor = SystemColors.GrayText
            };
            p.Controls.Add(_lblCsvHint);
        }

        /// <summary>
        /// Adds an auto-sized checkbox at (x, y) and moves y down 28 through the ref parameter, so
        /// consecutive calls stack rows without the caller tracking offsets.
        /// </summary>
        private static CheckBox AddCheck(TabPage tab, string text, int x, ref int y)
        {
            CheckBox c = new CheckBox { Text = text, Location = new Point(x, y), AutoSize = true };
            tab.Controls.Add(c);
            y += 28;
            return c;
        }

        /// <summary>
        /// Unlike AddCheck, this leaves y unchanged, so callers advance it themselves after placing
        /// the row's other control.
        /// </summary>
        private static Label AddLabel(TabPage tab, string text, int x, int y)
        {
            Label l = new Label { Text = text, Location = new Point(x, y), AutoSize = true };
            tab.Controls.Add(l);
            return l;
        }

        /// <summary>
        /// Enables the three version radios only while the override box is checked. The null checks
        /// let it run even before the Format tab's controls exist.
        /// </summary>
        private void UpdateVersionOverrideUi()
        {
            bool on = _chkOverrideVcard != null && _chkOverrideVcard.Checked;
            if (_rbVer21 != null)
            {
                _rbVer21.Enabled = on;
            }

            if (_rbVer30 != null)
            {
                _rbVer30.Enabled = on;
            }

            if (_rbVer40 != null)
            {
                _rbVer40.Enabled = on;
            }
        }

        private void UpdateCustomNamingEnabled()
        {
            // Index 4 is the fifth item, "Custom (Excel column)". Any other index, including -1
            // for no selection, disables the column box and its label.
            bool custom = _cmbFileNaming.SelectedIndex == 4;
            _txtCustomNaming.Enabled = custom;
            _lblCustomNaming.Enabled = custom;
        }

        /// <summary>
        /// The folder box and Browse button are usable only while "From folder" is checked.
        /// </summary>
        private void UpdatePhotoFolderEnabled()
        {
            bool folder = _rbPhotoFolder.Checked;
            _txtPhotoFolder.Enabled = folder;
            _btnPhotoBrowse.Enabled = folder;
        }

        /// <summary>
        /// Copies every field of _working into its control. Text-keyed settings go through
        /// SelectComboByEnglish and index-keyed ones through SafeSelectIndex. The dependent enable
        /// states are refreshed at the end, because an assignment that leaves a value unchanged
        /// raises no change event.
        /// </summary>
        private void ApplyWorkingToUi()
        {
            ExportPreferences p = _working;
            _chkHeader.Checked = p.FirstRowHeader;
            _chkOnlyValid.Checked = p.ExportOnlyValidRows;
            _chkRemoveEmpty.Checked = p.RemoveEmptyContacts;
            SelectComboByEnglish(_cmbDuplicate, p.DuplicateHandling);

            // Both radios are set explicitly so the pair always reflects the stored flag,
            // whichever one was checked before.
            _rbSingle.Checked = p.SingleVcfFile;
            _rbSeparate.Checked = !p.SingleVcfFile;
            SafeSelectIndex(_cmbFileNaming, p.FileNamingIndex);
            _txtCustomNaming.Text = p.CustomNamingColumn ?? string.Empty;
            SelectComboByEnglish(_cmbFileExists, p.FileExistsMode);

            SafeSelectIndex(_cmbPhone, p.PhoneTypeComboIndex);
            SafeSelectIndex(_cmbEmail, p.EmailTypeComboIndex);
            SafeSelectIndex(_cmbAdr, p.AddressTypeComboIndex);

            // A PhotoSourceIndex other than 0 or 1 leaves both radios unchecked. ReadUiToWorking
            // then writes it back as 0.
            _rbPhotoExcel.Checked = p.PhotoSourceIndex == 0;
            _rbPhotoFolder.Checked = p.PhotoSourceIndex == 1;
            _txtPhotoFolder.Text = p.PhotoFolderPath ?? string.Empty;
            _chkIncludePhoto.Checked = p.IncludePhotoInVCard;

            _chkSplit.Checked = p.SplitMultiValue;
            SelectComboByEnglish(_cmbSep, p.MultiValueSeparator);
            _chkTrim.Checked = p.TrimSpaces;
            _chkFixChars.Checked = p.FixInvalidChars;

            SafeSelectIndex(_cmbDateFmt, p.DateFormatIndex);
            _rbNameFirstLast.Checked = !p.NameOrderLastFirst;
            _rbNameLastFirst.Checked = p.NameOrderLastFirst;
            _chkCombineNames.Checked = p.CombineFirstLastForFullName;
            _rbEmptySkip.Checked = !p.WriteEmptyVCardFields;
            _rbEmptyWrite.Checked = p.WriteEmptyVCardFields;

            _chkReport.Checked = p.GenerateExportReport;
            _chkLog.Checked = p.GenerateLogFile;
            _chkOpenFolder.Checked = p.OpenFolderAfterExport;
            _chkLineFold.Checked = p.VCardLineFolding;
            _chkCsvAuto.Checked = p.CsvDelimiterAutoDetect;
            _chkOverrideVcard.Checked = p.OverrideVCardVersion;
            // With the override on, the stored version is shown, treating null as 3.0. Otherwise
            // the version recommended for the compatibility family is shown. Any value other than
            // 2.1 or 4.0, such as 3.0 or an unexpected 5.0, ends with the 3.0 radio checked.
            string workingVersion = p.OverrideVCardVersion ? (p.VCardVersion ?? "3.0") : VCardExportTargeting.RecommendedVersion(p.CompatibilityFamily);
            _rbVer21.Checked = workingVersion == "2.1";
            _rbVer40.Checked = workingVersion == "4.0";
            _rbVer30.Checked = workingVersion == "3.0" || (!_rbVer21.Checked && !_rbVer40.Checked);
            // Called after the Checked values are set, so the radios' enabled state matches the
            // override box even if its value did not change.
            UpdateVersionOverrideUi();

            UpdateCustomNamingEnabled();
            UpdatePhotoFolderEnabled();
        }

        /// <summary>
        /// Writes every control back into _working and replaces a missing combo selection with a
        /// default: index 0 for index-keyed lists, and Skip, Overwrite or a comma for text-keyed
        /// ones. Typed text is trimmed before it is stored.
        /// </summary>
        private void ReadUiToWorking()
        {
            ExportPreferences p = _working;
            p.FirstRowHeader = _chkHeader.Checked;
            p.ExportOnlyValidRows = _chkOnlyValid.Checked;
            p.RemoveEmptyContacts = _chkRemoveEmpty.Checked;
            p.DuplicateHandling = GetSelectedEnglish(_cmbDuplicate) ?? "Skip";

            p.SingleVcfFile = _rbSingle.Checked;
            p.FileNamingIndex = _cmbFileNaming.SelectedIndex >= 0 ? _cmbFileNaming.SelectedIndex : 0;
            p.CustomNamingColumn = _txtCustomNaming.Text.Trim();
            p.FileExistsMode = GetSelectedEnglish(_cmbFileExists) ?? "Overwrite";

            p.PhoneTypeComboIndex = _cmbPhone.SelectedIndex >= 0 ? _cmbPhone.SelectedIndex : 0;
            p.EmailTypeComboIndex = _cmbEmail.SelectedIndex >= 0 ? _cmbEmail.SelectedIndex : 0;
            p.AddressTypeComboIndex = _cmbAdr.SelectedIndex >= 0 ? _cmbAdr.SelectedIndex : 0;

            // Any state other than "From folder" checked, including neither radio checked, is
            // stored as 0.
            p.PhotoSourceIndex = _rbPhotoFolder.Checked ? 1 : 0;
            p.PhotoFolderPath = _txtPhotoFolder.Text.Trim();
            p.IncludePhotoInVCard = _chkIncludePhoto.Checked;

            p.SplitMultiValue = _chkSplit.Checked;
            p.MultiValueSeparator = GetSelectedEnglish(_cmbSep) ?? ",";
            p.TrimSpaces = _chkTrim.Checked;
            p.FixInvalidChars = _chkFixChars.Checked;

            p.DateFormatIndex = _cmbDateFmt.SelectedIndex >= 0 ? _cmbDateFmt.SelectedIndex : 0;
            p.NameOrderLastFirst = _rbNameLastFirst.Checked;
            p.CombineFirstLastForFullName = _chkCombineNames.Checked;
            p.WriteEmptyVCardFields = _rbEmptyWrite.Checked;

            p.GenerateExportReport = _chkReport.Checked;
            p.GenerateLogFile = _chkLog.Checked;
            p.OpenFolderAfterExport = _chkOpenFolder.Checked;

            p.VCardLineFolding = _chkLineFold.Checked;
            p.CsvDelimiterAutoDetect = _chkCsvAuto.Checked;
            p.OverrideVCardVersion = _chkOverrideVcard.Checked;
            // With the override on, 2.1 or 4.0 comes from its radio and anything else counts as
            // 3.0. With it off, the version is recomputed from the compatibility family of
            // ExportPreferences.Current rather than of _working.
            if (p.OverrideVCardVersion)
            {
                if (_rbVer21.Checked)
                {
                    p.VCardVersion = "2.1";
                }
                else
                {
                    p.VCardVersion = _rbVer40.Checked ? "4.0" : "3.0";
                }
            }
            else
            {
                p.VCardVersion = VCardExportTargeting.RecommendedVersion(ExportPreferences.Current.CompatibilityFamily);
            }

            // The sheet is written only when the picker is visible and has a selection. Otherwise
            // _working keeps its previous LastSelectedExcelSheet.
            if (_cmbSheet.Visible && _cmbSheet.SelectedItem != null)
            {
                p.LastSelectedExcelSheet = _cmbSheet.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// An empty combo is left as it is. An out-of-range index falls back to 0; for example, a
        /// stored phone index of 9 against seven items selects "Auto detect".
        /// </summary>
        private static void SafeSelectIndex(ComboBox c, int index)
        {
            if (c.Items.Count == 0)
            {
                return;
            }

            if (index < 0 || index >= c.Items.Count)
            {
                index = 0;
            }

            c.SelectedIndex = index;
        }
    }
}
