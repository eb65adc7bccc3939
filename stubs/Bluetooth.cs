// Stand-in for the Bluetooth libraries (InTheHand.Net and the maker's Tools.BLE). This machine has
// no Bluetooth radio: there is no primary radio, and a connection reports no support and never
// connects, so its events are never raised.
using System;
using System.Threading.Tasks;

namespace InTheHand.Net.Bluetooth
{
    public class BluetoothRadio
    {
        public static BluetoothRadio PrimaryRadio
        {
            get { return null; }
        }
    }
}

namespace Tools.BLE
{
    public delegate int DataReceivedHandler(byte[] data);

    public class BtConnection : IDisposable
    {
        public event DataReceivedHandler OnDataReceived;
        public event EventHandler OnDisconnected;

        public BtConnection(string mac)
        {
        }

        public bool CheckBluetoothSupport()
        {
            return InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio != null;
        }

        public Task<bool> Init()
        {
            return Task.FromResult(false);
        }

        public void Write(byte[] data)
        {
        }

        public void Dispose()
        {
        }
    }
}
