using Microsoft.Win32;
using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

using Terminal.Sdk.Interfaces;
using Terminal.Sdk.Models;
using Terminal.Sdk.Services;

namespace Terminal.Sdk.Services
{
    public class RegistryService : IRegistryService
    {
        public string Read(string key, string value) => Read(key, (object)value) as string;
        public object Read(string key, object value) => Registry.CurrentUser.OpenSubKey(@"Software\Terminal")?.GetValue(key, value) ?? value;
        public void Write(string key, string value) => Write(key, value, RegistryValueKind.String);

        public void Write(string key, object value, RegistryValueKind kind) =>
            Registry.CurrentUser.CreateSubKey(@"Software\Terminal").SetValue(key, value, kind);
    }

    public class DeviceTokenService : IDeviceTokenService
    {
        private readonly IRegistryService _registryService;

        public DeviceTokenService(IRegistryService registryService) => _registryService = registryService;

        public string GetDeviceHash() => TryGetDeviceHashByBIOSS() ?? TryGetDeviceHashByRegistry();
        public string TryGetBIOSSerialNumber() => TryGetSerialNumber("Win32_BIOS");
        public string TryGetDiskDriveSerialNumber() => TryGetSerialNumber("Win32_DiskDrive");

        public string TryGetMacAddress() => TryGet(() => NetworkInterface.GetAllNetworkInterfaces()
            .Select(networkInterface => $"{networkInterface.GetPhysicalAddress()}").FirstOrDefault(address => address != ""));

        public string TryGetRegestryDeviceKey(string emptyRegestryDeviceKey) => TryGet(() =>
        {
            if (_registryService.Read("DeviceKey", (string)null) == null)
                _registryService.Write("DeviceKey", emptyRegestryDeviceKey);
            return _registryService.Read("DeviceKey", (string)null);
        });

        public string TryGetDeviceHashByBIOSS() => TryGetBIOSSerialNumber() is string biosSerialNumber
            ? Hash(biosSerialNumber + TryGetDiskDriveSerialNumber() + TryGetMacAddress()) : null;

        public string TryGetDeviceHashByRegistry() => TryGet(() => Hash(TryGetRegestryDeviceKey(Guid.NewGuid().ToString())));

        private static string TryGetSerialNumber(string wmiClass) => TryGet(() => new ManagementObjectSearcher("SELECT * FROM " + wmiClass)
            .Get().Cast<ManagementBaseObject>().FirstOrDefault()?["SerialNumber"]?.ToString());

        private static string Hash(string text) => BitConverter.ToString(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");

        private static string TryGet(Func<string> read)
        {
            try { return read(); }
            catch { return null; }
        }
    }
}
