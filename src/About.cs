/*
 * Builds a fixed-size About dialog with the product name and a version line whose edition text
 * follows Program.isDemo. Its single Close button is both the accept and the cancel button, so
 * Enter, Esc or a click all close it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ExcelCsvToVCard
{
    /// <summary>About window: product name, version, and trial or full edition.</summary>
    public class About : Form
    {
        public About()
        {
            Text = "About";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 150);
            Font = new Font("Segoe UI", 9F);

            Label lblProduct = new Label { Text = "Bellano Excel to Vcard Converter", Left = 16, Top = 16, AutoSize = true, Font = new Font("Segoe UI", 11F, FontStyle.Bold) };
            // Program.isDemo is read once, when the form is built, so a later change of edition
            // shows only in a newly created About.
            Label lblVersion = new Label { Text = (Program.isDemo ? "Trial Version" : "Full Version") + " 7.0", Left = 16, Top = 50, AutoSize = true };
            Button btnClose = new Button { Text = "Close", Left = 268, Top = 110, Width = 75, DialogResult = DialogResult.OK };

            Controls.Add(lblProduct);
            Controls.Add(lblVersion);
            Controls.Add(btnClose);
            AcceptButton = btnClose;
            CancelButton = btnClose;
        }
    }
}
