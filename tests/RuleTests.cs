using System.Collections.Generic;
using System.Windows.Forms;

using AgreementRates;
using Xunit;

namespace AGATe.Tests
{
    public class RuleTests : StudyForms
    {
        static readonly string[] Zoom = { "pinch", "pinch", "pinch", "spread", "spread", "tap" };
        static readonly string[] Pan = { "drag", "drag", "swipe", "drag", "swipe", "drag" };
        static readonly string[] Rotate = { "twist", "twist", "twist", "twist", "circle", "twist" };

        [Fact]
        public void CoagreementCountsPairsThatAgreeOnEveryReferent()
        {
            Assert.Equal(1 / 15.0, AgreementMeasures.CR(Zoom, Pan), 9);
            Assert.Equal(1 / 15.0, AgreementMeasures.CR(new List<string[]> { Zoom, Pan, Rotate }), 9);
            Assert.Equal(AgreementMeasures.AR(Rotate), AgreementMeasures.CR(Rotate, Rotate), 9);
        }

        [Fact]
        public void VbComparesGroupsOfDifferentSizes()
        {
            double p;
            List<string[]> groups = new List<string[]> { new[] { "pinch", "pinch", "spread" }, new[] { "pinch", "pinch", "pinch", "pinch", "tap" }, Zoom };
            Assert.Equal(2.845, AgreementTestsOfSignificance.Vb(groups, out p), 3);
            Assert.Equal(.241, p, 3);
        }

        [Fact]
        public void ReferentWithOneProposalGivesNaN()
        {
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
            _2RelatedSamplesForm dialog = Dialog<_2RelatedSamplesForm>(0, 1);
            Click(dialog, "btnAddPair");
            Get<CheckedListBox>(dialog, "lbReferents").SetItemChecked(1, true);
            Get<CheckedListBox>(dialog, "lbReferents").SetItemChecked(3, true);
            Click(dialog, "btnAddPair");
            Get<ListBox>(dialog, "lbPairs").SelectedIndex = 0;
            Click(dialog, "btnRemovePair");
            Click(dialog, "btnOK");
            Assert.DoesNotContain("AR(Zoom)", log.Text);
            Assert.Contains("AR(Pan) = .467\r\nAR(Select) = 1.000\r\nVrd(1,N=12) = 8.000, p = .005\r\n", log.Text);
        }
    }
}
