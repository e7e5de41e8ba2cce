using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// デバイス情報の収集
    /// </summary>
    public static class ClientData
    {
        /// <summary>
        /// SK1-31x 検索用のネットワークインタフェースの調査
        /// </summary>
        /// <param name="adaptor_table">ネットワークインタフェース名</param>
        /// <param name="ip_table">ネットワークアドレス</param>
        /// <returns>ネットワークインータフェースの数</returns>
        public static int search_sk1_adaptor(ref string[] adaptor_table, ref IPAddress[] ip_table)
        {
            // Each interface fills one slot in both tables by index, so both arrays must hold at
            // least as many entries as there are interfaces on the machine.
            NetworkInterface[] list = NetworkInterface.GetAllNetworkInterfaces();
            int i = 0;

            foreach (NetworkInterface inf in list)
            {
                IPInterfaceProperties props = inf.GetIPProperties();
                adaptor_table[i] = inf.Name;
                // The first IPv4 address is kept, since the subnet scan builds IPv4 addresses from
                // it. An interface with none gets a null slot, which keeps the two tables aligned
                // by index.
                ip_table[i] = null;
                foreach (UnicastIPAddressInformation ua in props.UnicastAddresses)
                {
                    if (ua.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ip_table[i] = ua.Address;
                        break;
                    }
                }
                i++;
            }
            // The count returned is every interface, including those stored with a null address.
            return (i);
        }

        /// <summary>
        /// 指定したIPアドレスのPINGで応答がある（接続されている）アドレスの検出
        /// </summary>
        /// <param name="base_ip">ベースアドレス</param>
        /// <param name="ip">情報記憶領域</param>
        /// <returns>見つかったアドレスの数</returns>
        public static int chk_ipadd(Byte[] base_ip, string[] ip)
        {
            int count = 0;
            var addr = "";
            Ping ping = new Ping();

            // Host part runs 1 to 254, skipping 0 and 255, so at most 254 addresses can be
            // recorded and the caller's array needs that many slots.
            for (var i = 1; i < 255; i++)  // ベースアドレスは不明なのでログ上げ
            {
                // This writes into the caller's array, so its last byte is left at 254 when the
                // scan ends.
                base_ip[3] = ((Byte)i);
                addr = base_ip[0].ToString() + "."
                      + base_ip[1].ToString() + "."
                      + base_ip[2].ToString() + "."
                      + base_ip[3].ToString();
                try
                {
                    // A timeout of 1 ms is the smallest that lets a reply arrive; with 0 the ping
                    // does not wait at all and every reply is TimedOut.
                    var reply = ping.Send(addr, 1);
                    if (reply.Status == IPStatus.Success)
                    {
                        ip[count++] = addr;
                    }
                }
                catch (Exception ex)
                {
                    // A ping that throws is treated as no reply, so the scan goes on with the next
                    // address.
                    continue;
                }
            }
            ping.Dispose();
            return (count);
        }

        /// <summary>
        /// SK1-31xのネットワークアドレスの調査
        /// </summary>
        /// <param name="my_ip">指定したアドレス</param>
        /// <param name="ip_table">見つかったIPアドレス</param>
        /// <returns>見つかったIPアドレスの数</returns>
        public static int search_sk1_ipaddress(IPAddress my_ip, ref string[] ip_table, int port)
        {
            int replied;
            int found;
            // Holds up to 256 ping replies, more than the 254 the scan can return.
            string[] replied_ips = new string[256];

            if (my_ip == null)
            {
                return (0);
            }
            // Only the first three bytes of the given address matter; the scan replaces the last
            // one.
            replied = chk_ipadd(my_ip.GetAddressBytes(), replied_ips);
            for (int i = found = 0; i < replied; i++)
            {
                // Only hosts that answered the ping get a port test, so a host that blocks ping is
                // never reported.
                if (chk_port(replied_ips[i], port))
                {
                    ip_table[found++] = replied_ips[i];
                }
            }
            return (found);
        }

        /// <summary>
        /// TCPポートの存在チェック（バインド済みのアドレスかどうか）
        /// </summary>
        /// <param name="host">チェックするアドレス</param>
        /// <param name="port">ポート番号</param>
        /// <returns>存在したらTRUEを返す</returns>
        public static bool chk_port(string host, int port)
        {
            try
            {
                // Any failure to connect or to parse the host counts as the port being absent.
                var client = new TcpClient2(IPAddress.Parse(host), port);
                client.GetStream().Close();
                client.Close();
            }
            catch (Exception ex)
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// 指定時間が経過するか、データを受信するまで、時間を消費します。
        /// </summary>
        /// <param name="ns">チェックするストリーム</param>
        /// <param name="timeout">監視時間[mSec]</param>
        /// <returns>TRUE:規定時間内にデータを受信 FALSE:時間超過でデータを受信しなかった</returns>
        public static bool socket_read_check(NetworkStream ns, int timeout)
        {
            DateTime time = DateTime.Now;
            long first_tick = time.Ticks;
            bool data_available = false;

            while (true)
            {
                if (ns.DataAvailable)
                {
                    /* data receive */
                    data_available = true;
                    break;
                }
                time = DateTime.Now;
                // Ticks are 100 ns units, so dividing by 10000 gives milliseconds.
                if ((time.Ticks - first_tick) / 10000 > timeout)
                {
                    break;
                }
                // Polls about every 10 ms, so the actual wait may run a little past the timeout.
                DelayData.Delay(10);
            }
            return (data_available);
        }
    }
}
