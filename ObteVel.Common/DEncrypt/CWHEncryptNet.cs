/*
 * Turns a string into hex text by XOR with an eight-slot key and turns it back. XorEncrypt writes
 * one block per character: a 4-hex-digit key, then a 4-hex-digit XOR result. Random filler pads
 * the count up to a multiple of 8, and the first key slot holds the real length. XorCrevasse reads
 * that length from the first four digits, checks the total size against it and XORs each pair back
 * into a character, skipping the filler.
 */
using System;
using System.Linq;
using System.Text;

namespace ObteVel.Common.DEncrypt
{
    public sealed class CWHEncryptNet
    {
        // 原始字符串长度8倍显示
        private static ushort num8Str = 8;

        private CWHEncryptNet()
        {
        }

        /// <summary>
        /// 异或解密
        /// 服务器端
        /// </summary>
        public static string XorCrevasse(string encrypData)
        {
          
            StringBuilder result = new StringBuilder();
            String strCode = "";
            String strKey = "";
            ushort len = (ushort)encrypData.Length;
            // Eight blocks of eight hex digits is the smallest valid text, so anything under 64
            // characters returns "".
            if (len < num8Str * 8) return "";
            ushort slen = Convert.ToUInt16(encrypData.Substring(0, 4), 16);
            // For example, length 3 pads to 8 blocks, so the text must be exactly 8*8 = 64
            // characters. Any other size returns "".
            if ((len != ((slen + num8Str - 1) / num8Str * num8Str * 8))) return "";
            for (int i = 0; i < slen; i++)
            {
                strCode = "";
                // Block i holds its key at offset i*8 and its XOR result at i*8+4. Only the first
                // slen blocks are decoded.
                strKey = encrypData.Substring(i * 8, 4);
                strCode = encrypData.Substring( i * 8 + 4, 4);
               

                // Non-hex text here makes Convert.ToUInt16 throw FormatException.
                ushort scode = Convert.ToUInt16(strCode, 16);
                ushort skey = Convert.ToUInt16(strKey, 16);
                result.Append((char)(scode ^ skey));
            }
            return result.ToString();
        }

        /// <summary>
        /// 异或加密
        /// 客户端
        /// </summary>
        public static string XorEncrypt(string sourceData)
        {
            ushort[] Datas = new ushort[num8Str];
            // Slot 0 is the length, so the first block begins with it in plain hex for
            // XorCrevasse.
            Datas[0] = (ushort)sourceData.Length;
            StringBuilder result = new StringBuilder();

            Random rd = new Random();
            for (int i = 1; i < Datas.Length; ++i)
            {
                Datas[i] = (ushort)(rd.Next(0, 65535) % 65535);
            }
            // Rounds the length up to a multiple of 8: 3 gives 8, 8 gives 8 and 9 gives 16.
            ushort xorstrLen = (ushort)((Datas[0] + num8Str - 1) / num8Str * num8Str);
            ushort sourceCode;
            for (ushort i = 0; i < xorstrLen; ++i)
            {

                if (i < Datas[0])
                {
                    sourceCode = (ushort)(sourceData[i] ^ Datas[i % num8Str]);
                }
                else
                {
                    // Padding blocks hold random values that XorCrevasse never reads.
                    sourceCode = (ushort)((Datas[i % num8Str] ^ (ushort)(rd.Next(0, 65535) % 65535)));
                }
                result.Append(Datas[i % num8Str].ToString("x4")).Append(sourceCode.ToString("x4"));
            }
            return result.ToString();
        }
    }
}
