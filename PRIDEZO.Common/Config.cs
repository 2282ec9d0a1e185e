/*
 * Reads and writes application settings kept in a SQLite Config table under the program's
 * Config\data folder. GetConfig(key) loads all key/value rows into memory on first use, and
 * SetConfig drops that cache whenever it writes a value. The base directory, the Config folder
 * path and both connection strings are each built once and then reused. A randomly generated
 * database password is stored TripleDES-encrypted, through TripleDESCrypto, in a BinaryFormatter
 * file Config.dat, which ReadObject and SaveObject read and write in the same folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DBUtility.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PRIDEZO.Common
{
    public class Config
    {
        #region 从数据库中获得Key对应的Value
        /// <summary>
        /// Cache of every Config row, keyed by Key. Null means not loaded yet, and SetConfig resets
        /// it to null so the next GetConfig re-reads the table.
        /// </summary>
        private static Dictionary<string, string> dic;
        public static string GetConfig(string key)
        {
            if (dic == null)
            {
                // Rows go into a local dictionary that is published to dic only after all of them
                // load. A null table or a failure part-way leaves the cache unset, so the next
                // call queries again.
                Dictionary<string, string> loaded = new Dictionary<string, string>();
                ICommonAccess access = DataFactory.GetInstance(DataProvider.SQLite, GetConnectionString());
                access.CommandString = "select * from Config order by Id asc";
                DataTable table = access.GetDataTable();
                if (table == null)
                {
                    return null;
                }
                foreach (DataRow r in table.Rows)
                {
                    // Dictionary.Add throws on a repeated Key value, which aborts the whole load.
                    loaded.Add(r["Key"].ToString(), r["Value"].ToString());
                }
                dic = loaded;
            }
            // A key that is not in the table throws KeyNotFoundException instead of returning
            // null.
            return dic[key];
        }
        #endregion

        #region 获取当前工作目录
        private static string _currentDirectoryPath = null;
        /// <summary>
        /// 获取当前工作目录
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentDirectoryPath()
        {
            if (_currentDirectoryPath == null)
            {
                string result = System.AppDomain.CurrentDomain.BaseDirectory;
                // Guarantees a trailing backslash so the folder names appended by the other path
                // methods join correctly; for example, C:\App becomes C:\App\.
                if (result.EndsWith("\\") == false)
                {
                    result = result + "\\";
                }
                _currentDirectoryPath = result;
            }
            return _currentDirectoryPath;

        }
        #endregion

        #region 获取配置文件目录
        /// <summary>
        /// 获取配置文件目录
        /// </summary>
        /// <returns></returns>
        public static string GetConfigDirectoryPath()
        {
            // With the example above this gives C:\App\Config\, the folder holding data\db.s3db,
            // data\Log.s3db and Config.dat.
            return GetCurrentDirectoryPath() + @"Config" + @"\";
        }
        #endregion

        #region GetConfig(string key, out string description)
        public static string GetConfig(string key, out string description)
        {
            ICommonAccess access = DataFactory.GetInstance(DataProvider.SQLite, GetConnectionString());
            // Single quotes in the key are doubled so the key stays inside the SQL literal, and a
            // null key becomes an empty string. This overload always queries the database and
            // ignores the cache.
            access.CommandString = "select * from Config where [key]='" + (key ?? "").Replace("'", "''") + "'";
            DataTable table = access.GetDataTable();
            if (table == null || table.Rows.Count == 0)
            {
                description = null;
                return null;
            }
            description = table.Rows[0]["Description"].ToString();
            return table.Rows[0]["Value"].ToString();
        }
        #endregion

        #region SetConfig(string key, string value)
        /// <summary>
        /// 为配置文件设置参数
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">需要设置(修改)的值</param>
        /// <returns>修改成功返回true,修改失败返回false</returns>
        public static bool SetConfig(string key, string value)
        {
            // The cache is cleared before writing so that a later GetConfig reloads the changed
            // value.
            dic = null;
            if (key == null)
            {
                key = "";
            }
            if (value == null)
            {
                value = "";
            }
            ICommonAccess access = DataFactory.GetInstance(DataProvider.SQLite, GetConnectionString());
            access.CommandString = string.Format("update Config set value='{0}' where [key]='{1}'", value.Replace("'", "''"), key.Replace("'", "''"));
            int i = access.RunSql();
            // Only -1 from RunSql counts as failure. Any other result, whatever the number of rows
            // updated, returns true.
            if (i == -1)
            {
                return false;
            }
            return true;

        }
        #endregion

        #region 获得数据库连接字符串
        private static string _connectionString = null;
        public static string GetConnectionString()
        {
            if (_connectionString == null)
            {
                _connectionString = @"Data Source=" + GetConfigDirectoryPath() + @"data\db.s3db;Version=3;";
            }
            return _connectionString;
        }
        #endregion

        #region 获得Log数据库连接字符串
        private static string _logconnectionstring = null;
        public static string GetLogConnectionString()
        {
            if (_logconnectionstring == null)
            {
                _logconnectionstring = @"Data Source=" + GetConfigDirectoryPath() + @"data\Log.s3db;Version=3;";
            }
            return _logconnectionstring;
        }
        #endregion

        #region 数据库密码
        public static string GetDBPassword()
        {
            // Throws if Config.dat is missing or holds no DBPassword entry. If the file holds some
            // other type, the as-cast gives null and the indexer on it throws.
            return TripleDESCrypto.DecryptText((Config.ReadObject("Config.dat") as Dictionary<string, string>)["DBPassword"]);
        }
        public static bool SetDBPassword()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            var r = new System.Security.Cryptography.RNGCryptoServiceProvider();
            int Length = Const.Varchar.Length;
            string password = string.Empty;
            byte[] buffer = new byte[4];
            for (int i = 0; i < 16; i++)
            {
                r.GetBytes(buffer);
                // Each of the 16 characters comes from a fresh 4-byte random unsigned integer
                // taken modulo the length of Const.Varchar (78). For example, 1000 % 78 = 64 picks
                // the 65th character.
                password += Const.Varchar[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)Length)];
            }
            password=TripleDESCrypto.EncryptText(password);
            dict.Add("DBPassword", password);
            try
            {
                // SaveObject recreates Config.dat holding only this entry. Any exception from
                // saving returns false instead of propagating.
                Config.SaveObject(dict, "Config.dat");
                return true;
            }
            catch {return false;}
        }
        #endregion



        #region ReadObject(string path)

        public static object ReadObject(string path)
        {
            // The path is relative to the Config folder, and a missing file throws. The read-share
            // flag lets other readers open the file at the same time.
            using (FileStream fs = new FileStream(Config.GetConfigDirectoryPath()+path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BinaryFormatter bf = new BinaryFormatter();
                return bf.Deserialize(fs);
            }
        }
        #endregion

        #region SaveObject(object o, string path)
        /// <summary>
        /// 保存对象
        /// </summary>
        /// <param name="o"></param>
        /// <param name="path"></param>
        public static void SaveObject(object o, string path)
        {
            // FileMode.Create replaces any existing file, so the saved object becomes its only
            // content.
            FileStream fs = new FileStream(Config.GetConfigDirectoryPath() + path, FileMode.Create);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(fs, o);
            fs.Close();
        }
        #endregion

    }
}
