/*
 * Builds and sends SMTP mail for a K2eMail whose sender, default recipients and server settings
 * are set in the settings half of the partial class. Attachments gather in an array through the
 * AddAttachment methods and go into every message sent until ClearAttachments drops them. Send
 * turns the from address into a MailAddress and hands off to SendSMTP. SendSMTP merges the stored
 * to, cc and bcc lists with the caller's lists, sends through a client from K2eMailServer.NewSMTP,
 * and returns a log text of subject, body and time.
 */
using System.Net.Http;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;

namespace K2Data
{
    /// <summary>
    /// Sending and attachments; the settings half (addresses, smtp, Merge, ToBeSaved) stands in
    /// K2SysSql.cs.
    /// </summary>
    public partial class K2eMail
    {
        /// <summary>
        /// Null until the first attachment, then grown by one slot per add, so the attachments keep
        /// the order of the calls.
        /// </summary>
        private Attachment[] m_SMTPAttachments = null!;
        public void ClearAttachments()
        {
            // Only forgets the array; the Attachment objects are not disposed here.
            m_SMTPAttachments = null!;
        }
        /// <summary>
        /// Sends Content as text/plain under Name and adds .txt when Name has no extension:
        /// "report" becomes "report.txt", while "report.log" is kept.
        /// </summary>
        public void AddAttachment(string Content, string Name)
        {
            ContentType contentType = new ContentType();
            contentType.MediaType = "text/plain";
            contentType.Name = Name;
            if (string.IsNullOrEmpty(System.IO.Path.GetExtension(Name)))
                contentType.Name += ".txt";
            Attachment attach = Attachment.CreateAttachmentFromString(Content, contentType);
            if (attach != null)
            {
                // The first add allocates one slot; each later add resizes by one and writes into
                // the new last slot.
                if (m_SMTPAttachments == null)
                    m_SMTPAttachments = new Attachment[1];
                else
                    Array.Resize(ref m_SMTPAttachments, m_SMTPAttachments.Length + 1);
                m_SMTPAttachments[m_SMTPAttachments.Length - 1] = attach;
            }
        }
        /// <summary>
        /// Works like the text overload, but writes the node's OuterXml as text/xml and adds .xml
        /// when Name lacks an extension.
        /// </summary>
        public void AddAttachment(System.Xml.XmlNode xmlNode, string Name)
        {
            ContentType contentType = new ContentType();
            contentType.MediaType = "text/xml";
            contentType.Name = Name;
            if (string.IsNullOrEmpty(System.IO.Path.GetExtension(Name)))
                contentType.Name += ".xml";
            Attachment attach = Attachment.CreateAttachmentFromString(xmlNode.OuterXml, contentType);
            if (attach != null)
            {
                if (m_SMTPAttachments == null)
                    m_SMTPAttachments = new Attachment[1];
                else
                    Array.Resize(ref m_SMTPAttachments, m_SMTPAttachments.Length + 1);
                m_SMTPAttachments[m_SMTPAttachments.Length - 1] = attach;
            }
        }

        /// <summary>
        /// Blocks until the response stream is available, so a failed request surfaces from Wait as
        /// an AggregateException. The attachment keeps the stream and reads it only when a message
        /// is sent.
        /// </summary>
        public void AddAttachmentFromURL(string URL, string Name)
        {
            HttpClient httpClient = new HttpClient();
            var task = httpClient.GetStreamAsync(URL);
            task.ConfigureAwait(false);
            task.Wait();
            Attachment attach = new Attachment(task.Result, Name);
            if (attach != null)
            {
                if (m_SMTPAttachments == null)
                    m_SMTPAttachments = new Attachment[1];
                else
                    Array.Resize(ref m_SMTPAttachments, m_SMTPAttachments.Length + 1);
                m_SMTPAttachments[m_SMTPAttachments.Length - 1] = attach;
            }
        }

