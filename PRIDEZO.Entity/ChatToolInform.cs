/*
 * Shared base for notification records that are stored the same way in different tables. Every SQL
 * method builds its statement from TableName, and the getter here throws NotSupportedException, so
 * a concrete subclass must override it before Save, Load, Delete or GetList can run. Save inserts
 * an unsaved object. Load and DataTableToEntity copy a row back into properties, and the Delete
 * overloads remove rows by id. Load, the Delete overloads and the row mapping are virtual, so a
 * subclass can change how its rows are read or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using PRIDEZO.Common;
using DBUtility.Data;
using PRIDEZO.DAL;

namespace PRIDEZO.Entity
{
    /// <summary>
    /// 聊天工具信息
    /// </summary>
    public abstract class ChatToolInform : EntityBase 
    {
        /// <summary>
        /// Reached by every SQL-building method in this class, so each concrete subclass has to
        /// override it.
        /// </summary>
        public override string TableName
        {
            get {throw new NotSupportedException(); }
        }

        public ChatToolInform() { }
        /// <summary>
        /// Sets the Id that the parameterless Load() later reads.
        /// </summary>
        public ChatToolInform(int Id) 
        {
            this.Id = Id;
        }
        #region Properties
		
		private int _Id;		
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private int _AccountId;        
        public int AccountId
        {
            get { return _AccountId; }
            set { _AccountId = value; }
        }

        private string _Receiver;        
        public string Receiver
        {
            get { return _Receiver; }
            set { _Receiver = value; }
        }

        private string _Subject;        
        public string Subject
        {
            get { return _Subject; }
            set { _Subject = value; }
        }

        private int _Status;        
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        private DateTime _AddTime = Const.DateTimeDefaultValue;        
        public DateTime AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }

        private string _Remark;        
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
       
		#endregion

        #region SQL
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
        /// Only an unsaved object, with Id 0 or -1, is written; any other Id throws
        /// NotSupportedException. Single quotes in text are doubled, so it's becomes 'it''s', and a
        /// null text value becomes SQL null. Success returns 0, not the new row's id, and any
        /// exception from RunSql becomes -1.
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

        #region 获取聊天工具信息列表

        /// <summary>
        /// 获取聊天工具信息列表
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
            // The WWInform and QQInform cases leave field and table unchanged. Every key therefore
            // reaches the base query with all columns from the subclass table and, when Sort is
            // empty, AddTime Desc.
            string field = null;
            string tablename = this.TableName;
            if (CustomerParam != null)
            {
                switch (CustomerParam.ToString())
                {
                    case "WWInform":
                        break;

                    case "QQInform":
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
            if (dt == null)
            {
                return;
            }
            base.ProcessDataTableAdapt2UIList(dt, CustomerParam);
        }


        /// <summary>
        /// Removes the row with this Id from the subclass's table and returns what DMain.Run
        /// reports.
        /// </summary>
        public virtual bool Delete(int Id)
        {
            string sql = string.Format("delete from {0} where Id={1}",TableName, Id);
            return DMain.Run(sql);
        }

        /// <summary>
        /// A null or empty list returns false without a query. Ids are quoted before joining, so 3
        /// and 7 become the IN items '3' and '7'.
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
        /// Loads the first matching row into this object through the virtual DataTableToEntity, so
        /// a subclass's override of the mapping is used. Returns false when there is no row or on
        /// any exception, including the one thrown by TableName when no subclass supplies it.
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
        /// DBNull fields give empty text, so Id, AccountId, Status and AddTime are parsed only when
        /// their text is non-empty; otherwise they keep their current value. Receiver, Subject and
        /// Remark always receive the column text, so a null column becomes an empty string. Text
        /// that is not a valid number or date makes Parse throw.
        /// </summary>
        public virtual void DataTableToEntity(DataRow dr, ChatToolInform cti)
        {
            if (dr["Id"].ToString() != "")
            {
                cti.Id = int.Parse(dr["Id"].ToString());
            }
            if (dr["AccountId"].ToString() != "")
            {
                cti.AccountId = int.Parse(dr["AccountId"].ToString());
            }
            cti.Receiver = dr["Receiver"].ToString();
            cti.Subject = dr["Subject"].ToString();
            cti.Remark = dr["Remark"].ToString();
            if (dr["Status"].ToString() != "")
            {
                cti.Status = int.Parse(dr["Status"].ToString());
            }
            if (dr["AddTime"].ToString() != "")
            {
                cti.AddTime = DateTime.Parse(dr["AddTime"].ToString());
            }
        }
    }
}
