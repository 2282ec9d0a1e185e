/*
 * Holds one notification log record as mutable properties over private fields: the account, the
 * receiver, CC and BCC strings, subject, content, an integer status, a remark and the time it was
 * added. It has no behaviour of its own and checks nothing, so any values may be assigned.
 */
using System;

namespace PRIDEZO.Common.Inform.DBEntity
{
    /// <summary>
    /// 通知日志 数据实体
    /// </summary>
    public class EInformLog
	{
		#region EInformLog ...
        /// <summary>
        /// A new instance has a zero Id, AccountId and Status, null strings, and AddTime set to
        /// Const.DateTimeDefaultValue.
        /// </summary>
        public EInformLog()
		{
			
		}
		#endregion

        #region int Id 自增ID
		private int _Id;
		/// <summary>
		/// 自增ID
		/// </summary>
		public int Id
		{
			get{ return _Id; }
			set{ _Id=value; }
		}
		#endregion

        #region int AccountId 账户Id
        private int _AccountId;
        /// <summary>
        /// 账户Id
        /// </summary>
        public int AccountId
        {
            get { return _AccountId; }
            set { _AccountId = value; }
        }
        #endregion

        #region string Receiver 收件人
        private string _Receiver;
        /// <summary>
        /// 收件人
        /// </summary>
        public string Receiver
        {
            get { return _Receiver; }
            set { _Receiver = value; }
        }
        #endregion

        #region string CCTo 抄送人
        /// <summary>
        /// CC and BCC receivers are held as single strings here, while EmailArgs keeps them as
        /// lists of EmailReceiver.
        /// </summary>
        private string _CCTo;
        /// <summary>
        /// 抄送人
        /// </summary>
        public string CCTo
        {
            get { return _CCTo; }
            set { _CCTo = value; }
        }
        #endregion

        #region string BCCTo 密送人
        private string _BCCTo;
        /// <summary>
        /// 密送人
        /// </summary>
        public string BCCTo
        {
            get { return _BCCTo; }
            set { _BCCTo = value; }
        }
        #endregion

        #region string Subject 主题
        private string _Subject;
        /// <summary>
        /// 主题
        /// </summary>
        public string Subject
        {
            get { return _Subject; }
            set { _Subject = value; }
        }
        #endregion

        #region string Content 发送内容
        private string _Content;
        /// <summary>
        /// 发送内容
        /// </summary>
        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }
        #endregion

        #region int Status 状态
        /// <summary>
        /// Stored as a plain int; no set of allowed values is enforced here.
        /// </summary>
        private int _Status;
        /// <summary>
        /// 状态
        /// </summary>
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        #endregion

        #region string Remark 备注
        private string _Remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        #endregion

		#region DateTime AddTime 添加时间
        /// <summary>
        /// Starts at Const.DateTimeDefaultValue rather than DateTime.MinValue. An unset time
        /// therefore reads as that fixed default and can be recognised by comparing with it.
        /// </summary>
        private DateTime _AddTime = PRIDEZO.Common.Const.DateTimeDefaultValue;
		/// <summary>
		/// 添加时间
		/// </summary>
        public DateTime AddTime
		{
			get{ return _AddTime; }
			set{ _AddTime=value; }
		}
		#endregion
    }
}
