/*
 * Ties the ChatToolInform base to the QQInform table by overriding TableName, and adds no fields
 * or queries of its own.
 */
using System;
using System.ComponentModel;
using PRIDEZO.DAL;
using DBUtility;
using PRIDEZO.Common;
using DBUtility.Data;
namespace PRIDEZO.Entity
{
    /// <summary>
    /// 发报消息   ——与客户的交接方式--聊天工具
    /// 提供N个聊天工具群可供选择
    /// </summary>
    [Serializable]
    [Description("QQ消报消息 ")]
    public class QQInform:ChatToolInform
    {
        public override string TableName
        {
            get { return "QQInform"; }
        }

        public QQInform() { }

        #region 表QQInform增删改查方法

        #endregion
    }
}
