// Stand-in for Unity's UnityEngine.Networking (not the real engine): only the UnityWebRequest members the
// game's NetCommunicator calls, done with System.Net.Http.HttpClient. The request runs on a background task;
// it only flips state (isDone, result, ...) that the frame loop polls.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; } = "application/octet-stream";
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public abstract class DownloadHandler : IDisposable
    {
        internal volatile byte[] received;
        public byte[] data => received;
        public string text => received == null ? null : Encoding.UTF8.GetString(received);
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public abstract class CertificateHandler : IDisposable
    {
        // Called with the server certificate (DER bytes) during the HTTPS handshake; true accepts it.
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
        internal bool Validate(byte[] certificateData) => ValidateCertificate(certificateData);
        public void Dispose() { }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;
        private volatile string errorText;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) : this(url, "GET") { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }  // seconds; 0 means the stand-in's default of 10 s
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public bool isDone => done;
        public Result result { get; private set; } = Result.InProgress;
        public long responseCode { get; private set; }
        public string error => errorText;

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>
        /// Each call starts a new background request, while Unity throws InvalidOperationException
        /// when a request is sent a second time.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            Task.Run(() => Run(op));
            return op;
        }

        private async Task Run(UnityWebRequestAsyncOperation op)
        {
            var handler = new HttpClientHandler();
            var cert = certificateHandler;
            if (cert != null)
                handler.ServerCertificateCustomValidationCallback = (msg, c, chain, errors) => c != null && cert.Validate(c.GetRawCertData());
            try
            {
                // A timeout of 0 gets a 10-second limit here, while in Unity a timeout of 0 means
                // the request never times out.
                using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(timeout > 0 ? timeout : 10) };
                using var req = new HttpRequestMessage(new HttpMethod(method ?? "GET"), url);
                if (uploadHandler?.data != null)
                {
                    req.Content = new ByteArrayContent(uploadHandler.data);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                }
                foreach (var h in headers)
                {
                    if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        if (req.Content == null) continue;
                        req.Content.Headers.Remove(h.Key);
                        req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using var resp = await client.SendAsync(req, cancel.Token).ConfigureAwait(false);
                byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                responseCode = (long)resp.StatusCode;
                if (downloadHandler != null) { downloadHandler.received = body; downloadHandler.isDone = true; }
                if (responseCode >= 400)
                {
                    errorText = "HTTP/1.1 " + responseCode + " " + (resp.ReasonPhrase ?? resp.StatusCode.ToString());
                    result = Result.ProtocolError;
                }
                else result = Result.Success;
            }
            catch (Exception e)
            {
                responseCode = 0;
                errorText = e is TaskCanceledException && !cancel.IsCancellationRequested ? "Request timeout"
                    : e is OperationCanceledException ? "Request aborted"
                    : e.Message;
                result = Result.ConnectionError;
            }
            finally
            {
                done = true;
                op.isDone = true;
            }
        }

        public void Dispose()
        {
            if (!done) cancel.Cancel();
        }
    }
}
