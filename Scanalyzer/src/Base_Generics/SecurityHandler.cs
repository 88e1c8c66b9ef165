/*
 * Gates a level value on whether a stored key matches this machine's system-drive volume serial
 * number. The key and an on/off flag are kept in persisted settings under "SecurityString".
 * IsValidKey hex-decodes and decrypts the stored key, then compares its re-encoded form with the
 * encoded serial from GetUnprocessedKey. SecurityLevel combines the flag and that comparison into
 * 1 or 0.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Scanalyzer.Base_Generics
{
    public static class SecurityHandler
    {
        [DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation")]
        private static extern long GetVolumeInformation(string PathName, System.Text.StringBuilder VolumeNameBuffer, uint VolumeNameSize, ref uint VolumeSerialNumber, ref uint MaximumComponentLength, ref uint FileSystemFlags, System.Text.StringBuilder FileSystemNameBuffer, uint FileSystemNameSize);

        /// <summary>
        /// Returns 1 only when IsSecure is true and the stored key matches the drive serial, so a
        /// cleared flag yields 0 without checking the key.
        /// </summary>
        public static int SecurityLevel
        {
            get
            {
                if (IsSecure)
                {
                    if (IsValidKey())
                        return 1;
                    else
                        return 0;
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Each get or set opens and disposes its own DataSaver instance, and "0000" is passed to
        /// GetString as its second argument.
        /// </summary>
        public static string SecurityKey
        {
            get
            {
                using (DataSaver ds = new DataSaver("SecurityString"))
                {
                    return ds.GetString("SecurityString", "0000");
                }
            }
            set
            {
                using (DataSaver ds = new DataSaver("SecurityString"))
                {
                    ds.SetString("SecurityString", value);
                }
            }
        }
        /// <summary>
        /// Shares the "SecurityString" store with SecurityKey, under the separate entry name
        /// "IsSecure".
        /// </summary>
        public static bool IsSecure
        {
            get
            {
                using (DataSaver ds = new DataSaver("SecurityString"))
                {
                    return ds.GetBool("IsSecure", true);
                }
            }
            set
            {
                using (DataSaver ds = new DataSaver("SecurityString"))
                {
                    ds.SetBool("IsSecure", value);
                }
            }
        }

        /// <summary>
        /// Both sides of the comparison go through StringToHEXAscii, so a match needs the decrypted
        /// key to encode the same as the eight-digit serial text. Any SystemException from decoding
        /// or decrypting counts as invalid.
        /// </summary>
        public static bool IsValidKey()
        {
            bool isValid = false;
            try
            {
                string realKey = GetUnprocessedKey();
                string salt = SecurityKey;
                string oKey = SupportFunctions.HEXAsciiToString(salt);
                string key = EncryptDecrypter.DecryptKey(oKey);
                string hKey = SupportFunctions.StringToHEXAscii(key);
                if (hKey.Equals(realKey))
                    isValid = true;
                return isValid;
            }
            catch (SystemException)
            {
                return false;
            }
        }

        /// <summary>
        /// Queries the root of drive C: for its volume serial number; the label and file-system
        /// name buffers are filled but not used here.
        /// </summary>
        public static string GetUnprocessedKey()
        {
            string driveStrig = "C";
            uint serNum = 0;
            uint maxCompLen = 0;
            StringBuilder VolLabel = new StringBuilder(256);  // Label
            uint VolFlags = 0;
            StringBuilder FSName = new StringBuilder(256);  // File System Name
            driveStrig += ":\\";
            long retVal = GetVolumeInformation(driveStrig, VolLabel, (uint)VolLabel.Capacity, ref serNum,
                                              ref maxCompLen, ref VolFlags, FSName, (uint)FSName.Capacity);
            // "X8" pads to eight uppercase hex digits, so serial 0x00AB12CD becomes "00AB12CD"
            // before encoding.
            return SupportFunctions.StringToHEXAscii(serNum.ToString("X8"));
        }
    }
}
