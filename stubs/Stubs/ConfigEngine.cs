// Stand-in for the host's remote configuration engine: a value is the environment variable
// OLB_CONFIG_<section>_<key> (empty when unset).
using StandIns;

namespace ManagedConfigEngine
{
    public class ConfigEngine
    {
        public static ConfigEngine Instance { get; } = new ConfigEngine();

        public string GetValue(string section, string key)
        {
            return Settings.Get("OLB_CONFIG_" + section + "_" + key);
        }
    }
}