        /// <summary>
        /// Returns the empty string without sending when from is unset, otherwise SendSMTP's log
        /// text, which is also empty when no SMTP client can be made. Errors from parsing addresses
        /// or from sending reach the caller.
        /// </summary>
        public async Task<string> Send(string[] sTo, string[] sCc, string[] sBcc, IEnumerable<K2eMailAddress> eTo, IEnumerable<K2eMailAddress> eCc, IEnumerable<K2eMailAddress> eBcc, string Subject, string Body)
        {
            if (from != null)
            {
                System.Net.Mail.MailAddress From = new System.Net.Mail.MailAddress(from.address, from.display);
                if (From != null)
                    return await SendSMTP(From, sTo, sCc, sBcc, eTo, eCc, eBcc, Subject, Body).ConfigureAwait(false);
            }
            return string.Empty;
        }

        /// <summary>
        /// As Send, but the sent mail is logged and gives the empty string; a failure gives its text.
        /// </summary>
        public async Task<string> Send(string[] sTo, string[] sCc, string[] sBcc, IEnumerable<K2eMailAddress> eTo, IEnumerable<K2eMailAddress> eCc, IEnumerable<K2eMailAddress> eBcc, string Subject, string Body, K2ServiceLog? Log, Microsoft.Extensions.Logging.ILogger? Logger)
        {
            // The log text goes to LogInformation, and the empty string comes back even if nothing
            // was sent. Any exception, including an invalid address, is returned as its Message
            // rather than logged.
            try { K2ServiceLog.LogInformation(Log, Logger, nameof(K2eMail), nameof(Send), await Send(sTo, sCc, sBcc, eTo, eCc, eBcc, Subject, Body).ConfigureAwait(false)); }
            catch (Exception exc) { return exc.Message; }
            return string.Empty;
        }

