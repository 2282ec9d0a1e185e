using System;
using System.Collections.Generic;

namespace PRIDEZO.Common
{
    /// <summary>
    /// 此类保存常量
    /// </summary>
    public class Const
    {
        /// <summary>
        /// 初始化默认的时间
        /// </summary>
		public readonly static DateTime DateTimeDefaultValue = DateTime.Parse("1900-1-1 0:0:0");
        /// <summary>
        /// 字母、数字及一般的常用的符号
        /// </summary>
        public const string Varchar = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789`-=~!@#$%^&*()_+";
        /// <summary>
        /// 字母及一般的常用的符号
        /// </summary>
        public const string Varchar_NoDigital = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ`-=~!@#$%^&*()_+";
        /// <summary>
        /// 邮箱SMTP服务器列表
        /// </summary>
        public static readonly Dictionary<string, string> SMTPServers = new Dictionary<string, string>()
        {
            { "163.com", "smtp.163.com" },
            { "vip.163.com", "smtp.vip.163.com" },
            { "126.com", "smtp.vip.126.com" },
            { "yeah.net", "smtp.yeah.net" },
            { "sina.com", "smtp.sina.com" },
            { "vip.sina.com", "smtp.vip.sina.com" },
            { "yahoo.cn", "smtp.mail.yahoo.cn" },
            { "sohu.com", "smtp.sohu.com" },
            { "gmail.com", "smtp.gmail.com" },
            { "qq.com", "smtp.qq.com" },
        };
    }
}
