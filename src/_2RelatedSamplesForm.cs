/*
 * Lets the user build a list of referent pairs, then appends to a shared log, for each pair, both
 * AR values and a Vrd statistic with its p value, and closes. selectedPairs and the lbPairs list
 * box are kept parallel: each add appends to both, and each remove deletes the same index from
 * both. Pair indices point into lbReferents and, because the constructor fills it in the given
 * order, into the matching proposalsPerReferent list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AgreementRates;

namespace AGATe
{
    public class _2RelatedSamplesForm : Form
    {
        /// <summary>
        /// Indices of the two referents in one pair, in ascending order as CheckedIndices reports
        /// them.
        /// </summary>
        struct Pair
        {
            public int Index1, Index2;
        }

        /// <summary>
        /// Parallel to the items of lbPairs, entry for entry.
        /// </summary>
        List<Pair> selectedPairs;
        TextBox tbLog;
        List<string[]> proposalsPerReferent;

        private IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private CheckedListBox lbReferents;
        private Label label1;
        private ListBox lbPairs;
        private Button btnAddPair;
        private Button btnRemovePair;

        public _2RelatedSamplesForm(List<string> referentNames, List<string[]> proposalsPerReferent, TextBox tbLog)
        {
            InitializeComponent();
            this.tbLog = tbLog;
            this.proposalsPerReferent = proposalsPerReferent;

            for(int i=0; i<referentNames.Count; i++)
                lbReferents.Items.Add(referentNames[i]);

            selectedPairs = new List<Pair>();
        }

        private void btnAddPair_Click(object sender, EventArgs e)
        {
            // Exactly two ticks make a pair; any other count adds nothing.
            if (lbReferents.CheckedIndices.Count != 2)
            {
                MessageBox.Show("Please select a pair of two referents.", "Error");
                return;
            }
            string pair = string.Format("{0} vs. {1}", lbReferents.CheckedItems[0], lbReferents.CheckedItems[1]);
            lbPairs.Items.Add(pair);

            selectedPairs.Add(new Pair { Index1 = lbReferents.CheckedIndices[0], Index2 = lbReferents.CheckedIndices[1] });
            // Unchecking index 0 twice is intended. After the first call, the second ticked
            // referent becomes CheckedIndices[0], so both ticks are cleared and the list is ready
            // for the next pair.
            lbReferents.SetItemCheckState(lbReferents.CheckedIndices[0], CheckState.Unchecked);
            lbReferents.SetItemCheckState(lbReferents.CheckedIndices[0], CheckState.Unchecked);
        }

        private void btnRemovePair_Click(object sender, EventArgs e)
        {
            if (lbPairs.SelectedIndex >= 0)
            {
                // The pair is removed first because removing the list box item changes
                // SelectedIndex, which the second call would then read wrongly.
                selectedPairs.RemoveAt(lbPairs.SelectedIndex);
                lbPairs.Items.RemoveAt(lbPairs.SelectedIndex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no pairs the click does nothing and the form stays open.
            if (selectedPairs.Count == 0)
                return;

            tbLog.Text += "-------------------------------------------------\r\n";
            tbLog.Text += ">> Computing Vrd statistic (2 related samples)...\r\n";
            tbLog.Text += "-------------------------------------------------\r\n";

            double p;
            double Vrd;

            // Nothing stops the same pair from being added twice, and each entry is reported
            // separately.
            foreach (Pair pair in selectedPairs)
            {
                tbLog.Text += string.Format("AR({0}) = {1:.000}\r\n", lbReferents.Items[pair.Index1], AgreementMeasures.AR(proposalsPerReferent[pair.Index1]));
                tbLog.Text += string.Format("AR({0}) = {1:.000}\r\n", lbReferents.Items[pair.Index2], AgreementMeasures.AR(proposalsPerReferent[pair.Index2]));
                Vrd = AgreementTestsOfSignificance.Vrd(proposalsPerReferent[pair.Index1], proposalsPerReferent[pair.Index2], out p);
                // N is the participant count, which both related referents share.
                tbLog.Text += string.Format("Vrd(1,N={0}) = {1:.000}, p = {2:.000}\r\n\r\n", proposalsPerReferent[pair.Index1].Length, Vrd, p);
            }
            // Printed once after all pairs, however many were tested.
            tbLog.Text += "Please apply Bonferroni corrections when interpreting these results.\r\n\r\n";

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
            btnCancel = new Button();
            btnOK = new Button();
            lbReferents = new CheckedListBox();
            label1 = new Label();
            lbPairs = new ListBox();
            btnAddPair = new Button();
            btnRemovePair = new Button();
            SuspendLayout();

            btnCancel.Location = new Point(428, 258);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(62, 34);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);

            btnOK.Location = new Point(360, 258);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(62, 34);
            btnOK.TabIndex = 6;
            btnOK.Text = "Ok";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);

            lbReferents.CheckOnClick = true;
            lbReferents.FormattingEnabled = true;
            lbReferents.Location = new Point(12, 27);
            lbReferents.Name = "lbReferents";
            lbReferents.Size = new Size(191, 229);
            lbReferents.TabIndex = 9;

            label1.AutoSize = true;
            label1.Location = new Point(12, 11);
            label1.Name = "label1";
            label1.Size = new Size(56, 13);
            label1.TabIndex = 10;
            label1.Text = "Referents:";

            lbPairs.FormattingEnabled = true;
            lbPairs.Location = new Point(294, 27);
            lbPairs.Name = "lbPairs";
            lbPairs.Size = new Size(196, 225);
            lbPairs.TabIndex = 11;

            btnAddPair.Image = AGATe.Properties.Resources.arrow_right;
            btnAddPair.Location = new Point(217, 27);
            btnAddPair.Name = "btnAddPair";
            btnAddPair.Size = new Size(62, 34);
            btnAddPair.TabIndex = 12;
            btnAddPair.UseVisualStyleBackColor = true;
            btnAddPair.Click += new EventHandler(btnAddPair_Click);

            btnRemovePair.Image = AGATe.Properties.Resources.arrow_left;
            btnRemovePair.Location = new Point(217, 67);
            btnRemovePair.Name = "btnRemovePair";
            btnRemovePair.Size = new Size(62, 34);
            btnRemovePair.TabIndex = 13;
            btnRemovePair.UseVisualStyleBackColor = true;
            btnRemovePair.Click += new EventHandler(btnRemovePair_Click);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(500, 299);
            Controls.Add(btnRemovePair);
            Controls.Add(btnAddPair);
            Controls.Add(lbPairs);
            Controls.Add(label1);
            Controls.Add(lbReferents);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "_2RelatedSamplesForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "2 Related Samples";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
