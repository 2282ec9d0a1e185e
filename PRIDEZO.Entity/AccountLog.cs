/*
 * Maps rows of the AccountLog table to objects and back, using SQL text built by concatenation and
 * run through DMain. GetList picks a sort default by a CustomerParam key and then hands off to the
 * generic listing in EntityBase. Save inserts a new row and reads back its generated id. Load and
 * the two DataTableToEntity overloads copy columns into properties, and the Delete overloads
 * remove rows by id. Save only inserts: it needs Id to be 0 or -1, and 0 is the value a newly
 * constructed object has.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Data;
using PRIDEZO.Common;
using PRIDEZO.DAL;
using DBUtility.Data;

namespace PRIDEZO.Entity
{
    /// <summary>
    /// 帐号日志
    /// </summary>
    public class AccountLog : EntityBase
    {
        public override string TableName
        {
            get { return "AccountLog"; }
        }

        /// <summary>
        /// Only the "AccountLogList" key changes anything, and all it does is qualify the default
        /// sort with the table name. Any other key, or null, passes field null and the caller's
        /// Sort to the base GetList, which turns them into "*" and "AddTime Desc".
        /// </summary>
        public override DataTable GetList(List<Filter> _Filter, string Sort, int PageIndex, int PageSize, ref int RecordCount, object CustomerParam)
        {
            string field = null;
            string tablename = this.TableName;
            if (CustomerParam != null)
            {
                switch (CustomerParam.ToString())
                {
                    //帐号日志列表
                    case "AccountLogList":
                        field = "*";
                        tablename = "AccountLog";
                        if (string.IsNullOrEmpty(Sort))
                        {
                            Sort = "AccountLog.AddTime desc";
                        }
                        break;
                }
            }
            return GetList(tablename, _Filter, field, Sort, PageIndex, PageSize, ref RecordCount);
        }

        /// <summary>
        /// Adds no per-row work of its own; a null table returns before the base call.
        /// </summary>
        public override void ProcessDataTableAdapt2UIList(DataTable dt, object CustomerParam)
        {
            if (dt == null)
            {
                return;
            }
            base.ProcessDataTableAdapt2UIList(dt, CustomerParam);
        }
        
        
        #region Properties
		
		private int _Id;
        /// <summary>
        /// 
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

        private string _Remark;
        /// <summary>
        /// 备注
        ///Required
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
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
		#endregion

        #region SQL
        /// <summary>
        /// Opens a DMain connection for one insert and closes it in finally. The close also runs
        /// when Save(ica) throws NotSupportedException for an Id that is already stored.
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
        /// An Id of 0 or -1 marks a row that is not yet stored; any other Id throws
        /// NotSupportedException, since there is no update branch. Text values have single quotes
        /// doubled so they stay inside their SQL literal, so it's becomes 'it''s', and a null
        /// property is written as SQL null. AddTime uses the "s" pattern yyyy-MM-ddTHH:mm:ss.
        /// </summary>
        public int Save(ICommonAccess ica)
        {
			StringBuilder sb;
			int rtn;
			if (this.Id == 0 || this.Id == -1)
			{
				sb = new StringBuilder();
				sb.Append("insert into AccountLog(");
				sb.Append("AccountId,Subject,Remark,AddTime");
				sb.Append(")");
				sb.Append(" values (");
				//AccountId
				sb.Append(this.AccountId + ",");
				//Subject
				sb.Append((this.Subject == null ? "null" : "'" + this.Subject.Replace("'","''") + "'") + ",");
				//Remark
				sb.Append((this.Remark == null ? "null" : "'" + this.Remark.Replace("'","''") + "'") + ",");
				//AddTime
				sb.Append("'" + this.AddTime.ToString("s") + "'");
				// last_insert_rowid() is SQLite's function for the id just generated, so GetScalar
				// yields the new row's Id. Any failure in running the query or parsing its result
				// becomes -1 instead of an exception. The value is not written back to this
				// object's Id, so callers must take it from the return value.
				sb.Append(");select last_insert_rowid()");
                ica.CommandString = sb.ToString();
                try
                {
                    rtn = int.Parse(ica.GetScalar().ToString());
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
		
        /// <summary>
        /// Deletes the single row with this Id and passes back DMain.Run's result.
        /// </summary>
        public  bool Delete(int Id)
        {
            string sql = "delete from AccountLog where Id="+Id;
            return DMain.Run(sql);
        }
        
        /// <summary>
        /// A null or empty list returns false without touching the database. Each id is wrapped in
        /// single quotes before the ToString&lt;string&gt;(',') helper joins them, so ids 3 and 7
        /// enter the IN list as '3' and '7'.
        /// </summary>
        public  bool Delete(List<int> Ids)
        {
            if (Ids == null || Ids.Count == 0)
            {
                return false;
            }
            string sql = string.Format("delete from AccountLog where Id in ({0})",Ids.Select(p=>"'"+p+"'").ToList().ToString<string>(','));
            return DMain.Run(sql);
        }
		
        /// <summary>
        /// Reloads using the Id this object already holds.
        /// </summary>
        public bool Load()
        {
            return Load(Id);
        }

        /// <summary>
        /// Runs select * for the given Id and copies the first row into this object, Id included.
        /// No row, a null table or any exception all return false. If the mapping throws partway
        /// through, properties assigned before the failure keep their new values.
        /// </summary>
        public bool Load(int Id)
        {
            ICommonAccess dataOpr = DMain.GetObj();
            try
            {
                string sql = "select * from AccountLog where Id="+Id;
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
        /// Builds one new AccountLog per row, in table order; a null table gives an empty list
        /// rather than null.
        /// </summary>
        public  List<AccountLog> DataTableToEntity(DataTable dt)
        {
            List<AccountLog> alList = new List<AccountLog>();
            if (dt == null)
            {
                return alList;
            }
            AccountLog al = null;
            foreach (DataRow dr in dt.Rows)
            {
                al = new AccountLog();
                this.DataTableToEntity(dr, al);
                alList.Add(al);
            }
            return alList;
        }
        
        /// <summary>
        /// Numeric and date columns are parsed only when their text is non-empty, so a DBNull
        /// value, whose ToString is empty, leaves the property unchanged. Subject and Remark are
        /// always assigned, so a null column arrives as an empty string rather than null.
        /// </summary>
        private void DataTableToEntity(DataRow dr, AccountLog al)
        {
            if (dr["Id"].ToString() != "")
            {
                al.Id = int.Parse(dr["Id"].ToString());
            }
            if (dr["AccountId"].ToString() != "")
            {
                al.AccountId = int.Parse(dr["AccountId"].ToString());
            }
            al.Subject = dr["Subject"].ToString();
            al.Remark = dr["Remark"].ToString();
            if (dr["AddTime"].ToString() != "")
            {
                al.AddTime = DateTime.Parse(dr["AddTime"].ToString());
            }
        }

        
        #endregion
    }
}
