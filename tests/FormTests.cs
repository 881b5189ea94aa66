/*
 * Tests that drive the program's forms through reflection on their private fields and methods.
 * Each test class instance shows a fresh FormMain and disposes it afterwards. Load feeds it the
 * Study text through a temporary file, and Dialog, Click and PressShortcut open dialogs, press
 * buttons and send shortcut keys. Assertions compare exact log text, so the rates and statistics
 * below are worked from the Study rows. The assembly attribute makes the tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AGATe.Tests
{
    /// <summary>
    /// The program's own forms: FormMain loads the study with LoadData, and each dialog gets FormMain's
    /// lists and log box as the menu handlers hand them on.
    /// </summary>
    public class StudyForms : IDisposable
    {
        /// <summary>
        /// Six referent rows over six participants, plus a blank line. Zoom-A and Zoom-B hold three
        /// and five proposals for the independent-groups test. The asserted AR(Zoom) = .267, 4 of
        /// 15 pairs, counts the padded " pinch" and "pinch " as the plain pinch.
        /// </summary>
        internal const string Study =
            "Referent,P1,P2,P3,P4,P5,P6\n" +
            "Zoom, pinch,pinch ,pinch,spread,spread,tap\n" +
            "Pan,drag,drag,swipe,drag,swipe,drag\n" +
            "\n" +
            "Rotate,twist,twist,twist,twist,circle,twist\n" +
            "Select,tap,tap,tap,tap,tap,tap\n" +
            "Zoom-A,pinch,pinch,spread\n" +
            "Zoom-B,pinch,pinch,pinch,pinch,tap\n";

        internal FormMain main = new FormMain();
        internal TextBox log;

        public StudyForms()
        {
            main.Show();
            // Dialogs receive this same box, so every log assertion reads FormMain's tbLog.
            log = Get<TextBox>(main, "tbLog");
        }

        public void Dispose()
        {
            main.Dispose();
        }

        internal static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        internal void Load()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, Study);
            // LoadData is private, so it is reached through reflection, with the temp file path as
            // its only argument.
            main.GetType().GetMethod("LoadData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file });
            File.Delete(file);
        }

        internal void ClickMenu(string item)
        {
            Get<ToolStripMenuItem>(main, item).PerformClick();
        }

        /// <summary>
        /// Opens a dialog with FormMain's loaded lists and log box, and checks the given items.
        /// </summary>
        internal T Dialog<T>(params int[] checkedItems) where T : Form
        {
            Load();
            // The dialog gets FormMain's own referentNames and proposalsPerReferent lists. So row
            // i is the study's i-th referent: 0 Zoom, 1 Pan, 2 Rotate, 3 Select, 4 Zoom-A, 5
            // Zoom-B.
            T dialog = (T)Activator.CreateInstance(typeof(T), Get<List<string>>(main, "referentNames"), Get<List<string[]>>(main, "proposalsPerReferent"), log);
            dialog.Show();
            foreach (int item in checkedItems)
                Get<CheckedListBox>(dialog, "lbReferents").SetItemChecked(item, true);
            return dialog;
        }

        /// <summary>
        /// Presses a shortcut key on the main window, the way a key press reaches its menu items.
        /// </summary>
        internal bool PressShortcut(Keys keys)
        {
            // The message carries the key code without its modifier bits, and the full keys value
            // with modifiers is passed as keyData. ProcessCmdKey returns true only when the
            // shortcut was handled.
            Message key = Message.Create(main.Handle, 0x100, (IntPtr)(int)(keys & Keys.KeyCode), IntPtr.Zero);
            return (bool)typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { key, keys });
        }

        internal static void Click(Form dialog, string button)
        {
            Get<Button>(dialog, button).PerformClick();
        }

        /// <summary>
        /// Opens the 2 related referents dialog and adds the pairs Zoom vs. Pan and Pan vs. Select with
        /// its arrow button.
        /// </summary>
        internal _2RelatedSamplesForm ZoomPanAndPanSelectPairs()
        {
            // Items 0 and 1 (Zoom, Pan) form the first pair; items 1 and 3 (Pan, Select) are
            // checked for the second.
            _2RelatedSamplesForm dialog = Dialog<_2RelatedSamplesForm>(0, 1);
            Click(dialog, "btnAddPair");
            Get<CheckedListBox>(dialog, "lbReferents").SetItemChecked(1, true);
            Get<CheckedListBox>(dialog, "lbReferents").SetItemChecked(3, true);
            Click(dialog, "btnAddPair");
            return dialog;
        }
    }

    public class FormTests : StudyForms
    {
        [Fact]
        public void MainWindowStartsOpensClosesClearsAndExits()
        {
            ToolStripMenuItem statistics = Get<ToolStripMenuItem>(main, "statisticsToolStripMenuItem");
            Assert.False(statistics.Enabled);
            // With no study loaded the menu is disabled, so the shortcut goes unhandled.
            Assert.False(PressShortcut(Keys.Control | Keys.Alt | Keys.A));

            Load();
            Assert.True(statistics.Enabled);
            Assert.True(Get<ToolStripMenuItem>(main, "closeToolStripMenuItem").Enabled);
            Assert.Equal(6, Get<ListView>(main, "listView").Items.Count);

            // Closing the study disables the menu again and empties the list view without writing
            // to the log.
            ClickMenu("closeToolStripMenuItem");
            Assert.False(statistics.Enabled);
            Assert.Empty(Get<ListView>(main, "listView").Items);
            Assert.False(PressShortcut(Keys.Control | Keys.Alt | Keys.D2));
            Assert.Equal("", log.Text);

            log.Text = "old";
            Click(main, "btnClearLog");
            Assert.Equal("", log.Text);

            ClickMenu("exitToolStripMenuItem");
            Assert.True(main.IsDisposed);
        }

        [Fact]
        public void AgreementRatesAreLogged()
        {
            Load();
            ClickMenu("agreementRateToolStripMenuItem");
            // Zoom's lower bound is cut to .000 by Math.Max and Rotate's upper bound to 1.000 by
            // Math.Min. Select's leave-one-out ARs are all 1, so se is 0 and the interval is
            // [1.000,1.000].
            Assert.Contains("AR(Zoom) = .267, CI 95% = [.000,.593]\r\n", log.Text);
            Assert.Contains("AR(Pan) = .467, CI 95% = [.053,.880]\r\n", log.Text);
            Assert.Contains("AR(Rotate) = .667, CI 95% = [.013,1.000]\r\n", log.Text);
            Assert.Contains("AR(Select) = 1.000, CI 95% = [1.000,1.000]\r\n", log.Text);
            Assert.Contains("average AR = ", log.Text);
        }

        [Fact]
        public void DisagreementRatesAreLogged()
        {
            Load();
            ClickMenu("disagreementRateToolStripMenuItem");
            // DR = 1 − 4/15 = 11/15 ≈ .733.
            Assert.Contains("DR(Zoom) = .733\r\n", log.Text);
            Assert.Contains("average DR = ", log.Text);
        }

        [Fact]
        public void CoagreementRatesAreLogged()
        {
            CoagreementForm dialog = Dialog<CoagreementForm>(0, 1, 2);
            Get<CheckBox>(dialog, "cbOutputARValues").Checked = true;
            Click(dialog, "btnOK");
            Assert.Contains("AR(Zoom) = .267\r\n", log.Text);
            // Only P1 and P2 agree on all three referents, 1 of 15 pairs. Zoom's matrix row shows
            // its AR, then its CR with Pan (1/15) and with Rotate (3/15).
            Assert.Contains("CR for all 3 referents = .067\r\n", log.Text);
            Assert.Contains("     Zoom |     .267      .067      .200 \r\n", log.Text);
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void AgainstZeroTestIsLogged()
        {
            ZeroForm dialog = Dialog<ZeroForm>(0, 2);
            Click(dialog, "btnOK");
            Assert.Contains(">> Computing Vrd statistic (1 referent against zero)...\r\n", log.Text);
            // Vrd is the agreeing-pair count: 4 for Zoom, 10 for Rotate.
            Assert.Contains("AR(Zoom) = .267\r\nVrd(1,N=6) = 4.000, p = .046\r\n\r\n", log.Text);
            Assert.Contains("AR(Rotate) = .667\r\nVrd(1,N=6) = 10.000, p = .002\r\n\r\n", log.Text);
            Assert.EndsWith("Please apply Bonferroni corrections when interpreting these results.\r\n\r\n", log.Text);
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void TwoRelatedReferentsTestIsLogged()
        {
            _2RelatedSamplesForm dialog = ZoomPanAndPanSelectPairs();
            Click(dialog, "btnOK");
            // Zoom vs. Pan: 3 pairs agree on Zoom only and 6 on Pan only, so Vrd = (3 − 6)²/9 = 1.
            Assert.Contains("AR(Zoom) = .267\r\nAR(Pan) = .467\r\nVrd(1,N=6) = 1.000, p = .317\r\n", log.Text);
            Assert.Contains("AR(Pan) = .467\r\nAR(Select) = 1.000\r\nVrd(1,N=6) = 8.000, p = .005\r\n", log.Text);
        }

        [Fact]
        public void KRelatedReferentsTestIsLogged()
        {
            KRelatedSamplesForm dialog = Dialog<KRelatedSamplesForm>(0, 1, 2);
            Click(dialog, "btnOK");
            Assert.Contains(">> Computing Vrd statistic (k related samples)...\r\n", log.Text);
            // k = 3 gives df 2, and 4.909 is 108/22, from column totals 4, 7 and 10.
            Assert.Contains("AR(Zoom) = .267\r\nAR(Pan) = .467\r\nAR(Rotate) = .667\r\nVrd(2,N=6) = 4.909, p = .086\r\n\r\n", log.Text);
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void KIndependentGroupsTestIsLogged()
        {
            GIndependentSamplesForm dialog = Dialog<GIndependentSamplesForm>(0, 4, 5);
            Click(dialog, "btnOK");
            Assert.Contains(">> Computing Vb statistic (k independent groups)...\r\n", log.Text);
            // N = 6 + 3 + 5 proposals, and the pooled share is 11 of the three groups' 28 pairs.
            Assert.Contains("AR(Zoom) = .267\r\nAR(Zoom-A) = .333\r\nAR(Zoom-B) = .600\r\nVb(2,N=14) = 2.845, p = .241\r\n\r\n", log.Text);
            Assert.True(dialog.IsDisposed);
        }
    }
}
