using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace DollmasJuvenileResearch.Utility
{
    /// <summary>
    /// Finds the game process by name and reads its memory through kernel32.
    /// </summary>
    public static class ProcessUtil
    {
        private const uint ProcessVmRead = 0x0010;

        [DllImport("kernel32.dll")]
        private static extern IntPtr OpenProcess(uint desiredAccess, bool inheritHandle, uint processId);

        [DllImport("kernel32.dll")]
        private static extern bool ReadProcessMemory(IntPtr process, IntPtr baseAddress, byte[] buffer, UIntPtr size, IntPtr numberOfBytesRead);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Returns the id of a running process of that name, or 0 when there is none.
        /// </summary>
        public static uint GetProcessId(string processName)
        {
            var processes = Process.GetProcessesByName(processName);
            return processes.Length == 0 ? 0 : (uint)processes[0].Id;
        }

        /// <summary>
        /// Returns length bytes from address as upper-case hex text, two characters a byte in
        /// memory order, or empty text when any of them can't be read.
        /// </summary>
        public static string GetMemory(uint procId, uint address, uint length)
        {
            var handle = OpenProcess(ProcessVmRead, false, procId);
            if (handle == IntPtr.Zero)
            {
                return string.Empty;
            }
            try
            {
                var buffer = new byte[length];
                if (!ReadProcessMemory(handle, new IntPtr(address), buffer, new UIntPtr(length), IntPtr.Zero))
                {
                    return string.Empty;
                }
                return Convert.ToHexString(buffer);
            }
            finally
            {
                CloseHandle(handle);
            }
        }
    }
}
