/*
 * Carries the inputs for sending a notification. SendArgs holds the receiver list and content
 * common to any channel. EmailArgs extends it with subject, CC and BCC lists, attachments, the
 * SMTP server host, and the sender's address, display name and login credentials. All members are
 * plain get/set properties with no checks, so every list and string starts as null.
 */
using System.Collections.Generic;


namespace PRIDEZO.Common.Inform
{
    public class SendArgs
    {
        /// <summary>
        /// Typed as the base InformReceiver, whereas the CC and BCC lists below hold EmailReceiver.
        /// EmailReceiver.ListInformReceiver2ListEmailReceiver converts a list of the former into
        /// the latter.
        /// </summary>
        private List<InformReceiver> _receiver;
        /// <summary>
        /// 收件人
        /// </summary>
        public List<InformReceiver> Receiver
        {
            get { return _receiver; }
            set { _receiver = value; }
        }
        private string _content;
        /// <summary>
        /// 发送内容
        /// </summary>
        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }
    }

    /// <summary>
    /// 邮件发送的参数
    /// </summary>
    public class EmailArgs : SendArgs
    {
        /// <summary>
        /// A null list is the default, so code reading CCReceiver or BCCReceiver must allow for
        /// null as well as empty.
        /// </summary>
        private List<EmailReceiver> _cCReceiver;
        /// <summary>
        /// 抄送人
        /// </summary>
        public List<EmailReceiver> CCReceiver
        {
            get { return _cCReceiver; }
            set { _cCReceiver = value; }
        }
        private List<EmailReceiver> _bCCReceiver;
        /// <summary>
        /// 密送人
        /// </summary>
        public List<EmailReceiver> BCCReceiver
        {
            get { return _bCCReceiver; }
            set { _bCCReceiver = value; }
        }

        private string _subject;
        /// <summary>
        /// 邮件的主题
        /// </summary>
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }
        private List<EmailAttachment> _attachments;
        /// <summary>
        /// 附件列表
        /// </summary>
        public List<EmailAttachment> Attachments
        {
            get { return _attachments; }
            set { _attachments = value; }
        }


        /// <summary>
        /// Const.SMTPServers maps mail domains to host names of the kind this property holds.
        /// </summary>
        private string _serverUrl;
        /// <summary>
        /// 发送邮件的服务器地址,你的邮箱SMTP服务器主机名
        /// </summary>
        public string ServerUrl
        {
            get { return _serverUrl; }
            set { _serverUrl = value; }
        }
        private string _senderEmail;
        /// <summary>
        /// 发送人的邮件地址
        /// </summary>
        public string SenderEmail
        {
            get { return _senderEmail; }
            set { _senderEmail = value; }
        }
        private string _senderName;
        /// <summary>
        /// 发送人的昵称
        /// </summary>
        public string SenderName
        {
            get { return _senderName; }
            set { _senderName = value; }
        }
        private string _senderUserLoginName;
        /// <summary>
        /// 发送人的登录名(邮箱地址)
        /// </summary>
        public string SenderUserLoginName
        {
            get { return _senderUserLoginName; }
            set { _senderUserLoginName = value; }
        }
        private string _senderUserPassword;
        /// <summary>
        /// 发送人的密码
        /// </summary>
        public string SenderUserPassword
        {
            get { return _senderUserPassword; }
            set { _senderUserPassword = value; }
        }
    }
}
