/*
 * Finds and reads the XML file that holds SMTP settings. Create lazily builds one shared instance
 * and returns it. ConfigPath works out the file location from the ConfigPath appSetting, and falls
 * back to mapping a path against the current web request. SmtpSetting loads and parses the file
 * again on every read, so edits to the file apply on the next send.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Xml;

namespace ObteVel.Common
{
    public class SmtpConfig
    {
        private static SmtpConfig m_SmtpConfig = null;


        private SmtpConfig()
        {
        }

        public static SmtpConfig Create()
        {
            if (m_SmtpConfig == null)
            {
                m_SmtpConfig = new SmtpConfig();
            }
            return m_SmtpConfig;
        }

        private String ConfigPath
        {
            get
            {
                String result = ConfigurationManager.AppSettings["ConfigPath"];
                // A null or empty setting falls back to Config/SmtpConfig.Config, mapped against
                // the current request.
                if (string.IsNullOrEmpty(result))
                {
                    result = HttpContext.Current.Request.MapPath("Config/SmtpConfig.Config");
                }
                else if (result.Trim().Length <= 0)
                {
                    result = HttpContext.Current.Request.MapPath("Config/SmtpConfig.Config");
                }
                else if (!Path.IsPathRooted(result))
                {
                    // A relative value such as "App_Data" maps to
                    // App_Data/Config/SmtpConfig.Config under the application, which needs an
                    // active HttpContext.
                    result = HttpContext.Current.Request.MapPath(Path.Combine(result, "Config/SmtpConfig.Config"));
                }
                else
                {
                    // A rooted directory is used directly, with no HttpContext needed.
                    result = Path.Combine(result, "Config/SmtpConfig.Config");
                }
                return result;
            }
        }

        public SmtpSetting SmtpSetting
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(ConfigPath);

                SmtpSetting result = new SmtpSetting();
                // Each element must sit directly under the root, or SelectSingleNode returns null
                // and InnerText throws.
                result.Server = doc.DocumentElement.SelectSingleNode("Server").InnerText;
                // The text must be "true" or "false" in any letter case, or Convert.ToBoolean
                // throws a FormatException.
                result.Authentication = Convert.ToBoolean(doc.DocumentElement.SelectSingleNode("Authentication").InnerText);
                result.User = doc.DocumentElement.SelectSingleNode("User").InnerText;
                result.Sender = doc.DocumentElement.SelectSingleNode("Sender").InnerText;
                result.Password = doc.DocumentElement.SelectSingleNode("Password").InnerText;


                return result;
            }
        }
    }
}
