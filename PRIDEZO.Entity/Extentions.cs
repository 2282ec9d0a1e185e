/*
 * Formats a list of ChargeCard objects as one string of card numbers and passwords, numbering them
 * when there is more than one.
 */
using System;
using System.Text;
using System.Collections.Generic;


namespace PRIDEZO.Entity
{
    public static class Extentions
    {
        /// <summary>
        /// 列表转化成字符串
        /// </summary>
        /// <param name="list"></param>
        /// <param name="splitString">分隔符</param>
        /// <returns></returns>
        public static string ToStr<T>(this List<T> list,string splitString) where T : ChargeCard
        {
            // Null or empty gives an empty string, and a single card is written without a number
            // or separator.
            if (list == null || list.Count == 0)
            {
                return string.Empty;
            }
            else if (list.Count == 1)
            {
                return string.Format("卡号：{0}卡密：{1}", list[0].CardNo, list[0].CardPassword);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                // Each entry starts with splitString and is numbered from 1, and the first
                // separator is then cut. With ";" and cards A/a and B/b this gives
                // 卡号1：A卡密1：a;卡号2：B卡密2：b. A null splitString throws at StartsWith.
                for (int i = 0; i < list.Count; i++)
                {
                    sb.Append(string.Format("{3}卡号{2}：{0}卡密{2}：{1}", list[i].CardNo, list[i].CardPassword,i+1,splitString));
                }
                string s = sb.ToString();
                if (s.StartsWith(splitString))
                {
                    s = s.Remove(0, splitString.Length);
                }
                return s;
            }
        }

   }
}
