/*
 * Converts a string into a reversible text token and back: UTF-8 bytes are Base64-encoded,
 * prefixed with a fixed marker, and the filter characters are swapped for brace tokens; Decode
 * reverses these steps.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PRIDEZO.Common
{
    public class CommonCrypto
    {
        private static readonly string[,] filter = new string[9, 2]
        {
            {"+","{0001}"},
			{"/","{0002}"},
			{"=","{0003}"},
			{"?","{0004}"},
			{"_","{0005}"},
			{"-","{0006}"},
			{".","{0007}"},
			{"*","{0008}"},
			{"!","{0009}"}
		};

        public static string Encode(string str)
        {
            byte[] encbuff = System.Text.Encoding.UTF8.GetBytes(str);
            string ecryptstring = Convert.ToBase64String(encbuff);

            ecryptstring = "KUAIFAENCODE001" + ecryptstring;

            // Length counts all 18 cells, so half is the 9 rows; e.g. "?" becomes "Pw==", then
            // "Pw{0003}{0003}".
            for (int i = 0; i < filter.Length / 2; i++)
            {
                ecryptstring = ecryptstring.Replace(filter[i, 0], filter[i, 1]);
            }
            return ecryptstring;
        }

        public static string Decode(string str)
        {
            // Drops the marker's length without checking it is there; shorter input throws.
            str = str.Remove(0, "KUAIFAENCODE001".Length);
            for (int i = 0; i < filter.Length / 2; i++)
            {
                str = str.Replace(filter[i, 1], filter[i, 0]);
            }
            byte[] decbuff = Convert.FromBase64String(str);
            string decryptstring = System.Text.Encoding.UTF8.GetString(decbuff);
            return decryptstring;
        }
    }
}
