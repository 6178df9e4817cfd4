using System;
using System.IO;

namespace Shared
{
    /// <summary>
    /// Shared tools of the logic classes.
    /// </summary>
    public class Tools
    {
        /// <summary>
        /// Appends one entry (time, module, class, message, details) to WMstLogics.log beside
        /// the program. The third argument is not written.
        /// </summary>
        public void ErrorLog(string sDetails, string sMessage, string sReserved, string sClassName, string sModule)
        {
            File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "WMstLogics.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + sModule + " | " + sClassName + " | " + sMessage + Environment.NewLine + sDetails + Environment.NewLine);
        }
    }
}
