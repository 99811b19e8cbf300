/*
 * Groups small helpers: pumping the WPF dispatcher, a salted SHA-256 hash with a hex formatter,
 * and reading the Windows serial number over WMI. The hash and formatter pair up: 32 hash bytes
 * become 64 uppercase hex characters, two per byte.
 */
using System;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Threading;

namespace ObraNex.MAT
{
    public static class Tools
    {
        /// <summary>Lets the dispatcher work off everything queued above idle priority.</summary>
        public static void WaitForIdle()
        {
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() => { }));
        }

        public static byte[] GetObraNexHash(string text, string salt = "")
        {
            // The salt goes in front of the text and null text counts as empty, so (null, "x") and
            // ("", "x") give the same hash.
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(salt + (text ?? string.Empty)));
        }

        public static string BytesToString(byte[] bytes) => string.Concat((bytes ?? new byte[0]).Select(b => b.ToString("X2")));
    }

    /// <summary>The machine data the licence binds to.</summary>
    public class HWInfo
    {
        public string WinSerialNumber { get; private set; } = string.Empty;

        public void Update()
        {
            try
            {
                // Any WMI failure, or no result row, leaves the serial empty instead of throwing.
                using (var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_OperatingSystem"))
                    WinSerialNumber = searcher.Get().Cast<ManagementObject>().Select(x => x["SerialNumber"]?.ToString()).FirstOrDefault() ?? string.Empty;
            }
            catch (Exception e)
            {
                Serilog.Log.Warning(e, "Windows serial number not readable");
                WinSerialNumber = string.Empty;
            }
        }
    }
}
