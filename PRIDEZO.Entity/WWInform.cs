/*
 * Gives ChatToolInform the table name WWInform, so the inherited behaviour reads and writes that
 * table.
 */
using PRIDEZO.Entity;
using PRIDEZO.Common;
using PRIDEZO.DAL;
using DBUtility.Data;

namespace PRIDEZO.Entity
{
    /// <summary>
    /// 旺旺点击日志表
    /// </summary>
    public class WWInform : ChatToolInform
    {
        public override string TableName
        {
            get { return "WWInform"; }
        }

        #region 构造函数
        public WWInform() 
        {
        }
        #endregion
    }
}
