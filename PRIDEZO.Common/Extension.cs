/*
 * Adds helpers for joining lists into delimited text, parsing integers and finding a largest
 * value. The char overload of ToString forwards to the string overload. Every join method writes
 * the separator before each item and then strips the leading one. Failure and empty cases return a
 * sentinel (an empty string or int.MinValue) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PRIDEZO.Common.Inform;

namespace PRIDEZO.Common
{
    public static class Extension
    {
        #region string ToString(this List<T> list, char chr)
        /// <summary>
        /// 将List<T>转换为指定分隔符分隔的字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="splitString">分隔符</param>
        /// <returns></returns>
        public static string ToString<T>(this List<T> list, char splitChar)
        {
            return ToString(list, splitChar.ToString());
        }
        #endregion
        #region string ToString(this List<T> list, string splitString)
        /// <summary>
        /// 将List<T>转换为指定分隔符分隔的字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="splitString">分隔符</param>
        /// <returns></returns>
        public static string ToString<T>(this List<T> list, string splitString)
        {
            // Null and empty lists give an empty string, and a null item throws at
            // item.ToString().
            if (list == null || list.Count == 0)
            {
                return string.Empty;
            }
            System.Text.StringBuilder str = new StringBuilder();
            foreach (T item in list)
            {
                str.Append(splitString);
                str.Append(item.ToString());

            }
            // For [1,2,3] and "," the builder holds ",1,2,3"; removing the first separator's
            // length leaves "1,2,3".
            return str.Remove(0, splitString.Length).ToString();
        }
        #endregion

        #region int ToInt(this string str)
        public static int ToInt(this string str)
        {
            int i = int.MinValue;
            // Parse failure, including null input, yields int.MinValue, so an input of
            // "-2147483648" cannot be told apart from a failure. "42" gives 42.
            if (int.TryParse(str, out i) == true) { return i; }
            return int.MinValue;
        }
        #endregion

        #region string ListToString<T>(List<T> list, string splitString)
        /// <summary>
        /// 将List<T>转换为指定分隔符分隔的字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="splitString">分隔符</param>
        /// <returns></returns>
        public static string ListToString<T>(List<T> list, string splitString)
        {
            if (list == null)
            {
                return string.Empty;
            }
            System.Text.StringBuilder str = new StringBuilder();
            foreach (T item in list)
            {
                str.Append(splitString);
                str.Append(item.ToString());

            }
            string result = str.ToString();
            // An empty list gives "" here. Otherwise the result always starts with the separator,
            // which is then removed.
            if (result.StartsWith(splitString))
            {
                result = result.Remove(0, splitString.Length);
            }
            return result;
        }
        #endregion

        #region public static int GetMax<T>(List<int> list)
        public static int GetMax<T>(List<int> list)
        {
            if (list == null || list.Count == 0 )
            { return int.MinValue; }
            int index=0;
            // Keeps the index of the first largest element: [3,7,7,2] settles on index 1 and
            // returns 7. A null or empty list returns int.MinValue.
            for (int i = 1; i < list.Count; i++)
            {
                if (list[i] > list[index])
                {
                    index = i;
                }
            }
            return list[index];
        }

        #endregion

        public static string InformReceiverToString<T>(List<InformReceiver> list, string splitString) where T : InformReceiver
        { 
             System.Text.StringBuilder str = new StringBuilder();
             foreach (InformReceiver i in list)
            { 
            // Each element is cast to T, which throws InvalidCastException if one is not a T.
            // Because ToString is virtual, the element's own override formats it. A null list
            // throws at the foreach.
            T item=(T)i;
                str.Append(splitString);
                str.Append(item.ToString());
            }
             string result = str.ToString();
             if (result.StartsWith(splitString))
             {
                 result = result.Remove(0, splitString.Length);
             }
             return result;
        
        }
    }
}
