using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OBMENOMessageBoxen;
using OBMENOTastatur;
using Xunit;

namespace OBMENO_Geo.Tests
{
    /// <summary> The WinForms dialogs the program shows modally (they run under Mono), driven by clicking their keys </summary>
    public class DialogTests
    {
        /// <summary> Shows the form modally and clicks the keys with these captions once it is on screen </summary>
        private static DialogResult Klicken(Form clForm, params string[] acsTasten)
        {
            clForm.Shown += (s, e) =>
            {
                foreach (string csTaste in acsTasten)
                    clForm.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<Control>().Prepend(c))
                        .OfType<Button>().First(b => b.Text == csTaste).PerformClick();
            };
            return clForm.ShowDialog();
        }

        private static ObmenoMessageBox Frage() =>
            new ObmenoMessageBox(MsgTitle.Question, ButLayout.OkCancel, "Löschen?", new Point(0, 0), new Size(720, 560), "DE");

        [Fact]
        public void MessageBox_OK_returns_OK()
        {
            using (ObmenoMessageBox mb = Frage())
            {
                Assert.Equal(DialogResult.OK, Klicken(mb, "OK"));
                Assert.Equal(DialogResult.OK, mb.DialogResult);
            }
        }

        [Fact]
        public void MessageBox_Abort_returns_Cancel_that_the_callers_test()
        {
            using (ObmenoMessageBox mb = new ObmenoMessageBox(MsgTitle.Information, ButLayout.OkAbort, "Punkt löschen?", new Point(0, 0), new Size(720, 560), "DE"))
                Assert.Equal(DialogResult.Cancel, Klicken(mb, "Abbrechen"));
        }

        [Fact]
        public void TastaturAlpha_typing_then_OK_writes_the_TextBox()
        {
            TextBox tb = new TextBox { Text = "P1" };
            using (TastaturAlpha frm = new TastaturAlpha(tb, "EN"))
                Assert.Equal(DialogResult.OK, Klicken(frm, "←", "A", "7", "OK"));
            Assert.Equal("PA7", tb.Text);
        }

        [Fact]
        public void TastaturNum_Cancel_leaves_the_TextBox()
        {
            TextBox tb = new TextBox { Text = "1.80" };
            using (TastaturNum frm = new TastaturNum(tb))
                Assert.Equal(DialogResult.Cancel, Klicken(frm, "-", "5", "Abbrechen"));
            Assert.Equal("1.80", tb.Text);
        }
    }
}
