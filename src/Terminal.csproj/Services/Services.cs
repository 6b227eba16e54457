using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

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

    public class TerminalService : ITerminalService
    {
        private readonly Dictionary<string, Action<JToken>> _handlers = new Dictionary<string, Action<JToken>>();
        private TextWriter _writer;

        public async Task ConnectAsync(string host, int port)
        {
            var client = new TcpClient();
            await client.ConnectAsync(host, port);
            _writer = TextWriter.Synchronized(new StreamWriter(client.GetStream()) { AutoFlush = true });
            var reader = new StreamReader(client.GetStream());
            for (string line; (line = await reader.ReadLineAsync()) != null;)
            {
                var message = JsonConvert.DeserializeObject<TerminalMessage<JToken>>(line);
                if (_handlers.TryGetValue(message.Method + (message.Data["key"] ?? message.Data["method"]), out var handler))
                    handler(message.Data);
            }
        }

        public void OnConfigUpdated<TConfig>(Action<TConfig> handler) where TConfig : class =>
            _handlers["ConfigUpdated" + typeof(TConfig).Name] = data => handler(data["data"].ToObject<TConfig>());

        public void OnTaskCreated<TPayload>(string methodName, Action<TerminalTask<TPayload>> handler) where TPayload : class =>
            _handlers["TaskCreated" + methodName] = data => handler(data.ToObject<TerminalTask<TPayload>>());

        public Task UpdateConfigAsync<TConfig>(TConfig config) where TConfig : class =>
            SendAsync("UpdateConfig", new UpdateConfig<TConfig> { Key = typeof(TConfig).Name, Data = config });

        public async Task TaskCompleteAsync<TResult>(Guid taskId, TerminalTaskStatus terminalTaskStatus, TResult result,
            string filePath = null) where TResult : class
        {
            await SendAsync("TaskComplete", new TerminalTask<TResult> { Id = taskId, Status = terminalTaskStatus, Payload = result });
            if (filePath != null)
                await SendAsync("TaskFile", Convert.ToBase64String(File.ReadAllBytes(filePath)));
        }

        private Task SendAsync(string method, object data) =>
            _writer.WriteLineAsync(JsonConvert.SerializeObject(new TerminalMessage<object> { Method = method, Data = data }));
    }
}
