/*
 * Builds a MAC address string from the first network interface that is up, is not loopback and has
 * a non-empty address, taken in the order the system lists them.
 */
using System.Net.NetworkInformation;
using System.Text;

namespace ObteVel.Common
{
    /// <summary>
    /// 游戏请求相关的环境信息
    /// </summary>
    public class GameRequest
    {
        /// <summary>
        /// 获取本机（服务器）网卡的MAC地址，用作注册机器码
        /// </summary>
        /// <returns>第一块已启用的非回环网卡的MAC，格式 XX-XX-XX-XX-XX-XX；没有时为空串</returns>
        public static string GetNetworkMAC()
        {
            try
            {
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Down adapters are skipped, so the result can change as adapters go up or
                    // down.
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback || adapter.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }
                    byte[] bytes = adapter.GetPhysicalAddress().GetAddressBytes();
                    if (bytes.Length == 0)
                    {
                        continue;
                    }
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        // A dash goes before every byte but the first: bytes 00 1A 2B give
                        // "00-1A-2B".
                        if (i > 0)
                        {
                            sb.Append('-');
                        }
                        sb.Append(bytes[i].ToString("X2"));
                    }
                    return sb.ToString();
                }
            }
            catch (NetworkInformationException)
            {
            }
            // Reached when no adapter qualifies or when listing them throws
            // NetworkInformationException.
            return string.Empty;
        }
    }
}
