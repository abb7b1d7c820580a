/*
 * Builds one WM_MOUSEMOVE message with a negative x coordinate and the left button flag, then
 * wraps it as a MessageManager.MSG in two ways. It prints to the console what the MessageManager
 * and Kernel32 helpers return for it.
 */
using System;
using System.Windows.Forms;
using MiviTro.WinMessages;

namespace WinMsgMannager.Example
{
    /// <summary>
    /// Short example of WinMsgMannager: the parts that run without user32/kernel32 (under Mono).
    /// </summary>
    static class Program
    {
        static void Main()
        {
            // a WM_MOUSEMOVE at x = -5, y = 120 (left of the window) with the left button down
            int nLParam = MessageManager.MakeInt32(-5, 120);
            Message clMessage = Message.Create(new IntPtr(0x1234), (int)MessageManager.Messages.WM_MOUSEMOVE,
                new IntPtr((int)MessageManager.MouseKeyStates.MK_LBUTTON), new IntPtr(nLParam));
            // The message is wrapped once from the Message and once from the four fields of the
            // result. The two Equals lines below then compare the MSG with a copy of equal fields
            // and with MSG.Empty.
            MessageManager.MSG msg = MessageManager.MSG.Create(clMessage);
            MessageManager.MSG msgGleich = MessageManager.MSG.Create(msg.hwnd, msg.message, msg.wParam, msg.lParam);

            Console.WriteLine("IsMonoVM:                 " + Kernel32.IsMonoVM);
            Console.WriteLine("MakeInt32(-5, 120):       0x" + nLParam.ToString("X8"));
            Console.WriteLine("MSG:                      hwnd=0x" + msg.hwnd.ToString("X") + " message=0x" + msg.message.ToString("X4")
                + " wParam=" + msg.wParam + " lParam=0x" + msg.lParam.ToString("X8"));
            Console.WriteLine("MSG equals its copy:      " + msg.Equals(msgGleich));
            Console.WriteLine("MSG equals MSG.Empty:     " + msg.Equals(MessageManager.MSG.Empty));
            Console.WriteLine("Mouse position:           " + MessageManager.MousePositionFromLParam(msg.lParam));
            Console.WriteLine("vdRegisterWindowMessage:  " + MessageManager.vdRegisterWindowMessage("vdDrawMessage"));
            Console.WriteLine("IsMessageQueEmpty(None):  " + MessageManager.IsMessageQueEmpty(msg.hwnd, MessageManager.BreakMessageMethod.None));
            Console.WriteLine("IsKeyPressed(Keys.None):  " + MessageManager.IsKeyPressed(msg.hwnd, Keys.None));
            // Prints only whether a byte array was returned, not its content.
            Console.WriteLine("HandleToBytes(Zero):      " + (Kernel32.HandleToBytes(IntPtr.Zero) == null ? "null" : "bytes"));
        }
    }
}
