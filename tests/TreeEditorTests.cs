/*
 * Drives the tree editor's main form end to end with xunit: each test gets its own temp folder
 * holding the book.tef path, a shown Form1, and cleanup of both that folder and the work project
 * folder. The picture property dialog is modal, so Dialog feeds it steps from a WinForms timer
 * while OpenPictureProperty blocks. Enter fills the fields and queues an OK click, and
 * CloseWarning dismisses the warning window. Exceptions thrown inside the dialog are kept and
 * rethrown once it has closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TreeEditor;
using Xunit;

namespace Galdetec.Tests
{
    public class TreeEditorTests : IDisposable
    {
        /// <summary>
        /// The N-format GUID gives each test instance its own folder, so repeated runs never share
        /// files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "tef-" + Guid.NewGuid().ToString("N"));
        readonly Form1 form;

        public TreeEditorTests()
        {
            Directory.CreateDirectory(folder);
            form = TestSupport.Show(new Form1(Path.Combine(folder, "book.tef")));
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(folder, true);
            // The work folder sits under Application.StartupPath rather than the temp folder, so
            // it is removed separately, and only if it exists.
            if (Directory.Exists(form.UcMain1.Contents.WorkProjectFolder)) Directory.Delete(form.UcMain1.Contents.WorkProjectFolder, true);
        }

        static T Find<T>(Control root, string name) where T : Control
        {
            // Single throws when the name matches no control or several, so a renamed or
            // duplicated control fails the test at once.
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Opens the dialog from Form1 and runs the steps, one per timer tick, while it is shown modally.</summary>
        DialogResult Dialog(params Action<UcPictureProperty3>[] steps)
        {
            Queue<Action<UcPictureProperty3>> queue = new Queue<Action<UcPictureProperty3>>(steps);
            Exception failure = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (o, e) =>
            {
                DlgPictureProperty3 dlg = Application.OpenForms.OfType<DlgPictureProperty3>().FirstOrDefault();
                // Ticks that come before the dialog appears, after the steps run out, or while it
                // is hidden do nothing, so each step waits for a visible dialog.
                if (null == dlg || 0 == queue.Count || !dlg.Visible) return;
                try { queue.Dequeue()(dlg.UcPictureProperty3); }
                catch (Exception ex) { failure = ex; queue.Clear(); CloseWarning(null); dlg.Close(); }
            };
            timer.Start();
            // This blocks until the dialog closes, and the timer keeps ticking inside the modal
            // message loop.
            DialogResult result = form.OpenPictureProperty();
            timer.Dispose();
            // Wrapping keeps the original assertion failure as the inner exception.
            if (null != failure) throw new Exception("in the dialog", failure);
            return result;
        }

        static void Enter(UcPictureProperty3 uc, int comboIndex, string path)
        {
            Find<ComboBox>(uc, "comboBox1").SelectedIndex = comboIndex;
            Find<TextBox>(uc, "fileTxt").Text = path;
            // clicked after this timer tick returns, since the warning is modal
            uc.BeginInvoke((Action)(() => Find<Button>(uc, "okBtn").PerformClick()));
        }

        static void CloseWarning(UcPictureProperty3 uc)
        {
            // Closes every open form except the main form and the dialog. The parameter lets it be
            // queued as a step, and the failure handler passes null.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is Form1) && !(f is DlgPictureProperty3)).ToList()) f.Close();
        }

        [Fact]
        public void E1_StartOpensTheEditorOnTheGivenTef()
        {
            Contents c = form.UcMain1.Contents;
            Assert.Equal(Path.Combine(folder, "book.tef"), c.TefAbs);
            Assert.Equal(Path.Combine(Application.StartupPath, "work", "book"), c.WorkProjectFolder);
            Assert.True(form.UcMain1.UcRichCombo1.Visible);
        }

        [Fact]
        public void E2_DialogAcceptsExistingFilesKeepsValuesAndWarnsOnMissing()
        {
            string img = Util_Path.GetImgFolder(form.UcMain1.Contents);
            Directory.CreateDirectory(Path.Combine(img, "sub"));
            File.WriteAllText(Path.Combine(img, "sub", "a.png"), "x");
            File.WriteAllText(Path.Combine(folder, "beside.png"), "x");

            Assert.Equal(DialogResult.OK, Dialog(uc =>
            {
                Assert.Equal(folder + "\\", Find<TextBox>(uc, "imgFolderTxt").Text);   // mode 1 shows the .tef folder
                uc.Mark = "[7]";
                uc.Rows = 3;
                Find<CheckBox>(uc, "borderChk").Checked = true;
                Enter(uc, 2, Path.Combine("sub", "a.png"));
            }));

            bool stayedOpen = false;
            // The first tick provokes the warning, the second closes it, and the third records
            // that the dialog is still visible and then closes it, which yields Cancel.
            Assert.Equal(DialogResult.Cancel, Dialog(
                uc =>
                {
                    Assert.Equal(2, Find<ComboBox>(uc, "comboBox1").SelectedIndex);  // the last confirmed values
                    Assert.Equal(Path.Combine("sub", "a.png"), uc.GetFileLiteral());
                    Assert.Equal("[7]", uc.Mark);
                    Assert.Equal(3, uc.Rows);
                    Assert.True(uc.Border);
                    Find<Button>(uc, "clearCropBtn").PerformClick();
                    Find<Button>(uc, "clearZoomBtn").PerformClick();
                    Assert.Equal(1, uc.Rows);
                    Assert.Equal(1.0, uc.Zoom);
                    Enter(uc, 0, "missing.png");                                     // warns; stays open
                },
                CloseWarning,
                uc => { stayedOpen = uc.ParentForm.Visible; uc.ParentForm.Close(); }));
            Assert.True(stayedOpen);

            // Mode 0 accepts a name found beside the .tef, and mode 1 accepts an absolute path.
            Assert.Equal(DialogResult.OK, Dialog(uc => Enter(uc, 0, "beside.png")));
            Assert.Equal(DialogResult.OK, Dialog(uc => Enter(uc, 1, Path.Combine(folder, "beside.png"))));
            // The result is ignored here, because this step only checks that mode 1 was remembered
            // and leaves the folder box empty.
            Dialog(uc =>
            {
                Assert.Equal(1, Find<ComboBox>(uc, "comboBox1").SelectedIndex);
                Assert.Equal("", Find<TextBox>(uc, "imgFolderTxt").Text);
                uc.ParentForm.Close();
            });
        }

        [Fact]
        public void E3_ReadonlyWindowShowsTheTextAreaRtf()
        {
            UcRichComboSample();
            Form window = form.OpenReadonly();
            // The using block disposes the window even when an assertion fails.
            using (window)
            {
                UcReadonly viewer = window.Controls.OfType<UcReadonly>().Single();
                // The optional space allows for RTF writers that put a space after the bold
                // control word.
                Assert.Matches(@"\\b ?bold\\b0", viewer.Rtf);      // the formatting comes along, not only the words
                Assert.Same(form, window.Owner);
            }
        }

        void UcRichComboSample()
        {
            // Sends the sample through the canvas and back, so the text area holds formatted RTF
            // for the read-only window to show.
            Galdetec.RichCombo.UcRichCombo combo = form.UcMain1.UcRichCombo1;
            combo.Rtf2Txt.Text = RichComboTests.Sample;
            combo.RtfToCanvasBtn.PerformClick();
            combo.CanvasToRtfBtn.PerformClick();
        }
    }
}
