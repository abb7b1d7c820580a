/*
 * xUnit facts that check MessageManager's MSG wrapper, its word-packing helpers and its
 * early-return paths, none of which need native Windows libraries. Each fact builds its own values
 * and asserts on fields, equality or packed integers, so no state is shared between facts. The
 * Mono fact first asserts Kernel32.IsMonoVM, so it fails on any other runtime.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiviTro.WinMessages;
using Xunit;

namespace WinMsgMannager.Tests
{
    /// <summary>
    /// Jobs of WinMsgMannager that run without user32/kernel32 (the tests run under Mono).
    /// </summary>
    public class MessageManagerTests
    {
        #region MSG
        [Fact]
        public void MSG_Create_nimmt_die_Werte_einer_WinForms_Message_und_die_einzelnen_Werte()
        {
            // Message 0x0201 and wParam 1 are what the assertions below expect as WM_LBUTTONDOWN
            // and MK_LBUTTON; lParam 0x00200010 holds 16 in its low word and 32 in its high word.
            Message clMessage = Message.Create(new IntPtr(0x1234), 0x0201, new IntPtr(1), new IntPtr(0x00200010));

            MessageManager.MSG msgAusMessage = MessageManager.MSG.Create(clMessage);
            MessageManager.MSG msgAusWerten = MessageManager.MSG.Create(new IntPtr(0x1234), 0x0201, new IntPtr(1), new IntPtr(0x00200010));

            // Both ways of creating an MSG must give the same four fields, so one loop checks
            // both.
            foreach (MessageManager.MSG msg in new[] { msgAusMessage, msgAusWerten })
            {
                Assert.Equal(new IntPtr(0x1234), msg.hwnd);
                Assert.Equal((int)MessageManager.Messages.WM_LBUTTONDOWN, msg.message);
                Assert.Equal(new IntPtr((int)MessageManager.MouseKeyStates.MK_LBUTTON), msg.wParam);
                Assert.Equal(new IntPtr(0x00200010), msg.lParam);
            }
        }

        [Fact]
        public void MSG_ist_gleich_bei_gleichen_Werten_und_ungleich_wenn_die_Maus_sich_bewegt()
        {
            MessageManager.MSG msg = MessageManager.MSG.Create(new IntPtr(7), 0x0200, IntPtr.Zero, new IntPtr(0x00050005));
            MessageManager.MSG msgKopie = MessageManager.MSG.Create(Message.Create(new IntPtr(7), 0x0200, IntPtr.Zero, new IntPtr(0x00050005)));
            // Only the high word of lParam differs here (5 becomes 6), so Equals must look at
            // lParam.
            MessageManager.MSG msgBewegt = MessageManager.MSG.Create(new IntPtr(7), 0x0200, IntPtr.Zero, new IntPtr(0x00050006));

            Assert.True(msg.Equals(msgKopie));
            Assert.Equal(msg.GetHashCode(), msgKopie.GetHashCode());
            Assert.False(msg.Equals(msgBewegt));
            Assert.False(msg.Equals(MessageManager.MSG.Empty));
            // Comparing with an object of another type must return false instead of throwing.
            Assert.False(msg.Equals("WM_MOUSEMOVE"));
        }
        #endregion

        #region Helper Methods
        [Fact]
        public void MakeInt32_setzt_low_und_high_word_zusammen()
        {
            Assert.Equal(0x00140010, MessageManager.MakeInt32(16, 20));
            // -5 must be masked to 0xFFFB so that its sign bits do not spill into the high word
            // holding 7.
            Assert.Equal(0x0007FFFB, MessageManager.MakeInt32(-5, 7));
            // Both words become 0xFFFF, which gives 0xFFFFFFFF, the int -1.
            Assert.Equal(-1, MessageManager.MakeInt32(-1, -1));
        }

        [Fact]
        public void MousePositionFromLParam_liefert_x_und_y_mit_Vorzeichen()
        {
            // The low word 0x012C is x = 300 and the high word 0x00C8 is y = 200.
            Assert.Equal(new Point(300, 200), MessageManager.MousePositionFromLParam(new IntPtr(0x00C8012C)));
            // 0xFFFB and 0xFFF9 read as signed 16-bit values give -5 and -7.
            Assert.Equal(new Point(-5, -7), MessageManager.MousePositionFromLParam(new IntPtr(unchecked((int)0xFFF9FFFB))));
            // The same bits as a positive 64-bit value must decode the same, so only the two low
            // 16-bit words count.
            Assert.Equal(new Point(-5, -7), MessageManager.MousePositionFromLParam(new IntPtr(0xFFF9FFFBL)));
        }
        #endregion

        #region Mono
        [Fact]
        public void vdRegisterWindowMessage_liefert_unter_Mono_0_ohne_user32()
        {
            Assert.True(Kernel32.IsMonoVM, "this test runs under Mono");
            Assert.Equal(0, MessageManager.vdRegisterWindowMessage("vdDrawMessage"));
        }
        #endregion

        #region Early returns
        [Fact]
        public void Fruehe_Rueckgaben_ohne_user32_und_kernel32()
        {
            // Each input here is expected to return before any native call: the queue reports
            // empty, Keys.None reports not pressed, and a zero handle gives null.
            Assert.True(MessageManager.IsMessageQueEmpty(new IntPtr(7), MessageManager.BreakMessageMethod.None));
            Assert.False(MessageManager.IsKeyPressed(new IntPtr(7), Keys.None));
            Assert.Null(Kernel32.HandleToBytes(IntPtr.Zero));
        }
        #endregion
    }
}
