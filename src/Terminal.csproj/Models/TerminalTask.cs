using Newtonsoft.Json;
using System;

using Terminal.Sdk.Interfaces;
using Terminal.Sdk.Models;
using Terminal.Sdk.Services;

namespace Terminal.Sdk.Models
{
    public enum TerminalTaskStatus
    {
        InProcess,
        Success,
        Failed
    }
    public class TerminalTask
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("created_at")]
        public DateTimeOffset CreatedAt { get; set; }

        [JsonProperty("relative_expiration")]
        public int RelativeExpiration { get; set; } = (int)TimeSpan.FromHours(1).TotalSeconds;

        [JsonProperty("method")]
        public string Method { get; set; } = string.Empty;

        [JsonProperty("status")]
        public TerminalTaskStatus Status { get; set; } = TerminalTaskStatus.Success;
    }

    public class TerminalTask<TPayload> : TerminalTask where TPayload : class
    {
        [JsonProperty("payload")]
        public TPayload Payload { get; set; }
    }
}
