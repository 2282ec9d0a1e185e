/*
 * Maps the RemarkInform table to objects and back with SQL sent through DMain. Save inserts an
 * unsaved record and reports only success or failure. Load and DataTableToEntity copy a row into
 * this object's properties, and the Delete overloads remove rows by id. GetList hands off to
 * EntityBase's generic listing without changing columns or sort. Load, the Delete overloads and
 * the row mapping are virtual, so a subclass can replace them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using DBUtility.Data;
using PRIDEZO.Common;
using PRIDEZO.DAL;

namespace PRIDEZO.Entity
{
    /// <summary>
    /// 内部备注
    /// </summary>
    public class RemarkInform : EntityBase 
    {
        /// <summary>
        /// The target table for Save, Load, the Delete overloads and the inherited list query.
        /// </summary>
        public override string TableName
        {
            get { return "RemarkInform"; }
        }

         #region Properties
		
		private int _Id;
        /// <summary>
        /// 表ID
        ///Required
        /// </summary>
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private int _AccountId;
        /// <summary>
        /// 帐号ID
        ///Required
        /// </summary>
        public int AccountId
        {
            get { return _AccountId; }
            set { _AccountId = value; }
        }

        private string _Receiver;
        /// <summary>
        /// 接受者
        ///Required
        /// </summary>
        public string Receiver
        {
            get { return _Receiver; }
            set { _Receiver = value; }
        }

        private string _Subject;
        /// <summary>
        /// 主题
        ///Required
        /// </summary>
        public string Subject
        {
            get { return _Subject; }
            set { _Subject = value; }
        }

        private int _Status;
        /// <summary>
        /// 状态
        ///Required
        /// </summary>
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        private DateTime _AddTime = Const.DateTimeDefaultValue;
        /// <summary>
        /// 添加时间
        ///Required
        /// </summary>
        public DateTime AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }

        private string _Remark;
        /// <summary>
        /// 内容
        ///Required
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
       
		#endregion

        #region SQL
        /// <summary>
        /// Opens a DMain connection for the insert and closes it in finally, whatever Save(ica)
        /// does.
        /// </summary>
        public int Save()
        {
            ICommonAccess dataOpr = DMain.GetObj();
            try
            {
                return Save(dataOpr);
            }
            finally
            {
                dataOpr.Close();
            }
        }

        /// <summary>
        /// Only an unsaved record, with Id 0 or -1, is written; any other Id throws
        /// NotSupportedException. Quotes in text are doubled, so it's becomes 'it''s', and null
        /// text becomes SQL null. AddTime uses the "s" pattern yyyy-MM-ddTHH:mm:ss. Returns 0 on
        /// success and -1 when RunSql throws, never the new id.
        /// </summary>
        public int Save(ICommonAccess ica)
        {
            StringBuilder sb;
            int rtn;
            if (this.Id == 0 || this.Id == -1)
			{
				sb = new StringBuilder();
				sb.Append(string.Format("insert into {0}(",TableName));
				sb.Append("AccountId,Receiver,Subject,Status,Remark,AddTime");
				sb.Append(")");
				sb.Append(" values (");
				//AccountId
				sb.Append(this.AccountId + ",");
				//Receiver
				sb.Append((this.Receiver == null ? "null" : "'" + this.Receiver.Replace("'","''") + "'") + ",");
				//Subject
				sb.Append((this.Subject == null ? "null" : "'" + this.Subject.Replace("'","''") + "'") + ",");
				//Status
				sb.Append(this.Status + ",");
				//Remark
				sb.Append((this.Remark == null ? "null" : "'" + this.Remark.Replace("'","''") + "'") + ",");
				//AddTime
				sb.Append("'" + this.AddTime.ToString("s") + "'");
				sb.Append(")");
                ica.CommandString = sb.ToString();
                try
                {
                    ica.RunSql();
                    rtn = 0;
                }
                catch
                {
                    rtn = -1;
                }
			}
			else
			{
				throw new NotSupportedException();
			}
            return rtn;
        }
        #endregion

        #region 获取内部备注列表

        /// <summary>
        /// 获取内部备注列表
        /// </summary>
        /// <param name="_Filter"></param>
        /// <param name="Sort"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="CustomerParam"></param>
        /// <returns></returns>
        public override DataTable GetList(List<Filter> _Filter, string Sort, int PageIndex, int PageSize, ref int RecordCount, object CustomerParam)
        {
            // The "RemarkInformList" case changes nothing. Every call therefore reads all columns
            // from RemarkInform and, without a Sort, orders by AddTime Desc.
            string field = null;
            string tablename = this.TableName;
            if (CustomerParam != null)
            {
                switch (CustomerParam.ToString())
                {
                    case "RemarkInformList":
                        break;
                }
            }
            return GetList(tablename, _Filter, field, Sort, PageIndex, PageSize, ref RecordCount);
        }
        #endregion

        /// <summary>
        /// 对DataTable中每行的数据进行处理
        /// </summary>
        /// <param name="dt"></param>
        public virtual void ProcessDataTableAdapt2UIList(DataTable dt, object CustomerParam)
        {
            // No per-row work is added; a null table stops before the base call.
            if (dt == null)
            {
                return;
            }
            base.ProcessDataTableAdapt2UIList(dt, CustomerParam);
        }


        /// <summary>
        /// Deletes the row with this Id and returns DMain.Run's result.
        /// </summary>
        public virtual bool Delete(int Id)
        {
            string sql = string.Format("delete from {0} where Id={1}",TableName, Id);
            return DMain.Run(sql);
        }

        /// <summary>
        /// Null or empty ids return false without a query. The rest enter the IN list quoted, so 3
        /// and 7 become '3','7'.
        /// </summary>
        public virtual bool Delete(List<int> Ids)
        {
            if (Ids == null || Ids.Count == 0)
            {
                return false;
            }
            string sql = string.Format("delete from {0} where Id in ({1})",TableName, Ids.Select(p => "'" + p + "'").ToList().ToString<string>(','));
            return DMain.Run(sql);
        }

        public virtual bool Load()
        {
            return Load(Id);
        }

        /// <summary>
        /// Reads the first row with this Id into this object through the virtual DataTableToEntity,
        /// Id included. Returns false for no row, a null table or any exception. Fields assigned
        /// before a parse failure keep their new values.
        /// </summary>
        public virtual bool Load(int Id)
        {
            ICommonAccess dataOpr = DMain.GetObj();
            try
            {
                string sql = string.Format("select * from {0} where Id={1}",TableName, Id);
                DataTable dt = DMain.Get(sql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return false;
                }
                this.DataTableToEntity(dt.Rows[0], this);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                dataOpr.Close();
            }
        }

        /// <summary>
        /// Id, AccountId, Status and AddTime are parsed only from non-empty text, so a DBNull
        /// column, whose text is empty, keeps the current value. Receiver, Subject and Remark
        /// always take the column text, which is empty for null. Text that is not a valid number or
        /// date makes Parse throw.
        /// </summary>
        public virtual void DataTableToEntity(DataRow dr, RemarkInform ri)
        {
            if (dr["Id"].ToString() != "")
            {
                ri.Id = int.Parse(dr["Id"].ToString());
            }
            if (dr["AccountId"].ToString() != "")
            {
                ri.AccountId = int.Parse(dr["AccountId"].ToString());
            }
            ri.Receiver = dr["Receiver"].ToString();
            ri.Subject = dr["Subject"].ToString();
            ri.Remark = dr["Remark"].ToString();
            if (dr["Status"].ToString() != "")
            {
                ri.Status = int.Parse(dr["Status"].ToString());
            }
            if (dr["AddTime"].ToString() != "")
            {
                ri.AddTime = DateTime.Parse(dr["AddTime"].ToString());
            }
        }
    }
}