        /// <summary>
        /// Recipients are gathered in a fixed order: the stored list, then the caller's strings,
        /// then the caller's K2eMailAddress list, first for To, then Cc, then Bcc. Null lists and
        /// blank strings are skipped.
        /// </summary>
        private async Task<string> SendSMTP(System.Net.Mail.MailAddress From, string[] sTo, string[] sCc, string[] sBcc, IEnumerable<K2eMailAddress> eTo, IEnumerable<K2eMailAddress> eCc, IEnumerable<K2eMailAddress> eBcc, string Subject, string Body)
        {
            if (smtp != null)
            {
                System.Net.Mail.SmtpClient smtpClient = smtp.NewSMTP();
                if (smtpClient != null)
                {
                    MailMessage message = new MailMessage();
                    System.Net.Mail.MailAddress? toemail;
                    if (to != null)
                    {
                        foreach (K2eMailAddress addr in to)
                        {
                            toemail = new System.Net.Mail.MailAddress(addr.address, addr.display);
                            if (toemail != null)
                                message.To.Add(toemail);
                        }
                    }
                    if (sTo != null)
                    {
                        foreach (string s in sTo)
                        {
                            if (!string.IsNullOrWhiteSpace(s))
                            {
                                MailAddressCollection acTo = new MailAddressCollection();
                                acTo.Add(s);
                                if (acTo != null && acTo.Count > 0)
                                {
                                    foreach (System.Net.Mail.MailAddress addr in acTo)
                                        message.To.Add(addr);
                                }
                            }
                        }
                    }

                    if (eTo != null)
                    {
                        foreach (K2eMailAddress addr in eTo)
                        {
                            toemail = new System.Net.Mail.MailAddress(addr.address, addr.display);
                            if (toemail != null)
                                message.To.Add(toemail);
                        }
                    }

                    if (cc != null)
                    {
                        foreach (K2eMailAddress addr in cc)
                        {
                            toemail = new System.Net.Mail.MailAddress(addr.address, addr.display);
                            if (toemail != null)
                                message.CC.Add(toemail);
                        }
                    }
                    if (sCc != null)
                    {
                        foreach (string s in sCc)
                        {
                            if (!string.IsNullOrWhiteSpace(s))
                            {
                                MailAddressCollection acCc = new MailAddressCollection();
                                acCc.Add(s);
                                if (acCc != null && acCc.Count > 0)
                                {
                                    foreach (System.Net.Mail.MailAddress addr in acCc)
                                        message.CC.Add(addr);
                                }
                            }
                        }
                    }
                    if (eCc != null)
                    {
                        foreach (K2eMailAddress addr in eCc)
                        {
                            toemail = new System.Net.Mail.MailAddress(addr.address, addr.display);
                            if (toemail != null)
                                message.CC.Add(toemail);
                        }
                    }

                    if (bcc != null)
                    {
                        foreach (K2eMailAddress addr in bcc)
                        {
                            toemail = new System.Net.Mail.MailAddress(addr.address, addr.display);
                            if (toemail != null)
                                message.Bcc.Add(toemail);
                        }
                    }
                    if (sBcc != null)
                    {
                        foreach (string s in sBcc)
                        {
                            if (!string.IsNullOrWhiteSpace(s))
                            {
                                MailAddressCollection acBcc = new MailAddressCollection();
                                acBcc.Add(s);
                                if (acBcc != null && acBcc.Count > 0)
                                {
                                    foreach (System.Net.Mail.MailAddress addr in acBcc)
                                        message.Bcc.Add(addr);
                                }
                            }
                        }
                    }

                    if (eBcc != null)
                    {
                        foreach (K2eMailAddress addr in eBcc)
                        {
                            toemail = new System.Net.Mail.MailAddress(addr.address, addr.display);
                            if (toemail != null)
                                message.Bcc.Add(toemail);
                        }
                    }

                    message.From = From;
                    StringBuilder sb = new StringBuilder(200);
                    // With no To recipient the mail goes to the sender, and the body is prefixed
                    // with a warning line and a blank line; cc and bcc recipients still receive
                    // it.
                    if (message.To.Count == 0)
                    {
                        message.To.Add(From);
                        sb.AppendLine("!!! NO RECEIVER SPECIFIED !!!");
                        sb.AppendLine();
                    }
                    sb.Append(Body);
                    message.Body = sb.ToString();
                    message.BodyEncoding = System.Text.Encoding.UTF8;
                    message.Subject = Subject;
                    message.SubjectEncoding = System.Text.Encoding.UTF8;
                    // Every stored attachment is added to each message, so attachments carry over
                    // between sends until ClearAttachments.
                    if (m_SMTPAttachments != null)
                        foreach (Attachment att in m_SMTPAttachments)
                            message.Attachments.Add(att);

                    // A send failure throws out of the method here, before the log text is built.
                    await smtpClient.SendMailAsync(message).ConfigureAwait(false);

                    // The log text is the subject, a blank line, the body including any warning
                    // prefix, a blank line, and the send time in invariant format.
                    string sLog = message.Subject + "\r\n\r\n" +
                                   message.Body + "\r\n\r\n" +
                                   "SendSMTP - " + DateTime.Now.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo);

                    // Clearing first keeps MailMessage.Dispose from disposing the attachments that
                    // m_SMTPAttachments still holds for later sends.
                    message.Attachments.Clear();
                    message.Dispose();
                    smtpClient.Dispose();
                    return sLog;
                }
            }
            return string.Empty;
        }
    }

    public partial class K2eMailServer
    {
        /// <summary>
        /// Returns null when host is blank. Port defaults to 25, SSL to off and the timeout to
        /// 100000 ms (100 s). Credentials are set only when a user is named, with the stored
        /// password decrypted by K2Crypt.DecryptConfigValue.
        /// </summary>
        public System.Net.Mail.SmtpClient NewSMTP()
        {
            if (!string.IsNullOrWhiteSpace(host))
            {
                System.Net.Mail.SmtpClient m_client = new System.Net.Mail.SmtpClient(host, port.HasValue ? port.Value : 25);
                if (!string.IsNullOrWhiteSpace(user))
                    m_client.Credentials = new System.Net.NetworkCredential(user, K2Crypt.DecryptConfigValue(password));
                m_client.EnableSsl = ssl.HasValue ? ssl.Value : false;
                m_client.Timeout = timeout.HasValue ? timeout.Value : 100000;
                return m_client;
            }
            return null!;
        }
    }
}
