namespace ExcelCsvToVCard
{
    partial class MainForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnAddFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnToolbarBuyNow = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorBuySupport = new System.Windows.Forms.ToolStripSeparator();
            this.btnToolbarSupport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorBuyClose = new System.Windows.Forms.ToolStripSeparator();
            this.btnExit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.afrikaansToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frenchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dutchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.japaneseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.portugueseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spanishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chineseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.germanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.italianToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.russianToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indonesianToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.danishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hungarianToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.norwegianToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.polishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.swedishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.turkishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vietnameseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thaiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.czechToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorFileMaps = new System.Windows.Forms.ToolStripSeparator();
            this.buyNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.supportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutUsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuHTML = new System.Windows.Forms.ToolStripMenuItem();
            this.toolMhtml = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuICS = new System.Windows.Forms.ToolStripMenuItem();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.panelTopInfo = new System.Windows.Forms.Panel();
            this.lblDataStats = new System.Windows.Forms.Label();
            this.lblExcelFile = new System.Windows.Forms.Label();
            this.panelHeaderMapButtons = new System.Windows.Forms.Panel();
            this.btnHeaderSaveMap = new System.Windows.Forms.Button();
            this.btnHeaderLoadMap = new System.Windows.Forms.Button();
            this.picLoading = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitterRight = new System.Windows.Forms.Splitter();
            this.panelRightTabs = new System.Windows.Forms.Panel();
            this.tabControlRight = new System.Windows.Forms.TabControl();
            this.tabPreview = new System.Windows.Forms.TabPage();
            this.dataGridViewContactPreview = new System.Windows.Forms.DataGridView();
            this.tabPhoto = new System.Windows.Forms.TabPage();
            this.lblPhotoMeta = new System.Windows.Forms.Label();
            this.picContactPhoto = new System.Windows.Forms.PictureBox();
            this.tabInfo = new System.Windows.Forms.TabPage();
            this.lblInfoRequired = new System.Windows.Forms.Label();
            this.lblInfoSummary = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.splitterMapping = new System.Windows.Forms.Splitter();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnAutoMap = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.drpOutput = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.drpInput = new System.Windows.Forms.ComboBox();
            this.folderBrowserDialog2 = new System.Windows.Forms.FolderBrowserDialog();
            this.toolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.panelTopInfo.SuspendLayout();
            this.panelHeaderMapButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelRightTabs.SuspendLayout();
            this.tabControlRight.SuspendLayout();
            this.tabPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewContactPreview)).BeginInit();
            this.tabPhoto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picContactPhoto)).BeginInit();
            this.tabInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolStrip1.BackgroundImage")));
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(26, 28);
            this.toolStrip1.ImeMode = System.Windows.Forms.ImeMode.On;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddFile,
            this.toolStripSeparator2,
            this.toolStripButton1,
            this.toolStripSeparator4,
            this.btnSave,
            this.toolStripSeparator3,
            this.btnToolbarBuyNow,
            this.toolStripSeparatorBuySupport,
            this.btnToolbarSupport,
            this.toolStripSeparatorBuyClose,
            this.btnExit,
            this.toolStripSeparator1,
            this.toolStripDropDownButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(1289, 35);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
            // 
            // btnAddFile
            // 
            this.btnAddFile.Image = ((System.Drawing.Image)(resources.GetObject("btnAddFile.Image")));
            this.btnAddFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddFile.Name = "btnAddFile";
            this.btnAddFile.Size = new System.Drawing.Size(87, 32);
            this.btnAddFile.Text = "Open File";
            this.btnAddFile.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 35);
            this.toolStripSeparator2.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(78, 32);
            this.toolStripButton1.Text = "Preview";
            this.toolStripButton1.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 35);
            this.toolStripSeparator4.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
            // 
            // btnSave
            // 
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(94, 32);
            this.btnSave.Text = "Export VCF";
            this.btnSave.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 35);
            this.toolStripSeparator3.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
            // 
            // btnToolbarBuyNow
            // 
            this.btnToolbarBuyNow.Image = ((System.Drawing.Image)(resources.GetObject("btnToolbarBuyNow.Image")));
            this.btnToolbarBuyNow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnToolbarBuyNow.Name = "btnToolbarBuyNow";
            this.btnToolbarBuyNow.Size = new System.Drawing.Size(57, 32);
            this.btnToolbarBuyNow.Text = "Buy";
            this.btnToolbarBuyNow.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.btnToolbarBuyNow.Click += new System.EventHandler(this.buyNowToolStripMenuItem_Click);
            // 
            // toolStripSeparatorBuySupport
            // 
            this.toolStripSeparatorBuySupport.Name = "toolStripSeparatorBuySupport";
            this.toolStripSeparatorBuySupport.Size = new System.Drawing.Size(6, 35);
            this.toolStripSeparatorBuySupport.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
            // 
            // btnToolbarSupport
            // 
            this.btnToolbarSupport.Image = ((System.Drawing.Image)(resources.GetObject("btnToolbarSupport.Image")));
            this.btnToolbarSupport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnToolbarSupport.Name = "btnToolbarSupport";
            this.btnToolbarSupport.Size = new System.Drawing.Size(79, 32);
            this.btnToolbarSupport.Text = "Support";
            this.btnToolbarSupport.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.btnToolbarSupport.Click += new System.EventHandler(this.supportToolStripMenuItem_Click);
            // 
            // toolStripSeparatorBuyClose
            // 
            this.toolStripSeparatorBuyClose.Name = "toolStripSeparatorBuyClose";
            this.toolStripSeparatorBuyClose.Size = new System.Drawing.Size(6, 35);
            this.toolStripSeparatorBuyClose.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
            // 
            // btnExit
            // 
            this.btnExit.Image = ((System.Drawing.Image)(resources.GetObject("btnExit.Image")));
            this.btnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(66, 32);
            this.btnExit.Text = "Close";
            this.btnExit.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 35);
            this.toolStripSeparator1.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishToolStripMenuItem,
            this.afrikaansToolStripMenuItem,
            this.frenchToolStripMenuItem,
            this.dutchToolStripMenuItem,
            this.japaneseToolStripMenuItem,
            this.portugueseToolStripMenuItem,
            this.spanishToolStripMenuItem,
            this.chineseToolStripMenuItem,
            this.germanToolStripMenuItem,
            this.italianToolStripMenuItem,
            this.russianToolStripMenuItem,
            this.indonesianToolStripMenuItem,
            this.danishToolStripMenuItem,
            this.hungarianToolStripMenuItem,
            this.norwegianToolStripMenuItem,
            this.polishToolStripMenuItem,
            this.swedishToolStripMenuItem,
            this.turkishToolStripMenuItem,
            this.vietnameseToolStripMenuItem,
            this.thaiToolStripMenuItem,
            this.czechToolStripMenuItem});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(98, 32);
            this.toolStripDropDownButton1.Text = "Language";
            this.toolStripDropDownButton1.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.englishToolStripMenuItem.Text = "English";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // afrikaansToolStripMenuItem
            // 
            this.afrikaansToolStripMenuItem.Name = "afrikaansToolStripMenuItem";
            this.afrikaansToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.afrikaansToolStripMenuItem.Text = "Afrikaans";
            this.afrikaansToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // frenchToolStripMenuItem
            // 
            this.frenchToolStripMenuItem.Name = "frenchToolStripMenuItem";
            this.frenchToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.frenchToolStripMenuItem.Text = "French";
            this.frenchToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // dutchToolStripMenuItem
            // 
            this.dutchToolStripMenuItem.Name = "dutchToolStripMenuItem";
            this.dutchToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.dutchToolStripMenuItem.Text = "Dutch";
            this.dutchToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // japaneseToolStripMenuItem
            // 
            this.japaneseToolStripMenuItem.Name = "japaneseToolStripMenuItem";
            this.japaneseToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.japaneseToolStripMenuItem.Text = "Japanese";
            this.japaneseToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // portugueseToolStripMenuItem
            // 
            this.portugueseToolStripMenuItem.Name = "portugueseToolStripMenuItem";
            this.portugueseToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.portugueseToolStripMenuItem.Text = "Portuguese";
            this.portugueseToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // spanishToolStripMenuItem
            // 
            this.spanishToolStripMenuItem.Name = "spanishToolStripMenuItem";
            this.spanishToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.spanishToolStripMenuItem.Text = "Spanish";
            this.spanishToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // chineseToolStripMenuItem
            // 
            this.chineseToolStripMenuItem.Name = "chineseToolStripMenuItem";
            this.chineseToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.chineseToolStripMenuItem.Text = "Chinese";
            this.chineseToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // germanToolStripMenuItem
            // 
            this.germanToolStripMenuItem.Name = "germanToolStripMenuItem";
            this.germanToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.germanToolStripMenuItem.Text = "German";
            this.germanToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // italianToolStripMenuItem
            // 
            this.italianToolStripMenuItem.Name = "italianToolStripMenuItem";
            this.italianToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.italianToolStripMenuItem.Text = "Italian";
            this.italianToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // russianToolStripMenuItem
            // 
            this.russianToolStripMenuItem.Name = "russianToolStripMenuItem";
            this.russianToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.russianToolStripMenuItem.Text = "Russian";
            this.russianToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // indonesianToolStripMenuItem
            // 
            this.indonesianToolStripMenuItem.Name = "indonesianToolStripMenuItem";
            this.indonesianToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.indonesianToolStripMenuItem.Text = "Indonesian";
            this.indonesianToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // danishToolStripMenuItem
            // 
            this.danishToolStripMenuItem.Name = "danishToolStripMenuItem";
            this.danishToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.danishToolStripMenuItem.Text = "Danish";
            this.danishToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // hungarianToolStripMenuItem
            // 
            this.hungarianToolStripMenuItem.Name = "hungarianToolStripMenuItem";
            this.hungarianToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.hungarianToolStripMenuItem.Text = "Hungarian";
            this.hungarianToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // norwegianToolStripMenuItem
            // 
            this.norwegianToolStripMenuItem.Name = "norwegianToolStripMenuItem";
            this.norwegianToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.norwegianToolStripMenuItem.Text = "Norwegian";
            this.norwegianToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // polishToolStripMenuItem
            // 
            this.polishToolStripMenuItem.Name = "polishToolStripMenuItem";
            this.polishToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.polishToolStripMenuItem.Text = "Polish";
            this.polishToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // swedishToolStripMenuItem
            // 
            this.swedishToolStripMenuItem.Name = "swedishToolStripMenuItem";
            this.swedishToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.swedishToolStripMenuItem.Text = "Swedish";
            this.swedishToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // turkishToolStripMenuItem
            // 
            this.turkishToolStripMenuItem.Name = "turkishToolStripMenuItem";
            this.turkishToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.turkishToolStripMenuItem.Text = "Turkish";
            this.turkishToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // vietnameseToolStripMenuItem
            // 
            this.vietnameseToolStripMenuItem.Name = "vietnameseToolStripMenuItem";
            this.vietnameseToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.vietnameseToolStripMenuItem.Text = "Vietnamese";
            this.vietnameseToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // thaiToolStripMenuItem
            // 
            this.thaiToolStripMenuItem.Name = "thaiToolStripMenuItem";
            this.thaiToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.thaiToolStripMenuItem.Text = "Thai";
            this.thaiToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // czechToolStripMenuItem
            // 
            this.czechToolStripMenuItem.Name = "czechToolStripMenuItem";
            this.czechToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.czechToolStripMenuItem.Text = "Czech";
            this.czechToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("menuStrip1.BackgroundImage")));
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1289, 24);
            this.menuStrip1.TabIndex = 5;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveMapToolStripMenuItem,
            this.loadMapToolStripMenuItem,
            this.toolStripSeparatorFileMaps,
            this.buyNowToolStripMenuItem,
            this.supportToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.logsToolStripMenuItem});
            this.fileToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // saveMapToolStripMenuItem
            // 
            this.saveMapToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveMapToolStripMenuItem.Image")));
            this.saveMapToolStripMenuItem.Name = "saveMapToolStripMenuItem";
            this.saveMapToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.saveMapToolStripMenuItem.Text = "Save Map";
            this.saveMapToolStripMenuItem.Click += new System.EventHandler(this.saveMapToolStripMenuItem_Click);
            // 
            // loadMapToolStripMenuItem
            // 
            this.loadMapToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("loadMapToolStripMenuItem.Image")));
            this.loadMapToolStripMenuItem.Name = "loadMapToolStripMenuItem";
            this.loadMapToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.loadMapToolStripMenuItem.Text = "Load Map";
            this.loadMapToolStripMenuItem.Click += new System.EventHandler(this.loadMapToolStripMenuItem_Click);
            // 
            // toolStripSeparatorFileMaps
            // 
            this.toolStripSeparatorFileMaps.Name = "toolStripSeparatorFileMaps";
            this.toolStripSeparatorFileMaps.Size = new System.Drawing.Size(177, 6);
            // 
            // buyNowToolStripMenuItem
            // 
            this.buyNowToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("buyNowToolStripMenuItem.Image")));
            this.buyNowToolStripMenuItem.Name = "buyNowToolStripMenuItem";
            this.buyNowToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.buyNowToolStripMenuItem.Text = "Buy now";
            this.buyNowToolStripMenuItem.Click += new System.EventHandler(this.buyNowToolStripMenuItem_Click);
            // 
            // supportToolStripMenuItem
            // 
            this.supportToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("supportToolStripMenuItem.Image")));
            this.supportToolStripMenuItem.Name = "supportToolStripMenuItem";
            this.supportToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.supportToolStripMenuItem.Text = "Support";
            this.supportToolStripMenuItem.Click += new System.EventHandler(this.supportToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exportToolStripMenuItem.Image")));
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.exportToolStripMenuItem.Text = "Export";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // logsToolStripMenuItem
            // 
            this.logsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("logsToolStripMenuItem.Image")));
            this.logsToolStripMenuItem.Name = "logsToolStripMenuItem";
            this.logsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.logsToolStripMenuItem.Text = "View Logs";
            this.logsToolStripMenuItem.Click += new System.EventHandler(this.logsToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutUsToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.aboutToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "About";
            // 
            // aboutUsToolStripMenuItem
            // 
            this.aboutUsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutUsToolStripMenuItem.Image")));
            this.aboutUsToolStripMenuItem.Name = "aboutUsToolStripMenuItem";
            this.aboutUsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.aboutUsToolStripMenuItem.Text = "About Us";
            this.aboutUsToolStripMenuItem.Click += new System.EventHandler(this.aboutUsToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuHTML,
            this.toolMhtml});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(154, 48);
            // 
            // contextMenuHTML
            // 
            this.contextMenuHTML.Image = ((System.Drawing.Image)(resources.GetObject("contextMenuHTML.Image")));
            this.contextMenuHTML.Name = "contextMenuHTML";
            this.contextMenuHTML.Size = new System.Drawing.Size(153, 22);
            this.contextMenuHTML.Text = "Save as HTML";
            // 
            // toolMhtml
            // 
            this.toolMhtml.Image = ((System.Drawing.Image)(resources.GetObject("toolMhtml.Image")));
            this.toolMhtml.Name = "toolMhtml";
            this.toolMhtml.Size = new System.Drawing.Size(153, 22);
            this.toolMhtml.Text = "Save as MHtml";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuICS});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(133, 26);
            // 
            // menuICS
            // 
            this.menuICS.Image = ((System.Drawing.Image)(resources.GetObject("menuICS.Image")));
            this.menuICS.Name = "menuICS";
            this.menuICS.Size = new System.Drawing.Size(132, 22);
            this.menuICS.Text = "Save as ICS";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Excel Files (*.xls, *.xlsx)|*.xls;*.xlsx";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 59);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView2);
            this.splitContainer1.Panel1.Controls.Add(this.panelTopInfo);
            this.splitContainer1.Panel1.Controls.Add(this.picLoading);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new System.Drawing.Size(1289, 652);
            this.splitContainer1.SplitterDistance = 250;
            this.splitContainer1.SplitterWidth = 3;
            this.splitContainer1.TabIndex = 6;
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            this.dataGridView2.AllowUserToResizeColumns = true;
            this.dataGridView2.AllowUserToResizeRows = false;
            this.dataGridView2.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView2.ColumnHeadersHeight = 30;
            this.dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView2.EnableHeadersVisualStyles = false;
            this.dataGridView2.GridColor = System.Drawing.Color.Gainsboro;
            this.dataGridView2.Location = new System.Drawing.Point(0, 52);
            this.dataGridView2.Margin = new System.Windows.Forms.Padding(2);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.RowTemplate.Height = 28;
            this.dataGridView2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView2.Size = new System.Drawing.Size(1289, 198);
            this.dataGridView2.TabIndex = 1;
            // 
            // panelTopInfo
            // 
            this.panelTopInfo.BackColor = System.Drawing.Color.White;
            this.panelTopInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTopInfo.Controls.Add(this.lblDataStats);
            this.panelTopInfo.Controls.Add(this.lblExcelFile);
            this.panelTopInfo.Controls.Add(this.panelHeaderMapButtons);
            this.panelTopInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopInfo.Location = new System.Drawing.Point(0, 0);
            this.panelTopInfo.Name = "panelTopInfo";
            this.panelTopInfo.Padding = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.panelTopInfo.Size = new System.Drawing.Size(1289, 52);
            this.panelTopInfo.TabIndex = 143;
            this.panelTopInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTopInfo_Paint);
            // 
            // lblDataStats
            // 
            this.lblDataStats.AutoEllipsis = true;
            this.lblDataStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDataStats.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblDataStats.ForeColor = System.Drawing.Color.DimGray;
            this.lblDataStats.Location = new System.Drawing.Point(4, 22);
            this.lblDataStats.Name = "lblDataStats";
            this.lblDataStats.Size = new System.Drawing.Size(1075, 26);
            this.lblDataStats.TabIndex = 1;
            this.lblDataStats.Text = "Total Rows: 0 | Mapped fields: 0 | Unmapped columns: 0 | Duplicates: 0";
            this.lblDataStats.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblExcelFile
            // 
            this.lblExcelFile.AutoEllipsis = true;
            this.lblExcelFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblExcelFile.Font = new System.Drawing.Font("Segoe UI", 8.75F, System.Drawing.FontStyle.Bold);
            this.lblExcelFile.Location = new System.Drawing.Point(4, 2);
            this.lblExcelFile.Name = "lblExcelFile";
            this.lblExcelFile.Size = new System.Drawing.Size(1075, 20);
            this.lblExcelFile.TabIndex = 0;
            this.lblExcelFile.Text = "Excel File: (not selected)";
            this.lblExcelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelHeaderMapButtons
            // 
            this.panelHeaderMapButtons.BackColor = System.Drawing.Color.White;
            this.panelHeaderMapButtons.Controls.Add(this.btnHeaderSaveMap);
            this.panelHeaderMapButtons.Controls.Add(this.btnHeaderLoadMap);
            this.panelHeaderMapButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelHeaderMapButtons.Location = new System.Drawing.Point(1079, 2);
            this.panelHeaderMapButtons.Name = "panelHeaderMapButtons";
            this.panelHeaderMapButtons.Size = new System.Drawing.Size(204, 46);
            this.panelHeaderMapButtons.TabIndex = 2;
            // 
            // btnHeaderSaveMap
            // 
            this.btnHeaderSaveMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHeaderSaveMap.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnHeaderSaveMap.Location = new System.Drawing.Point(14, 8);
            this.btnHeaderSaveMap.Name = "btnHeaderSaveMap";
            this.btnHeaderSaveMap.Size = new System.Drawing.Size(90, 28);
            this.btnHeaderSaveMap.TabIndex = 0;
            this.btnHeaderSaveMap.Text = "Save Map";
            this.btnHeaderSaveMap.UseVisualStyleBackColor = true;
            this.btnHeaderSaveMap.Click += new System.EventHandler(this.saveMapToolStripMenuItem_Click);
            // 
            // btnHeaderLoadMap
            // 
            this.btnHeaderLoadMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHeaderLoadMap.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnHeaderLoadMap.Location = new System.Drawing.Point(110, 8);
            this.btnHeaderLoadMap.Name = "btnHeaderLoadMap";
            this.btnHeaderLoadMap.Size = new System.Drawing.Size(90, 28);
            this.btnHeaderLoadMap.TabIndex = 1;
            this.btnHeaderLoadMap.Text = "Load Map";
            this.btnHeaderLoadMap.UseVisualStyleBackColor = true;
            this.btnHeaderLoadMap.Click += new System.EventHandler(this.loadMapToolStripMenuItem_Click);
            // 
            // picLoading
            // 
            this.picLoading.BackColor = System.Drawing.Color.White;
            this.picLoading.Image = ((System.Drawing.Image)(resources.GetObject("picLoading.Image")));
            this.picLoading.Location = new System.Drawing.Point(202, 123);
            this.picLoading.Name = "picLoading";
            this.picLoading.Size = new System.Drawing.Size(139, 135);
            this.picLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLoading.TabIndex = 142;
            this.picLoading.TabStop = false;
            this.picLoading.Visible = false;
            this.picLoading.WaitOnLoad = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dataGridView1);
            this.panel1.Controls.Add(this.splitterRight);
            this.panel1.Controls.Add(this.panelRightTabs);
            this.panel1.Controls.Add(this.splitterMapping);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1289, 399);
            this.panel1.TabIndex = 149;
            // 
            // splitterRight
            // 
            this.splitterRight.BackColor = System.Drawing.Color.Gainsboro;
            this.splitterRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterRight.Location = new System.Drawing.Point(903, 0);
            this.splitterRight.MinExtra = 320;
            this.splitterRight.MinSize = 220;
            this.splitterRight.Name = "splitterRight";
            this.splitterRight.Size = new System.Drawing.Size(6, 399);
            this.splitterRight.TabIndex = 154;
            this.splitterRight.TabStop = false;
            // 
            // panelRightTabs
            // 
            this.panelRightTabs.Controls.Add(this.tabControlRight);
            this.panelRightTabs.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRightTabs.Location = new System.Drawing.Point(909, 0);
            this.panelRightTabs.Name = "panelRightTabs";
            this.panelRightTabs.Size = new System.Drawing.Size(380, 399);
            this.panelRightTabs.TabIndex = 153;
            // 
            // tabControlRight
            // 
            this.tabControlRight.Controls.Add(this.tabPreview);
            this.tabControlRight.Controls.Add(this.tabPhoto);
            this.tabControlRight.Controls.Add(this.tabInfo);
            this.tabControlRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlRight.Location = new System.Drawing.Point(0, 0);
            this.tabControlRight.Name = "tabControlRight";
            this.tabControlRight.SelectedIndex = 0;
            this.tabControlRight.Size = new System.Drawing.Size(380, 399);
            this.tabControlRight.TabIndex = 0;
            // 
            // tabPreview
            // 
            this.tabPreview.BackColor = System.Drawing.Color.White;
            this.tabPreview.Controls.Add(this.dataGridViewContactPreview);
            this.tabPreview.Location = new System.Drawing.Point(4, 24);
            this.tabPreview.Name = "tabPreview";
            this.tabPreview.Padding = new System.Windows.Forms.Padding(3);
            this.tabPreview.Size = new System.Drawing.Size(372, 371);
            this.tabPreview.TabIndex = 0;
            this.tabPreview.Text = "Preview";
            // 
            // dataGridViewContactPreview
            // 
            this.dataGridViewContactPreview.AllowUserToAddRows = false;
            this.dataGridViewContactPreview.AllowUserToDeleteRows = false;
            this.dataGridViewContactPreview.AllowUserToResizeRows = false;
            this.dataGridViewContactPreview.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewContactPreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewContactPreview.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dataGridViewContactPreview.ColumnHeadersHeight = 28;
            this.dataGridViewContactPreview.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewContactPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewContactPreview.EnableHeadersVisualStyles = false;
            this.dataGridViewContactPreview.GridColor = System.Drawing.Color.FromArgb(230, 235, 240);
            this.dataGridViewContactPreview.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewContactPreview.MultiSelect = false;
            this.dataGridViewContactPreview.Name = "dataGridViewContactPreview";
            this.dataGridViewContactPreview.ReadOnly = true;
            this.dataGridViewContactPreview.RowHeadersVisible = false;
            this.dataGridViewContactPreview.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewContactPreview.Size = new System.Drawing.Size(366, 365);
            this.dataGridViewContactPreview.TabIndex = 0;
            // 
            // tabPhoto
            // 
            this.tabPhoto.BackColor = System.Drawing.Color.White;
            this.tabPhoto.Controls.Add(this.lblPhotoMeta);
            this.tabPhoto.Controls.Add(this.picContactPhoto);
            this.tabPhoto.Location = new System.Drawing.Point(4, 24);
            this.tabPhoto.Name = "tabPhoto";
            this.tabPhoto.Padding = new System.Windows.Forms.Padding(3);
            this.tabPhoto.Size = new System.Drawing.Size(372, 371);
            this.tabPhoto.TabIndex = 1;
            this.tabPhoto.Text = "Photo";
            // 
            // lblPhotoMeta
            // 
            this.lblPhotoMeta.AutoSize = true;
            this.lblPhotoMeta.Location = new System.Drawing.Point(10, 204);
            this.lblPhotoMeta.Name = "lblPhotoMeta";
            this.lblPhotoMeta.Size = new System.Drawing.Size(67, 15);
            this.lblPhotoMeta.TabIndex = 1;
            this.lblPhotoMeta.Text = "Photo: N/A";
            // 
            // picContactPhoto
            // 
            this.picContactPhoto.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picContactPhoto.Location = new System.Drawing.Point(13, 15);
            this.picContactPhoto.Name = "picContactPhoto";
            this.picContactPhoto.Size = new System.Drawing.Size(150, 180);
            this.picContactPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picContactPhoto.TabIndex = 0;
            this.picContactPhoto.TabStop = false;
            // 
            // tabInfo
            // 
            this.tabInfo.BackColor = System.Drawing.Color.White;
            this.tabInfo.Controls.Add(this.lblInfoRequired);
            this.tabInfo.Controls.Add(this.lblInfoSummary);
            this.tabInfo.Location = new System.Drawing.Point(4, 24);
            this.tabInfo.Name = "tabInfo";
            this.tabInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tabInfo.Size = new System.Drawing.Size(372, 371);
            this.tabInfo.TabIndex = 2;
            this.tabInfo.Text = "Info";
            // 
            // lblInfoRequired
            // 
            this.lblInfoRequired.AutoSize = true;
            this.lblInfoRequired.Location = new System.Drawing.Point(10, 95);
            this.lblInfoRequired.Name = "lblInfoRequired";
            this.lblInfoRequired.Size = new System.Drawing.Size(113, 15);
            this.lblInfoRequired.TabIndex = 1;
            this.lblInfoRequired.Text = "Required fields: N/A";
            // 
            // lblInfoSummary
            // 
            this.lblInfoSummary.AutoSize = true;
            this.lblInfoSummary.Location = new System.Drawing.Point(10, 20);
            this.lblInfoSummary.Name = "lblInfoSummary";
            this.lblInfoSummary.Size = new System.Drawing.Size(58, 15);
            this.lblInfoSummary.TabIndex = 0;
            this.lblInfoSummary.Text = "Summary";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Navy;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.GridColor = System.Drawing.Color.White;
            this.dataGridView1.Location = new System.Drawing.Point(560, 0);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Maroon;
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Size = new System.Drawing.Size(729, 399);
            this.dataGridView1.TabIndex = 151;
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            // 
            // splitterMapping
            // 
            this.splitterMapping.BackColor = System.Drawing.Color.Gainsboro;
            this.splitterMapping.Location = new System.Drawing.Point(554, 0);
            this.splitterMapping.MinExtra = 250;
            this.splitterMapping.MinSize = 250;
            this.splitterMapping.Name = "splitterMapping";
            this.splitterMapping.Size = new System.Drawing.Size(6, 399);
            this.splitterMapping.TabIndex = 152;
            this.splitterMapping.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnAutoMap);
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.drpOutput);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.drpInput);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox1.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(554, 399);
            this.groupBox1.TabIndex = 150;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Mapping Configuration";
            // 
            // btnAutoMap
            // 
            this.btnAutoMap.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnAutoMap.Location = new System.Drawing.Point(286, 153);
            this.btnAutoMap.Margin = new System.Windows.Forms.Padding(2);
            this.btnAutoMap.Name = "btnAutoMap";
            this.btnAutoMap.Size = new System.Drawing.Size(145, 34);
            this.btnAutoMap.TabIndex = 148;
            this.btnAutoMap.Text = "Auto Map";
            this.btnAutoMap.UseVisualStyleBackColor = true;
            this.btnAutoMap.Click += new System.EventHandler(this.btnAutoMap_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(320, 68);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(29, 25);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 147;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(357, 68);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(29, 25);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 146;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label2.Location = new System.Drawing.Point(387, 42);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 18);
            this.label2.TabIndex = 145;
            this.label2.Text = "V-Card File Field";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // drpOutput
            // 
            this.drpOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.drpOutput.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.drpOutput.FormattingEnabled = true;
            this.drpOutput.Location = new System.Drawing.Point(390, 68);
            this.drpOutput.Margin = new System.Windows.Forms.Padding(2);
            this.drpOutput.Name = "drpOutput";
            this.drpOutput.Size = new System.Drawing.Size(296, 26);
            this.drpOutput.TabIndex = 144;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label1.Location = new System.Drawing.Point(18, 42);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 18);
            this.label1.TabIndex = 143;
            this.label1.Text = "Input File Field";
            // 
            // drpInput
            // 
            this.drpInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.drpInput.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.drpInput.FormattingEnabled = true;
            this.drpInput.Location = new System.Drawing.Point(21, 68);
            this.drpInput.Margin = new System.Windows.Forms.Padding(2);
            this.drpInput.Name = "drpInput";
            this.drpInput.Size = new System.Drawing.Size(295, 26);
            this.drpInput.TabIndex = 142;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1289, 711);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1100, 700);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bellano Excel - CSV to Vcard Converter - Full Version 2.1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            this.panelTopInfo.ResumeLayout(false);
            this.panelHeaderMapButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panelRightTabs.ResumeLayout(false);
            this.tabControlRight.ResumeLayout(false);
            this.tabPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewContactPreview)).EndInit();
            this.tabPhoto.ResumeLayout(false);
            this.tabPhoto.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picContactPhoto)).EndInit();
            this.tabInfo.ResumeLayout(false);
            this.tabInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox lstInputFields;
        private System.Windows.Forms.ListBox lstVCardFields;
        private System.Windows.Forms.Button btnAddSelectedMapping;
        private System.Windows.Forms.Label lblInputList;
        private System.Windows.Forms.Label lblOutputList;
        private System.Windows.Forms.TableLayoutPanel easyMapLayout;
        private System.Data.DataTable _placeholderSourceGrid;
        private const int VCardDropdownGlyphWidth = 16;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btnAddFile;
        private System.Windows.Forms.ToolStripButton btnExit;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripButton btnToolbarBuyNow;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorBuySupport;
        private System.Windows.Forms.ToolStripButton btnToolbarSupport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorBuyClose;
        private System.Windows.Forms.ToolStripMenuItem saveMapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadMapToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorFileMaps;
        private System.Windows.Forms.ToolStripMenuItem buyNowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem supportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutUsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem contextMenuHTML;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem menuICS;
        private System.Windows.Forms.ToolStripMenuItem toolMhtml;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panelTopInfo;
        private System.Windows.Forms.Panel panelHeaderMapButtons;
        private System.Windows.Forms.Button btnHeaderSaveMap;
        private System.Windows.Forms.Button btnHeaderLoadMap;
        private System.Windows.Forms.Label lblDataStats;
        private System.Windows.Forms.Label lblExcelFile;
        private System.Windows.Forms.PictureBox picLoading;
        private System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelRightTabs;
        private System.Windows.Forms.TabControl tabControlRight;
        private System.Windows.Forms.TabPage tabPreview;
        private System.Windows.Forms.DataGridView dataGridViewContactPreview;
        private System.Windows.Forms.TabPage tabPhoto;
        private System.Windows.Forms.PictureBox picContactPhoto;
        private System.Windows.Forms.Label lblPhotoMeta;
        private System.Windows.Forms.TabPage tabInfo;
        private System.Windows.Forms.Label lblInfoSummary;
        private System.Windows.Forms.Label lblInfoRequired;
        private System.Windows.Forms.Splitter splitterRight;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnAutoMap;
        private System.Windows.Forms.Splitter splitterMapping;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox drpOutput;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox drpInput;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem afrikaansToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frenchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dutchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem japaneseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem portugueseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spanishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chineseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem germanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem italianToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem russianToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem indonesianToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem danishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hungarianToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem norwegianToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem polishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem swedishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem turkishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem vietnameseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem czechToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thaiToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    }
}
