/*
 * Applies "config" web results to local config options: each key names an option, and its value is
 * converted to a string and set on it. Unknown keys are logged and skipped.
 */
using UnityEngine;
using System.Collections;
using Config = ELMERIA.Config;

public static class ConfigAgent
{
    static ConfigAgent()
    {
        WebAgent.HandleWebResults("config", ConfigHandler, false);
    }

    public static void Initialize()
    {

    }

    /// Called whenever the config is reloaded.
    private static void ConfigHandler(object configJson, ref bool interrupt)
    {
        foreach (string key in ((Hashtable)configJson).Keys)
        {
            var option = Config.GetOption(key);
            if (option == null)
            {
                Debug.LogWarning("ConfigAgent.ConfigHandler: Option not found for " + key);
                continue;
            }

            // With invariant culture, a value such as 1.5 is written with a dot whatever the
            // device locale is.
            option.Set(System.Convert.ToString(((Hashtable)configJson)[key], System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
