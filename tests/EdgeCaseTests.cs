/*
 * Edge-case tests built on StudyForms: rates of a single proposal, the select-all box, and the
 * two-related-referents dialog with no pairs or with one pair removed.
 */
using System.Windows.Forms;

using AgreementRates;
using Xunit;

namespace AGATe.Tests
{
    public class EdgeCaseTests : StudyForms
    {
        [Fact]
        public void ReferentWithOneProposalGivesNaN()
        {
            // One proposal gives zero pairs, so every rate is 0/0. The jackknife's only
            // leave-one-out AR is also 0/0, so both bounds are NaN.
            string[] one = { "tap" };
            double[] ci;
            double p;
            Assert.Equal(double.NaN, AgreementMeasures.AR(one));
            Assert.Equal(double.NaN, AgreementMeasures.AR(one, out ci, 0.05));
            Assert.Equal(new[] { double.NaN, double.NaN }, ci);
            Assert.Equal(double.NaN, AgreementMeasures.DR(one));
            Assert.Equal(double.NaN, AgreementMeasures.CR(one, one));
            Assert.Equal(double.NaN, AgreementTestsOfSignificance.Vrd(one, out p));
        }

        [Fact]
        public void SelectAllChecksAndClearsEveryItem()
        {
            // Item 1 is checked first, so clearing select all must also uncheck a row that was
            // checked before it.
            ZeroForm dialog = Dialog<ZeroForm>(1);
            CheckBox selectAll = Get<CheckBox>(dialog, "cbSelectAll");
            selectAll.Checked = true;
            Assert.Equal(6, Get<CheckedListBox>(dialog, "lbReferents").CheckedIndices.Count);
            selectAll.Checked = false;
            Assert.Empty(Get<CheckedListBox>(dialog, "lbReferents").CheckedIndices);
        }

        [Fact]
        public void TwoRelatedOkWithNoPairsLogsNothingAndStaysOpen()
        {
            _2RelatedSamplesForm dialog = Dialog<_2RelatedSamplesForm>();
            Click(dialog, "btnOK");
            Assert.Equal("", log.Text);
            Assert.False(dialog.IsDisposed);
        }

        [Fact]
        public void RemovingAPairKeepsThePairListAligned()
        {
            // Removing pair 0, Zoom vs. Pan, leaves Pan vs. Select. 8 pairs agree on Select only
            // and none on Pan only, so Vrd = 8²/8 = 8.
            _2RelatedSamplesForm dialog = ZoomPanAndPanSelectPairs();
            Get<ListBox>(dialog, "lbPairs").SelectedIndex = 0;
            Click(dialog, "btnRemovePair");
            Click(dialog, "btnOK");
            Assert.DoesNotContain("AR(Zoom)", log.Text);
            Assert.Contains("AR(Pan) = .467\r\nAR(Select) = 1.000\r\nVrd(1,N=6) = 8.000, p = .005\r\n", log.Text);
        }
    }
}
