namespace ExcelCsvToVCard
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    public partial class ExportForm
    {
        private Panel panel1;
        private Label lblQuickTitle;
        private Label lblVCardVersionInfo;
        private GroupBox groupBoxCompat;
        private RadioButton rbCompatOutlook;
        private RadioButton rbCompatGoogle;
        private RadioButton rbCompatIPhone;
        private RadioButton rbCompatAndroid;
        private RadioButton rbCompatMac;
        private GroupBox groupBoxOutputFolder;
        private Label lblOutput;
        private TextBox txtOutput;
        private Button btnBrowseOutput;
        private Label lblTip;
        private Button btnAdvanced;
        private Button btnExport;
        private TextBox lblMessage;
        private ProgressBar progressBar1;
        private FolderBrowserDialog folderBrowserDialog1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportForm));
            panel1 = new Panel();
            btnExport = new Button();
            lblMessage = new TextBox();
            progressBar1 = new ProgressBar();
            btnAdvanced = new Button();
            lblTip = new Label();
            groupBoxOutputFolder = new GroupBox();
            btnBrowseOutput = new Button();
            txtOutput = new TextBox();
            lblOutput = new Label();
            lblVCardVersionInfo = new Label();
            groupBoxCompat = new GroupBox();
            rbCompatMac = new RadioButton();
            rbCompatAndroid = new RadioButton();
            rbCompatIPhone = new RadioButton();
            rbCompatGoogle = new RadioButton();
            rbCompatOutlook = new RadioButton();
            lblQuickTitle = new Label();
            folderBrowserDialog1 = new FolderBrowserDialog();
            panel1.SuspendLayout();
            groupBoxOutputFolder.SuspendLayout();
            groupBoxCompat.SuspendLayout();
            SuspendLayout();
            //
            // panel1
            //
            panel1.BackColor = SystemColors.InactiveBorder;
            panel1.Controls.Add(btnExport);
            panel1.Controls.Add(lblMessage);
            panel1.Controls.Add(progressBar1);
            panel1.Controls.Add(btnAdvanced);
            panel1.Controls.Add(lblTip);
            panel1.Controls.Add(groupBoxOutputFolder);
            panel1.Controls.Add(lblVCardVersionInfo);
            panel1.Controls.Add(groupBoxCompat);
            panel1.Controls.Add(lblQuickTitle);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Padding = new Padding(12, 10, 12, 8);
            panel1.Size = new Size(584, 448);
            panel1.TabIndex = 0;
            //
            // btnExport
            //
            btnExport.Anchor = AnchorStyles.Bottom;
            btnExport.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnExport.Image = (Image)resources.GetObject("btnExport.Image");
            btnExport.Location = new Point(192, 386);
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(200, 44);
            btnExport.TabIndex = 50;
            btnExport.Text = "Export";
            btnExport.TextAlign = ContentAlignment.MiddleRight;
            btnExport.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnExport.UseVisualStyleBackColor = true;
            btnExport.Click += btnExport_Click;
            //
            // lblMessage
            //
            lblMessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblMessage.BackColor = SystemColors.InactiveBorder;
            lblMessage.BorderStyle = BorderStyle.None;
            lblMessage.Font = new Font("Segoe UI", 9F);
            lblMessage.ForeColor = Color.FromArgb(0, 100, 0);
            lblMessage.Location = new Point(16, 340);
            lblMessage.Multiline = true;
            lblMessage.Name = "lblMessage";
            lblMessage.ReadOnly = true;
            lblMessage.Size = new Size(552, 36);
            lblMessage.TabIndex = 49;
            lblMessage.TextAlign = HorizontalAlignment.Center;
            //
            // progressBar1
            //
            progressBar1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            progressBar1.Location = new Point(16, 312);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(552, 22);
            progressBar1.TabIndex = 48;
            //
            // btnAdvanced
            //
            btnAdvanced.Anchor = AnchorStyles.Top;
            btnAdvanced.Font = new Font("Segoe UI", 9F);
            btnAdvanced.Location = new Point(192, 272);
            btnAdvanced.Name = "btnAdvanced";
            btnAdvanced.Size = new Size(200, 32);
            btnAdvanced.TabIndex = 40;
            btnAdvanced.Text = "Advanced Settings…";
            btnAdvanced.UseVisualStyleBackColor = true;
            btnAdvanced.Click += btnAdvanced_Click;
            //
            // lblTip
            //
            lblTip.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblTip.Font = new Font("Segoe UI", 8.25F, FontStyle.Italic);
            lblTip.ForeColor = SystemColors.GrayText;
            lblTip.Location = new Point(16, 244);
            lblTip.Name = "lblTip";
            lblTip.Size = new Size(552, 22);
            lblTip.TabIndex = 35;
            lblTip.Text = "Tip: For more options click Advanced Settings.";
            lblTip.TextAlign = ContentAlignment.MiddleCenter;
            //
            // groupBoxOutputFolder
            //
            groupBoxOutputFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBoxOutputFolder.Controls.Add(btnBrowseOutput);
            groupBoxOutputFolder.Controls.Add(txtOutput);
            groupBoxOutputFolder.Controls.Add(lblOutput);
            groupBoxOutputFolder.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            groupBoxOutputFolder.Location = new Point(16, 158);
            groupBoxOutputFolder.Name = "groupBoxOutputFolder";
            groupBoxOutputFolder.Size = new Size(552, 78);
            groupBoxOutputFolder.TabIndex = 15;
            groupBoxOutputFolder.TabStop = false;
            groupBoxOutputFolder.Text = "Output folder";
            //
            // btnBrowseOutput
            //
            btnBrowseOutput.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBrowseOutput.Font = new Font("Segoe UI", 9F);
            btnBrowseOutput.Image = (Image)resources.GetObject("btnBrowseOutput.Image");
            btnBrowseOutput.Location = new Point(444, 39);
            btnBrowseOutput.Name = "btnBrowseOutput";
            btnBrowseOutput.Size = new Size(96, 32);
            btnBrowseOutput.TabIndex = 2;
            btnBrowseOutput.Text = "Browse";
            btnBrowseOutput.TextAlign = ContentAlignment.MiddleRight;
            btnBrowseOutput.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnBrowseOutput.UseVisualStyleBackColor = true;
            btnBrowseOutput.Click += btnBrowseOutput_Click;
            //
            // txtOutput
            //
            txtOutput.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtOutput.Font = new Font("Segoe UI", 9F);
            txtOutput.Location = new Point(14, 44);
            txtOutput.Name = "txtOutput";
            txtOutput.Size = new Size(424, 23);
            txtOutput.TabIndex = 1;
            //
            // lblOutput
            //
            lblOutput.AutoSize = true;
            lblOutput.Font = new Font("Segoe UI", 9F);
            lblOutput.Location = new Point(14, 19);
            lblOutput.Name = "lblOutput";
            lblOutput.Size = new Size(82, 15);
            lblOutput.TabIndex = 0;
            lblOutput.Text = "Output folder:";
            //
            // lblVCardVersionInfo
            //
            lblVCardVersionInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblVCardVersionInfo.Font = new Font("Segoe UI", 9F);
            lblVCardVersionInfo.ForeColor = SystemColors.GrayText;
            lblVCardVersionInfo.Location = new Point(20, 128);
            lblVCardVersionInfo.Name = "lblVCardVersionInfo";
            lblVCardVersionInfo.Size = new Size(544, 22);
            lblVCardVersionInfo.TabIndex = 12;
            lblVCardVersionInfo.Text = "vCard version: 3.0 (automatic)";
            //
            // groupBoxCompat
            //
            groupBoxCompat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBoxCompat.Controls.Add(rbCompatMac);
            groupBoxCompat.Controls.Add(rbCompatAndroid);
            groupBoxCompat.Controls.Add(rbCompatIPhone);
            groupBoxCompat.Controls.Add(rbCompatGoogle);
            groupBoxCompat.Controls.Add(rbCompatOutlook);
            groupBoxCompat.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            groupBoxCompat.Location = new Point(16, 36);
            groupBoxCompat.Name = "groupBoxCompat";
            groupBoxCompat.Size = new Size(552, 86);
            groupBoxCompat.TabIndex = 20;
            groupBoxCompat.TabStop = false;
            groupBoxCompat.Text = "Export for";
            //
            // rbCompatMac
            //
            rbCompatMac.AutoSize = true;
            rbCompatMac.Font = new Font("Segoe UI", 9F);
            rbCompatMac.Location = new Point(333, 52);
            rbCompatMac.Name = "rbCompatMac";
            rbCompatMac.Size = new Size(94, 19);
            rbCompatMac.TabIndex = 4;
            rbCompatMac.Text = "Mac / iCloud";
            rbCompatMac.UseVisualStyleBackColor = true;
            //
            // rbCompatAndroid
            //
            rbCompatAndroid.AutoSize = true;
            rbCompatAndroid.Font = new Font("Segoe UI", 9F);
            rbCompatAndroid.Location = new Point(106, 52);
            rbCompatAndroid.Name = "rbCompatAndroid";
            rbCompatAndroid.Size = new Size(68, 19);
            rbCompatAndroid.TabIndex = 3;
            rbCompatAndroid.Text = "Android";
            rbCompatAndroid.UseVisualStyleBackColor = true;
            //
            // rbCompatIPhone
            //
            rbCompatIPhone.AutoSize = true;
            rbCompatIPhone.Font = new Font("Segoe UI", 9F);
            rbCompatIPhone.Location = new Point(448, 28);
            rbCompatIPhone.Name = "rbCompatIPhone";
            rbCompatIPhone.Size = new Size(62, 19);
            rbCompatIPhone.TabIndex = 2;
            rbCompatIPhone.Text = "iPhone";
            rbCompatIPhone.UseVisualStyleBackColor = true;
            //
            // rbCompatGoogle
            //
            rbCompatGoogle.AutoSize = true;
            rbCompatGoogle.Checked = true;
            rbCompatGoogle.Font = new Font("Segoe UI", 9F);
            rbCompatGoogle.Location = new Point(199, 28);
            rbCompatGoogle.Name = "rbCompatGoogle";
            rbCompatGoogle.Size = new Size(113, 19);
            rbCompatGoogle.TabIndex = 1;
            rbCompatGoogle.TabStop = true;
            rbCompatGoogle.Text = "Google Contacts";
            rbCompatGoogle.UseVisualStyleBackColor = true;
            //
            // rbCompatOutlook
            //
            rbCompatOutlook.AutoSize = true;
            rbCompatOutlook.Font = new Font("Segoe UI", 9F);
            rbCompatOutlook.Location = new Point(14, 28);
            rbCompatOutlook.Name = "rbCompatOutlook";
            rbCompatOutlook.Size = new Size(68, 19);
            rbCompatOutlook.TabIndex = 0;
            rbCompatOutlook.Text = "Outlook";
            rbCompatOutlook.UseVisualStyleBackColor = true;
            //
            // lblQuickTitle
            //
            lblQuickTitle.AutoSize = true;
            lblQuickTitle.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            lblQuickTitle.Location = new Point(16, 10);
            lblQuickTitle.Name = "lblQuickTitle";
            lblQuickTitle.Size = new Size(151, 17);
            lblQuickTitle.TabIndex = 0;
            lblQuickTitle.Text = "Export Settings (Quick)";
            //
            // ExportForm
            //
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.InactiveBorder;
            ClientSize = new Size(584, 448);
            Controls.Add(panel1);
            Font = new Font("Segoe UI", 9F);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MinimumSize = new Size(520, 430);
            Name = "ExportForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Export vCards";
            Load += ExportForm_Load;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            groupBoxOutputFolder.ResumeLayout(false);
            groupBoxOutputFolder.PerformLayout();
            groupBoxCompat.ResumeLayout(false);
            groupBoxCompat.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
