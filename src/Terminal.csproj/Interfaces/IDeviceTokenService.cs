using Terminal.Sdk.Interfaces;
using Terminal.Sdk.Models;
using Terminal.Sdk.Services;

namespace Terminal.Sdk.Interfaces
{
    public interface IDeviceTokenService
    {
        string GetDeviceHash();

        string TryGetBIOSSerialNumber();

        string TryGetDeviceHashByBIOSS();

        string TryGetDeviceHashByRegistry();

        string TryGetDiskDriveSerialNumber();

        string TryGetRegestryDeviceKey(string emptyRegestryDeviceKey);

        string TryGetMacAddress();       
    }
}
