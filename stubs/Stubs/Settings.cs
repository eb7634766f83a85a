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
            return Get(name) == "1";
        }
    }
}
