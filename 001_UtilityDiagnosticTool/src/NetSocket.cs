/*
 * Sends a byte payload over TCP to an IPv4 address, port 9100 by default. It then prints one reply
 * of up to 4096 bytes, read as ASCII, to the console.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace UtilityDiagnosticTool
{
    public class NetSocket
    {
        public void ConnectNet(string host, byte[] data, int port = 9100)
        {
            // IPAddress.Parse accepts only a literal address; a host name throws FormatException.
            IPEndPoint ipep = new IPEndPoint(IPAddress.Parse(host), port);  //創建IP,端口
            // The using block also closes the socket when connecting, sending or receiving throws.
            using (Socket server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))       //聲明一個Socket(客戶端、IP類型、字節流、TCP協議)
            {
                server.Connect(ipep);                                //連接服務端
                server.Send(data);
                string res = "";                                    //聲明一個String,用來保存輸出信息
                byte[] recv = new byte[4096];
                // A single Receive blocks until the peer sends data or closes. A close gives 0
                // bytes and an empty string, and a longer reply keeps only this first read.
                int recvlength = server.Receive(recv, recv.Length, 0);  //聲明並保存Socket.Receive返回值	length
                res += Encoding.ASCII.GetString(recv, 0, recvlength);         //將收到的byte[]轉成字符串保存到res中
                Console.WriteLine(res);
                // Blocks until a line arrives on standard input, so the method does not return
                // before that.
                Console.ReadLine();
                server.Close();
            }
        }
    }
}
