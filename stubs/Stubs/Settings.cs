// Settings of the stand-ins in this folder: each one is an environment variable (README lists them).
using System;

namespace StandIns
{
    internal static class Settings
    {
        public static string Get(string name)
        {
            return Environment.GetEnvironmentVariable(name) ?? string.Empty;
        }

        public static bool IsOn(string name)
        {
            string value = Get(name);
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
