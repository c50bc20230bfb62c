using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace POS
{
    /// <summary>
    /// Sends raw bytes, such as the ESC p pulse that opens the cash drawer, to a printer by its
    /// name. The bytes are handed unchanged to the printing system of this machine: CUPS' lp with
    /// the raw option. An empty name means the default printer.
    /// </summary>
    public class RawPrinterHelper
    {
        /// <summary>
        /// Copies dwCount bytes from pBytes and sends them; false when the printing system refuses
        /// them or is missing.
        /// </summary>
        public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, int dwCount)
        {
            byte[] bytes = new byte[dwCount];
            Marshal.Copy(pBytes, bytes, 0, dwCount);

            ProcessStartInfo psi = new ProcessStartInfo("lp");
            psi.Arguments = (string.IsNullOrEmpty(szPrinterName) ? "" : "-d \"" + szPrinterName.Replace("\"", "\\\"") + "\" ") + "-o raw";
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            try
            {
                using (Process p = Process.Start(psi))
                {
                    p.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
                    p.StandardInput.Close();
                    p.StandardOutput.ReadToEnd();
                    p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    return p.ExitCode == 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
