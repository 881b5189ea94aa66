/*
 * A Windows Forms main window that reads a comma-separated file into a list view and into two
 * parallel lists: referent names, and the proposals for each referent. The statistics handlers
 * read those lists. Two handlers compute agreement or disagreement rates through AgreementMeasures
 * and append them to the log box. The other handlers open dialogs that get the same lists and the
 * log box. Loading enables the statistics menu and Close clears both lists, so statistics only run
 * after a file has been read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using AgreementRates;

namespace AGATe
{
    public class FormMain : Form
    {
        /// <summary>
        /// Parallel to proposalsPerReferent: index k in both lists refers to the same data row.
        /// Both stay null until the first load.
        /// </summary>
        private List<string> referentNames;
        private List<string[]> proposalsPerReferent;

        private IContainer components = null;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem statisticsToolStripMenuItem;
        private ToolStripMenuItem agreementRateToolStripMenuItem;
        private ToolStripMenuItem disagreementRateToolStripMenuItem;
        private ToolStripMenuItem coagreementRateToolStripMenuItem;
        private ToolStripMenuItem statisticalTestForAgreementRatesToolStripMenuItem;
        private ListView listView;
        private TextBox tbLog;
        private Button btnClearLog;
        private OpenFileDialog openFileDialog1;
        private ToolStripMenuItem pairedTestsToolStripMenuItem;
        private ToolStripMenuItem allReferentsToolStripMenuItem;
        private ToolStripMenuItem sampleagainstZeroToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem gIndependentGroupsToolStripMenuItem;

        public FormMain()
        {
            InitializeComponent();
            // Combined with WordWrap = false in InitializeComponent, long log lines scroll
            // sideways instead of wrapping.
            tbLog.ScrollBars = ScrollBars.Both;
            // Both menus stay disabled until a file is loaded, because before that the referent
            // lists are null. A disabled menu still lets its items' shortcut keys through, so its
            // item lists follow its Enabled state.
            statisticsToolStripMenuItem.EnabledChanged += (s, e) => statisticsToolStripMenuItem.DropDown.Enabled = statisticalTestForAgreementRatesToolStripMenuItem.DropDown.Enabled = statisticsToolStripMenuItem.Enabled;
            closeToolStripMenuItem.Enabled = false;
            statisticsToolStripMenuItem.Enabled = false;
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each open starts browsing from the application's startup folder, not the last folder
            // used.
            openFileDialog1.InitialDirectory = System.Windows.Forms.Application.StartupPath;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                LoadData(openFileDialog1.FileName);
        }
        /// <summary>
        /// Resets the view and both lists before reading, so loading a second file replaces the
        /// first rather than adding to it. The first line supplies the column headers and each
        /// later line is one referent.
        /// </summary>
        private void LoadData(string fileName)
        {
            listView.Items.Clear();
            listView.Columns.Clear();
            proposalsPerReferent = new List<string[]>(); // per Referent
            referentNames = new List<string>();

            using (StreamReader sr = new StreamReader(fileName))
            {
                // Header tokens are used as read, but data tokens are trimmed below, so spaces
                // around header names stay in the column titles.
                string line = sr.ReadLine();

                // An empty file has no header line, and so loads with no columns and no referents.
                string[] tokens = line == null ? new string[0] : line.Split(',');
                for (int i = 0; i < tokens.Length; i++)
                    listView.Columns.Add(tokens[i]);

                while ((line = sr.ReadLine()) != null)
                {
                    // Blank or whitespace-only lines add no row and no referent, so indexes stay
                    // aligned across both lists.
                    if (line.Trim().Length == 0) continue;
                    tokens = line.Split(',');
                    for (int i = 0; i < tokens.Length; i++)
                        tokens[i] = tokens[i].Trim();

                    listView.Items.Add(new ListViewItem(tokens));

                    // Split always returns at least one token, so a line without commas still
                    // gives a name and an empty proposal array. For "r1, a, b, a" the name is "r1"
                    // and the proposals are ["a","b","a"].
                    referentNames.Add(tokens[0]);
                    string[] proposals = new string[tokens.Length - 1];
                    Array.Copy(tokens, 1, proposals, 0, proposals.Length);
                    proposalsPerReferent.Add(proposals);
                }
            }
            // HeaderSize fits each column to its header text, not to the widest cell.
            listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            closeToolStripMenuItem.Enabled = true;
            statisticsToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Resets to empty lists rather than null, so the dialogs and loops never see a stale file.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listView.Items.Clear();
            listView.Columns.Clear();

            proposalsPerReferent = new List<string[]>();
            referentNames = new List<string>();

            statisticsToolStripMenuItem.Enabled = false;
            closeToolStripMenuItem.Enabled = false;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            tbLog.Text = "";
        }

        /// <summary>
        /// Confidence level 0.05 gives the 95% interval that AR returns in ar_PI[0] and ar_PI[1].
        /// The average is an unweighted mean over referents. If no referents are loaded it is 0/0,
        /// which prints NaN.
        /// </summary>
        private void agreementRateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tbLog.Text += "-------------------------------\r\n";
            tbLog.Text += ">> Computing agreement rates...\r\n";
            tbLog.Text += "-------------------------------\r\n";

            double avg = 0;
            for (int k=0; k<referentNames.Count; k++)
            {
                double[] ar_PI = null;
                double ar = AgreementMeasures.AR(proposalsPerReferent[k], out ar_PI, 0.05);
                // The ".000" format prints three decimals with no leading zero, for example 0.4567
                // prints as ".457".
                tbLog.Text += String.Format("AR({0}) = {1:.000}, CI 95% = [{2:.000},{3:.000}]\r\n", referentNames[k], ar, ar_PI[0], ar_PI[1]);
                avg += ar;
            }
            avg /= referentNames.Count;
            tbLog.Text += "----------------------------\r\n";
            tbLog.Text += String.Format("average AR = {0:.000}\r\n", avg);
            tbLog.Text += "----------------------------\r\n\r\n";
            // Putting the caret at the end and scrolling keeps the newest output in view after the
            // appends.
            tbLog.SelectionStart = tbLog.Text.Length;
            tbLog.ScrollToCaret();
        }
        private void disagreementRateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tbLog.Text += "----------------------------------\r\n";
            tbLog.Text += ">> Computing disagreement rates...\r\n";
            tbLog.Text += "----------------------------------\r\n";

            double avg = 0;
            for (int k = 0; k < referentNames.Count; k++)
            {
                // Follows the same pattern as the agreement handler, but DR returns only a point
                // value with no interval.
                double dr = AgreementMeasures.DR(proposalsPerReferent[k]);
                tbLog.Text += String.Format("DR({0}) = {1:.000}\r\n", referentNames[k], dr);
                avg += dr;
            }
            avg /= referentNames.Count;
            tbLog.Text += "-------------------------------\r\n";
            tbLog.Text += String.Format("average DR = {0:.000}\r\n", avg);
            tbLog.Text += "-------------------------------\r\n\r\n";
            tbLog.SelectionStart = tbLog.Text.Length;
            tbLog.ScrollToCaret();
        }

        private void coagreementRateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialogs get the shared lists and the log box, so their results are appended to
            // the same log. A dialog shown with ShowDialog is not disposed when it closes, so each
            // is disposed here.
            using (Form form = new CoagreementForm(referentNames, proposalsPerReferent, tbLog))
                form.ShowDialog();
        }

        private void sampleagainstZeroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (Form form = new ZeroForm(referentNames, proposalsPerReferent, tbLog))
                form.ShowDialog();
        }
        private void pairedTestsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (Form form = new _2RelatedSamplesForm(referentNames, proposalsPerReferent, tbLog))
                form.ShowDialog();
        }
        private void allReferentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (Form form = new KRelatedSamplesForm(referentNames, proposalsPerReferent, tbLog))
                form.ShowDialog();
        }
        private void gIndependentGroupsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (Form form = new GIndependentSamplesForm(referentNames, proposalsPerReferent, tbLog))
                form.ShowDialog();
        }

        /// <summary>
        /// Disposes the designer container when one exists before the base Form releases its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, list view, log box and button, and wires each Click handler. The
        /// analysis items use Ctrl+Alt shortcuts, for example Ctrl+Alt+A for agreement rates.
        /// SuspendLayout and ResumeLayout group the layout passes, and the fixed border keeps the
        /// hard-coded positions valid.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.closeToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.statisticsToolStripMenuItem = new ToolStripMenuItem();
            this.agreementRateToolStripMenuItem = new ToolStripMenuItem();
            this.disagreementRateToolStripMenuItem = new ToolStripMenuItem();
            this.coagreementRateToolStripMenuItem = new ToolStripMenuItem();
            this.statisticalTestForAgreementRatesToolStripMenuItem = new ToolStripMenuItem();
            this.sampleagainstZeroToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.pairedTestsToolStripMenuItem = new ToolStripMenuItem();
            this.allReferentsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.gIndependentGroupsToolStripMenuItem = new ToolStripMenuItem();
            this.listView = new ListView();
            this.tbLog = new TextBox();
            this.btnClearLog = new Button();
            this.openFileDialog1 = new OpenFileDialog();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.statisticsToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(1063, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new Size(112, 22);
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new Size(112, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(112, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // statisticsToolStripMenuItem
            // 
            this.statisticsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.agreementRateToolStripMenuItem,
            this.disagreementRateToolStripMenuItem,
            this.coagreementRateToolStripMenuItem,
            this.statisticalTestForAgreementRatesToolStripMenuItem});
            this.statisticsToolStripMenuItem.Name = "statisticsToolStripMenuItem";
            this.statisticsToolStripMenuItem.Size = new Size(65, 20);
            this.statisticsToolStripMenuItem.Text = "Statistics";
            // 
            // agreementRateToolStripMenuItem
            // 
            this.agreementRateToolStripMenuItem.Name = "agreementRateToolStripMenuItem";
            this.agreementRateToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Alt) | Keys.A));
            this.agreementRateToolStripMenuItem.Size = new Size(257, 22);
            this.agreementRateToolStripMenuItem.Text = "Agreement rates";
            this.agreementRateToolStripMenuItem.Click += new EventHandler(this.agreementRateToolStripMenuItem_Click);
            // 
            // disagreementRateToolStripMenuItem
            // 
            this.disagreementRateToolStripMenuItem.Name = "disagreementRateToolStripMenuItem";
            this.disagreementRateToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Alt) | Keys.D));
            this.disagreementRateToolStripMenuItem.Size = new Size(257, 22);
            this.disagreementRateToolStripMenuItem.Text = "Disagreement rates";
            this.disagreementRateToolStripMenuItem.Click += new EventHandler(this.disagreementRateToolStripMenuItem_Click);
            // 
            // coagreementRateToolStripMenuItem
            // 
            this.coagreementRateToolStripMenuItem.Name = "coagreementRateToolStripMenuItem";
            this.coagreementRateToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Alt) | Keys.C));
            this.coagreementRateToolStripMenuItem.Size = new Size(257, 22);
            this.coagreementRateToolStripMenuItem.Text = "Coagreement rates";
            this.coagreementRateToolStripMenuItem.Click += new EventHandler(this.coagreementRateToolStripMenuItem_Click);
            // 
            // statisticalTestForAgreementRatesToolStripMenuItem
            // 
            this.statisticalTestForAgreementRatesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.sampleagainstZeroToolStripMenuItem,
            this.toolStripSeparator2,
            this.pairedTestsToolStripMenuItem,
            this.allReferentsToolStripMenuItem,
            this.toolStripSeparator1,
            this.gIndependentGroupsToolStripMenuItem});
            this.statisticalTestForAgreementRatesToolStripMenuItem.Name = "statisticalTestForAgreementRatesToolStripMenuItem";
            this.statisticalTestForAgreementRatesToolStripMenuItem.Size = new Size(257, 22);
            this.statisticalTestForAgreementRatesToolStripMenuItem.Text = "Statistical tests for agreement rates";
            // 
            // sampleagainstZeroToolStripMenuItem
            // 
            this.sampleagainstZeroToolStripMenuItem.Name = "sampleagainstZeroToolStripMenuItem";
            this.sampleagainstZeroToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Alt) | Keys.D1));
            this.sampleagainstZeroToolStripMenuItem.Size = new Size(270, 22);
            this.sampleagainstZeroToolStripMenuItem.Text = "1 referent (against zero)...";
            this.sampleagainstZeroToolStripMenuItem.Click += new EventHandler(this.sampleagainstZeroToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(267, 6);
            // 
            // pairedTestsToolStripMenuItem
            // 
            this.pairedTestsToolStripMenuItem.Name = "pairedTestsToolStripMenuItem";
            this.pairedTestsToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Alt) | Keys.D2));
            this.pairedTestsToolStripMenuItem.Size = new Size(270, 22);
            this.pairedTestsToolStripMenuItem.Text = "2 related referents...";
            this.pairedTestsToolStripMenuItem.Click += new EventHandler(this.pairedTestsToolStripMenuItem_Click);
            // 
            // allReferentsToolStripMenuItem
            // 
            this.allReferentsToolStripMenuItem.Name = "allReferentsToolStripMenuItem";
            this.allReferentsToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Alt) | Keys.K));
            this.allReferentsToolStripMenuItem.Size = new Size(270, 22);
            this.allReferentsToolStripMenuItem.Text = "K related referents...";
            this.allReferentsToolStripMenuItem.Click += new EventHandler(this.allReferentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(267, 6);
            // 
            // gIndependentGroupsToolStripMenuItem
            // 
            this.gIndependentGroupsToolStripMenuItem.Name = "gIndependentGroupsToolStripMenuItem";
            this.gIndependentGroupsToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Alt) | Keys.G));
            this.gIndependentGroupsToolStripMenuItem.Size = new Size(270, 22);
            this.gIndependentGroupsToolStripMenuItem.Text = "K independent groups...";
            this.gIndependentGroupsToolStripMenuItem.Click += new EventHandler(this.gIndependentGroupsToolStripMenuItem_Click);
            // 
            // listView
            // 
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.ImeMode = ImeMode.NoControl;
            this.listView.LabelEdit = true;
            this.listView.Location = new Point(12, 37);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new Size(470, 541);
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = View.Details;
            // 
            // tbLog
            // 
            this.tbLog.BackColor = Color.FromArgb(50, 50, 50);
            this.tbLog.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbLog.ForeColor = Color.GreenYellow;
            this.tbLog.Location = new Point(488, 37);
            this.tbLog.Multiline = true;
            this.tbLog.Name = "tbLog";
            this.tbLog.ReadOnly = true;
            this.tbLog.Size = new Size(570, 501);
            this.tbLog.TabIndex = 2;
            this.tbLog.WordWrap = false;
            // 
            // btnClearLog
            // 
            this.btnClearLog.Location = new Point(977, 544);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new Size(81, 34);
            this.btnClearLog.TabIndex = 3;
            this.btnClearLog.Text = "Clear log";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new EventHandler(this.btnClearLog_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1063, 582);
            this.Controls.Add(this.btnClearLog);
            this.Controls.Add(this.tbLog);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "AGATe (AGreement Analysis Toolkit) v2.0 April 2016";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
