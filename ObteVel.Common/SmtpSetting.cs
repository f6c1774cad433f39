/*
 * Holds the five SMTP values that SmtpConfig.SmtpSetting fills in from the XML file, and
 * MailSender reads Server, Sender, User and Password from it. Each property only gets or sets its
 * backing field without checks, so a string that was never set stays null.
 */
namespace ObteVel.Common
{
    public class SmtpSetting
    {
        private string server;
        private bool authentication;
        private string user;
        private string sender;
        private string password;


        public string Server
        {
            get { return server; }
            set { server = value; }
        }

        public bool Authentication
        {
            get { return authentication; }
            set { authentication = value; }
        }

        public string User
        {
            get { return user; }
            set { user = value; }
        }

        public string Sender
        {
            get { return sender; }
            set { sender = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
