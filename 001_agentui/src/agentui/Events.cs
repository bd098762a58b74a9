/*
 * Signals a named Win32 event created elsewhere. It opens the event by name with only modify-state
 * access, sets it, then releases the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace agentui
{
    public class Events
    {
        #region constants

        private const uint EVENT_MODIFY_STATE = 0x0002;

        #endregion

        #region WinAPI

        [DllImport("kernel32.dll")]
        private static extern bool SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll")]
        private static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        #endregion

        #region methods

        /// <summary>
        /// Returns false when no event with this name can be opened. Otherwise it returns what
        /// setting the event reported.
        /// </summary>
        public static bool SetEvent(string eventName)
        {
            IntPtr ev = OpenEvent(EVENT_MODIFY_STATE, false, eventName);

            if (ev == IntPtr.Zero)
            {
                return false;
            }

            bool retVal = SetEvent(ev);

            // The handle is closed whatever SetEvent returned, so repeated calls do not leak
            // handles.
            CloseHandle(ev);

            return retVal;
        }

        #endregion
    }
}
