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
    }
}
