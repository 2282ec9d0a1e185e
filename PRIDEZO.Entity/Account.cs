/*
 * Maps one seller account to and from a row of the Account table, building every SQL statement as
 * literal text in which strings are wrapped in single quotes with inner quotes doubled, null
 * becomes the SQL keyword null, and booleans become 1 or 0. Save writes the general settings,
 * while SavePaiPai, SaveInformEmail, SaveEvaluateParams and SaveDeliveryOrderCycleParam each write
 * their own subset of columns. An Id of 0 or -1 marks an unsaved account, which the save methods
 * insert and the update-only methods refuse. Load finds a row by Id or by AccountName and copies
 * it in through the private DataTableToEntity, which also backs the list overload. The Paipai and
 * Taobao login parameters are stored as '|'-separated strings and read back through split
 * accessors.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel; 
using System.Linq;
using PRIDEZO.DAL;
using PRIDEZO.Common;
using DBUtility.Data;

namespace PRIDEZO.Entity
{
    /// <summary>
    /// 卖家账户
    /// </summary>
    [Serializable]
    [Description("卖家账户")]
    public class Account : EntityBase
    {
        /// <summary>
        /// Also the table name that GetList passes to the base overload; every hand-written SQL
        /// string below names the same table literally.
        /// </summary>
        public override string TableName
        {
            get { return "Account"; }
        }

        #region Model
        /// <summary>
        /// Null is a third state besides true (template) and false (smart). SaveEvaluateParams
        /// stores true as 1, false as 2 and null as SQL null, and the row reader maps them back the
        /// same way, so any other stored number also loads as null.
        /// </summary>
        private bool? _EvaluateType = false;
        /// <summary>
        /// 自动好评模式(true为模板,false为智能)
        /// </summary>
        public bool? EvaluateType
        {
            get { return _EvaluateType; }
            set { _EvaluateType = value; }
        }

        private string _EvaluateContent;
        /// <summary>
        /// 自动好评内容(模板)
        /// </summary>
        public string EvaluateContent
        {
            get { return _EvaluateContent; }
            set { _EvaluateContent = value; }
        }
        /// <summary>
        /// Defaults to 300 seconds, i.e. five minutes, and keeps that value when a loaded row's
        /// column is empty; only SaveEvaluateParams writes it.
        /// </summary>
        private int _ScanUnEvaluateOrderCycle = 300;
        /// <summary>
        /// 自动好评扫描周期(秒)
        /// </summary>
        public int ScanUnEvaluateOrderCycle
        {
            get { return _ScanUnEvaluateOrderCycle; }
            set { _ScanUnEvaluateOrderCycle = value; }
        }

        /// <summary>
        /// Id 0 or -1 means not yet stored: Save and SavePaiPai insert in that case, and the
        /// update-only methods return false. Load() uses Id before AccountName whenever Id is
        /// positive.
        /// </summary>
        private int _Id;
        /// <summary>
        /// Id
        /// </summary>
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        /// <summary>
        /// Defaults to 1. ProcessDataTableAdapt2UIList labels 1 and 2 and shows every other value
        /// as 其它.
        /// </summary>
        private int _AccountType = 1;
        /// <summary>
        /// 卖家账户类型(1淘宝,2拍拍,3,4等等)
        /// </summary>
        public int AccountType
        {
            get { return _AccountType; }
            set { _AccountType = value; }
        }

        private string _AccountName;
        /// <summary>
        /// 卖家账户名
        /// </summary>
        public string AccountName
        {
            get { return _AccountName; }
            set { _AccountName = value; }
        }
        private string _AccountPassword;
        /// <summary>
        /// 卖家账户密码
        /// </summary>
        public string AccountPassword
        {
            get { return _AccountPassword; }
            set { _AccountPassword = value; }
        }
        /// <summary>
        /// Like the other flag columns, this is written as 1 or 0, and the reader treats only the
        /// text "1" as true, so a null or any other stored value loads as false.
        /// </summary>
        private bool _AutoDelivery;
        /// <summary>
        /// 是否开启自动发货
        /// </summary>
        public bool AutoDelivery
        {
            get { return _AutoDelivery; }
            set { _AutoDelivery = value; }
        }
        private bool _ChatToolDelivery;
        /// <summary>
        /// 客户交易咨询QQ消息提醒
        /// </summary>
        public bool ChatToolDelivery
        {
            get { return _ChatToolDelivery; }
            set { _ChatToolDelivery = value; }
        }
        private bool _RemarkDelivery;
        /// <summary>
        /// 订单备注更新提醒
        /// </summary>
        public bool RemarkDelivery
        {
            get { return _RemarkDelivery; }
            set { _RemarkDelivery = value; }
        }
        private bool _AccountEmailDelivery;
        /// <summary>
        /// 客户原始账户邮箱消息提醒
        /// </summary>
        public bool AccountEmailDelivery
        {
            get { return _AccountEmailDelivery; }
            set { _AccountEmailDelivery = value; }
        }
        private bool _MessageBoxEmailDelivery;
        /// <summary>
        /// 客户电子邮箱消息提醒
        /// </summary>
        public bool MessageBoxEmailDelivery
        {
            get { return _MessageBoxEmailDelivery; }
            set { _MessageBoxEmailDelivery = value; }
        }
        /// <summary>
        /// Has no initializer, so it stays 0 until loaded or set. Save writes it, but
        /// SaveDeliveryOrderCycleParam does not.
        /// </summary>
        private int _ScanUnDeliveryOrderCycle;
        /// <summary>
        /// 自动发货扫描周期(秒)
        /// </summary>
        public int ScanUnDeliveryOrderCycle
        {
            get { return _ScanUnDeliveryOrderCycle; }
            set { _ScanUnDeliveryOrderCycle = value; }
        }
        /// <summary>
        /// The 15-day and 30-minute defaults survive a load whose columns are empty; these two
        /// limits are written only by SaveDeliveryOrderCycleParam.
        /// </summary>
        private int _ScanUnDeliveryOrder_First_Days = 15;
        /// <summary>
        /// 首次发货,发货时间超过多少天则停止发货
        /// </summary>
        public int ScanUnDeliveryOrder_First_Days
        {
            get { return _ScanUnDeliveryOrder_First_Days; }
            set { _ScanUnDeliveryOrder_First_Days = value; }
        }

        private int _ScanUnDeliveryOrder_SecondMore_Minute = 30;
        /// <summary>
        /// 非首次发货,发货时间超过多少分钟则停止发货
        /// </summary>
        public int ScanUnDeliveryOrder_SecondMore_Minute
        {
            get { return _ScanUnDeliveryOrder_SecondMore_Minute; }
            set { _ScanUnDeliveryOrder_SecondMore_Minute = value; }
        }
        private bool _AutoEvaluate;
        /// <summary>
        /// 是否开启自动评价
        /// </summary>
        public bool AutoEvaluate
        {
            get { return _AutoEvaluate; }
            set { _AutoEvaluate = value; }
        }
        /// <summary>
        /// Written by Save; an empty column on load leaves it at 0.
        /// </summary>
        private int _NoticeMinimumNumberOfInventory;
        /// <summary>
        /// 商品库存监控提醒阀值(软件通知)
        /// </summary>
        public int NoticeMinimumNumberOfInventory
        {
            get { return _NoticeMinimumNumberOfInventory; }
            set { _NoticeMinimumNumberOfInventory = value; }
        }
        /// <summary>
        /// Defaults to true, yet a loaded row sets it true only when the column text is "1".
        /// </summary>
        private bool _InventoryNotice_Software = true;
        /// <summary>
        /// 商品库存监控提醒(软件通知)
        /// </summary>
        public bool InventoryNotice_Software
        {
            get { return _InventoryNotice_Software; }
            set { _InventoryNotice_Software = value; }
        }

        /// <summary>
        /// Starts at Const.DateTimeDefaultValue. Inserts write it in the "s" pattern
        /// yyyy-MM-ddTHH:mm:ss, and the update in Save leaves the stored AddTime as it was.
        /// </summary>
        private DateTime _AddTime = Const.DateTimeDefaultValue;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }
        /// <summary>
        /// Email and the Inform_* fields below are written only by SaveInformEmail, never by Save.
        /// </summary>
        private string _Email;
        /// <summary>
        /// 卖家邮箱地址
        /// </summary>
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }

        private string _Inform_SenderEmail;
        /// <summary>
        /// 发报邮箱地址 
        /// </summary>
        public string Inform_SenderEmail
        {
            get { return _Inform_SenderEmail; }
            set { _Inform_SenderEmail = value; }
        }
        private string _Inform_SenderName;
        /// <summary>
        /// 发件人名称
        /// </summary>
        public string Inform_SenderName
        {
            get { return _Inform_SenderName; }
            set { _Inform_SenderName = value; }
        }
        private string _Inform_SenderUserLoginName;
        /// <summary>
        /// 发报邮箱登录用户名
        /// </summary>
        public string Inform_SenderUserLoginName
        {
            get { return _Inform_SenderUserLoginName; }
            set { _Inform_SenderUserLoginName = value; }
        }
        private string _Inform_SenderUserPassword;
        /// <summary>
        /// 发报邮箱登录密码
        /// </summary>
        public string Inform_SenderUserPassword
        {
            get { return _Inform_SenderUserPassword; }
            set { _Inform_SenderUserPassword = value; }
        }
        private string _Inform_SenderSMTPServerUrl;
        /// <summary>
        /// 发报邮箱SMTP服务器地址
        /// </summary>
        public string Inform_SenderSMTPServerUrl
        {
            get { return _Inform_SenderSMTPServerUrl; }
            set { _Inform_SenderSMTPServerUrl = value; }
        }

        private bool _Inform_CopyToMe;
        /// <summary>
        /// 是否抄送给自己
        /// </summary>
        public bool Inform_CopyToMe
        {
            get { return _Inform_CopyToMe; }
            set { _Inform_CopyToMe = value; }
        }
        /// <summary>
        /// These evaluation limits default to 15 days and 30 minutes, keep those values when a
        /// loaded column is empty, and are written only by SaveEvaluateParams.
        /// </summary>
        private int _ScanUnEvaluateOrder_First_Days = 15;
        /// <summary>
        /// 首次评价,评价时间超过多少天则停止评价
        /// </summary>
        public int ScanUnEvaluateOrder_First_Days
        {
            get { return _ScanUnEvaluateOrder_First_Days; }
            set { _ScanUnEvaluateOrder_First_Days = value; }
        }

        private int _ScanUnEvaluateOrder_SecondMore_Minute = 30;
        /// <summary>
        /// 非首次评价,评价时间超过多少分钟则停止评价
        /// </summary>
        public int ScanUnEvaluateOrder_SecondMore_Minute
        {
            get { return _ScanUnEvaluateOrder_SecondMore_Minute; }
            set { _ScanUnEvaluateOrder_SecondMore_Minute = value; }
        }
        /// <summary>
        /// Holds the raw '|'-separated string. The private getter means outside code can only set
        /// it and must read it through the three part accessors below. SavePaiPai writes it.
        /// </summary>
        private string _PaipaiLoginParams;
        /// <summary>
        /// 拍拍登录参数
        /// </summary>
        public string PaipaiLoginParams
        {
            private get { return _PaipaiLoginParams; }
            set { _PaipaiLoginParams = value; }
        }
        /// <summary>
        /// 拍拍登录参数_appOAuthID
        /// </summary>
        public string PaipaiLoginParams_appOAuthID
        {
            get
            {
                // A row with a null column loads "" here, and this check turns that into null
                // rather than an empty part.
                if (string.IsNullOrEmpty(_PaipaiLoginParams))
                {
                    return null;
                }
                // Example: "id|key|token" yields "id" here and "key" and "token" from the next two
                // accessors. Index 0 exists for any non-empty string, even one without '|'.
                return this._PaipaiLoginParams.Split('|')[0];
            }
        }
        /// <summary>
        ///  拍拍登录参数_secretOAuthKey
        /// </summary>
        public string PaipaiLoginParams_secretOAuthKey
        {
            get
            {
                if (string.IsNullOrEmpty(_PaipaiLoginParams))
                {
                    return null;
                }
                // Needs at least two '|'-separated parts, otherwise the index throws
                // IndexOutOfRangeException.
                return this._PaipaiLoginParams.Split('|')[1];
            }
        }
        /// <summary>
        /// 拍拍登录参数_AccessToken
        /// </summary>
        public string PaipaiLoginParams_AccessToken
        {
            get
            {
                if (string.IsNullOrEmpty(_PaipaiLoginParams))
                {
                    return null;
                }
                // Needs at least three parts, otherwise the index throws IndexOutOfRangeException.
                return this._PaipaiLoginParams.Split('|')[2];
            }
        }

        /// <summary>
        /// Uses the same '|' layout as PaipaiLoginParams with two parts, AppKey then AppSecret.
        /// Save writes it on insert and update, SavePaiPai writes it only on insert, and its getter
        /// is private as well.
        /// </summary>
        private string _TaobaoLoginParams;
        /// <summary>
        /// 淘宝登录参数
        /// </summary>
        public string TaobaoLoginParams
        {
            private get { return _TaobaoLoginParams; }
            set { _TaobaoLoginParams = value; }
        }
        /// <summary>
        /// 淘宝登录参数_AppKey
        /// </summary>
        public string TaobaoLoginParams_AppKey
        {
            get
            {
                if (string.IsNullOrEmpty(_TaobaoLoginParams))
                {
                    return null;
                }
                // Index 0 exists for any non-empty value, so this accessor cannot throw once the
                // null check passes.
                return this._TaobaoLoginParams.Split('|')[0];
            }
        }
        /// <summary>
        ///  淘宝登录参数_AppSecret
        /// </summary>
        public string TaobaoLoginParams_AppSecret
        {
            get
            {
                if (string.IsNullOrEmpty(_TaobaoLoginParams))
                {
                    return null;
                }
                // Needs at least two parts, otherwise the index throws IndexOutOfRangeException.
                return this._TaobaoLoginParams.Split('|')[1];
            }
        }
        #endregion Model


        #region DataTable Fill
        /// <summary>
        /// Chooses the column list from CustomerParam and then delegates paging, sorting and the
        /// filters to the base GetList overload, which fills RecordCount.
        /// </summary>
        public override DataTable GetList(List<Filter> _Filter, string Sort, int PageIndex, int PageSize,
            ref int RecordCount,
            object CustomerParam)
        {
            string columnName =null;
            string tblName =TableName;
            // Only the exact text "AccountList" changes the query; any other value, or null,
            // passes a null column list on to the base overload.
            if (CustomerParam != null)
            {
                switch (CustomerParam.ToString())
                {
                    case "AccountList":
                        // The correlated subquery counts the Product rows whose AccountId equals
                        // the account's Id, exposes the count as ProductsCount, and then lists
                        // every Account column.
                        columnName = "(select count(*) from Product where Product.AccountId=Account.Id) as ProductsCount,*";
                        tblName = TableName;
                        break;
                }
            }
         
             return GetList(tblName, _Filter, columnName, Sort, PageIndex, PageSize, ref RecordCount);
        }
        /// <summary>
        /// 对从数据库查询中获取的DataTable格式化
        /// </summary>
        public override void ProcessDataTableAdapt2UIList(DataTable dt, object CustomerParam)
        {
            if (dt == null)
                return;
            // The description column is added only when AccountType was selected, so this method
            // tolerates narrower column lists.
            if(dt.Columns.Contains("AccountType"))
            {
                dt.Columns.Add("AccountType_Desc");
                int intAccountType=0;
                foreach (DataRow dr in dt.Rows)
                {
                    // int.Parse throws if an AccountType cell is empty or not numeric, which
                    // aborts formatting of the whole table.
                    intAccountType=int.Parse(dr["AccountType"].ToString());
                    switch (intAccountType)
                    {
                        case 1:
                            dr["AccountType_Desc"] = "淘宝";
                            break;
                        case 2:
                            dr["AccountType_Desc"] = "拍拍";
                            break;
                        default:
                            dr["AccountType_Desc"] = "其它";
                            break;
                    }
                }
               
            }
            // Runs after AccountType_Desc exists, so the base formatting sees the added column.
            base.ProcessDataTableAdapt2UIList(dt, CustomerParam);
        }
        #endregion


        #region 表Account增删改查方法

        #region 增删改查方法 @Account

        /// <summary>
        /// 增加或更新一条数据
        /// </summary>
        public int Save()
        {
            // This overload owns the connection and closes it afterwards; Save(ica) leaves closing
            // to whoever passed ica in.
            ICommonAccess ica = DMain.GetObj();
            int result = Save(ica);
            ica.Close();
            return result;
        }

        /// <summary>
        /// 增加或更新一条数据，传入ICommonAccess对象
        /// </summary>
        public int Save(ICommonAccess ica)
        {
            // Returns the new Id after an insert, the existing Id after an update, and -1 when the
            // SQL throws.
            int result = 0;
            if (this.Id == 0 || this.Id == -1)
            {

                #region 插入指令
                // The insert includes only the general settings and AddTime; email, evaluation and
                // Paipai columns are not part of it and are set by their own save methods.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into Account(");
                strSql.Append("AccountType,AccountName,TaobaoLoginParams,AccountPassword,AutoDelivery,ChatToolDelivery,RemarkDelivery,AccountEmailDelivery,MessageBoxEmailDelivery,ScanUnDeliveryOrderCycle,AutoEvaluate,NoticeMinimumNumberOfInventory,InventoryNotice_Software,AddTime");
                strSql.Append(")");
                strSql.Append(" values (");
                // Numbers are appended bare; strings are quoted with inner quotes doubled, so
                // O'Neil is written as 'O''Neil'.
                strSql.Append(this.AccountType + ",");
                strSql.Append((this.AccountName == null ? "null" : "'" + this.AccountName.Replace("'", "''") + "'") + ",");
                strSql.Append((this.TaobaoLoginParams == null ? "null" : "'" + this.TaobaoLoginParams.Replace("'", "''") + "'") + ",");
                strSql.Append((this.AccountPassword == null ? "null" : "'" + this.AccountPassword.Replace("'", "''") + "'") + ",");
                strSql.Append((this.AutoDelivery ? 1 : 0) + ",");
                strSql.Append((this.ChatToolDelivery ? 1 : 0) + ",");
                strSql.Append((this.RemarkDelivery ? 1 : 0) + ",");
                strSql.Append((this.AccountEmailDelivery ? 1 : 0) + ",");
                strSql.Append((this.MessageBoxEmailDelivery ? 1 : 0) + ",");
                strSql.Append(this.ScanUnDeliveryOrderCycle + ",");
                strSql.Append((this.AutoEvaluate ? 1 : 0) + ",");
                strSql.Append(this.NoticeMinimumNumberOfInventory + ",");
                strSql.Append((this.InventoryNotice_Software ? 1 : 0) + ",");
                strSql.Append("'" + this.AddTime.ToString("s") + "'");
                strSql.Append(")");
                #endregion


                ica.CommandString = strSql.ToString();
                try
                {
                    ica.RunSql();
                    // SQLite's last_insert_rowid() reports the last insert made on the same
                    // connection, so it has to run on this same ica directly after RunSql.
                    ica.CommandString = "select last_insert_rowid()";
                    // Id changes only if this parse succeeds; when the insert or the read fails,
                    // Id keeps its old value and the method returns -1.
                    this.Id = int.Parse(ica.GetScalar().ToString());
          
                    result = this.Id;
                }
                catch (Exception)
                {
                    result = -1;
                }
            }
            else
            {
                if (this.Id == -1 || this.Id == 0)
                {
                    return -1;
                }
                #region 更新指令
                // The update rewrites the same columns as the insert, except AddTime, on the row
                // with this Id.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update Account set ");
                // AccountType is written here as a quoted value, while the insert writes it bare.
                strSql.Append("AccountType='" + this.AccountType + "',");
                strSql.Append("AccountName=" + (this.AccountName == null ? "null" : "'" + this.AccountName.Replace("'", "''") + "'") + ",");
                strSql.Append("TaobaoLoginParams=" + (this.TaobaoLoginParams == null ? "null" : "'" + this.TaobaoLoginParams.Replace("'", "''") + "'") + ",");
                strSql.Append("AccountPassword=" + (this.AccountPassword == null ? "null" : "'" + this.AccountPassword.Replace("'", "''") + "'") + ",");
                strSql.Append("AutoDelivery=" + (this.AutoDelivery ? 1 : 0) + ",");
                strSql.Append("ChatToolDelivery=" + (this.ChatToolDelivery ? 1 : 0) + ",");
                strSql.Append("RemarkDelivery=" + (this.RemarkDelivery ? 1 : 0) + ",");
                strSql.Append("AccountEmailDelivery=" + (this.AccountEmailDelivery ? 1 : 0) + ",");
                strSql.Append("MessageBoxEmailDelivery=" + (this.MessageBoxEmailDelivery ? 1 : 0) + ",");
                strSql.Append("ScanUnDeliveryOrderCycle=" + this.ScanUnDeliveryOrderCycle + ",");
                strSql.Append("AutoEvaluate=" + (this.AutoEvaluate ? 1 : 0) + ",");
                strSql.Append("NoticeMinimumNumberOfInventory=" + this.NoticeMinimumNumberOfInventory + ",");
                strSql.Append("InventoryNotice_Software=" + (this.InventoryNotice_Software ? 1 : 0));
                strSql.Append(" where Id=" + this.Id);
                #endregion

                ica.CommandString = strSql.ToString();
                try
                {
                    ica.RunSql();
                    result = this.Id;
                }
                catch (Exception)
                {
                    result = -1;
                }
            }
          
            return result;
        }

        /// <summary>
        /// 增加或更新一条数据
        /// </summary>
        public int SavePaiPai()
        {
            // Uses DMain directly rather than an ICommonAccess, so this method has no connection
            // to close or share.
            if (this.Id == 0 || this.Id == -1)
            {

                #region 插入指令
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into Account(");
                // This insert writes only the type, name, password, both login-parameter strings
                // and AddTime.
                strSql.Append("AccountType,AccountName,AccountPassword,PaipaiLoginParams,TaobaoLoginParams,AddTime");
                strSql.Append(")");
                strSql.Append(" values (");
                strSql.Append(this.AccountType + ",");
                strSql.Append((this.AccountName == null ? "null" : "'" + this.AccountName.Replace("'", "''") + "'") + ",");
                strSql.Append((this.AccountPassword == null ? "null" : "'" + this.AccountPassword.Replace("'", "''") + "'") + ",");
                strSql.Append((this.PaipaiLoginParams == null ? "null" : "'" + this.PaipaiLoginParams.Replace("'", "''") + "'") + ",");
                strSql.Append((this.TaobaoLoginParams == null ? "null" : "'" + this.TaobaoLoginParams.Replace("'", "''") + "'") + ",");
                strSql.Append("'" + this.AddTime.ToString("s") + "'");
                strSql.Append(")");
                #endregion
                // Id becomes whatever DMain.RunInsert returns, and that value is also the method's
                // result.
                this.Id = DMain.RunInsert(strSql.ToString());
                return this.Id;
            }
            else
            {
                if (this.Id == -1 || this.Id == 0)
                {
                    return -1;
                }
                #region 更新指令
                // The update changes only name, password and PaipaiLoginParams; AccountType and
                // TaobaoLoginParams stay as they are.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update Account set ");
                strSql.Append("AccountName=" + (this.AccountName == null ? "null" : "'" + this.AccountName.Replace("'", "''") + "'") + ",");
                strSql.Append("AccountPassword=" + (this.AccountPassword == null ? "null" : "'" + this.AccountPassword.Replace("'", "''") + "'") + ",");
                strSql.Append("PaipaiLoginParams=" + (this.PaipaiLoginParams == null ? "null" : "'" + this.PaipaiLoginParams.Replace("'", "''") + "'"));
                strSql.Append(" where Id=" + this.Id);
                #endregion
                // Returns Id when RunUpdate reports success and -1 otherwise.
                if (DMain.RunUpdate(strSql.ToString()))
                {
                    return this.Id;
                }
                else
                {
                    return -1;
                }
            }

        }
        /// <summary>
        /// 保存发报邮箱
        /// </summary>
        /// <param name="ForAllAccount">是否应用到所有账户</param>
        public bool SaveInformEmail(bool ForAllAccount)
        {

            // A saved Id is required even when ForAllAccount is true, although in that case the Id
            // is not used in the SQL.
            if (this.Id == -1 || this.Id == 0)
            {
                return false;
            }
            #region 更新指令
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Account set ");
            strSql.Append("Email=" + (this.Email == null ? "null" : "'" + this.Email.Replace("'", "''") + "'") + ",");
            strSql.Append("Inform_SenderEmail=" + (this.Inform_SenderEmail == null ? "null" : "'" + this.Inform_SenderEmail.Replace("'", "''") + "'") + ",");
            strSql.Append("Inform_SenderName=" + (this.Inform_SenderName == null ? "null" : "'" + this.Inform_SenderName.Replace("'", "''") + "'") + ",");
            strSql.Append("Inform_SenderUserLoginName=" + (this.Inform_SenderUserLoginName == null ? "null" : "'" + this.Inform_SenderUserLoginName.Replace("'", "''") + "'") + ",");
            strSql.Append("Inform_SenderUserPassword=" + (this.Inform_SenderUserPassword == null ? "null" : "'" + this.Inform_SenderUserPassword.Replace("'", "''") + "'") + ",");
            strSql.Append("Inform_SenderSMTPServerUrl=" + (this.Inform_SenderSMTPServerUrl == null ? "null" : "'" + this.Inform_SenderSMTPServerUrl.Replace("'", "''") + "'") + ",");
            strSql.Append("Inform_CopyToMe=" + (this.Inform_CopyToMe ? 1 : 0));
            // When ForAllAccount is true, no where clause is added, so these email settings
            // overwrite every row in Account.
            if (ForAllAccount == false)
            {
                strSql.Append(" where Id=" + this.Id);
            }
            #endregion
            return DMain.RunUpdate(strSql.ToString());
        }
        /// <summary>
        /// 保存自动好评参数
        /// </summary>
        public bool SaveEvaluateParams()
        {

            if (this.Id == -1 || this.Id == 0)
            {
                return false;
            }
            #region 更新指令
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Account set ");
            strSql.Append("EvaluateContent=" + (this.EvaluateContent == null ? "null" : "'" + this.EvaluateContent.Replace("'", "''") + "'") + ",");
            // default(bool?) is null, so this branch writes SQL null.
            if (this.EvaluateType == default(bool?))
            {
                strSql.Append("EvaluateType=null,");
            }
            else if(this.EvaluateType==true)
            {
                strSql.Append("EvaluateType=1,");
            }
            else if (this.EvaluateType == false)
            {
                // false is stored as 2, not 0, which matches case 2 in the row reader.
                strSql.Append("EvaluateType=2,");
            }
            // Together with the lines below, this writes all three evaluation scan settings in one
            // statement keyed by Id.
            strSql.Append("ScanUnEvaluateOrder_First_Days=" + this.ScanUnEvaluateOrder_First_Days + ",");
            strSql.Append("ScanUnEvaluateOrder_SecondMore_Minute=" + this.ScanUnEvaluateOrder_SecondMore_Minute + ",");
            strSql.Append("ScanUnEvaluateOrderCycle=" + this.ScanUnEvaluateOrderCycle);
            strSql.Append(" where Id=" + this.Id);
            #endregion
            return DMain.RunUpdate(strSql.ToString());
        }
        /// <summary>
        /// 保存自动发货扫描周期参数
        /// </summary>
        public bool SaveDeliveryOrderCycleParam()
        {

            if (this.Id == -1 || this.Id == 0)
            {
                return false;
            }
            #region 更新指令
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Account set ");
            // Writes only the two stop limits; ScanUnDeliveryOrderCycle is saved by Save instead.
            strSql.Append("ScanUnDeliveryOrder_First_Days=" + this.ScanUnDeliveryOrder_First_Days + ",");
            strSql.Append("ScanUnDeliveryOrder_SecondMore_Minute=" + this.ScanUnDeliveryOrder_SecondMore_Minute);
            strSql.Append(" where Id=" + this.Id);
            #endregion
            return DMain.RunUpdate(strSql.ToString());
        }
        /// <summary>
        /// 依据账户名 更新某元数据的值
        /// </summary>
        /// <param name="Column">元数据名</param>
        /// <param name="value">值</param>
        public bool Update(string Column, object value)
        {
            // Rows are matched by AccountName, not Id. The column name is inserted unquoted, and
            // the value always becomes a quoted string literal, e.g.
            // Update("ScanUnDeliveryOrderCycle", 60) gives update Account set
            // ScanUnDeliveryOrderCycle='60' where AccountName='name'.
            string sql = "update Account set {0}='{1}' where AccountName='{2}'";
            // A null value or a null AccountName throws NullReferenceException before any SQL
            // runs.
            sql = string.Format(sql, Column.Replace("'", "''"), value.ToString().Replace("'", "''"), this.AccountName.Replace("'", "''"));
            return DMain.RunUpdate(sql);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int Id)
        {
            // Deletes the row given by the argument, not this.Id, and does not change this
            // object's fields.
            string strSql = "delete from Account where Id=" + Id;

            return DMain.Run(strSql);
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public bool Delete(List<string> AccountNames)
        {
            // A null or empty list returns false without running any SQL.
            if (AccountNames == null || AccountNames.Count == 0)
            {
                return false;
            }
            // Quotes each name and doubles its inner quotes, with null treated as "": ["a", "b'c",
            // null] becomes 'a', 'b''c', ''. The ToString(',') extension then joins them into the
            // IN list.
            AccountNames = AccountNames.Select(p => "'" + (p == null ? "" : p.Replace("'", "''")) + "'").ToList();
            string strAccountNames = AccountNames.ToString(',');

            string strSql = String.Format("delete from Account where AccountName in ({0})", strAccountNames);


            return DMain.Run(strSql);
        }


        /// <summary>
        /// 想要加载的时候一定要先给Id赋值
        /// </summary>
        public bool Load()
        {
            // A positive Id takes priority over AccountName; with neither set, nothing is queried
            // and the result is false.
            if (this.Id > 0)
            {
                return Load(this.Id);
            }
            if (!string.IsNullOrEmpty(this.AccountName))
            {
                return Load(this.AccountName);
            }
            return false;
        }
        /// <summary>
        /// 根据主键Id自动加载
        /// </summary>
        public bool Load(int Id)
        {
            // Returns false when no row matches or when anything throws, including a row the
            // reader cannot parse; ica is closed in finally on every path.
            ICommonAccess ica = DMain.GetObj();
            try
            {
                string sql = "select * from Account where Id=" + Id;
                DataTable dt = DMain.Get(sql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return false;
                }
                // Fills this instance in place, so fields are overwritten only where the row has
                // usable values.
                DataTableToEntity(dt.Rows[0], this);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                ica.Close();
            }
        }
        /// <summary>
        /// 根据账户名加载一条数据
        /// </summary>
        /// <param name="AccountName">卖家账户名</param>
        public bool Load(string AccountName)
        {
            ICommonAccess ica = DMain.GetObj();
            try
            {
                // Matches the name exactly. A null AccountName throws inside the try and therefore
                // returns false.
                string sql = string.Format("select * from Account where AccountName='{0}'", AccountName.Replace("'", "''"));
                DataTable dt = DMain.Get(sql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return false;
                }
                // If several rows share the name, only the first returned row is used.
                DataTableToEntity(dt.Rows[0], this);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                ica.Close();
            }
        }
        /// <summary>
        /// 用Dt填充实体
        /// </summary>
        public List<Account> DataTableToEntity(System.Data.DataTable dt)
        {
            // A null table gives an empty list rather than null; each row fills its own new
            // Account.
            List<Account> lst = new List<Account>();
            if (dt == null)
            {
                return lst;
            }
            Account account = null;
            foreach (DataRow dr in dt.Rows)
            {
                account = new Account();
                DataTableToEntity(dr, account);
                lst.Add(account);
            }
            return lst;
        }
        /// <summary>
        /// Every column read here must exist in the row, or the DataRow indexer throws
        /// ArgumentException. DBNull cells become "" through ToString, and the empty checks then
        /// keep the field's current value.
        /// </summary>
        private void DataTableToEntity(DataRow dr, Account account)
        {
            if (dr["Id"].ToString() != "")
            {
                account.Id = int.Parse(dr["Id"].ToString());
            }
            if (dr["AccountType"].ToString() != "")
            {
                account.AccountType = int.Parse(dr["AccountType"].ToString());
            }

            // Text columns that are null load as "", not null.
            account.AccountName = dr["AccountName"].ToString();
            account.AccountPassword = dr["AccountPassword"].ToString();
            account.AutoDelivery = dr["AutoDelivery"].ToString() == "1";
            account.ChatToolDelivery = dr["ChatToolDelivery"].ToString() == "1";
            account.RemarkDelivery = dr["RemarkDelivery"].ToString() == "1";
            account.AccountEmailDelivery = dr["AccountEmailDelivery"].ToString() == "1";
            account.MessageBoxEmailDelivery = dr["MessageBoxEmailDelivery"].ToString() == "1";
            if (dr["ScanUnDeliveryOrderCycle"].ToString() != "")
            {
                account.ScanUnDeliveryOrderCycle = int.Parse(dr["ScanUnDeliveryOrderCycle"].ToString());
            }
            account.AutoEvaluate = dr["AutoEvaluate"].ToString() == "1";
            if (dr["NoticeMinimumNumberOfInventory"].ToString() != "")
            {
                account.NoticeMinimumNumberOfInventory = int.Parse(dr["NoticeMinimumNumberOfInventory"].ToString());
            }
            account.InventoryNotice_Software = dr["InventoryNotice_Software"].ToString() == "1";
            if (dr["AddTime"].ToString() != "")
            {
                // DateTime.Parse reads the stored text using the current culture's rules.
                account.AddTime = DateTime.Parse(dr["AddTime"].ToString());
            }
            // 卖家邮箱地址
            account.Email = dr["Email"].ToString();
            // 发报邮箱地址 
            account.Inform_SenderEmail = dr["Inform_SenderEmail"].ToString();
            // 发件人名称
            account.Inform_SenderName = dr["Inform_SenderName"].ToString();
            // 发报邮箱登录用户名
            account.Inform_SenderUserLoginName = dr["Inform_SenderUserLoginName"].ToString();
            // 发报邮箱登录密码
            account.Inform_SenderUserPassword = dr["Inform_SenderUserPassword"].ToString();
            // 发报邮箱SMTP服务器地址
            account.Inform_SenderSMTPServerUrl = dr["Inform_SenderSMTPServerUrl"].ToString();
            // 是否抄送给自己
            account.Inform_CopyToMe = dr["Inform_CopyToMe"].ToString() == "1";

            // 自动好评内容(模板)
            account.EvaluateContent = dr["EvaluateContent"].ToString();
            // An empty column leaves EvaluateType as it was, which is false on a new Account.
            if (dr["EvaluateType"].ToString() != "")
            {
                switch (int.Parse(dr["EvaluateType"].ToString()))
                {
                    // 模板
                    case 1: account.EvaluateType = true;
                        break;
                    // 智能
                    case 2: account.EvaluateType = false;
                        break;
                    // 都不
                    default: account.EvaluateType =null;
                        break;
                }
           
            }
           
            // From here on, each empty numeric column keeps the initializer default, such as 300,
            // 15 or 30.
            if (dr["ScanUnEvaluateOrderCycle"].ToString() != "")
            {
                account.ScanUnEvaluateOrderCycle = int.Parse(dr["ScanUnEvaluateOrderCycle"].ToString());
            }
            if (dr["ScanUnDeliveryOrder_First_Days"].ToString() != "")
            {
                account.ScanUnDeliveryOrder_First_Days = int.Parse(dr["ScanUnDeliveryOrder_First_Days"].ToString());
            }
            if (dr["ScanUnDeliveryOrder_SecondMore_Minute"].ToString() != "")
            {
                account.ScanUnDeliveryOrder_SecondMore_Minute = int.Parse(dr["ScanUnDeliveryOrder_SecondMore_Minute"].ToString());
            }
            if (dr["ScanUnEvaluateOrder_First_Days"].ToString() != "")
            {
                account.ScanUnEvaluateOrder_First_Days = int.Parse(dr["ScanUnEvaluateOrder_First_Days"].ToString());
            }
            if (dr["ScanUnEvaluateOrder_SecondMore_Minute"].ToString() != "")
            {
                account.ScanUnEvaluateOrder_SecondMore_Minute = int.Parse(dr["ScanUnEvaluateOrder_SecondMore_Minute"].ToString());
            }

            // A null column loads as "", and the split accessors treat "" the same as null.
            account.PaipaiLoginParams = dr["PaipaiLoginParams"].ToString();
            account.TaobaoLoginParams = dr["TaobaoLoginParams"].ToString();
        }

        #endregion
        #endregion
    }
}
