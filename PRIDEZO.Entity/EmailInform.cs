/*
 * Maps the EmailInform table, with receiver, CC, BCC, subject, content, status and remark columns,
 * to objects and back through SQL sent to DMain. GetList picks a sort default by a CustomerParam
 * key before handing off to EntityBase. Load and the two DataTableToEntity overloads copy rows
 * into properties, and the Delete overloads remove rows by id. GetEmailsFromText is a standalone
 * static helper that pulls address-like substrings out of free text with a regular expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;

using DBUtility.Data;
using PRIDEZO.Common;
using PRIDEZO.DAL;

namespace PRIDEZO.Entity
{
    /// <summary>
    /// 邮件通知
    /// </summary>
    public class EmailInform : EntityBase 
    {
        public override string TableName
        {
            get { return "EmailInform"; }
        }

        /// <summary>
        /// Only "EmailInformList" does anything, and it only qualifies the default sort as
        /// EmailInform.AddTime desc. Every other key, or none, gets the base defaults of all
        /// columns and AddTime Desc, and a Sort the caller gives is always kept.
        /// </summary>
        public override DataTable GetList(List<Filter> _Filter, string Sort, int PageIndex, int PageSize, ref int RecordCount, object CustomerParam)
        {
            string field = null;
            string tablename = this.TableName;
            if (CustomerParam != null)
            {
                switch (CustomerParam.ToString())
                {
                    //邮件列表
                    case "EmailInformList":
                        field = "*";
                        tablename = "EmailInform";
                        if (string.IsNullOrEmpty(Sort))
                        {
                            Sort = "EmailInform.AddTime desc";
                        }
                        break;
                }
            }
            return GetList(tablename, _Filter, field, Sort, PageIndex, PageSize, ref RecordCount);
        }

        /// <summary>
        /// Adds nothing per row; a null table returns before reaching the base method.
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
        /// 邮件接收者(多个人的信息，用|隔开)
        ///Required
        /// </summary>
        public string Receiver
        {
            get { return _Receiver; }
            set { _Receiver = value; }
        }

        private string _CCTo;
        /// <summary>
        /// 邮件抄送者(多个人的信息，用|隔开)
        ///Required
        /// </summary>
        public string CCTo
        {
            get { return _CCTo; }
            set { _CCTo = value; }
        }

        private string _BCCTo;
        /// <summary>
        /// 邮件密送者(多个人的信息，用|隔开)
        ///Required
        /// </summary>
        public string BCCTo
        {
            get { return _BCCTo; }
            set { _BCCTo = value; }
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

        private string _Content;
        /// <summary>
        /// 邮件内容
        ///Required
        /// </summary>
        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }

        private int _Status;
        /// <summary>
        /// 邮件状态
        ///Required
        /// </summary>
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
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
        /// Deletes one row by id and returns what DMain.Run reports.
        /// </summary>
        public bool Delete(int Id)
        {
            string sql = "delete from EmailInform where Id="+Id;
            return DMain.Run(sql);
        }
        
        /// <summary>
        /// A null or empty list returns false with no query. Each id goes into the IN list quoted,
        /// so 3 and 7 become '3','7'.
        /// </summary>
        public bool Delete(List<int> Ids)
        {
            if (Ids == null || Ids.Count == 0)
            {
                return false;
            }
            string sql = string.Format("delete from EmailInform where Id in ({0})",Ids.Select(p=>"'"+p+"'").ToList().ToString<string>(','));
            return DMain.Run(sql);
        }
		
        public bool Load()
        {
            return Load(Id);
        }

        /// <summary>
        /// Copies the first row with this id into this object, Id included. Returns false when
        /// there is no row, or when the query or a parse throws; in that case properties already
        /// assigned keep their new values.
        /// </summary>
        public bool Load(int Id)
        {
            ICommonAccess dataOpr = DMain.GetObj();
            try
            {
                string sql = "select * from EmailInform where Id="+Id;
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
        /// Creates one new EmailInform per row in table order; null input yields an empty list,
        /// never null.
        /// </summary>
        public List<EmailInform> DataTableToEntity(DataTable dt)
        {
            List<EmailInform> eiList = new List<EmailInform>();
            if (dt == null)
            {
                return eiList;
            }
            EmailInform ei = null;
            foreach (DataRow dr in dt.Rows)
            {
                ei = new EmailInform();
                this.DataTableToEntity(dr, ei);
                eiList.Add(ei);
            }
            return eiList;
        }
        
        /// <summary>
        /// Id, AccountId, Status and AddTime are parsed only from non-empty text, so DBNull leaves
        /// them untouched. The six text columns are always assigned, so a null column becomes an
        /// empty string.
        /// </summary>
        private void DataTableToEntity(DataRow dr, EmailInform ei)
        {
            if (dr["Id"].ToString() != "")
            {
                ei.Id = int.Parse(dr["Id"].ToString());
            }
            if (dr["AccountId"].ToString() != "")
            {
                ei.AccountId = int.Parse(dr["AccountId"].ToString());
            }
            ei.Receiver = dr["Receiver"].ToString();
            ei.CCTo = dr["CCTo"].ToString();
            ei.BCCTo = dr["BCCTo"].ToString();
            ei.Subject = dr["Subject"].ToString();
            ei.Content = dr["Content"].ToString();
            ei.Remark = dr["Remark"].ToString();
            if (dr["Status"].ToString() != "")
            {
                ei.Status = int.Parse(dr["Status"].ToString());
            }
            if (dr["AddTime"].ToString() != "")
            {
                ei.AddTime = DateTime.Parse(dr["AddTime"].ToString());
            }
        }


        /// <summary>
        /// 从文本中获取邮件列表
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static List<string> GetEmailsFromText(string text)
        {
            // Null text gives an empty list. Otherwise every non-overlapping match is collected in
            // order as group 0, the whole match. Duplicates are kept, and text without a match
            // gives an empty list.
            if (text == null)
            {
                return new List<string>();
            }
            // The local part before '@' is matched lazily, and the domain must contain a dot.
            // Inside each bracket class '|' is an ordinary character, so a match can contain it.
            string mailregex = @"([a-z|A-Z|0-9|_|-|.]*?@[a-z|A-Z|0-9|-]*\.[a-z|A-Z|0-9]*[.[a-z|A-Z|0-9]*]{0,1})";
            Regex r = new Regex(mailregex);
            // Matching starts at the beginning of the text, and each NextMatch resumes after the
            // previous match.
            Match m = r.Match(text);
            List<string> mailboxlist = new List<string>();
            while (m.Success)
            {
                mailboxlist.Add(m.Groups[0].Value);
                m = m.NextMatch();
            }
            return mailboxlist;
        }
        
        #endregion
    }
}
