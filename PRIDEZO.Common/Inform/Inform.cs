/*
 * Abstract base for notification senders. A subclass supplies Send and SendAndSave, each taking
 * send arguments and a synchronization flag, and failures can be recorded in ErrorMsgs.
 */
using System.Collections.Generic;

namespace PRIDEZO.Common.Inform
{
    public abstract class Inform
    {
        #region 计算参数
        public const string InformDicValue = "INFORMMODE";

        #endregion

        private List<string> _errorMsgs;
        /// <summary>
        /// 保存错误信息到该属性
        /// </summary>
        public List<string> ErrorMsgs
        {
            // The list is created on first read, so callers can add messages without a null check.
            // Assigning null just makes the next read start a fresh empty list.
            get
            {
                if (_errorMsgs == null)
                {
                    _errorMsgs = new List<string>();
                }
                return _errorMsgs;

            }
            set { _errorMsgs = value; }
        }
        
        #region 提醒抽象发送方法
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public abstract bool Send(SendArgs args, bool Synchronization);

        /// <summary>
        /// 发送消息并保存
        /// </summary>
        /// <param name="args"></param>
        /// <param name="AccountId"></param>
        /// <returns></returns>
        public abstract bool SendAndSave(SendArgs args, int AccountId, bool Synchronization);
        #endregion
    }
}
