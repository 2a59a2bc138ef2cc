using System;
using System.Globalization;
using System.Net;
using System.Text;

namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// IPv4 addresses as ints: the address bytes read in BitConverter order.
    /// </summary>
    public static class ConvertIp
    {
        public static int ToInt(byte[] addr)
        {
            return BitConverter.ToInt32(addr, 0);
        }

        public static int ToInt(IPAddress addr)
        {
            return ToInt(addr.GetAddressBytes());
        }

        public static byte[] ToByteArray(int addr)
        {
            return BitConverter.GetBytes(addr);
        }

        public static string ToString(int addr)
        {
            return ToString(ToByteArray(addr));
        }

        public static string ToString(byte[] addr)
        {
            return new IPAddress(addr).ToString();
        }
    }

    /// <summary>
    /// MAC addresses as text such as 00-80-45-01-02-03.
    /// </summary>
    public static class ConvertMAC
    {
        /// <summary>
        /// Null for an empty or unreadable text.
        /// </summary>
        public static byte[] ToByteArry(string mac)
        {
            if (string.IsNullOrEmpty(mac))
            {
                return null;
            }
            string[] parts = mac.Trim().Split('-', ':');
            if (6 != parts.Length)
            {
                return null;
            }
            byte[] bytes = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                if (!byte.TryParse(parts[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i]))
                {
                    return null;
                }
            }
            return bytes;
        }

        public static string ToString(byte[] mac, string separator)
        {
            if (null == mac)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            foreach (byte b in mac)
            {
                if (0 < sb.Length) sb.Append(separator);
                sb.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Checks of entered parameters.
    /// </summary>
    public static class CheckParam
    {
        /// <summary>
        /// 0 when ipAddr is a usable unicast host address: not 0.x.x.x, not multicast or above.
        /// A nonzero subnetMask also refuses the subnet's network and broadcast addresses, a
        /// nonzero defaultGateway must lie in that subnet, and a nonzero hostCheck refuses a last
        /// octet of 0 or 255. -1 otherwise.
        /// </summary>
        public static int IpValid(int ipAddr, int subnetMask, int defaultGateway, int hostCheck)
        {
            byte[] bytes = ConvertIp.ToByteArray(ipAddr);
            if (0 == bytes[0] || 224 <= bytes[0])
            {
                return -1;
            }
            if (0 != hostCheck && (0 == bytes[3] || 255 == bytes[3]))
            {
                return -1;
            }
            if (0 != subnetMask)
            {
                int nHost = ipAddr & ~subnetMask;
                if (0 == nHost || ~subnetMask == nHost)
                {
                    return -1;
                }
                if (0 != defaultGateway && (defaultGateway & subnetMask) != (ipAddr & subnetMask))
                {
                    return -1;
                }
            }
            return 0;
        }
    }
}
