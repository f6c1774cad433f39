using System;
using System.Configuration;

namespace ObteVel.Common
{
    public class ApplicationSettings
    {
        /// <summary>
        /// Looks up the key in the configuration file's appSettings section.
        /// </summary>
        public static string Get(string key)
        {
            string result = null;
            if (!string.IsNullOrEmpty(key))
            {
                result = ConfigurationManager.AppSettings[key];
            }
            else
            {
                // A null or empty key returns an empty string without a lookup.
                return string.Empty;
            }

            // An absent key gives null and throws, while a present but empty value is returned.
            if (result == null)
            {
                throw new Exception($"App setting  retrieval >appSetting key='{key}' value='{{your value}}' />");
            }

            return result;
        }
    }
}
