/*
 * Reads and writes single INI entries through the Windows private-profile functions in kernel32.
 * Both static methods take the file path on every call and keep no state between calls.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace Brimeto.IS.Base
{
    public class IniFileReader
    {
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(
            string section,
            string key,
            string val,
            string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(
            string section,
            string key,
            string def,
            StringBuilder retVal,
            int size,
            string filePath);

        public static void IniWriteValue(string section, string key, string value, string path)
        {
            WritePrivateProfileString(section, key, value, path);
        }

        public static string IniReadValue(string section, string key, string path) 
        {
            // A missing section or key yields the empty default. The 255-character buffer includes
            // the terminator, so at most 254 characters of a value come back and longer values are
            // cut short.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", temp, 255, path);
            return temp.ToString();
        }
    }
}
