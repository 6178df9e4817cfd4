using System;

namespace Configuration
{
    /// <summary>
    /// The connection setting that CAccessGateway reads: the environment variable
    /// WMSTLOGICS_DB, else the server that db/start.sh starts on this machine.
    /// </summary>
    public static class CConnectionSetting
    {
        public static string ConnectionString
        {
            get
            {
                return Environment.GetEnvironmentVariable("WMSTLOGICS_DB") ?? "Host=localhost;Port=54329;Database=wmstlogics;Username=postgres";
            }
        }
    }
}
