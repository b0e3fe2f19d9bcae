using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BNCModel.Utilities;

namespace BNCModel
{
    /// <summary>
    /// Talks to the printer's port through the Windows spooler: the port is opened as a raw
    /// print job, requests are written into the job and replies are read back from the port.
    /// </summary>
    public static class SyranexBidiHelper
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DocInfo
        {
            [MarshalAs(UnmanagedType.LPWStr)] public string DocName;
            [MarshalAs(UnmanagedType.LPWStr)] public string OutputFile;
            [MarshalAs(UnmanagedType.LPWStr)] public string DataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string printerName, out IntPtr printerHandle, IntPtr printerDefaults);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int StartDocPrinter(IntPtr printerHandle, int level, [In] DocInfo docInfo);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr printerHandle, byte[] buffer, int count, out int written);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ReadPrinter(IntPtr printerHandle, byte[] buffer, int count, out int read);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr printerHandle);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr printerHandle);

        /// <summary>
        /// Handles of the opened ports, by printer name.
        /// </summary>
        private static readonly Dictionary<string, IntPtr> OpenedPorts = new Dictionary<string, IntPtr>();

        /// <summary>
        /// Opens the printer and starts a raw job on it.
        /// </summary>
        /// <param name="printerName">Printer name</param>
        /// <returns>True if the port is open</returns>
        public static bool OpenPort(string printerName)
        {
            IntPtr printerHandle;
            if (!OpenPrinter(printerName, out printerHandle, IntPtr.Zero))
            {
                BNCLog.WriteLogMsg("OpenPrinter failed: ErrorCode=" + Marshal.GetLastWin32Error());
                return false;
            }

            if (StartDocPrinter(printerHandle, 1, new DocInfo { DocName = printerName, DataType = "RAW" }) == 0)
            {
                BNCLog.WriteLogMsg("StartDocPrinter failed: ErrorCode=" + Marshal.GetLastWin32Error());
                ClosePrinter(printerHandle);
                return false;
            }

            OpenedPorts[printerName] = printerHandle;
            return true;
        }

        /// <summary>
        /// Ends the job and closes the printer.
        /// </summary>
        /// <param name="printerName">Printer name</param>
        public static void ClosePort(string printerName)
        {
            IntPtr printerHandle;
            if (OpenedPorts.TryGetValue(printerName, out printerHandle))
            {
                EndDocPrinter(printerHandle);
                ClosePrinter(printerHandle);
                OpenedPorts.Remove(printerName);
            }
        }

        /// <summary>
        /// Writes the request to the opened port.
        /// </summary>
        /// <param name="printerName">Printer name</param>
        /// <param name="data">Request bytes</param>
        /// <returns>Number of bytes written</returns>
        public static int WriteData(string printerName, byte[] data)
        {
            int written;
            if (!WritePrinter(OpenedPorts[printerName], data, data.Length, out written))
            {
                BNCLog.WriteLogMsg("WritePrinter failed: ErrorCode=" + Marshal.GetLastWin32Error());
            }

            return written;
        }

        /// <summary>
        /// Reads up to bytesToRead bytes of the reply from the opened port.
        /// </summary>
        /// <param name="printerName">Printer name</param>
        /// <param name="bytesToRead">Number of bytes to read</param>
        /// <returns>The bytes read</returns>
        public static byte[] ReadData(string printerName, int bytesToRead)
        {
            byte[] buffer = new byte[bytesToRead];
            int read;
            if (!ReadPrinter(OpenedPorts[printerName], buffer, bytesToRead, out read))
            {
                BNCLog.WriteLogMsg("ReadPrinter failed: ErrorCode=" + Marshal.GetLastWin32Error());
            }

            Array.Resize(ref buffer, read);
            return buffer;
        }
    }
}
