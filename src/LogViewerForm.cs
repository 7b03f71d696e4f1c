/*
 * Shows the current or previous application log, read through AppLogger, in a read-only monospaced
 * box, with buttons to copy, save or clear it. Each load stores the log's path in selectedLogPath
 * and switches the two header buttons, so only the other log can be picked. Save uses that path to
 * suggest a file name. Clear acts only when that path is the current log file.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ExcelCsvToVCard
{
    public class LogViewerForm : Form
    {
        private Button btnCurrent;
        private Button btnPrevious;
        private TextBox txtLogContent;
        private Button btnCopy;
        private Button btnSave;
        private Button btnClear;
        /// <summary>
        /// Path of the log on screen. Each load resets it, and Save and Clear read it.
        /// </summary>
        private string selectedLogPath;

        public LogViewerForm()
        {
            InitializeUi();
            // Must come after InitializeUi, because loading sets text and Enabled on controls
            // created there.
            LoadCurrentLog();
        }

        private void InitializeUi()
        {
            Text = "Logs Viewer";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(880, 560);
            MinimumSize = new Size(640, 380);

            Panel topPanel = new Panel();
            topPanel.Dock = DockStyle.Top;
            topPanel.Height = 42;
            topPanel.Padding = new Padding(8, 8, 8, 6);

            btnCurrent = new Button();
            btnCurrent.Text = "Current Log";
            btnCurrent.Width = 110;
            btnCurrent.Left = 8;
            btnCurrent.Top = 8;
            btnCurrent.Click += (s, e) => LoadCurrentLog();

            btnPrevious = new Button();
            btnPrevious.Text = "Previous Log";
            btnPrevious.Width = 110;
            btnPrevious.Left = 126;
            btnPrevious.Top = 8;
            btnPrevious.Click += (s, e) => LoadPreviousLog();

            topPanel.Controls.Add(btnCurrent);
            topPanel.Controls.Add(btnPrevious);

            txtLogContent = new TextBox();
            txtLogContent.Dock = DockStyle.Fill;
            txtLogContent.Multiline = true;
            txtLogContent.ScrollBars = ScrollBars.Both;
            txtLogContent.ReadOnly = true;
            txtLogContent.Font = new Font("Consolas", 9f);
            txtLogContent.WordWrap = false;

            Panel bottomPanel = new Panel();
            bottomPanel.Dock = DockStyle.Bottom;
            bottomPanel.Height = 44;
            bottomPanel.Padding = new Padding(8, 6, 8, 8);

            btnCopy = new Button();
            btnCopy.Text = "Copy";
            btnCopy.Width = 80;
            btnCopy.Left = 8;
            btnCopy.Top = 8;
            btnCopy.Click += BtnCopy_Click;

            btnSave = new Button();
            btnSave.Text = "Save";
            btnSave.Width = 80;
            btnSave.Left = 96;
            btnSave.Top = 8;
            btnSave.Click += BtnSave_Click;

            btnClear = new Button();
            btnClear.Text = "Clear";
            btnClear.Width = 80;
            btnClear.Left = 184;
            btnClear.Top = 8;
            btnClear.Click += BtnClear_Click;

            bottomPanel.Controls.Add(btnCopy);
            bottomPanel.Controls.Add(btnSave);
            bottomPanel.Controls.Add(btnClear);

            // WinForms docks the last-added control first. So the top and bottom panels claim
            // their edges, and the Fill text box takes the space left between them.
            Controls.Add(txtLogContent);
            Controls.Add(bottomPanel);
            Controls.Add(topPanel);
        }

        private void LoadCurrentLog()
        {
            selectedLogPath = AppLogger.CurrentLogFile;
            SetHeaderState(true);
            ShowLogText(AppLogger.ReadCurrentLog(), "Current log not found.");
        }

        private void LoadPreviousLog()
        {
            selectedLogPath = AppLogger.PreviousLogFile;
            SetHeaderState(false);
            ShowLogText(AppLogger.ReadPreviousLog(), "Previous log not found.");
        }

        private void ShowLogText(string content, string fallback)
        {
            // Null, empty or whitespace-only content shows the fallback message instead, so a
            // missing log and an empty one look the same.
            txtLogContent.Text = string.IsNullOrWhiteSpace(content) ? fallback : content;
        }

        private void SetHeaderState(bool currentSelected)
        {
            // While the current log is shown, only Previous is enabled; while the previous log is
            // shown, only Current is enabled.
            btnCurrent.Enabled = !currentSelected;
            btnPrevious.Enabled = currentSelected;
        }

        private void BtnCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // Null text is turned into an empty string first. Any clipboard exception is
                // swallowed, so a failed copy gives no message.
                Clipboard.SetText(txtLogContent.Text ?? string.Empty);
            }
            catch { }
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = "Text File (*.txt)|*.txt|All Files (*.*)|*.*";
                    // Offers only the file name of the shown log's path, e.g. a path ending in
                    // app.log offers app.log. With no path it offers log.txt.
                    sfd.FileName = Path.GetFileName(string.IsNullOrWhiteSpace(selectedLogPath) ? "log.txt" : selectedLogPath);
                    // The box's text is written only on OK, as UTF-8 without a byte order mark,
                    // using the encoding VCardLineFolder shares. A dialog or write error shows a
                    // message box.
                    if (sfd.ShowDialog(this) == DialogResult.OK)
                        File.WriteAllText(sfd.FileName, txtLogContent.Text ?? string.Empty, ExcelCsvToVCard.VCardLineFolder.Utf8NoBom);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save the log." + Environment.NewLine + ex.Message);
            }
        }

        private void BtnClear_Click(object sender, EventArgs e)
        {
            try
            {
                // Paths are compared case-insensitively, so clearing works only while the current
                // log is shown. With the previous log shown, the click does nothing.
                if (string.Equals(selectedLogPath, AppLogger.CurrentLogFile, StringComparison.OrdinalIgnoreCase))
                {
                    AppLogger.ClearCurrentLog();
                    // Empty content triggers the fallback, so the box shows a confirmation instead
                    // of going blank.
                    ShowLogText(string.Empty, "Current log cleared.");
                }
            }
            catch { }
        }
    }
}
