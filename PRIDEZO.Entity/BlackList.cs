/*
 * Maps one row of the BlackList table to an object and writes it back with SQL text built in
 * place. Save picks insert or update from Id, the Load overloads fill the current instance from
 * the first matching row, and Update and Delete run single statements through DMain. All reads
 * share one row-copying routine that turns column text into field values. Listing and UI shaping
 * defer to EntityBase.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using PRIDEZO.Common;
using PRIDEZO.DAL;
using DBUtility.Data;
using System.Text;

namespace PRIDEZO.Entity
{
    /// <summary>
    /// 参赛黑名单表
    /// </summary>
    public class BlackList : EntityBase
    {
        #region 数据库字段
		
        #region private 成员
        private int _Id;
        private int _AccountId;
        private string _BlackName;
        private string _Remark;
        /// <summary>
        /// Keeps Const.DateTimeDefaultValue until set or loaded, so a Save that never sets AddTime
        /// writes that default.
        /// </summary>
        private DateTime _AddTime = Const.DateTimeDefaultValue;

        /// <summary>
        /// Column names that Update accepts. The check ignores case, so "blackname" passes, and any
        /// other name makes Update return false without running a query.
        /// </summary>
        private static readonly string[] _Columns = { "Id", "AccountId", "BlackName", "Remark", "AddTime" };
        #endregion
		
        /// <summary>
        /// Used by GetList, Update and both Delete methods, while Save and the Load queries name
        /// the table directly.
        /// </summary>
        public override string TableName
        {
            get { return "BlackList"; }
        }
		
        #endregion
        #region 构造函数
        public BlackList() 
        {
        }

        /// <summary>
        /// Both paths make the same base call, so a CustomerParam of "BlackList", any other value,
        /// or null all return the same filtered, sorted page and set RecordCount.
        /// </summary>
        public override  DataTable GetList(List<Filter> _Filter, string Sort, int PageIndex, int PageSize, ref int RecordCount, object CustomerParam)
        {
            if (CustomerParam != null)
            {
                switch (CustomerParam.ToString())
                {
                    case "BlackList":
                        return GetList(TableName, _Filter, null, Sort, PageIndex, PageSize, ref RecordCount);
                }
            }
            return GetList(TableName, _Filter, null, Sort, PageIndex, PageSize, ref RecordCount);
        }

        /// <summary>
        /// 处理表数据以供页面上的数据列表展示
        /// </summary>
        /// <param name="dt"></param>
        public override void ProcessDataTableAdapt2UIList(DataTable dt, object CustomerParam)
        {
            // A null table returns early, so the base processing never sees it.
            if (dt == null) return;
            
            base.ProcessDataTableAdapt2UIList(dt, CustomerParam);
        }
        #endregion

        #region 使用DMain的公共方法
        /// <summary>
        /// Gets an access object from DMain, runs Save(ica) on it, and closes it before returning
        /// that method's result.
        /// </summary>
        public int Save()
        {
            ICommonAccess ica = DMain.GetObj();
            int i = Save(ica);
            ica.Close();
            return i;
        }
        #endregion
		
        #region ICommonMethod 成员
        public int Save(ICommonAccess ica)
        {
            int result;
            // An Id of 0 or -1 marks a row that has not been stored yet, so it is inserted. Any
            // other Id updates the row with that Id.
            if ((Id == 0) || (Id == -1))
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into BlackList(");
                strSql.Append("AccountId,BlackName,Remark,AddTime");
                strSql.Append(")");
                strSql.Append(" values (");
                // Text values have single quotes doubled and are wrapped in quotes, and null
                // strings are written as SQL null. AddTime uses the sortable "s" format, for
                // example 2020-01-02T03:04:05.
                strSql.Append(AccountId + ",");
                strSql.Append((BlackName == null ? "null" : "'" + BlackName.Replace("'", "''") + "'") + ",");
                strSql.Append((Remark == null ? "null" : "'" + Remark.Replace("'", "''") + "'") + ",");
                strSql.Append("'" + AddTime.ToString("s") + "'");
                strSql.Append(")");

                ica.CommandString = strSql.ToString();
                try
                {
                    ica.RunSql();
                    // An insert reports 0 on success, not the new Id, and the Id on this object
                    // stays unchanged.
                    result = 0;
                }
                catch
                {
                    // Any failure from RunSql is caught and reported as -1.
                    result = -1;
                }
            }
            else
            {
                if ((Id == -1) || (Id == 0)) return -1;
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update BlackList set ");
                strSql.Append("AccountId=" + AccountId + ",");
                strSql.Append("BlackName=" + (BlackName == null ? "null" : "'" + BlackName.Replace("'", "''") + "'") + ",");
                strSql.Append("Remark=" + (Remark == null ? "null" : "'" + Remark.Replace("'", "''") + "'") + ",");
                strSql.Append("AddTime='" + AddTime.ToString("s") + "'");
                strSql.Append(" where Id=" + Id);

                ica.CommandString = strSql.ToString();
                try
                {
                    ica.RunSql();
                    result = Id;
                }
                catch
                {
                    result = -1;
                }
            }
            return result;
        }

        public bool Update(string Column, object value)
        {
            if (Column == null || !_Columns.Contains(Column, StringComparer.OrdinalIgnoreCase)) return false;
            // The value is always quoted with its single quotes doubled, and the row is chosen by
            // this instance's Id. For example, Update("Remark", "it's") sets Remark='it''s' on
            // that row.
            string strSql = string.Format("update {0} set {1}='{2}' where Id={3}", TableName, Column.Replace("'", "''"), value.ToString().Replace("'", "''"), Id);
            return DMain.RunUpdate(strSql);
        }

        public bool Delete(int Id)
        {
            // Removes the row with the given Id, which need not match this instance's Id.
            string strSql = string.Format("delete from {0} where Id={1}", TableName, Id);
            return DMain.Run(strSql);
        }

        public bool Delete(List<int> Ids)
        {
            // A null or empty list returns false without touching the database.
            if (Ids == null || Ids.Count == 0) return false;
            // Each Id is wrapped in quotes, so 3 becomes '3', and the ToString(',') extension
            // joins the pieces to fill the IN clause.
            string _Ids = Ids.Select(p => string.Format("'{0}'", p)).ToList().ToString(',');
            string strSql = string.Format("delete from {0} where Id in ({1})", TableName, _Ids);
            return DMain.Run(strSql);
        }

        public bool Load()
        {
            return Load(Id);
        }

        /// <summary>
        /// Copies the first matching row into this instance and returns true. No row, a null table,
        /// or any exception, including a parse failure while copying, returns false, and the access
        /// object is closed in every case.
        /// </summary>
        public bool Load(int Id)
        {
            ICommonAccess ica = DMain.GetObj();
            bool result;
            try
            {
                string strSql = "select * from BlackList where Id=" + Id;
                DataTable dt = DMain.Get(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    result = false;
                }
                else
                {
                    DataTableToEntity(dt.Rows[0], this);
                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                ica.Close();
            }
            return result;
        }

        public bool Load(int AccountId, string BlackName)
        {
            ICommonAccess ica = DMain.GetObj();
            bool result;
            try
            {
                // string.Format renders a null BlackName as an empty string, so the query then
                // looks for BlackName=''.
                string strSql = string.Format("select * from BlackList where AccountId={0} and BlackName='{1}'", AccountId, BlackName == null ? null : BlackName.Replace("'", "''"));
                DataTable dt = DMain.Get(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    result = false;
                }
                else
                {
                    DataTableToEntity(dt.Rows[0], this);
                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                ica.Close();
            }
            return result;
        }

        /// <summary>
        /// Builds a new BlackList for each row, so every list element is a separate object. A null
        /// table gives an empty list.
        /// </summary>
        public List<BlackList> DataTableToEntity(DataTable dt)
        {
            List<BlackList> list = new List<BlackList>();
            if (dt == null) return list;
            BlackList blackList = new BlackList();
            foreach (DataRow dr in dt.Rows)
            {
                blackList = new BlackList();
                DataTableToEntity(dr, blackList);
                list.Add(blackList);
            }
            return list;
        }

        private void DataTableToEntity(DataRow dr, BlackList bl)
        {
            // A DBNull column becomes "" through ToString, so numeric and date fields skip parsing
            // and keep their current values.
            if (dr["Id"].ToString() != "")
            {
                bl.Id = int.Parse(dr["Id"].ToString());
            }
            if (dr["AccountId"].ToString() != "")
            {
                bl.AccountId = int.Parse(dr["AccountId"].ToString());
            }
            // Text columns are copied directly, so a DBNull here becomes "" rather than null.
            bl.BlackName = dr["BlackName"].ToString();
            bl.Remark = dr["Remark"].ToString();
            if (dr["AddTime"].ToString() != "")
            {
                bl.AddTime = DateTime.Parse(dr["AddTime"].ToString());
            }
        }
        #endregion
        #region 字段以及属性
        /// <summary>
        /// 自增、无意义
        /// </summary>
        public int Id
        {
            set { _Id = value; }
            get { return _Id; }
        }
        /// <summary>
        /// 用户表外键
        /// </summary>
        public int AccountId
        {
            set { _AccountId = value; }
            get { return _AccountId; }
        }
        /// <summary>
        /// 被拉黑用户的用户名
        /// </summary>
        public string BlackName
        {
            set { _BlackName = value; }
            get { return _BlackName; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            set { _Remark = value; }
            get { return _Remark; }
        }
        /// <summary>
        /// 拉黑时间
        /// </summary>
        public DateTime AddTime
        {
            set { _AddTime = value; }
            get { return _AddTime; }
        }
        #endregion
    }
}
