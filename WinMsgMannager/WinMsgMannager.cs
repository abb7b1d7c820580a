/*
 * Wraps kernel32 module and global-memory calls and user32 message-queue calls for P/Invoke.
 * Kernel32 copies a global memory block into managed memory: it locks the block, reads its size,
 * copies it, then unlocks. MessageManager defines the MSG layout that PeekMessage,
 * TranslateMessage and DispatchMessage all share. Its IsMessageQueEmpty removes the next queued
 * message, drops the uninteresting ones and posts the rest back, so a long drawing loop can ask
 * whether it should stop. That method keeps the last mouse move in static state shared by every
 * caller.
 */
using System;
using System.Windows;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;


namespace MiviTro.WinMessages
{
	/// <summary>
	/// Skips the runtime's permission stack walk before each native call declared in this class.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
    public static class Kernel32
    {
        private const string KERNEL32DLL = "kernel32.dll";
             
        [DllImport(KERNEL32DLL)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)] string lpProcName);
        [DllImport(Kernel32.KERNEL32DLL, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr LoadLibrary(string libFilename);
        [DllImport(Kernel32.KERNEL32DLL, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr FreeLibrary(IntPtr hModule);
       
        #region GlobalMemory Methods

        [DllImport(Kernel32.KERNEL32DLL, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr GlobalAlloc(int flags, int size);
        [DllImport(Kernel32.KERNEL32DLL, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int GlobalSize(IntPtr handle);
        [DllImport(Kernel32.KERNEL32DLL, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GlobalUnlock(IntPtr handle);
        [DllImport(Kernel32.KERNEL32DLL, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr GlobalLock(IntPtr handle);
        [DllImport(Kernel32.KERNEL32DLL, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr GlobalFree(IntPtr handle);

        /// <summary>
        /// Evaluated once at type initialization; Type.GetType returns null when the type cannot be
        /// found, so this is true only under the Mono runtime.
        /// </summary>
        private static bool mMonoType = System.Type.GetType("Mono.Runtime") != null;
        public static bool IsMonoVM
        {
            get { return mMonoType; }
        }
        /// <summary>
        /// convert native memory pointer to managed byte[]
        /// </summary>
        public static byte[] HandleToBytes(IntPtr handle)
        {
            byte[] arr = null;
            // A zero handle yields null instead of an exception, unlike HandleToStream.
            if (handle == IntPtr.Zero)
            {
                return null;
            }
            // Locking yields a pointer to the block and keeps a moveable block in place while it
            // is copied.
            System.IntPtr tmp = GlobalLock(handle);
            if (tmp == System.IntPtr.Zero)
            {
                throw new Exception("Wrong Native memory Handle");
            }

            try
            {
                // The array takes the whole reported size, e.g. a 16-byte block gives a 16-element
                // array.
                int size = GlobalSize(handle);
                arr = new byte[size];
                Marshal.Copy(tmp, arr, 0, size);
            }
            finally
            {
                // Unlocking in finally releases the lock count even if the allocation or the copy
                // throws.
                GlobalUnlock(handle);
            }
            return arr;
        }

        /// <summary>
        /// convert native memory pointer to managed MemoryStream
        /// </summary>
        public static System.IO.MemoryStream HandleToStream(IntPtr handle)
        {
            System.IO.MemoryStream retVal = null;
            // There is no zero-handle check here, so a zero handle makes GlobalLock fail and the
            // exception below is thrown.
            System.IntPtr tmp = GlobalLock(handle);
            if (tmp == System.IntPtr.Zero)
            {
                throw new Exception("Wrong Native memory Handle");
            }
            try
            {
                int size = GlobalSize(handle);
                byte[] arr = new byte[size];
                Marshal.Copy(tmp, arr, 0, size);
                // The stream wraps the copied array at position 0 and has a fixed capacity; the
                // native block is no longer referenced.
                retVal = new MemoryStream(arr, 0, arr.Length);
            }
            finally
            {
                GlobalUnlock(handle);
            }
            return retVal;
        }
        #endregion
    }

    [System.Security.SuppressUnmanagedCodeSecurity]
    public static class MessageManager
    {
        private const string USER32DLL = "user32.dll";

        /// <summary>
        /// Sequential layout matches the native MSG field order, with the point split into pt_x and
        /// pt_y, so PeekMessage can fill it and Translate/DispatchMessage can read it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
            public struct MSG
        {
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public int pt_x;
            public int pt_y;
            /// <summary>
            /// Only hwnd, message, wParam and lParam are compared; time and point are ignored, so
            /// two mouse moves with equal parameters but different times count as equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is MSG)
                {
                    MSG msg = (MSG)obj;
                    return hwnd == msg.hwnd && message == msg.message && wParam == msg.wParam && lParam == msg.lParam;
                }
                // Any object that is not an MSG falls to ValueType.Equals, which returns false for
                // a different type or null.
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                // XOR of the same four fields used by Equals, so equal messages hash alike.
                return hwnd.GetHashCode() ^ message.GetHashCode() ^ wParam.GetHashCode() ^ lParam.GetHashCode();
            }

            /// <summary>
            /// Copies only the four compared fields; time and point stay zero.
            /// </summary>
            public static MSG Create(System.Windows.Forms.Message m)
            {
                return new MSG()
                {
                    hwnd = m.HWnd,
                    message = m.Msg,
                    wParam = m.WParam,
                    lParam = m.LParam
                };
            }

            public static MSG Create(IntPtr WindowHandle, int messageId, IntPtr WPARAM, IntPtr LPARAM)
            {
                return new MSG()
                {
                    hwnd = WindowHandle,
                    message = messageId,
                    wParam=WPARAM,
                    lParam=LPARAM
                };
            }
            /// <summary>
            /// All-zero message used as the starting value of the remembered mouse move.
            /// </summary>
            public static readonly MSG Empty = new MSG();
        }
         
        [DllImport(MessageManager.USER32DLL, CharSet = CharSet.Auto)]
        public static extern bool WaitMessage();
        [DllImport(MessageManager.USER32DLL, CharSet = CharSet.Auto)]
        public static extern int RegisterWindowMessage(string msg);
        [DllImport(MessageManager.USER32DLL, CharSet = CharSet.Auto)]
        public static extern bool TranslateMessage([In] ref MSG msg);
        [DllImport(MessageManager.USER32DLL, CharSet = CharSet.Auto)]
        public static extern bool DispatchMessage([In] ref MSG msg);
        [DllImport(MessageManager.USER32DLL, CharSet = CharSet.Auto)]
        public static extern bool PeekMessage([In, Out] ref MSG msg, IntPtr hwnd, int msgMin, int msgMax, int remove);
        [DllImport(MessageManager.USER32DLL, CharSet = CharSet.Auto)]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// Bit flags carried in wParam of mouse messages, combinable with OR.
        /// </summary>
        public enum MouseKeyStates
        {
            MK_LBUTTON = 0x0001,
            MK_RBUTTON = 0x0002,
            MK_SHIFT = 0x0004,
            MK_CONTROL = 0x0008,
            MK_MBUTTON = 0x0010
        }
        public enum Messages
        {
            WM_NONE = 0x0000,
            WM_SIZE = 0x0005,
            WM_NCDESTROY = 0x0082,
            WM_PAINT = 0x000F,
            WM_PRINT = 0x0317,
            WM_PRINTCLIENT = 0x0318,
            WM_DESTROY = 0x0002,
            WM_CHILDACTIVATE = 0x0022,
            WM_SETFOCUS = 0x0007,
            WM_KEYFIRST = 0x0100,
            WM_KEYLAST = 0x0109,
            WM_KEYDOWN = 0x0100,
            WM_KEYUP = 0x0101,
            WM_CHAR = 0x0102,
            WM_QUIT = 0x0012,
            WM_MOUSEMOVE = 0x0200,
            WM_LBUTTONDOWN = 0x0201,
            WM_LBUTTONUP = 0x0202,
            WM_LBUTTONDBLCLK = 0x0203,
            WM_RBUTTONDOWN = 0x0204,
            WM_RBUTTONUP = 0x0205,
            WM_RBUTTONDBLCLK = 0x0206,
            WM_MBUTTONDOWN = 0x0207,
            WM_MBUTTONUP = 0x0208,
            WM_MBUTTONDBLCLK = 0x0209,
            WM_CLOSE = 0x0010,
            WM_TIMER = 0x0113,
            WM_MOUSEHOVER = 0x02A1,
            WM_MOUSEFIRST = 0x0200,
            WM_MOUSELAST = 0x020E,
            WM_MOUSELEAVE = 0x02A3,
            WM_NCMOUSEMOVE = 0x00A0,
            WM_GETDLGCODE = 0x0087,
            WM_WINDOWPOSCHANGING = 0x0046,
            WM_WINDOWPOSCHANGED = 0x0047,
            WM_SYSTIMER = 0x118,
            WM_NCPAINT = 133,
            WM_ERASEBKGND = 20
        }
        public enum VirtualKeys
        {
            VK_LSHIFT = 160,
            VK_RSHIFT = 161,
            VK_LCONTROL = 162,
            VK_RCONTROL = 163,
            VK_LMENU = 164,
            VK_RMENU = 165,
            VK_SHIFT = 0x10,
            VK_CONTROL = 0x11,
            VK_MENU = 0x12,
            VK_PAUSE = 0x13,
            VK_CAPITAL = 0x14
        }
         [ComVisible(true)]
		public enum BreakMessageMethod
		{
			None = 0,
			All = 1,
			ActionDraw = 2
		}
		public enum OLEMISC
		{
			OLEMISC_RECOMPOSEONRESIZE            =1,
			OLEMISC_ONLYICONIC                   =2,
			OLEMISC_INSERTNOTREPLACE             =4,
			OLEMISC_STATIC                       =8,
			OLEMISC_CANTLINKINSIDE               =16,
			OLEMISC_CANLINKBYOLE1                =32,
			OLEMISC_ISLINKOBJECT                 =64,
			OLEMISC_INSIDEOUT                    =128,
			OLEMISC_ACTIVATEWHENVISIBLE          =256,
			OLEMISC_RENDERINGISDEVICEINDEPENDENT =512,
			OLEMISC_INVISIBLEATRUNTIME           =1024,
			OLEMISC_ALWAYSRUN                    =2048,
			OLEMISC_ACTSLIKEBUTTON               =4096,
			OLEMISC_ACTSLIKELABEL                =8192,
			OLEMISC_NOUIACTIVATE                 =16384,
			OLEMISC_ALIGNABLE                    =32768,
			OLEMISC_SIMPLEFRAME                  =65536,
			OLEMISC_SETCLIENTSITEFIRST           =131072,
			OLEMISC_IMEMODE                      =262144,
			OLEMISC_IGNOREACTIVATEWHENVISIBLE    =524288,
			OLEMISC_WANTSTOMENUMERGE             =1048576,
			OLEMISC_SUPPORTSMULTILEVELUNDO       =2097152
		}
        #region Helper Methods
        /// <summary>
        /// Puts a in the low 16 bits and b in the high 16 bits. The ushort casts stop sign
        /// extension: a = -1, b = 1 gives 0xFFFF | 0x10000 = 131071.
        /// </summary>
        public static int MakeInt32(short a, short b)
        {
            return (((ushort)(a)) | ((ushort)(b)) << 16);
        }
        /// <summary>
        /// Low word is x and high word is y, each cast to short so negative coordinates survive.
        /// For example, lParam 0x0014FFFF gives x = -1, y = 20.
        /// </summary>
        public static Point MousePositionFromLParam(System.IntPtr LParam)
        {
            return new Point(
                         (short)LParam.ToInt64(),
                         (short)(LParam.ToInt64() >> 16 & 0xffff));
        }
        #endregion

        /// <summary>
        /// Translating first lets a key-down message produce its character message before the
        /// key-down is dispatched to the window procedure.
        /// </summary>
        public static void TranslateAndDispatchMessage(ref MessageManager.MSG msg)
		{
		    MessageManager.TranslateMessage(ref msg);
			MessageManager.DispatchMessage(ref msg);
		}

        /// <summary>
        /// Under Mono, no user32 call is made and 0 is returned as the message id.
        /// </summary>
        public static int vdRegisterWindowMessage(string msg)
        {
            if(Kernel32.IsMonoVM)
            {
                return 0;
            }
            return MessageManager.RegisterWindowMessage(msg);
        }
         
        /// <summary>
        /// Static, so every window and thread calling IsMessageQueEmpty shares the same remembered
        /// mouse move.
        /// </summary>
        static MessageManager.MSG MouseMoveMessage = MSG.Empty;
        /// <summary>
        /// Examines the next message of the queue and provides a way to interrupt a long paint.
        /// Returns false when a message of interest was found and posted back to the queue.
        /// </summary>
        public static bool IsMessageQueEmpty(System.IntPtr WindowHandle,BreakMessageMethod brMethod)
        {
            // None returns true without touching the queue.
            if (brMethod == BreakMessageMethod.None)
            {
                return true;
            }
            MessageManager.MSG msg = new MSG();
            // The message is removed here. Every later path that returns true discards it; only
            // the path that returns false posts it back.
            if (MessageManager.PeekMessage(ref msg, WindowHandle, 0, 0, 1))/*examine the queue and remove next msg if exists*/
            {
                switch (msg.message)
                {
                    // Timer ticks are dropped and never interrupt the caller.
                    case (int)MessageManager.Messages.WM_TIMER:/* 0x0113-WM_TIMER*/
                        {
                            return true;
                        }
                    case (int)MessageManager.Messages.WM_SYSTIMER:/* 0x0118-WM_SYSTIMER caret blink*/
                        {
                            return true;
                        }
                    case (int)MessageManager.Messages.WM_MOUSEMOVE:/* 0x0200-WM_MOUSEMOVE*/
                        {
                            // A move equal to the remembered one in hwnd, message, wParam and
                            // lParam is dropped as a repeat.
                            if(msg.Equals(MouseMoveMessage))
                            {
                                return true;
                            }
                            MouseMoveMessage = msg;
                            // Under ActionDraw, a move over this window with no button or modifier
                            // flag in wParam is dropped. With flags set, or under All, it falls
                            // through and is posted back.
                            if ((brMethod == BreakMessageMethod.ActionDraw) && (msg.hwnd == WindowHandle) && (msg.wParam == System.IntPtr.Zero))
                            {
                                return true;
                            }
                            break;
                        }
                    case (int)MessageManager.Messages.WM_PAINT:
                        {
                            // Under ActionDraw, paints are dropped; under All they are posted back
                            // and stop the caller.
                            if (brMethod == BreakMessageMethod.ActionDraw)
                            {
                                return true;
                            }
                            break;
                        }
                    default: break;
                }
                // The message goes back at the end of the queue, so the caller still receives it
                // later, though possibly after messages queued meanwhile. For example, under All a
                // queued WM_KEYDOWN is reposted and false is returned.
                MessageManager.PostMessage(msg.hwnd, msg.message, msg.wParam, msg.lParam);/* a msg of interest, post it back to the queue */
                return false;
            }
            // Nothing was queued for this window, so there is no reason to interrupt.
            return true;
        }
        /// <summary>
        /// Check if a Wm_KeyDown message found for the current Key.
        /// </summary>
        public static bool IsKeyPressed(IntPtr WindowHandle, System.Windows.Forms.Keys key)
        {
            // Keys.None returns false without looking at the queue.
            if (key == System.Windows.Forms.Keys.None)
            {
                return false;
            }
            MessageManager.MSG msg = new MSG();
            // Peeks without removing, filtered to WM_KEYDOWN only, so just the first queued
            // key-down is compared. If it is for another key the result is false, even when a
            // later one matches. wParam carries the virtual-key code, so a Keys value with
            // modifier bits set never equals it.
            if ((MessageManager.PeekMessage(ref msg,WindowHandle, (int)Messages.WM_KEYDOWN, (int)Messages.WM_KEYDOWN, 0)) && (msg.wParam.ToInt32() == (int)key))
            {
                return true;
            }
            return false;
        }
    }

	public static class Dump
	{
		/// <summary>
		/// The getter always returns true and the setter discards its value, so assignments have no
		/// effect.
		/// </summary>
		public static bool StartUp
		{
			get { return true; }
			set { }
		}
	}
}
