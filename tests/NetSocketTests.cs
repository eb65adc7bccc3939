/*
 * Runs a loopback TCP server that records what it receives and answers with a fixed reply. The
 * test sends a command through ConnectNet and checks both what the server got and what the client
 * printed. The console's input and output are swapped only for the call and are restored whatever
 * happens.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace UtilityDiagnosticTool.Tests
{
    public class NetSocketTests
    {
        [Fact]
        public void ConnectNetSendsTheDataAndPrintsTheReply()
        {
            // Port 0 lets the system pick a free port, which is read back from the endpoint after
            // Start.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task<string> server = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    byte[] buffer = new byte[64];
                    // A single read of up to 64 bytes is expected to hold the whole 10-byte
                    // command.
                    int read = stream.Read(buffer, 0, buffer.Length);
                    byte[] reply = Encoding.ASCII.GetBytes("SSSGETSN:Q2330123456789A");
                    stream.Write(reply, 0, reply.Length);
                    return Encoding.ASCII.GetString(buffer, 0, read);
                }
            });

            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                // The console input holds one empty line, so any line read during the call returns
                // at once instead of waiting.
                Console.SetIn(new StringReader(Environment.NewLine));
                Console.SetOut(output);
                new NetSocket().ConnectNet("127.0.0.1", Encoding.ASCII.GetBytes("SSSGETSN\r\n"), port);
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
                // Stopping the listener in finally frees the port even when the call throws.
                listener.Stop();
            }

            // Result blocks until the server task has replied and returned what it read.
            Assert.Equal("SSSGETSN\r\n", server.Result);
            Assert.Equal("SSSGETSN:Q2330123456789A", output.ToString().Trim());
        }
    }
}
