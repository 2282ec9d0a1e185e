/*
 * Holds one row of the Product table and reads and writes it with SQL text run through DMain or an
 * ICommonAccess connection, quoting text values with embedded single quotes doubled. Save inserts
 * or updates the row, Update sets a single column, Delete removes rows by id, and the Load
 * overloads and LoadByProductFullName fill the instance from a row found by Id or by account and
 * full product name. The boolean flags are stored as 1 and 0, and the private DataTableToEntity
 * overload turns rows back into entities. GetList chooses columns, tables and a default sort for
 * the product list or a combo box, and ProcessDataTableAdapt2UIList adds yes/no labels for the
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PRIDEZO.DAL;
using DBUtility.Data;
using System.Data;
using PRIDEZO.Common;

namespace PRIDEZO.Entity
{
    public class Product : EntityBase
    {
        public override string TableName
        {
            get { return "Product"; }
        }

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
        private string _ProductName;
        public string ProductName
        {
            get { return _ProductName; }
            set { _ProductName = value; }
        }
        private string _ProductFullName;
        public string ProductFullName
        {
            get { return _ProductFullName; }
            set { _ProductFullName = value; }
        }
        private string _ProductRemark;
        public string ProductRemark
        {
            get { return _ProductRemark; }
            set { _ProductRemark = value; }
        }
        private int _MaxBuyLimit;
        public int MaxBuyLimit
        {
            get { return _MaxBuyLimit; }
            set { _MaxBuyLimit = value; }
        }
        private bool _IsSendCard;
        public bool IsSendCard
        {
            get { return _IsSendCard; }
            set { _IsSendCard = value; }
        }
        /// <summary>
        /// New products are virtual unless set otherwise, and Save then writes the flag as 1.
        /// </summary>
        private bool _IsVirtual = true;
        public bool IsVirtual
        {
            get { return _IsVirtual; }
            set { _IsVirtual = value; }
        }
        /// <summary>
        /// Starts at Const.DateTimeDefaultValue; both insert and update write AddTime as it is, so
        /// an update also overwrites the stored time with this value.
        /// </summary>
        private DateTime _AddTime = Const.DateTimeDefaultValue;
        public DateTime AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }
        public Product() { }
        /// <summary>
        /// Unlike Load(int, string), exceptions from the query are not caught here.
        /// </summary>
        public bool LoadByProductFullName(int AccountId, string ProductFullName)
        {
            // A null ProductFullName becomes a null format argument, which string.Format writes as
            // empty text, so the query then looks for ProductFullName=''.
            string sql = string.Format("select * from Product where AccountId={0} and ProductFullName='{1}'", AccountId, ProductFullName == null ? null : ProductFullName.Replace("'", "''"));
            DataTable dt = DMain.Get(sql);
            if (dt == null || dt.Rows.Count == 0)
                return false;
            DataTableToEntity(dt.Rows[0], this);
            return true;
        }

        /// <summary>
        /// CustomerParam picks a column set: "ProductsList" joins Account for the account name,
        /// "ProductsList_ForComboBox" reads four Product columns, and any other value passes null
        /// columns and TableName. Both named cases sort newest first when no sort is given.
        /// </summary>
        public override DataTable GetList(List<EntityBase.Filter> _Filter, string Sort, int PageIndex, int PageSize, ref int RecordCount, object CustomerParam)
        {
            String _Columns = null;
            String _FromTable = TableName;
            if (CustomerParam != null)
            {
                switch (CustomerParam.ToString())
                {
                    case "ProductsList":
                        // Id carries the Product prefix because Account.Id is also in scope in
                        // this FROM list.
                        _Columns = "Account.AccountName,Product.Id,AccountId,ProductName,ProductFullName,MaxBuyLimit,IsSendCard,IsVirtual,Product.AddTime";
                        _FromTable = "Account,Product";
                        // The join between the two tables is added as a filter, Account.Id =
                        // Product.AccountId, through CheckAndAdd2List on the caller's filter list.
                        new Filter() { FilterParam1 = "Account.Id", FilterParam2 = "=", FilterParam3 = "Product.AccountId", FilterParam4 = "" }.CheckAndAdd2List(_Filter);
                        if (String.IsNullOrEmpty(Sort))
                            Sort = "Product.AddTime desc";
                        break;
                    case "ProductsList_ForComboBox":
                        _Columns = "Id,ProductName,ProductFullName,IsSendCard";
                        _FromTable = TableName;
                        if (String.IsNullOrEmpty(Sort))
                            Sort = "Product.AddTime desc";
                        break;
                    default: break;
                }
            }
            return GetList(_FromTable, _Filter, _Columns, Sort, PageIndex, PageSize, ref RecordCount);
        }

        /// <summary>
        /// Adds IsSendCard_Desc and IsVirtual_Desc columns beside the flags: 0 gives the label for
        /// no and any other integer the label for yes. Each flag must hold integer text, so NULL or
        /// True/False text makes int.Parse throw FormatException.
        /// </summary>
        public override void ProcessDataTableAdapt2UIList(System.Data.DataTable dt, object CustomerParam)
        {
            if (dt == null)
                return;
            int t;
            if (dt.Columns.Contains("IsSendCard"))
            {
                dt.Columns.Add("IsSendCard_Desc");
                foreach (DataRow dr in dt.Rows)
                {
                    t = int.Parse(dr["IsSendCard"].ToString());
                    dr["IsSendCard_Desc"] = t == 0 ? "否" : "是";                    
                }
            }
            if (dt.Columns.Contains("IsVirtual"))
            {
                dt.Columns.Add("IsVirtual_Desc");
                foreach (DataRow dr in dt.Rows)
                {
                    t = int.Parse(dr["IsVirtual"].ToString());
                    dr["IsVirtual_Desc"] = t == 0 ? "否" : "是";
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
        /// Inserts when Id is 0 or -1, then sets Id to the new row id and returns it; otherwise
        /// updates the row with that Id and returns Id. A failing statement returns -1. The caller
        /// owns ica and closes it.
        /// </summary>
        public int Save(ICommonAccess ica)
        {
            if (Id == 0 || Id == -1)
            {
                #region insert
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into Product(");
                strSql.Append("AccountId,ProductName,ProductFullName,ProductRemark,MaxBuyLimit,IsSendCard,IsVirtual,AddTime");
                strSql.Append(")");
                strSql.Append(" values (");
                strSql.Append(AccountId.ToString() + ",");
                strSql.Append((ProductName == null ? "null" : "'" + ProductName.Replace("'", "''") + "'") + ",");
                strSql.Append((ProductFullName == null ? "null" : "'" + ProductFullName.Replace("'", "''") + "'") + ",");
                strSql.Append((ProductRemark == null ? "null" : "'" + ProductRemark.Replace("'", "''") + "'") + ",");
                strSql.Append(MaxBuyLimit.ToString() + ",");
                // Flags are written as 1 or 0, the same values DataTableToEntity reads back.
                strSql.Append((IsSendCard? 1: 0).ToString() + ",");
                strSql.Append((IsVirtual? 1: 0).ToString() + ",");
                strSql.Append("'" + AddTime.ToString("s") + "'");
                strSql.Append(")");
                ica.CommandString = strSql.ToString();
                try
                {
                    ica.RunSql();
                    // last_insert_rowid() reports the last insert on the same connection, so it
                    // must run on this ica right after the insert.
                    ica.CommandString = "select last_insert_rowid()";
                    Id = int.Parse(ica.GetScalar().ToString());
                    return Id;
                }
                catch { return -1; }
                #endregion
            }
            else
            {
                if (Id == -1 || Id == 0)
                    return -1;
                #region update
                // AccountId is not part of the update, so a product keeps its account.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update Product set ");
                strSql.Append("ProductName=" + (ProductName == null ? "null" : "'" + ProductName.Replace("'", "''") + "'") + ",");
                strSql.Append("ProductFullName=" + (ProductFullName == null ? "null" : "'" + ProductFullName.Replace("'", "''") + "'") + ",");
                strSql.Append("ProductRemark=" + (ProductRemark == null ? "null" : "'" + ProductRemark.Replace("'", "''") + "'") + ",");
                strSql.Append("MaxBuyLimit=" + MaxBuyLimit.ToString() + ",");
                strSql.Append("IsSendCard=" + (IsSendCard? 1: 0).ToString() + ",");
                strSql.Append("IsVirtual=" + (IsVirtual ? 1 : 0).ToString() + ",");
                strSql.Append("AddTime='" + AddTime.ToString("s") + "'");
                strSql.Append(" where Id=" + Id.ToString());
                ica.CommandString = strSql.ToString();
                try { ica.RunSql(); return Id; }
                catch { return -1; }
                #endregion
            }
        }

        /// <summary>
        /// Sets one column of the row with this instance's Id. The value is always written as
        /// quoted text, e.g. Update("MaxBuyLimit", 5) runs MaxBuyLimit='5', and a null value throws
        /// on value.ToString().
        /// </summary>
        public bool Update(string Column,object value)
        {
            string sql = string.Format("update Product set {0}='{1}' where Id={2}",Column.Replace("'","''"),value.ToString().Replace("'","''"),Id);
            return DMain.RunUpdate(sql);
        }

        public bool Delete(int Id)
        {
            string sql = "delete from Product where Id=" + Id;
            return DMain.Run(sql);
        }

        public bool Delete(List<int> Ids)
        {
            if (Ids == null || Ids.Count == 0)
                return false;
            // Each id is quoted, e.g. 3 becomes '3', before ToString(',') builds the IN list.
            string ids = Ids.Select(p => "'" + p + "'").ToList().ToString(',');
            string sql = string.Format("delete from Product where Id in ({0})",ids);
            return DMain.Run(sql);
        }
        public bool Load()
        {
            return Load(this.Id);
        }
        /// <summary>
        /// Returns true after filling this instance from the row with that Id; no row or any
        /// exception returns false.
        /// </summary>
        public bool Load(int Id)
        {
            ICommonAccess ica = DMain.GetObj();
            try
            {
                string sql = "select * from Product where Id=" + Id;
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
        /// Same match as LoadByProductFullName but with errors caught: a null ProductFullName
        /// throws inside the try and returns false.
        /// </summary>
        public bool Load(int AccountId, string ProductFullName)
        {
            ICommonAccess ica = DMain.GetObj();
            try
            {
                string sql = string.Format("select * from Product where ProductFullName='{0}' and AccountId={1}", ProductFullName.Replace("'", "''"), AccountId);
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

        public List<Product> DataTableToEntity(DataTable dt)
        {
            List<Product> _list = new List<Product>();
            if (dt == null)
                return _list;
            Product model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new Product();
                DataTableToEntity(dr, model);
                _list.Add(model);
            }
            return _list;
        }

        /// <summary>
        /// Every column named here must exist, or the DataRow indexer throws ArgumentException.
        /// NULL numbers and dates leave the current value, NULL text becomes an empty string, and a
        /// flag is true only when its text is exactly "1".
        /// </summary>
        void DataTableToEntity(DataRow dr, Product product)
        {
            if (dr["Id"].ToString() != "")
            {
                product.Id = int.Parse(dr["Id"].ToString());
            }
            if (dr["AccountId"].ToString() != "")
            {
                product.AccountId = int.Parse(dr["AccountId"].ToString());
            }
            product.ProductName = dr["ProductName"].ToString();
            product.ProductFullName = dr["ProductFullName"].ToString();
            product.ProductRemark = dr["ProductRemark"].ToString();
            if (dr["MaxBuyLimit"].ToString() != "")
            {
                product.MaxBuyLimit = int.Parse(dr["MaxBuyLimit"].ToString());
            }
            product.IsSendCard = dr["IsSendCard"].ToString() == "1";
            product.IsVirtual = dr["IsVirtual"].ToString() == "1";
            if (dr["AddTime"].ToString() != "")
            {
                product.AddTime = DateTime.Parse(dr["AddTime"].ToString());
            }
        }
    }
}
