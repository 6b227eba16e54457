using System;
using System.Threading.Tasks;

using Terminal.Sdk.Interfaces;
using Terminal.Sdk.Models;
using Terminal.Sdk.Services;

namespace Terminal.Sdk.Interfaces
{
    public interface ITerminalService
    {
        void OnConfigUpdated<TConfig>(Action<TConfig> handler) where TConfig : class;
        void OnTaskCreated<TPayload>(string methodName, Action<TerminalTask<TPayload>> handler) where TPayload : class;

        Task UpdateConfigAsync<TConfig>(TConfig config) where TConfig : class;

        Task TaskCompleteAsync<TResult>(Guid taskId, TerminalTaskStatus terminalTaskStatus, TResult result,
            string filePath = null) where TResult : class;
    }
}
