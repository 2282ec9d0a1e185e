/*
 * Wraps System.Net.Mail.Attachment so a mail attachment is built from a file path.
 */
namespace PRIDEZO.Common.Inform
{
    /// <summary>
    /// 邮件附件
    /// </summary>
    public class EmailAttachment : System.Net.Mail.Attachment
    {
        public EmailAttachment(string fileName)
            : base(fileName)
        {
        }
    }
}
