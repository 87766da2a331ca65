// Stand-in for the Windows Bluetooth API (Windows.Devices.Bluetooth, Windows.Devices.Enumeration), a
// device this machine lacks, with only what Adapter.getDevices calls. The paired devices are read
// from the text file that the environment variable BLUETOOTH_DEVICES_FILE names, one device a line:
// its name, then its hex Bluetooth address (for example "R2 Receiver 1A2B3C4D5E"). No file, no devices.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;

namespace Windows.Devices.Enumeration
{
    public sealed class DeviceInformation
    {
        public string Id { get; internal set; }

        public string Name { get; internal set; }

        public static Task<DeviceInformationCollection> FindAllAsync(string selector)
        {
            var devices = new List<DeviceInformation>();
            string path = Environment.GetEnvironmentVariable("BLUETOOTH_DEVICES_FILE");
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string entry = line.Trim();
                    int split = entry.LastIndexOf(' ');
                    if (split > 0)
                    {
                        devices.Add(new DeviceInformation { Name = entry.Substring(0, split).Trim(), Id = "Bluetooth#" + entry.Substring(split + 1) });
                    }
                }
            }
            return Task.FromResult(new DeviceInformationCollection(devices));
        }
    }

    public sealed class DeviceInformationCollection : ReadOnlyCollection<DeviceInformation>
    {
        internal DeviceInformationCollection(IList<DeviceInformation> devices)
            : base(devices)
        {
        }
    }
}

namespace Windows.Devices.Bluetooth
{
    public sealed class BluetoothDevice
    {
        public ulong BluetoothAddress { get; private set; }

        public static string GetDeviceSelector()
        {
            return "Bluetooth#";
        }

        public static Task<BluetoothDevice> FromIdAsync(string deviceId)
        {
            string address = deviceId.Substring(GetDeviceSelector().Length);
            return Task.FromResult(new BluetoothDevice { BluetoothAddress = Convert.ToUInt64(address, 16) });
        }
    }
}
