/*
 * Creates an all-users Start Menu shortcut by copying one of two prebuilt .lnk files from the
 * current directory into an Evritra folder under ALLUSERSPROFILE. A WMI processor query decides
 * whether the 64-bit or 32-bit file is copied. Main returns 0 if the shortcut already exists or
 * the copy succeeds, and 1 on an early OS version, a failed WMI query or any I/O exception.
 */
using System;
using System.IO;
using System.Management;

namespace createshortcutfortvsu
{
    class Program
    {
      
        /// <summary>
        /// create shortcut for tvsu in c:\programdata\microsoft\windows\start menu\programs\Evritra for  all users if 
        /// it does not exist.
        /// </summary>
        /// <param name="args"></param>
        /// <returns> 0 success, 1 unexpect error, </returns>
        static int Main(string[] args)
        {
            // Exits only when the major version is at most 6 and the minor version is at most 1,
            // so 6.1 returns 1 while 6.2 and 10.0 continue.
            if (System.Environment.OSVersion.Version.Major <= 6 && System.Environment.OSVersion.Version.Minor <= 1)
            {
                return 1;
            }

            string sAllUserProfile = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
            string newlinkfile = Path.Combine(sAllUserProfile, "Microsoft\\Windows\\Start Menu\\Programs\\Evritra\\System Update.lnk");

            int iRet = 1; // failure
            bool bis64bit = false;
            // Is64BitOS returns true on error, not on 64-bit; the detected width comes back
            // through the ref argument.
            if (Is64BitOS(ref bis64bit) == true) // failed to check 64 bit
            {
                return iRet;
            }


            // An existing shortcut is left untouched and counts as success.
            if (File.Exists(newlinkfile) == false)
            {
                try
                {
                    // create directories
                    if (Directory.Exists( Path.Combine(sAllUserProfile, "Microsoft\\Windows\\Start Menu\\Programs\\Evritra") ) == false)
                    {
                        Directory.CreateDirectory(Path.Combine(sAllUserProfile, "Microsoft\\Windows\\Start Menu\\Programs\\Evritra"));
                    }

                    // copy shortcut file to specified location.
                    if (bis64bit)
                    {
                        // The source path uses the process's current directory, not the
                        // executable's folder, so the program must be started from where the .lnk
                        // files are.
                        File.Copy(Path.Combine(Environment.CurrentDirectory, "tvsu_64.lnk"), newlinkfile);
                    }
                    else
                    {
                        File.Copy(Path.Combine(Environment.CurrentDirectory, "tvsu_32.lnk"), newlinkfile);
                    }

                    // Reached only if both directory creation and the copy succeed; any exception
                    // skips this line and leaves iRet at 1.
                    iRet = 0; // success
                }
                catch (Exception)
                {
                    // nothing
                }
            }
            else
            {
                iRet = 0; // success
            }
            return iRet;
        }

        /// <summary>
        /// Queries AddressWidth through WMI, sets bis64bit from it, and returns true only if the
        /// query throws.
        /// </summary>
        private static bool Is64BitOS(ref bool bis64bit) // 64 or 32 bits
        {
            bool isError = false;
            try
            {
                String addressWidth = String.Empty;
                ConnectionOptions oConn = new ConnectionOptions();
                ManagementScope oMs = new ManagementScope(@"\\localhost", oConn);
                ObjectQuery oQuery = new ObjectQuery("select AddressWidth from Win32_Processor");
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
                ManagementObjectCollection oReturnCollection = oSearcher.Get();
                foreach (ManagementObject oReturn in oReturnCollection)
                {
                    // Each processor row overwrites the previous value, so the last one returned
                    // decides the result.
                    addressWidth = oReturn["AddressWidth"].ToString();
                }

                // Any value other than "32", including when no processor row is returned, is
                // treated as 64-bit.
                if (addressWidth == "32")
                {
                    bis64bit = false;
                }
                else
                {
                    bis64bit = true;
                }
            }
            catch (Exception)
            {
                // On failure bis64bit keeps whatever value the caller passed in.
                isError = true;
                // ignore
            }

            return isError;
        }

 
    }
}
