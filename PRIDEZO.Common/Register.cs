/*
 * Checks a registration code against the current machine. A machine identifier is taken from the
 * first source that yields one: disk serial, then BIOS serial, then network adapter MAC, then a
 * year-seeded random number. It is fitted to exactly 20 bytes, and CheckRegisterCode decodes the
 * Base64 code and passes both to DSACrypto.DSAVerifyHash with "SHA1". A null return means the code
 * matched; any other return is the error text to show.
 */
using System.Management;

namespace PRIDEZO.Common
{
    public class Register
    {
        /// <summary>
        /// 验证注册
        /// </summary>
        /// <param name="RegisterCode"></param>
        /// <returns></returns>
        public static string CheckRegisterCode(string RegisterCode)
        {
            // The 20-byte length matches a SHA-1 digest, the algorithm named in the verify call
            // below.
            var machineCode = GetMachineCode3();
            byte[] serialNumber = null; 
            try
            {
                // Invalid Base64 throws FormatException and a null code throws
                // ArgumentNullException. The bare catch turns both into the malformed-code
                // message.
                serialNumber = System.Convert.FromBase64String(RegisterCode);
            }
            catch { return "“序列号”不正确！不符合规则！"; }
            bool certivicted = DSACrypto.DSAVerifyHash(machineCode, serialNumber, "SHA1");
            if (certivicted == false)
            {
                return "“序列号”不正确！";
            }
            else
            {
                return null ;
            }
        }

        /// <summary>
        /// 获取机器码,三者取一
        /// </summary>
        /// <returns></returns>
        public static string GetMachineCode1()
        {
            string machine = GetDiskID();
            if (machine == null)
            {
                machine = GetBIOS();
            }
            if (machine == null)
            {
                machine = GetMac();
            }
            if (machine == null)
            {
                // The Random is seeded with the current year, so every run within one calendar
                // year produces the same "RAND:" value. Next(10000, 99999) gives five digits from
                // 10000 to 99998.
                System.Random r = new System.Random(System.DateTime.Now.Year);
                machine = "RAND:" + r.Next(10000, 99999);
            }
            return machine;
        }

        /// <summary>
        /// 采用array-of-byte表示广义的机器码
        /// </summary>
        /// <returns></returns>
        public static string GetMachineCode2()
        {
            string machine = GetMachineCode1();
            if (machine == null)
            {
                return null;
            }
            byte[] data = System.Text.Encoding.UTF8.GetBytes(machine);
            return System.Convert.ToBase64String(data);
        }

        /// <summary>
        /// 采用array-of-byte表示广义的机器码
        /// </summary>
        /// <returns></returns>
        public static byte[] GetMachineCode3()
        {
            string machine = GetMachineCode1();
            byte[] data = System.Text.Encoding.UTF8.GetBytes(machine);
            // Longer codes keep their last 20 bytes, and shorter ones are left-padded with zero
            // bytes. For example, "DISK:ABC" is 8 bytes, so it lands in positions 12 to 19 after
            // 12 zeros.
            if (data.Length == 20)
            {
                return data;
            }
            if (data.Length > 20)
            {
                //截取后20字节
                byte[] result = new byte[20];
                // For a 25-byte code, i runs from 5 to 24 and writes result[0] to result[19],
                // dropping the first 5 bytes.
                for (int i = data.Length - 20; i < data.Length; i++)
                {
                    result[i + 20 - data.Length] = data[i];
                }
                return result;
            }
            else
            {
                //加0
                byte[] result = new byte[20];
                int index = 20 - data.Length;
                for (int i = index; i < 20; i++)
                {
                    result[i] = data[i - index];
                }
                return result;
            }
        }
        /// <summary>
        /// 获取硬盘卷标号 DiskSerNum
        /// </summary>
        public static string GetDiskID()
        {
            try
            {
                // Only the first Win32_PhysicalMedia instance is read. Any exception, including a
                // null SerialNumber value, returns null so the caller moves on to the BIOS.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                string sDisName = string.Empty;
                foreach (ManagementObject mo in searcher.Get())
                {
                    sDisName = mo.Properties["SerialNumber"].Value.ToString().Trim();
                    break;
                }
                return string.IsNullOrEmpty(sDisName) ? null : "DISK:" + sDisName;
            }
            catch
            {
                return null;
            }
        }


        private static string GetBIOS()
        {
            //WMI获取主板的BIOS
            string biosNumber = string.Empty;
            // There is no try/catch here, so WMI errors propagate out of GetMachineCode1. With
            // several instances, the last one's serial wins.
            ManagementClass biosClass = new ManagementClass("Win32_BIOS");
            ManagementObjectCollection cimobject1 = biosClass.GetInstances();
            foreach (ManagementObject o in cimobject1)
            {
                biosNumber = o.Properties["SerialNumber"].Value.ToString();
            }
            if (string.IsNullOrEmpty(biosNumber))
            {
                return null;
            }
            return "BIOS:" + biosNumber;
        }

        private static string GetMac()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            int i = 0;
            foreach (ManagementObject mo in moc)
            {
                i++;
                // Returns the MAC of the first adapter whose IPEnabled flag is true, prefixed
                // "MAC:".
                if ((bool)mo["IPEnabled"])
                {
                    return "MAC:" + mo["MacAddress"].ToString();
                }
            }
            return null;
        }
    }
}
