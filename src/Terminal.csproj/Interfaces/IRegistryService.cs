using Terminal.Sdk.Interfaces;
using Terminal.Sdk.Models;
using Terminal.Sdk.Services;

using Microsoft.Win32;

namespace Terminal.Sdk.Interfaces
{
    public interface IRegistryService
    {
        string Read(string key, string value);
        object Read(string key, object value);

        void Write(string key, string value);
        void Write(string key, object value, RegistryValueKind kind);
    }
}
