/*
 * Derives a 29-character license key from a domain name. The domain's UTF-16 bytes are hashed with
 * SHA-1, and the first 25 hex digits are each shifted by a per-code offset and kept within digit
 * or letter codes. The result is then grouped into five dash-joined blocks. Besides the domain,
 * the class holds three scratch arrays that getLicenseKey refills on every call, so concurrent
 * calls on one instance share that state.
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace MivaNex
{
    public class DGLCore
    {
        /// <summary>
        /// 域名
        /// </summary>
        public string DomainName
        {
            get { return _Domain; }
            set { _Domain = value; }
        }


        /// <summary>
        /// Key input when DomainName is never set; the key depends only on this value, so equal
        /// domains give equal keys.
        /// </summary>
        private string _Domain = "localhost";
        private int[] intCode = new int[127];//用户存储ASCII码
        /// <summary>
        /// Both 26-slot arrays are used from index 1 to 25; slot 0 is never written, leaving 25
        /// positions for the 25 hash digits.
        /// </summary>
        private int[] intNumber = new int[26];//存储用户产生的序列号码
        private char[] Charcode = new char[26];//存储机器码的字符型数组

        /// <summary>
        /// 取机器码
        /// </summary>
        /// <returns></returns>
        private string getMathineNum()
        {
            string Mnum = string.Empty;
            //结合域名产生机器唯一标识

            //将域名转化为字节  
            byte[] result = Encoding.Unicode.GetBytes(_Domain);  

            //SHA1加密  
            SHA1 sha = new SHA1CryptoServiceProvider();
            // SHA-1 yields 20 bytes, which format to 40 hex digits (uppercase 0-9 and A-F); only
            // the first 25 are kept as the machine code.
            byte[] output = sha.ComputeHash(result);

            //进制转换,获取SHA1值  
            Mnum = BitConverter.ToString(output).Replace("-", "").Substring(0, 25);

            return Mnum;
        }

        /// <summary>
        /// 设置ASCII编码的数值
        /// </summary>
        private void setIntCode()
        {
            for (int i = 1; i < intCode.Length; i++)
            {
                // Entry 0 stays 0. Example: code 65 ('A') gets 65 % 9 = 2.
                intCode[i] = i % 9;
            }
        }

        /// <summary>
        /// 获取授权码
        /// </summary>
        /// <returns></returns>
        public string getLicenseKey()
        {
            setIntCode();


            //将机器码的每一位字母存入机器码的字符型数组
            for (int i = 1; i < Charcode.Length; i++)
            {
                // The hash is recomputed on each of the 25 iterations; hash character i-1 lands in
                // slot i to match the 1-based loops below.
                Charcode[i] = Convert.ToChar(getMathineNum().Substring(i - 1, 1));
            }
            //产生注册码
            for (int i = 1; i < intNumber.Length; i++)
            {
                // Adds the table offset to the character's own code: '0' (48) becomes 48+3 = 51
                // ('3'), and 'F' (70) becomes 70+7 = 77 ('M').
                intNumber[i] = intCode[Convert.ToInt32(Charcode[i])] + Convert.ToInt32(Charcode[i]);
            }

            //提取注册码
            string strNumber = "";
            for (int i = 1; i < intNumber.Length; i++)
            {
                // Sums already in a digit or letter range are kept. Others are lowered by 10 above
                // 'z' or by 9 otherwise: '9' gives 57+3 = 60, which falls through to 60-9 = 51
                // ('3').
                if (intNumber[i] >= 48 && intNumber[i] <= 57)
                {
                    strNumber += Convert.ToChar(intNumber[i]).ToString();
                    continue;
                }
                if (intNumber[i] >= 65 && intNumber[i] <= 90)
                {
                    strNumber += Convert.ToChar(intNumber[i]).ToString();
                    continue;
                }
                if (intNumber[i] >= 97 && intNumber[i] <= 122)
                {
                    strNumber += Convert.ToChar(intNumber[i]).ToString();
                    continue;
                }
                if (intNumber[i] > 122)
                {
                    strNumber += Convert.ToChar(intNumber[i] - 10).ToString();
                    continue;
                }
                strNumber += Convert.ToChar(intNumber[i] - 9).ToString();
            }

            // One character is appended per slot, so the string is always 25 long here and
            // formatting never returns empty.
            strNumber = LicenseFormat(strNumber);


            return strNumber;
        }

        private string LicenseFormat(string License)
        {
            string str = "";
            // Any other length returns an empty string.
            if (License.Length == 25)
            {
                for (int i = 0; i < License.Length; i = i + 5)//将左右好每5位的字符加上一个"-"供以后拼接使用
                {
                    str = str + License.Substring(i, 5);
                    // A dash follows blocks starting at i = 0, 5, 10 and 15 but not 20, giving
                    // XXXXX-XXXXX-XXXXX-XXXXX-XXXXX.
                    if (i + 5 < License.Length - 1)
                    {
                        str = str + "-";
                    }
                }
            }
            return str;
        }

    }
}
