/*
 * Sends mail over SMTP from two separate sources of settings. The static Send overloads take the
 * server, sender and login from the XML file read through SmtpConfig, and they all end in the
 * nine-parameter Send. The instance Send instead uses appSettings values that are loaded once into
 * static fields, and it mails each entry of a notice list separately. Each read of
 * SmtpConfig.SmtpSetting reloads the XML file, so one call of a short overload with authentication
 * parses that file several times.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Configuration;
using System.Text;

namespace ObteVel.Common
{
    public class MailSender
    {
        #region 配置
        /// <summary>
        /// These are read when the class is first used; a non-numeric NTport makes that first use
        /// fail with a TypeInitializationException, while a missing one converts to 0.
        /// </summary>
        static readonly String host = ConfigurationManager.AppSettings["smtpserver"];
        static readonly string userName = ConfigurationManager.AppSettings["NTuserName"];
        static readonly int port = Convert.ToInt32(ConfigurationManager.AppSettings["NTport"]);
        static readonly string displayName = ConfigurationManager.AppSettings["displayName"];
        static readonly string pwd = ConfigurationManager.AppSettings["NTpwd"];
        static readonly string noticeUserMail = ConfigurationManager.AppSettings["noticeUserMail"];

        #endregion

        #region 发送邮件

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="server">smtp服务器</param>
        /// <param name="sender">发件人的邮件地址</param>
        /// <param name="recipient">收件人的邮件地址</param>
        /// <param name="subject">主题</param>
        /// <param name="body">邮件内容</param>
        /// <param name="isBodyHtml">邮件内容是否是html格式</param>
        /// <param name="encoding">编码类型</param>
        /// <param name="isAuthentication">是否验证</param>
        /// <param name="files">附件</param>
        public static void Send(string server, string sender, string recipient, string subject, string body, Boolean isBodyHtml, Encoding encoding, Boolean isAuthentication, params string[] files)
        {
            SmtpClient smtpClient;
            MailMessage mailMessage;
            int i;
            Attachment attachment;

            // No port is given here, so the client's default port is used.
            smtpClient = new SmtpClient(server);
            mailMessage = new MailMessage(sender, recipient);
            mailMessage.IsBodyHtml = isBodyHtml;
            mailMessage.BodyEncoding = encoding;
            mailMessage.SubjectEncoding = encoding;
            mailMessage.Subject = subject;
            mailMessage.Body = body;
            mailMessage.Attachments.Clear();

            // The short overloads pass null, which binds to the params array itself, so files is
            // null and no attachments are added.
            if ((files != null) && (files.Length > 0))
            {
                for (i = 0; i < files.Length; i++)
                {
                    // Each path is opened as a file attachment, so a missing file throws before
                    // anything is sent.
                    attachment = new Attachment(files[i]);
                    mailMessage.Attachments.Add(attachment);
                }
            }

            if (isAuthentication)
            {
                // The login comes from the XML User and Password, not from the sender address, and
                // the two property reads load the file twice.
                smtpClient.Credentials = new System.Net.NetworkCredential(SmtpConfig.Create().SmtpSetting.User, SmtpConfig.Create().SmtpSetting.Password);
            }


            smtpClient.Send(mailMessage);
        }

        public static void Send(string recipient, string subject, string body)
        {
            // The sender is the configured address, and the body is encoded with Encoding.Default
            // rather than UTF-8.
            Send(SmtpConfig.Create().SmtpSetting.Server, SmtpConfig.Create().SmtpSetting.Sender, recipient, subject, body, true, Encoding.Default, true, null);
        }

        /// <summary>
        /// The caller supplies the sender, and the parameter order is recipient first, then sender.
        /// </summary>
        public static void Send(string Recipient, string Sender, string Subject, string Body)
        {
            Send(SmtpConfig.Create().SmtpSetting.Server, Sender, Recipient, Subject, Body, true, Encoding.UTF8, true, null);
        }

        public void Send(string subject, string body)
        {
            string mailAddrList = StringPlus.ToDBC(noticeUserMail);


            // Each entry of the list gets its own message, so recipients never see each other's
            // addresses.
            List<string> lst = StringPlus.GetSubStringList(mailAddrList, ',');

            // One client and one credential set are reused for every message in the loop below.
            SmtpClient smtp = new SmtpClient(host, port);

            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;

            smtp.Credentials = new System.Net.NetworkCredential(userName, pwd);


            foreach (string address in lst)
            {
                MailMessage message = new MailMessage();

                // MailAddress parses userName, so the login name must be in e-mail address form.
                message.From = new MailAddress(userName, displayName);

                message.To.Add(new MailAddress(address));

                message.Body = body;

                message.Subject = subject;

                message.BodyEncoding = Encoding.UTF8;

                message.IsBodyHtml = true;

                // If one send throws, the loop stops and the remaining addresses get nothing.
                smtp.Send(message);
            }
        }

        #endregion
    }
}
