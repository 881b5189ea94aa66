/*
 * Dialog that runs Cochran's Q over related referents answered by the same participants. The
 * constructor lists the referent names as checkable rows and keeps the caller's proposal list and
 * log box. OK takes at least two checked referents in row order, logs each one's AR, then Vrd with
 * df k - 1 and N. It then scrolls the log to its end and closes. Cancel closes without logging.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AgreementRates;

namespace AGATe
{
    public class KRelatedSamplesForm : Form
    {
        private List<string[]> proposalsPerReferent;
        private TextBox tbLog;

        private IContainer components;
        private Label label1;
        private Button btnOK;
        private Button btnCancel;
        private CheckedListBox lbReferents;
        private CheckBox cbSelectAll;

        public KRelatedSamplesForm(List<string> referentNames, List<string[]> proposalsPerReferent, TextBox tbLog)
        {
            InitializeComponent();

            for (int i = 0; i < referentNames.Count; i++)
                lbReferents.Items.Add(referentNames[i]);

            this.proposalsPerReferent = proposalsPerReferent;
            this.tbLog = tbLog;
        }

        private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < lbReferents.Items.Count; i++)
                lbReferents.SetItemCheckState(i, cbSelectAll.CheckState);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With one referent df would be 0; returning here leaves the dialog open and the log
            // untouched.
            if (lbReferents.CheckedIndices.Count < 2)
            {
                MessageBox.Show("Please select at least two referents.", "Error");
                return;
            }

            List<string[]> proposalsPerReferentSelected = new List<string[]>();
            // Both the AR lines and the test take the checked referents in ascending item order.
            foreach (int index in lbReferents.CheckedIndices)
                proposalsPerReferentSelected.Add(proposalsPerReferent[index]);

            tbLog.Text += "-------------------------------------------------\r\n";
            tbLog.Text += ">> Computing Vrd statistic (k related samples)...\r\n";
            tbLog.Text += "-------------------------------------------------\r\n";

            // The .000 format drops the leading zero: 4/15 prints as .267 and 1 as 1.000.
            for (int i = 0; i < proposalsPerReferentSelected.Count; i++)
                tbLog.Text += string.Format("AR({0}) = {1:.000}\r\n", lbReferents.CheckedItems[i], AgreementMeasures.AR(proposalsPerReferentSelected[i]));

            double p;
            // For Zoom, Pan and Rotate the column totals are 4, 7 and 10 agreeing pairs (T = 21),
            // and the squared row totals sum to 41. So Vrd = 2·(3·165 − 441)/(3·21 − 41) = 108/22
            // ≈ 4.909.
            double Vrd = AgreementTestsOfSignificance.Vrd(proposalsPerReferentSelected, out p);
            // N is the participant count, which all the related referents share.
            tbLog.Text += string.Format("Vrd({0},N={1}) = {2:.000}, p = {3:.000}\r\n\r\n", proposalsPerReferentSelected.Count - 1, proposalsPerReferentSelected[0].Length, Vrd, p);

            tbLog.SelectionStart = tbLog.Text.Length;
            tbLog.ScrollToCaret();

            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            lbReferents = new CheckedListBox();
            cbSelectAll = new CheckBox();
            SuspendLayout();

            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(56, 13);
            label1.TabIndex = 1;
            label1.Text = "Referents:";

            btnOK.Location = new Point(218, 225);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(62, 34);
            btnOK.TabIndex = 4;
            btnOK.Text = "Ok";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);

            btnCancel.Location = new Point(286, 225);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(62, 34);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);

            lbReferents.CheckOnClick = true;
            lbReferents.FormattingEnabled = true;
            lbReferents.Location = new Point(15, 30);
            lbReferents.Name = "lbReferents";
            lbReferents.Size = new Size(191, 229);
            lbReferents.TabIndex = 8;

            cbSelectAll.AutoSize = true;
            cbSelectAll.Location = new Point(218, 202);
            cbSelectAll.Name = "cbSelectAll";
            cbSelectAll.Size = new Size(67, 17);
            cbSelectAll.TabIndex = 9;
            cbSelectAll.Text = "select all";
            cbSelectAll.UseVisualStyleBackColor = true;
            cbSelectAll.CheckedChanged += new EventHandler(cbSelectAll_CheckedChanged);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(360, 269);
            Controls.Add(cbSelectAll);
            Controls.Add(lbReferents);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "KRelatedSamplesForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "K Related Samples";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
