/*
 * Lists the names held in Program.sheetNames and hands the user's choice back through the shared
 * Program.selectedSheet field rather than a property of the form. The caller must fill sheetNames
 * before creating the form, and reads selectedSheet after it closes. Double-click, Enter and the
 * OK button all run one handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ExcelCsvToVCard
{
    /// <summary>
    /// Asks which worksheet of the workbook to open: lists <see cref="Program.sheetNames"/>,
    /// sets <see cref="Program.selectedSheet"/> on OK and leaves it empty on cancel.
    /// </summary>
    public class frmSheetNo : Form
    {
        private readonly ListBox lstSheets;

        public frmSheetNo()
        {
            // Cleared before anything else, so a value left by an earlier showing isn't reported
            // again when this one is closed by Cancel, Esc or the title bar.
            Program.selectedSheet = string.Empty;
            Text = "Select Sheet";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 260);
            Font = new Font("Segoe UI", 9F);

            Label lblSheet = new Label { Text = "Select the sheet to open:", Left = 12, Top = 12, AutoSize = true };
            lstSheets = new ListBox { Left = 12, Top = 36, Width = 296, Height = 170 };
            // The names are copied once here, so later changes to sheetNames don't show in the
            // list.
            lstSheets.Items.AddRange(Program.sheetNames.ToArray());
            // With no sheets nothing is selected, and OK then does nothing, leaving only Cancel.
            if (lstSheets.Items.Count > 0)
                lstSheets.SelectedIndex = 0;
            lstSheets.DoubleClick += btnOk_Click;

            // OK has no preset DialogResult, so the handler can keep the form open when nothing is
            // selected.
            Button btnOk = new Button { Text = "OK", Left = 152, Top = 220, Width = 75 };
            btnOk.Click += btnOk_Click;
            Button btnCancel = new Button { Text = "Cancel", Left = 233, Top = 220, Width = 75, DialogResult = DialogResult.Cancel };

            Controls.Add(lblSheet);
            Controls.Add(lstSheets);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (lstSheets.SelectedItem == null)
                return;
            // Trimmed, so " Sheet1 " is reported as "Sheet1".
            Program.selectedSheet = lstSheets.SelectedItem.ToString().Trim();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
