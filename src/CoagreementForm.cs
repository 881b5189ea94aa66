/*
 * Lets the user tick referents and appends agreement figures for them to a shared log text box,
 * then closes. The constructor fills the checked list in the order of the given names, so the
 * proposals list must match it index for index. The OK handler maps ticked indices back into that
 * list. It reports optional AR values per referent, one CR over all selected referents, and a
 * square matrix of pairwise CR values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AgreementRates;

namespace AGATe
{
    public class CoagreementForm : Form
    {
        /// <summary>
        /// Kept by reference from the caller: one proposals array per referent, at the same index
        /// as that referent's entry in lbReferents.
        /// </summary>
        private List<string[]> proposalsPerReferent;
        /// <summary>
        /// Owned by the caller; this form only appends to it.
        /// </summary>
        private TextBox tbLog;

        private IContainer components;
        private Label label1;
        private Button btnOK;
        private Button btnCancel;
        private CheckedListBox lbReferents;
        private CheckBox cbSelectAll;
        private CheckBox cbOutputARValues;

        public CoagreementForm(List<string> referentNames, List<string[]> proposalsPerReferent, TextBox tbLog)
        {
            InitializeComponent();

            for (int i = 0; i < referentNames.Count; i++)
                lbReferents.Items.Add(referentNames[i]);

            this.proposalsPerReferent = proposalsPerReferent;
            this.tbLog = tbLog;
        }

        /// <summary>
        /// Copies the select-all state onto every referent, so unticking it also clears ticks made
        /// by hand.
        /// </summary>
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
            // Fewer than two referents leaves nothing to compare, and the form stays open.
            if (lbReferents.CheckedIndices.Count < 2)
            {
                MessageBox.Show("Please select at least two referents.", "Error");
                return;
            }

            List<string[]> proposalsPerReferentSelected = new List<string[]>();
            List<string> referentNames = new List<string>();
            // CheckedIndices runs in ascending order, so the selected lists keep the on-screen
            // order.
            foreach (int index in lbReferents.CheckedIndices)
            {
                proposalsPerReferentSelected.Add(proposalsPerReferent[index]);
                referentNames.Add(lbReferents.Items[index].ToString());
            }

            tbLog.Text += "---------------------------------\r\n";
            tbLog.Text += ">> Computing coagreement rates...\r\n";
            tbLog.Text += "---------------------------------\r\n";

            if (cbOutputARValues.Checked)
                for (int i = 0; i < referentNames.Count; i++)
                    tbLog.Text += string.Format("AR({0}) = {1:.000}\r\n", referentNames[i], AgreementMeasures.AR(proposalsPerReferentSelected[i]));

            tbLog.Text += "\r\n";

            tbLog.Text += string.Format("CR for all {0} referents = {1:.000}", proposalsPerReferentSelected.Count, AgreementMeasures.CR(proposalsPerReferentSelected));

            tbLog.Text += "\r\n\r\n";

            // The 11 spaces match the row label width: 9 for the name, one space, and the "|".
            tbLog.Text += new string(' ', 11);
            for(int i=0; i<referentNames.Count; i++)
                tbLog.Text += string.Format("{0,9} ", referentNames[i].Substring(0, Math.Min(8, referentNames[i].Length)));
            tbLog.Text += "\r\n";
            tbLog.Text += new string(' ', 11) + new string('-', 10 * referentNames.Count) + "\r\n";
            for (int i = 0; i < referentNames.Count; i++)
            {
                tbLog.Text += string.Format("{0,9} ", referentNames[i].Substring(0, Math.Min(8, referentNames[i].Length))) + "|";
                for (int j = 0; j < referentNames.Count; j++)
                    tbLog.Text += string.Format("{0,9:.000} ", AgreementMeasures.CR(proposalsPerReferentSelected[i], proposalsPerReferentSelected[j]));
                tbLog.Text += "\r\n";
            }
            tbLog.Text += "\r\n";

            // Moving the caret to the end scrolls the new output into view.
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
            cbOutputARValues = new CheckBox();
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
            cbSelectAll.Location = new Point(218, 179);
            cbSelectAll.Name = "cbSelectAll";
            cbSelectAll.Size = new Size(67, 17);
            cbSelectAll.TabIndex = 9;
            cbSelectAll.Text = "select all";
            cbSelectAll.UseVisualStyleBackColor = true;
            cbSelectAll.CheckedChanged += new EventHandler(cbSelectAll_CheckedChanged);

            cbOutputARValues.AutoSize = true;
            cbOutputARValues.Location = new Point(218, 202);
            cbOutputARValues.Name = "cbOutputARValues";
            cbOutputARValues.Size = new Size(108, 17);
            cbOutputARValues.TabIndex = 10;
            cbOutputARValues.Text = "output AR values";
            cbOutputARValues.UseVisualStyleBackColor = true;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(360, 269);
            Controls.Add(cbOutputARValues);
            Controls.Add(cbSelectAll);
            Controls.Add(lbReferents);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "CoagreementForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Coagreement";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
