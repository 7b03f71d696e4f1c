/*
 * Lets the user pick a language and an Excel or CSV contact file. On load, the saved language is
 * selected in the drop-down, which raises the selection event that retranslates the form's
 * controls and refills the intro text. Choosing a file with an accepted extension stores its path
 * in Program.ExcelFileName and closes the form. Cancelling the dialog leaves that value unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ExcelCsvToVCard
{
    public class BrowseForm : Form
    {
        /// <summary>
        /// This text is the key passed to LanguageLoader.returnLanguageText, so rewording it
        /// changes the lookup key. Its double spaces mark where ApplyIntroText inserts line breaks.
        /// </summary>
        private const string IntroMessageLookupKey = "Welcome! This tool helps you convert Excel or CSV contact files into vCard (VCF) files.  Steps:  1. Open Excel or CSV file.  2. Map Excel fields to vCard fields.  3. Preview contacts.  4. Click Export to create VCF files.  Tip: Make sure fields are mapped correctly for accurate contact conversion.";

        private GroupBox groupBox1;
        private Button btnBrowse;
        private TextBox textBox1;
        private OpenFileDialog openFileDialog1;
        private Panel panelIntro;
        private TextBox txtIntro;
        private ComboBox drpLanguage;
        private Label label1;
        private IContainer components = null;

        public BrowseForm()
        {
            InitializeComponent();

            Application.DoEvents();
        }

        public BrowseForm(MainForm obj)
        {
            InitializeComponent();

            Application.DoEvents();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                openFileDialog1.Filter = "All supported (*.xlsx;*.xls;*.csv)|*.xlsx;*.xls;*.csv|" +
                    "Excel (*.xlsx)|*.xlsx|Excel (*.xls)|*.xls|CSV (*.csv)|*.csv|All files (*.*)|*.*";
                openFileDialog1.Title = "Select Excel or CSV file";
                openFileDialog1.FilterIndex = 1;
                // Cancelling returns without touching textBox1 or Program.ExcelFileName, and the
                // form stays open.
                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                    return;
                string path = openFileDialog1.FileName;
                // GetExtension returns an empty string for a name without a dot, so such files
                // fail the check below. Lowercasing lets a name like DATA.XLSX pass.
                string ext = Path.GetExtension(path).ToLowerInvariant();
                // Needed because the All files filter lets any file through the dialog.
                if (ext != ".csv" && ext != ".xls" && ext != ".xlsx")
                {
                    MessageBox.Show("Please select an Excel (.xlsx, .xls) or CSV (.csv) file.");
                    return;
                }

                this.textBox1.Text = path;
                Program.ExcelFileName = path;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());

            }
        }


        private void lnkSplit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.bellano.com/split-pst-pro");
        }

        private void lnkMerge_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.bellano.com/merge-pst-pro");
        }

        private void lnkNsf_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.bellano.com/nsf-to-pst-converter");
        }

        private void lnkMbox_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.bellano.com/pst-to-nsf-converter");
        }



        private void drpLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            if (cmb != null)
            {
                // Lowercased, so choosing "English" stores "english", the same value Load assumes
                // when none is set.
                Program.language_Text = cmb.SelectedItem.ToString().ToLower();
            }

            this.changeLang();
        }

        private void changeLang()
        {
            Program.tempFromText = true;
            // Both shared lists are cleared first, so controls listed by an earlier call are not
            // processed again. The group box and the form itself are the roots handed to
            // Program.addAllControls.
            Program.arrControls.Clear();
            Program.arrAllControls.Clear();
            Program.arrControls.Add(this.groupBox1);

            Program.arrControls.Add(this);            

            foreach (Control c1 in Program.arrControls)
            {
                Program.addAllControls(c1);
            }

            foreach (Control c1 in Program.arrAllControls)
            {
                // txtIntro is skipped because ApplyIntroText fills it from the lookup key rather
                // than from its current text.
                if (c1.Name != "drpLanguage" && c1.Name != "txtIntro")
                    Program.setText(c1, c1.Text);
            }

            this.ApplyIntroText();
        }

        private void ApplyIntroText()
        {
            string intro = LanguageLoader.returnLanguageText(IntroMessageLookupKey);
            // For example, "files.  Steps:  1. Open" becomes "files.", "Steps:" and "1. Open" on
            // separate lines.
            this.txtIntro.Text = intro.Replace("  ", Environment.NewLine);
        }


        private void BrowseForm_Load(object sender, EventArgs e)
        {
            // A null language defaults to "english", which matches the "English" item
            // case-insensitively.
            string lang = (Program.language_Text ?? "english").Trim();
            int selectIndex = -1;
            for (int i = 0; i < this.drpLanguage.Items.Count; i++)
            {
                if (string.Equals(this.drpLanguage.Items[i].ToString(), lang, StringComparison.OrdinalIgnoreCase))
                {
                    selectIndex = i;
                    break;
                }
            }
            // Setting SelectedIndex from its initial -1 raises SelectedIndexChanged, so the
            // translation runs during load. An unmatched name falls back to index 0, "English".
            this.drpLanguage.SelectedIndex = selectIndex >= 0 ? selectIndex : 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrowseForm));
            this.groupBox1 = new GroupBox();
            this.btnBrowse = new Button();
            this.textBox1 = new TextBox();
            this.openFileDialog1 = new OpenFileDialog();
            this.panelIntro = new Panel();
            this.txtIntro = new TextBox();
            this.drpLanguage = new ComboBox();
            this.label1 = new Label();
            this.groupBox1.SuspendLayout();
            this.panelIntro.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.FlatStyle = FlatStyle.System;
            this.groupBox1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new Point(10, 214);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(495, 68);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Excel or CSV — type is detected automatically";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.Image = ((Image)(resources.GetObject("btnBrowse.Image")));
            this.btnBrowse.Location = new Point(394, 26);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(90, 28);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // textBox1
            // 
            this.textBox1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new Point(9, 28);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(377, 23);
            this.textBox1.TabIndex = 3;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "All supported (*.xlsx;*.xls;*.csv)|*.xlsx;*.xls;*.csv|All files (*.*)|*.*";
            // 
            // panelIntro
            // 
            this.panelIntro.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panelIntro.BackColor = Color.White;
            this.panelIntro.BorderStyle = BorderStyle.FixedSingle;
            this.panelIntro.Controls.Add(this.txtIntro);
            this.panelIntro.Location = new Point(10, 46);
            this.panelIntro.Name = "panelIntro";
            this.panelIntro.Padding = new Padding(14, 12, 14, 12);
            this.panelIntro.Size = new Size(495, 158);
            this.panelIntro.TabIndex = 18;
            // 
            // txtIntro
            // 
            this.txtIntro.BackColor = Color.White;
            this.txtIntro.BorderStyle = BorderStyle.None;
            this.txtIntro.Cursor = Cursors.Default;
            this.txtIntro.Dock = DockStyle.Fill;
            this.txtIntro.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtIntro.ForeColor = Color.FromArgb(45, 55, 72);
            this.txtIntro.Location = new Point(14, 12);
            this.txtIntro.Multiline = true;
            this.txtIntro.Name = "txtIntro";
            this.txtIntro.ReadOnly = true;
            this.txtIntro.ScrollBars = ScrollBars.Vertical;
            this.txtIntro.Size = new Size(465, 132);
            this.txtIntro.TabIndex = 0;
            this.txtIntro.TabStop = false;
            this.txtIntro.Text = "Welcome! This tool helps you convert Excel or CSV contact files into vCard (VCF) files.\r\n\r\nSteps:\r\n1. Open Excel or CSV file.\r\n2. Map Excel fields to vCard fields.\r\n3. Preview contacts.\r\n4. Click Export to create VCF files.\r\n\r\nTip: Make sure fields are mapped correctly for accurate contact conversion.";
            // 
            // drpLanguage
            // 
            this.drpLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.drpLanguage.Font = new Font("Segoe UI Semibold", 8F, FontStyle.Bold);
            this.drpLanguage.FormattingEnabled = true;
            this.drpLanguage.Items.AddRange(new object[] {
            "English",
            "Afrikaans",
            "French",
            "Dutch",
            "Japanese",
            "Portuguese",
            "Spanish",
            "Chinese",
            "German",
            "Italian",
            "Russian",
            "Indonesian",
            "Danish",
            "Hungarian",
            "Norwegian",
            "Polish",
            "Swedish",
            "Turkish",
            "Vietnamese",
            "Czech",
            "Thai"});
            this.drpLanguage.Location = new Point(230, 15);
            this.drpLanguage.Margin = new Padding(2);
            this.drpLanguage.Name = "drpLanguage";
            this.drpLanguage.Size = new Size(147, 21);
            this.drpLanguage.TabIndex = 17;
            this.drpLanguage.SelectedIndexChanged += new EventHandler(this.drpLanguage_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Segoe UI Semibold", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(14, 17);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(129, 16);
            this.label1.TabIndex = 16;
            this.label1.Text = "Change Language";
            // 
            // BrowseForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(240, 244, 248);
            this.ClientSize = new Size(517, 298);
            this.Controls.Add(this.drpLanguage);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelIntro);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrowseForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Open Excel or CSV file";
            this.Load += new EventHandler(this.BrowseForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelIntro.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
