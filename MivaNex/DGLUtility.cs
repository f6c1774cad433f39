/*
 * Reduces a URL to its root domain. The host is parsed with Uri and a trailing space is added as
 * an end marker. The first matching suffix from a fixed list is then stripped, and the original
 * host is cut after the last dot left in the stripped text. Input that Uri rejects yields an empty
 * string.
 */
using System;

namespace MivaNex
{
    public class DGLUtility
    {

        /// <summary>
        /// 获取根域名
        /// </summary>
        /// <returns></returns>
        public static string GetDomain(string url)
        {
            //ex: http://www.baidu.com/##ssss

            string LastDomain = "";
            Uri iHost = null;
            try
            {
                iHost = new Uri(url);
                LastDomain = iHost.Host + " ";//规范传入的URL
            }
            catch (Exception)
            {
                return "";
            }
            //ex: www.baidu.com

            string[] DomainSuffix = new string[] {  ".com.cn",".edu.cn",".net.cn",".org.cn",".co.uk",".ac.cn",".gov.cn",
                                                                                        ".ac",".ag",".am",
                                                                                        ".at",".be",".biz",".bz",
                                                                                        ".cc",".cn",".com",".co",
                                                                                        ".de",".date",".es",".eu",
                                                                                        ".edu",".fm",".fyi",".faith",
                                                                                        ".gs",".hk",".in",".info",
                                                                                        ".io",".it",".il",".jp",
                                                                                        ".la",".li",".love",".md",
                                                                                        ".ms",".mobi",".name",".net",
                                                                                        ".nl",".nu",".nz",".org",
                                                                                        ".one",".ooo",".online",".pl",
                                                                                        ".pw",".pro",".ru",".sc",
                                                                                        ".se",".sg",".sh",".space",
                                                                                        ".site",".tc",".tk",".top",
                                                                                        ".tv",".tw",".tech",".us",
                                                                                        ".uk",".vc",".vg",".ws",
                                                                                        ".win",".wang",".website",".xyz" };

            // List order matters: compound suffixes such as ".com.cn" come before ".cn" and
            // ".com", so the longer one is removed first; only the first match is stripped.
            foreach (string item in DomainSuffix)
            {

                string NewSuffix = item + " ";
                if (LastDomain.IndexOf(NewSuffix) != -1)
                {
                    LastDomain = LastDomain.Replace(NewSuffix, string.Empty);
                    break;
                }
            }
            //ex: www.baidu

            int X = LastDomain.LastIndexOf(".");

            LastDomain = iHost.Host.Substring(X + 1);

            //ex: baidu.com

            return LastDomain;
        }
    }
}
