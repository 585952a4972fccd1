using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// Installs a process-wide low-level keyboard hook that swallows the Windows keys and Alt+Tab
    /// while it is active. BlockSpecialKeys and UnblockSpecialKeys should be called in pairs.
    /// </summary>
    public class JamKeyboard
    {
        private IntPtr ptrHook;
        /// <summary>
        /// Holds the delegate passed to native code. Without this reference the garbage collector
        /// could reclaim the delegate while the hook still calls it.
        /// </summary>
        private JamKeyboard.LowLevelKeyboardProc objKeyboardProcess;

        //The SetWindowsHookEx function installs an application-defined hook procedure into a hook chain.
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int id,
           LowLevelKeyboardProc callback,
           IntPtr hMod, uint dwThreadId);

        //removes a hook procedure installed in a hook chain by the SetWindowsHookEx function.
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hook);

        //The CallNextHookEx function passes the hook information to the next hook procedure in the current hook chain
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CallNextHookEx(IntPtr hook,
           int nCode, IntPtr wp, IntPtr lp);

        //The GetModuleHandle function returns a handle to a mapped module without incrementing its reference count.
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr GetModuleHandle(string name);

        /// <summary>
        /// Imported but not called by any code in this class.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern short GetAsyncKeyState(Keys key);

        /// <summary>
        /// Mirrors the native low-level keyboard event layout, so field order and sizes must stay
        /// as they are for Marshal.PtrToStructure to read it correctly.
        /// </summary>
        private struct KBDLLHOOKSTRUCT
        {
            /// <summary>
            /// The virtual-key code, read straight into the Keys enum because both
            /// use the same numbering.
            /// </summary>
            public Keys key;
            public int scanCode;
            /// <summary>
            /// Bit 32 (0x20) of this field is set when Alt is held during the event.
            /// </summary>
            public int flags;
            public int time;
            public IntPtr extra;
        }

        //Define the hook procedure, the Hookproc = the function typew required by Windwos API calback function
        //define the structure for keyboard hook parameter
        //the callback is the keyboard proc
        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);


        #region The function with hook activity and System Keys Block

        //configure the system key block fucntionality
        public void BlockSpecialKeys()
        {
            //get the main module of the current process
            ProcessModule objCurrentModule = Process.GetCurrentProcess().MainModule;

            //store the windows hook process and hook
            objKeyboardProcess = new LowLevelKeyboardProc(captureKey);


            //set the window messagings and the hook
            // 13 = a low level keyboard hook
            ptrHook = SetWindowsHookEx(13, objKeyboardProcess,
               GetModuleHandle(objCurrentModule.ModuleName), 0);
        }

        //parse the captured key and activate the block if the correct keys are invoked
        public IntPtr captureKey(int nCode, IntPtr wp, IntPtr lp)
        {
            //nCode = the API code
            if (nCode >= 0)
            {
                // lParam is only valid to read while nCode is non-negative, which is why this sits
                // inside that check.
                KBDLLHOOKSTRUCT objKeyInfo = (KBDLLHOOKSTRUCT)Marshal.PtrToStructure(
                   lp, typeof(KBDLLHOOKSTRUCT));

                // this block the WIN key
                if (objKeyInfo.key == Keys.RightWindows || objKeyInfo.key == Keys.LeftWindows)
                {
                    // A nonzero return without calling CallNextHookEx stops both the key press and
                    // the key release from reaching any window.
                    return (IntPtr)1; // returning 1 blocks the key
                }

                //this block the Alt and Tab
                if (objKeyInfo.key == Keys.Tab && (objKeyInfo.flags & 32) != 0)
                {
                    // Tab with the Alt flag set is the Alt+Tab switch. Tab on its own still falls
                    // through to the next hook.
                    return (IntPtr)1;
                }
            }
            // Every key not blocked above must be passed on, or the rest of the system stops
            // receiving keyboard input.
            return CallNextHookEx(ptrHook, nCode, wp, lp);
        }

        //configure the blockign fucntionality to return sys control
        public void UnblockSpecialKeys()
        {
            //if the hook pointer is zero then do nothgin
            if (ptrHook != IntPtr.Zero)
            {
                //else diable the bock and return to hook to 0
                UnhookWindowsHookEx(ptrHook);
                // Clearing the handle makes a second call a no-op and lets BlockSpecialKeys
                // install the hook again.
                ptrHook = IntPtr.Zero;
            }
        }

        #endregion
    }
}
