/*
 * Common base for the table entities. It requires a table name, holds a default Id and AddTime,
 * and supplies a generic list query that derived classes call after choosing columns and sort.
 * Filters are plain string fragments that GetList concatenates into a WHERE clause. ReverseSign
 * negates a Sign column for a set of ids in the entity's table.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

using PRIDEZO.Common;
using PRIDEZO.DAL;

namespace PRIDEZO.Entity
{
    public abstract class EntityBase
    {
        public abstract string TableName { get; }

        private int _id = 0;
        public int Id { get { return _id; } set { this._id = value; } }

        private DateTime _addtime = System.Convert.ToDateTime("1990-01-01");
        public DateTime AddTime { get { return _addtime; } set { this._addtime = value; } }        

        public EntityBase()
        { }
        
        public EntityBase(int id)
        {
            Id = id;
        }

        public object CustomerParam
        {
            get;
            set;
        }


        /// <summary>
        /// GetList joins the four fragments in order: FilterParam1 + FilterParam2 + FilterParam3 +
        /// FilterParam4. Only FilterParam3 has its quotes doubled, and a filter whose FilterParam3
        /// is null or empty is skipped. For example ("Subject", " like '%", "abc", "%'") yields
        /// Subject like '%abc%'.
        /// </summary>
        [Serializable]
        public class Filter
        {
            public string FilterParam1
            {
                get;
                set;
            }

            public string FilterParam2
            {
                get;
                set;
            }

            public string FilterParam3
            {
                get;
                set;
            }

            public string FilterParam4
            {
                get;
                set;
            }

            /// <summary>
            /// Adds this filter only when no filter in the list has the same four values, compared
            /// as strings, so repeated calls do not stack duplicates. A null list throws
            /// NullReferenceException.
            /// </summary>
            public void CheckAndAdd2List(List<Filter> BaseList)
            {
                if (!BaseList.Exists(p => 
                        p.FilterParam1 == FilterParam1 &&
                        p.FilterParam2 == FilterParam2 &&
                        p.FilterParam3 == FilterParam3 &&
                        p.FilterParam4 == FilterParam4
                    ))
                {
                    BaseList.Add(this);
                }
            }
        }

        /// <summary>
        /// Default listing: this entity's own table and all columns; CustomerParam is ignored.
        /// </summary>
        public virtual DataTable GetList(List<Filter> _Filter, string Sort, int PageIndex, int PageSize, ref int RecordCount, object CustomerParam)
        {
            return this.GetList(this.TableName, _Filter, null, Sort, PageIndex, PageSize, ref RecordCount);
        }

        /// <summary>
        /// Filters are joined with " and " and the leading one is cut, so two filters Status=1 and
        /// AccountId=5 give "where Status=1 and AccountId=5". With no usable filter, no WHERE
        /// clause is added. An empty Field becomes "*" and an empty Sort becomes AddTime Desc.
        /// </summary>
        public virtual DataTable GetList(string TableName,List<Filter> _Filter, string Field, string Sort, int PageIndex, int PageSize, ref int RecordCount)
        {
            if (string.IsNullOrEmpty(Field))
            {
                Field = "*";
            }
            string sql = string.Format("select {0} from {1} ",Field,  TableName);
            //where 条件
            if (_Filter != null && _Filter.Count > 0)
            {
                string whereSql = string.Empty;
                foreach (var item in _Filter)
                {
                    if (!string.IsNullOrEmpty(item.FilterParam3))
                    {
                        whereSql += " and " + item.FilterParam1 + item.FilterParam2 + item.FilterParam3.Replace("'","''") + item.FilterParam4;
                    }
                }
                if (whereSql.StartsWith(" and "))
                {
                    whereSql = whereSql.Remove(0, 5).Trim();
                }
                if (!string.IsNullOrEmpty(whereSql))
                {
                    sql += " where " + whereSql;
                }
            }
            //排序
            sql += " order by " + (string.IsNullOrEmpty(Sort) ? "AddTime Desc" : Sort);
            //是否分页
            if (PageSize <= 0 || PageIndex <= 0)
            {
                DataTable dtAll = DMain.Get(sql);
                if (dtAll != null)
                {
                    RecordCount = dtAll.Rows.Count;
                }
                else
                {
                    RecordCount = 0;
                }
                return dtAll;
            }
            else
            {
                RecordCount = -1;
                return DMain.Get(sql);
            }
        }

        public virtual void ProcessDataTableAdapt2UIList(DataTable dt, object CustomerParam)
        {
            if (dt == null)
            {
                return;
            }
        }

        /// <summary>
        /// Null ids return false, and an empty list returns true without touching the database.
        /// Otherwise [Sign] becomes 0-[Sign] for the listed ids, so 1 turns into -1 and back again.
        /// strWhereSign is appended after "and" exactly as given, so it must be a complete,
        /// non-empty condition.
        /// </summary>
        public bool ReverseSign(List<int> Ids, string strWhereSign)
        {
            if (Ids == null)
            {
                return false;
            }
            if (Ids.Count == 0)
            {
                return true;
            }
            string sids = Ids.Select(Id => Id.ToString()).ToList().ToString<string>(',');
            string sql = string.Format("update [{0}] set [Sign] = 0-[Sign] where Id in ({1}) and {2}", TableName, sids, strWhereSign);
            return DMain.Run(sql);
        }
    }
}
