/*
 * Holds one row of the ChargeCard table and moves card data between it and the database by
 * building SQL text and running it through DMain or an ICommonAccess connection. Cards are
 * bulk-imported by Add with Status 0, handed out oldest first by GetTopUnUsedChargeCard, then
 * marked as used for an order by UpdateUsed, which sets Status to 1. The Load overloads read a
 * card by Id, by product and card number, or by order number. Text values go inside single quotes
 * with embedded quotes doubled, and the private DataTableToEntity overload turns each DataRow into
 * an entity. ProduceCardNo and ProduceCardPassword make new card numbers and passwords, while
 * GetList and ProcessDataTableAdapt2UIList shape list queries and their rows for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PRIDEZO.DAL;
using DBUtility.Data;
using System.Data;
using PRIDEZO.Common;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace PRIDEZO.Entity
{
    public class ChargeCard : EntityBase
    {
        public override string TableName
        {
            get { return "ChargeCard"; }
        }
        
        private int _Id;
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private int _ProductId;
        public int ProductId
        {
            get { return _ProductId; }
            set { _ProductId = value; }
        }
        private string _CardNo;
        public string CardNo
        {
            get { return _CardNo; }
            set { _CardNo = value; }
        }
        private string _CardPassword;
        public string CardPassword
        {
            get { return _CardPassword; }
            set { _CardPassword = value; }
        }
        private string _OrderNo;
        public string OrderNo
        {
            get { return _OrderNo; }
            set { _OrderNo = value; }
        }
        private string _UsedUser;
        public string UsedUser
        {
            get { return _UsedUser; }
            set { _UsedUser = value; }
        }
        /// <summary>
        /// Read as 0 for an unused card and any other value as used, both by the Status_Desc labels
        /// and by the Status=0 filters; UpdateUsed sets 1.
        /// </summary>
        private int _Status;
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        /// <summary>
        /// Starts at Const.DateTimeDefaultValue, and the insert in Save writes AddTime unchanged,
        /// so a card saved without setting it is stored with that default.
        /// </summary>
        private DateTime _AddTime = Const.DateTimeDefaultValue;
        public DateTime AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }
        public ChargeCard() { }

        /// <summary>
        /// Only the CustomerParam text "ChargeCardList" changes the query: it selects all
        /// ChargeCard columns and sorts newest first when no sort is given. Any other value, or
        /// null, passes null columns, TableName and the caller's sort unchanged to the base
        /// GetList.
        /// </summary>
        public override DataTable GetList(List<EntityBase.Filter> _Filter, string Sort, int PageIndex, int PageSize, ref int RecordCount, object CustomerParam)
        {
            String _Columns = null;
            String _FromTable = TableName;
            if (CustomerParam != null)
            {
                switch (CustomerParam.ToString())
                {
                    case "ChargeCardList":
                        _Columns = "*";
                        _FromTable = "ChargeCard";
                        if (String.IsNullOrEmpty(Sort))
                            Sort = "ChargeCard.AddTime desc";
                        break;
                    default: break;
                }
            }
            return GetList(_FromTable, _Filter, _Columns, Sort, PageIndex, PageSize, ref RecordCount);
        }

        /// <summary>
        /// Adds a Status_Desc text column beside Status, holding the label for unused when Status
        /// is 0 and the label for used otherwise, then lets the base class continue. A NULL Status
        /// reads as empty text, which int.Parse rejects with a FormatException.
        /// </summary>
        public override void ProcessDataTableAdapt2UIList(System.Data.DataTable dt, object CustomerParam)
        {
            if (dt == null)
                return;
            if (dt.Columns.Contains("Status"))
            {
                dt.Columns.Add("Status_Desc");
                int t = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    t = int.Parse(dr["Status"].ToString());
                    dr["Status_Desc"] = t == 0 ? "未使用" : "已使用";
                }
            }
            base.ProcessDataTableAdapt2UIList(dt, CustomerParam);
        }
        public int Save()
        {
            ICommonAccess ica = DMain.GetObj();
            int ret = Save(ica);
            ica.Close();
            return ret;
        }

        /// <summary>
        /// Imports one card per line of text for ProductId, all with Status 0 and one shared
        /// AddTime, as a single transaction: either every row is inserted and it returns true, or
        /// the batch is rolled back and it returns false. With IsSavePassword each line is split on
        /// splitChar into card number and password; without it the whole line is the card number
        /// and the password stays NULL.
        /// </summary>
        public bool Add(int ProductId, string text, char splitChar, bool IsSavePassword)
        {
            // Turns every run of CR/LF characters into one "\r\n", so that each line break ends a
            // card, a lone "\n" included, and blank lines yield no empty rows.
            text = Regex.Replace(text, "[\r\n]+", "\r\n").Trim();
            // Line breaks become '*' before splitting, so a '*' inside a line also starts a new
            // card. Empty text still yields one row, with an empty card number.
            text = text.Replace("\r\n", "*");
            string[] rows = text.Split(new char[] { '*' });
            StringBuilder sb = new StringBuilder();
            if (!IsSavePassword)
            {
                // Taken once so every card in the batch gets the same AddTime; the "s" format
                // writes it as yyyy-MM-ddTHH:mm:ss.
                DateTime dt = DateTime.Now;
                foreach (string row in rows)
                {
                    sb.Append("insert into ChargeCard(");
                    sb.Append("ProductId,CardNo,CardPassword,Status,AddTime");
                    sb.Append(")");
                    sb.Append(" values (");
                    sb.Append(ProductId.ToString() + ",");
                    sb.Append((row == null ? "null" : "'" + row.Replace("'", "''") + "'") + ",");
                    sb.Append("null,");
                    sb.Append("0,");
                    sb.Append("'" + dt.ToString("s") + "'");
                    sb.Append(");\r\n");
                }
            }
            else
            {
                DateTime dt = DateTime.Now;
                string[] tempRow=null;
                foreach (string row in rows)
                {
                    // Only the first two fields are used and any further ones are dropped; a line
                    // without splitChar has no second field, so tempRow[1] throws
                    // IndexOutOfRangeException before any SQL runs.
                    tempRow = row.Split(splitChar);
                    sb.Append("insert into ChargeCard(");
                    sb.Append("ProductId,CardNo,CardPassword,Status,AddTime");
                    sb.Append(")");
                    sb.Append(" values (");
                    sb.Append(ProductId.ToString() + ",");
                    sb.Append((tempRow[0] == null ? "null" : "'" + tempRow[0].Replace("'", "''") + "'") + ",");
                    sb.Append((tempRow[1] == null ? "null" : "'" + tempRow[1].Replace("'", "''") + "'") + ",");
                    sb.Append("0,");
                    sb.Append("'" + dt.ToString("s") + "'");
                    sb.Append(");\r\n");
                }
            }
            // All INSERT statements are sent as one command text, so the transaction covers the
            // whole batch.
            ICommonAccess ica = DMain.GetObj();
            ica.CommandString = sb.ToString();
            ica.BeginTrans();
            try
            {
                ica.RunSql();
                ica.CommitTrans();
                return true;
            }
            catch
            {
                ica.RollbackTrans();
                return false;
            }
            finally
            {
                ica.Close();
            }
        }

        /// <summary>
        /// Returns up to ChargeCardCount unused cards of ProductId, oldest first, and in
        /// UnUsedChargeCardCount how many unused cards remain beyond that request. A count below 1,
        /// or no unused card, gives false, -1 and an empty list.
        /// </summary>
        public bool GetTopUnUsedChargeCard(int ProductId, int ChargeCardCount, out List<ChargeCard> iChargeCard, out int UnUsedChargeCardCount)
        {
            iChargeCard = new List<ChargeCard>();
            if (ChargeCardCount < 1)
            {
                UnUsedChargeCardCount = -1;
                return false;
            }
            // Sorting by AddTime then Id gives a fixed order for cards imported in one batch,
            // since Add stamps them with the same time; limit 0,n takes the first n rows.
            string sql = string.Format("select * from ChargeCard where Status=0 and ProductId={0} order by AddTime asc,Id asc limit 0,{1}", ProductId, ChargeCardCount);            
            string sql_GetCount = string.Format("select count(*) from ChargeCard where Status=0 and ProductId={0}", ProductId);
            ICommonAccess ica = DMain.GetObj();
            ica.CommandString = sql;
            DataTable dt;
            // A failing first query closes the connection and rethrows, while a failing count
            // query is logged and turned into false, -1 and an empty list.
            try { dt = ica.GetDataTable(); }
            catch { ica.Close(); throw; }
            if (dt == null || dt.Rows.Count == 0)
            {
                ica.Close();
                UnUsedChargeCardCount = -1;
                return false;
            }
            iChargeCard = DataTableToEntity(dt);
            // The same connection is reused for the count, so it is closed only in the finally
            // block after that query.
            ica.CommandString = sql_GetCount;
            try { dt = ica.GetDataTable(); }
            catch(Exception ex) { Log.WriteLog(ex, "GetTopUnUsedChargeCard执行失败！"); iChargeCard = new List<ChargeCard>(); UnUsedChargeCardCount = -1; return false; }
            finally{ica.Close();}
            // Total unused minus the requested count, e.g. 10 unused and 3 requested gives 7. If
            // fewer exist than requested the result goes negative: 2 unused and 5 requested
            // returns true with 2 cards and -3.
            UnUsedChargeCardCount = Extension.ToInt(dt.Rows[0][0].ToString()) - ChargeCardCount;
            return true;
        }



        /// <summary>
        /// Marks the given cards as used by UsedUser for OrderNo. UsedUser and OrderNo must not be
        /// null, or Replace throws. An empty or null id list returns false without touching the
        /// database. Only unused cards are taken: if any of them is already used, no card changes
        /// and it returns false.
        /// </summary>
        public static bool UpdateUsed(string UsedUser,string OrderNo, List<int> Ids)
        {
            if (Ids == null || Ids.Count == 0)
                return false;
            string ids = Ids.ToString(',');
            // Compares the number of still-unused listed rows with the number of distinct ids, so
            // repeated ids do not block the update: for ids 5, 5 and 7 the check needs 2 unused
            // rows, and if card 7 is already used the count is 1 and no row changes.
            string sql = string.Format("update ChargeCard set UsedUser='{0}',Status=1,OrderNo='{1}' where Id in ({2}) and Status=0 and (select count(*) from ChargeCard where Id in ({2}) and Status=0)={3}",UsedUser.Replace("'","''"),OrderNo.Replace("'","''"),ids,Ids.Distinct().Count());
            return DMain.RunUpdate(sql);
        }

        /// <summary>
        /// Inserts when Id is 0 or -1, otherwise updates the row with that Id. The insert returns 0
        /// on success, not the new Id, and leaves Id unchanged; the update returns Id; a failing
        /// statement returns -1 in both cases. The caller owns ica and closes it.
        /// </summary>
        public int Save(ICommonAccess ica)
        {
            if (Id == 0 || Id == -1)
            {
                #region insert
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into ChargeCard(");
                strSql.Append("ProductId,CardNo,CardPassword,Status,AddTime");
                strSql.Append(")");
                strSql.Append(" values (");
                strSql.Append(ProductId.ToString() + ",");
                strSql.Append((CardNo == null ? "null" : "'" + CardNo.Replace("'", "''") + "'") + ",");
                strSql.Append((CardPassword == null ? "null" : "'" + CardPassword.Replace("'", "''") + "'") + ",");
                strSql.Append(Status.ToString() + ",");
                strSql.Append("'" + AddTime.ToString("s") + "'");
                strSql.Append(")");
                ica.CommandString = strSql.ToString();
                try { ica.RunSql(); return 0; }
                catch { return -1; }
                #endregion
            }
            else
            {
                if (Id == -1 || Id == 0)
                    return -1;
                #region update
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update ChargeCard set ");
                // The update writes only CardNo, CardPassword and AddTime; ProductId, Status,
                // OrderNo and UsedUser keep their stored values, and UpdateUsed is what changes
                // the last three.
                strSql.Append("CardNo=" + (CardNo == null ? "null" : "'" + CardNo.Replace("'", "''") + "'") + ",");
                strSql.Append("CardPassword=" + (CardPassword == null ? "null" : "'" + CardPassword.Replace("'", "''") + "'") + ",");
                strSql.Append("AddTime='" + AddTime.ToString("s") + "'");
                strSql.Append(" where Id=" + Id.ToString());
                ica.CommandString = strSql.ToString();
                try { ica.RunSql(); return Id; }
                catch { return -1; }
                #endregion
            }
        }
        
        public bool Delete(int Id)
        {
            string sql = "delete from ChargeCard where Id=" + Id;
            return DMain.Run(sql);
        }

        public bool Delete(List<int> Ids)
        {
            if (Ids == null || Ids.Count == 0)
                return false;
            // Each id is wrapped in quotes, e.g. 3 becomes '3', before ToString(',') builds the IN
            // list.
            string ids = Ids.Select(p => "'" + p + "'").ToList().ToString(',');
            string sql = string.Format("delete from ChargeCard where Id in ({0})", ids);
            return DMain.Run(sql);
        }
        public bool Load()
        {
            return Load(this.Id);
        }
        /// <summary>
        /// Fills this instance from the row with the given Id and returns true; with no row the
        /// instance is left as it was, and any exception also returns false.
        /// </summary>
        public bool Load(int Id)
        {
            ICommonAccess ica = DMain.GetObj();
            try
            {
                string sql = "select * from ChargeCard where Id=" + Id;
                DataTable dt = DMain.Get(sql);
                if (dt == null || dt.Rows.Count == 0)
                    return false;
                DataTableToEntity(dt.Rows[0], this);
                return true;
            }
            catch { return false; }
            finally
            {
                ica.Close();
            }
        }

        /// <summary>
        /// Matches both card number and product. A null CardNo throws inside the try and is
        /// returned as false.
        /// </summary>
        public bool Load(int ProductId, string CardNo)
        {
            ICommonAccess ica = DMain.GetObj();
            try
            {
                string sql = string.Format("select * from ChargeCard where CardNo='{0}' and ProductId={1}", CardNo.Replace("'", "''"),ProductId);
                DataTable dt = DMain.Get(sql);
                if (dt == null || dt.Rows.Count == 0)
                    return false;
                DataTableToEntity(dt.Rows[0], this);
                return true;
            }
            catch { return false; }
            finally
            {
                ica.Close();
            }
        }

        /// <summary>
        /// Loads every card sold under OrderNo; iChargeCard is always assigned and is empty when
        /// nothing matches or the query fails.
        /// </summary>
        public bool Load(string OrderNo, out List<ChargeCard> iChargeCard)
        {
            ICommonAccess ica = DMain.GetObj();
            try
            {
                string sql = string.Format("select * from ChargeCard where OrderNo='{0}'", OrderNo.Replace("'", "''"));
                DataTable dt = DMain.Get(sql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    iChargeCard = new List<ChargeCard>();
                    return false;
                }
                iChargeCard = DataTableToEntity(dt);
                return true;
            }
            catch { iChargeCard = new List<ChargeCard>(); return false; }
            finally
            {
                ica.Close();
            }
        }

        public List<ChargeCard> DataTableToEntity(DataTable dt)
        {
            List<ChargeCard> _list = new List<ChargeCard>();
            if (dt == null)
                return _list;
            ChargeCard model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new ChargeCard();
                DataTableToEntity(dr, model);
                _list.Add(model);
            }
            return _list;
        }

        /// <summary>
        /// Every column named here must exist in the row, or the DataRow indexer throws
        /// ArgumentException. NULL numeric or date columns read as empty text and leave the
        /// entity's current value, while NULL text columns become empty strings, not null, so a
        /// card loaded and saved again writes '' where NULL was.
        /// </summary>
        void DataTableToEntity(DataRow dr, ChargeCard cc)
        {
            if (dr["Id"].ToString() != "")
            {
                cc.Id = int.Parse(dr["Id"].ToString());
            }
            if (dr["ProductId"].ToString() != "")
            {
                cc.ProductId = int.Parse(dr["ProductId"].ToString());
            }
            cc.CardNo = dr["CardNo"].ToString();
            cc.CardPassword = dr["CardPassword"].ToString();
            cc.OrderNo = dr["OrderNo"].ToString();
            cc.UsedUser = dr["UsedUser"].ToString();
            if (dr["Status"].ToString() != "")
            {
                cc.Status = int.Parse(dr["Status"].ToString());
            }
            if (dr["AddTime"].ToString() != "")
            {
                cc.AddTime = DateTime.Parse(dr["AddTime"].ToString());
            }
        }

        /// <summary>
        /// This is a shared counter for all instances, and the increment is atomic, so concurrent
        /// calls get different values. It only grows, so after 900 calls the suffix has four digits.
        /// </summary>
        static int cardNoCounter = 100;

        /// <summary>
        /// An 18-digit timestamp down to ten-thousandths of a second, followed by the counter value
        /// before the increment, which starts at 100 in each process; the first call therefore
        /// yields a 21-character number.
        /// </summary>
        public string ProduceCardNo()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssffff") + (System.Threading.Interlocked.Increment(ref cardNoCounter) - 1);
        }
        /// <summary>
        /// Builds a 10-character password from the 62 letters and digits, drawing each character
        /// from four bytes of the cryptographic generator.
        /// </summary>
        public string ProduceCardPassword()
        {
            string allChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            string str = null;
            int needSpan = 10;
            byte[] buffer = new byte[4];
            using (RNGCryptoServiceProvider randomobj = new RNGCryptoServiceProvider())
            {
                for (int i = 0; i < needSpan; i++)
                {
                    randomobj.GetBytes(buffer);
                    // The four bytes are read as an unsigned integer and reduced modulo 62 to pick
                    // the index; appending a char to the initial null string yields a normal
                    // string.
                    str += allChars[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)allChars.Length)];
                }
            }

            return str;
        }
    }
}
