/*
 * Shows the rows of Program.dtt in a grid that can be searched, with each spreadsheet column
 * renamed to its vCard column from Program.lstMapping, plus a line of counts. On Load, a
 * background thread builds the local table. BindColumnsOnly adds one string column per mapped
 * name, then Bind copies each source row's mapped cells. SetValue then moves back to the UI thread
 * to bind a DataView, style the grid and fill the stats label. Typing in the search box rewrites
 * the view's RowFilter across every column and refreshes the counts, and spreadsheet columns
 * without a mapping never appear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace ExcelCsvToVCard
{
    public class Preview : Form
    {
        /// <summary>
        /// Lets SetValue hand itself to Invoke when it is called from the worker thread.
        /// </summary>
        private delegate void _SetValue();

        /// <summary>
        /// The view the grid binds to. It stays null until SetValue runs on the UI thread, which is
        /// why the search handler and UpdateStats check it.
        /// </summary>
        private DataView previewView;
        private Panel panelTop;
        private TableLayoutPanel tableTop;
        private FlowLayoutPanel flowSearch;
        private Label lblStats;
        private TextBox txtSearch;
        private Label lblSearch;

        /// <summary>
        /// Columns are vCard names. The worker thread fills it before any control binds to it.
        /// </summary>
        private DataTable dt = new DataTable("VCard");

        public Preview()
        {
            InitializeComponent();
        }

        private void Preview_Load(object sender, EventArgs e)
        {
            // Copying runs off the UI thread so the form can paint first, and every control access
            // is routed through SetValue.
            Thread thread = new Thread(BindData);
            thread.Start();
        }

        private void BindData()
        {
            // Columns must exist before Bind writes cells by column name.
            BindColumnsOnly();
            Bind();
        }

        private void SetValue()
        {
            try
            {
                // Bind calls this from the worker thread. Invoke blocks that thread until the
                // nested call, which now sees InvokeRequired as false, has bound and styled the
                // grid.
                if (dataGridView1.InvokeRequired)
                {
                    _SetValue d = new _SetValue(SetValue);
                    Invoke(d);
                }
                else
                {
                    previewView = new DataView(dt);
                    dataGridView1.DataSource = previewView;
                    ConfigurePreviewGridColumns();
                    UpdateStats();
                }
            }
            catch
            {
            }
        }


        private void Bind()
        {
            for (int i = 0; i < Program.dtt.Rows.Count; i++)
            {
                try
                {
                    // An empty row is added first so that dt row i matches source row i, and its
                    // cells are then filled by column name.
                    dt.Rows.Add(new object[] { });

                    for (int j = 0; j < Program.dtt.Columns.Count; j++)
                    {
                        string excelColName = Program.dtt.Columns[j].ColumnName;
                        string vCardColumn = GetMappingColumn(excelColName);

                        string colValue = Program.dtt.Rows[i][j].ToString().Trim();
                        // An empty name means the column has no mapping. When two source columns
                        // map to one name, the later column's value replaces the earlier one in
                        // that row.
                        if (vCardColumn != string.Empty)
                        {
                            dt.Rows[i][vCardColumn] = colValue;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            SetValue();
        }

        private void BindColumnsOnly()
        {
            try
            {
                for (int j = 0; j < Program.dtt.Columns.Count; j++)
                {
                    string excelColName = Program.dtt.Columns[j].ColumnName;
                    string vCardColumn = GetMappingColumn(excelColName);

                    // Two spreadsheet columns mapped to the same vCard name share one column
                    // rather than adding a duplicate.
                    if (vCardColumn != string.Empty && !dt.Columns.Contains(vCardColumn))
                    {
                        dt.Columns.Add(vCardColumn, typeof(string));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private string GetMappingColumn(string colName)
        {
            try
            {
                // The first entry whose ExcelColumn equals the name exactly, case included,
                // decides the result. Any exception ends the search and yields an empty string,
                // which callers treat as unmapped.
                foreach (MappingClass item in Program.lstMapping)
                {
                    string excelColumn = item.ExcelColumn.ToString();
                    string vCardColumn = item.VCardColumn.ToString();

                    if (excelColumn == colName)
                        return vCardColumn;
                }
            }
            catch 
            { 
            }

            return string.Empty;
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            if (previewView == null) return;

            // Trims, then wraps [, ], * and % in brackets so LIKE matches them literally, and
            // doubles single quotes to keep the term inside the literal. For example, 50% becomes
            // 50[%] and O'Neil becomes O''Neil.
            string term = Regex.Replace(txtSearch.Text.Trim(), @"[\[\]*%]", "[$0]").Replace("'", "''");
            if (string.IsNullOrEmpty(term))
            {
                previewView.RowFilter = string.Empty;
            }
            else
            {
                var parts = new System.Collections.Generic.List<string>();
                foreach (DataColumn c in dt.Columns)
                {
                    // Each column is converted to text so LIKE works whatever its type. For
                    // example, column Email with term ann gives Convert([Email], 'System.String')
                    // LIKE '%ann%'.
                    parts.Add("Convert([" + c.ColumnName + "], 'System.String') LIKE '%" + term + "%'");
                }
                // OR keeps a row if any column contains the term. With no columns, the join is
                // empty and every row shows.
                previewView.RowFilter = string.Join(" OR ", parts.ToArray());
            }

            UpdateStats();
        }

        private DataGridView dataGridView1;

        private void ConfigurePreviewGridColumns()
        {
            // Nothing is styled when the mapping produced no columns.
            if (dataGridView1.Columns.Count == 0) return;

            dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(0, 120, 215);
            dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            dataGridView1.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dataGridView1.ColumnHeadersHeight = 40;
            dataGridView1.DefaultCellStyle.Font = new Font("Segoe UI", 9F);
            dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(248, 250, 252);
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            foreach (DataGridViewColumn c in dataGridView1.Columns)
            {
                c.MinimumWidth = 90;
                // Columns narrower than 110 pixels are widened to 120, and MinimumWidth stops the
                // user from dragging any column below 90.
                if (c.Width < 110) c.Width = 120;
            }
        }

        private void UpdateStats()
        {
            int total = dt.Rows.Count;
            int visible = previewView == null ? 0 : previewView.Count;
            int mapped = dt.Columns.Count;
            // Mapped counts distinct vCard columns. For example, 5 source columns with 3 mapped
            // onto 2 names give mapped 2 and unmapped 3. The clamp keeps the result at zero or
            // more.
            int unmapped = Program.dtt.Columns.Count - mapped;
            if (unmapped < 0) unmapped = 0;
            // ToTable(true) keeps only distinct rows across all source columns, so 10 preview rows
            // from 8 distinct source rows report 2 duplicates.
            int duplicates = total - Program.dtt.DefaultView.ToTable(true).Rows.Count;
            if (duplicates < 0) duplicates = 0;

            lblStats.Text = "Total Rows: " + total + " | Showing: " + visible + " | Mapped Fields: " + mapped
                + " | Unmapped Fields: " + unmapped + " | Duplicate Found: " + duplicates;
        }

        #region Windows Form design Code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components = null;

        /// <summary>
        /// Lays out a top panel with a fixed 520-pixel search column and a stats label that
        /// stretches, fills the rest of the form with the grid, and wires up the TextChanged and
        /// Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Preview));
            this.panelTop = new System.Windows.Forms.Panel();
            this.tableTop = new System.Windows.Forms.TableLayoutPanel();
            this.flowSearch = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSearch = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.lblStats = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.panelTop.SuspendLayout();
            this.tableTop.SuspendLayout();
            this.flowSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            //
            // panelTop
            //
            this.panelTop.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelTop.Controls.Add(this.tableTop);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(8, 6, 8, 6);
            this.panelTop.Size = new System.Drawing.Size(1184, 56);
            this.panelTop.TabIndex = 1;
            //
            // tableTop
            //
            this.tableTop.ColumnCount = 2;
            this.tableTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 520F));
            this.tableTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableTop.Controls.Add(this.flowSearch, 0, 0);
            this.tableTop.Controls.Add(this.lblStats, 1, 0);
            this.tableTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableTop.Location = new System.Drawing.Point(8, 6);
            this.tableTop.Margin = new System.Windows.Forms.Padding(0);
            this.tableTop.Name = "tableTop";
            this.tableTop.RowCount = 1;
            this.tableTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableTop.Size = new System.Drawing.Size(1168, 44);
            this.tableTop.TabIndex = 0;
            //
            // flowSearch
            //
            this.flowSearch.AutoSize = true;
            this.flowSearch.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowSearch.Controls.Add(this.lblSearch);
            this.flowSearch.Controls.Add(this.txtSearch);
            this.flowSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowSearch.Location = new System.Drawing.Point(0, 0);
            this.flowSearch.Margin = new System.Windows.Forms.Padding(0);
            this.flowSearch.Name = "flowSearch";
            this.flowSearch.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.flowSearch.Size = new System.Drawing.Size(520, 44);
            this.flowSearch.TabIndex = 0;
            this.flowSearch.WrapContents = false;
            //
            // lblSearch
            //
            this.lblSearch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSearch.AutoSize = true;
            this.lblSearch.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblSearch.Location = new System.Drawing.Point(3, 9);
            this.lblSearch.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(108, 25);
            this.lblSearch.TabIndex = 0;
            this.lblSearch.Text = "Search Name";
            this.lblSearch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtSearch
            //
            this.txtSearch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtSearch.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtSearch.Location = new System.Drawing.Point(124, 6);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(380, 31);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            //
            // lblStats
            //
            this.lblStats.AutoEllipsis = true;
            this.lblStats.AutoSize = false;
            this.lblStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblStats.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblStats.ForeColor = System.Drawing.Color.DimGray;
            this.lblStats.Location = new System.Drawing.Point(523, 0);
            this.lblStats.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblStats.Name = "lblStats";
            this.lblStats.Size = new System.Drawing.Size(645, 44);
            this.lblStats.TabIndex = 1;
            this.lblStats.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // dataGridView1
            //
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = true;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersHeight = 32;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.GridColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.dataGridView1.Location = new System.Drawing.Point(0, 56);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 28;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(1184, 544);
            this.dataGridView1.TabIndex = 0;
            //
            // Preview
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1184, 600);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.panelTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.MinimumSize = new System.Drawing.Size(720, 400);
            this.Name = "Preview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Preview — mapped data";
            this.Load += new System.EventHandler(this.Preview_Load);
            this.panelTop.ResumeLayout(false);
            this.tableTop.ResumeLayout(false);
            this.tableTop.PerformLayout();
            this.flowSearch.ResumeLayout(false);
            this.flowSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion        
    }

}
