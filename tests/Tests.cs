using System.IO;
using System.Net.Sockets;
using Xunit;

using Terminal.Sdk.Interfaces;
using Terminal.Sdk.Models;
using Terminal.Sdk.Services;

namespace Terminal.Sdk.Tests
{
    public class Tests
    {
        [Fact]
        public void DeviceHashStaysTheSameThroughTheRegistry()
        {
            var hash = new DeviceTokenService(new RegistryService()).GetDeviceHash();
            Assert.Equal(hash ?? "-", new DeviceTokenService(new RegistryService()).GetDeviceHash());
            Assert.Equal("-", new RegistryService().Read("Unset", "-"));
        }

        [Fact]
        public void AnswersConfigAndTaskFromTheServer()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 5056);
            listener.Start();
            File.WriteAllText("log", "log");
            var service = new TerminalService();
            service.OnConfigUpdated<string>(config => service.UpdateConfigAsync(config));
            service.OnTaskCreated<string>("Run", task => service.TaskCompleteAsync(task.Id, TerminalTaskStatus.Failed, task.Payload, "log"));
            service.ConnectAsync("127.0.0.1", 5056);
            var server = listener.AcceptTcpClient().GetStream();
            server.ReadTimeout = 9000;
            new StreamWriter(server) { AutoFlush = true }.Write("{'method':'TaskCreated','data':{}}\n{'method':'ConfigUpdated','data':{'key':'String','data':'a'}}\n"
                + "{'method':'TaskCreated','data':{'method':'Run','payload':'b'}}\n");
            var reader = new StreamReader(server);
            Assert.Matches("\"String\",\"data\":\"a\".*UpdateConfig.*\"b\".*\"status\":2.*TaskComplete.*bG9n", reader.ReadLine() + reader.ReadLine() + reader.ReadLine());
        }
    }
}
