// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest: a real HTTP request, sent to WEB_SERVICES_URL when set.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Sends itself once, on a thread-pool task through one shared HttpClient, and records the
    /// status, body and error. It sets done last, in finally, so isDone and the operation report
    /// completion only after result and data are filled.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        /// <summary>
        /// Every request has a fixed 10-second connect limit and overall limit in this stub, unlike
        /// Unity, whose timeout property defaults to 0, meaning no limit.
        /// </summary>
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            UseProxy = false,
            ConnectTimeout = TimeSpan.FromSeconds(10)
        })
        {
            Timeout = TimeSpan.FromSeconds(10)
        };

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        private readonly CancellationTokenSource abort = new CancellationTokenSource();
        private byte[] body;
        private UnityWebRequestAsyncOperation operation;
        private volatile bool done;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        /// <summary>
        /// A handler exists from construction here, unlike Unity, where the (url, method)
        /// constructor leaves downloadHandler null until one is set.
        /// </summary>
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

        public bool isDone
        {
            get { return done; }
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest(uri, "POST");
            request.body = formData.data;
            foreach (var header in formData.headers)
            {
                request.SetRequestHeader(header.Key, header.Value);
            }
            return request;
        }

        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent.");
            }
            operation = new UnityWebRequestAsyncOperation(this);
            Task.Run(Send);
            return operation;
        }

        private async Task Send()
        {
            try
            {
                using (var message = new HttpRequestMessage(new HttpMethod(method), Destination(out string originalHost)))
                {
                    if (originalHost != null)
                    {
                        message.Headers.TryAddWithoutValidation("X-Original-Host", originalHost);
                    }
                    if (body != null)
                    {
                        message.Content = new ByteArrayContent(body);
                    }
                    foreach (var header in requestHeaders)
                    {
                        if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            if (message.Content != null)
                            {
                                message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
                            }
                        }
                        else
                        {
                            message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    using (var response = await client.SendAsync(message, abort.Token))
                    {
                        responseCode = (long)response.StatusCode;
                        downloadHandler.data = await response.Content.ReadAsByteArrayAsync(abort.Token);
                        if (responseCode >= 400)
                        {
                            error = "HTTP/" + response.Version + " " + responseCode + " " + response.ReasonPhrase;
                            result = Result.ProtocolError;
                        }
                        else
                        {
                            result = Result.Success;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                error = abort.IsCancellationRequested ? "Request aborted"
                    : e is OperationCanceledException ? "Request timeout"
                    : e.Message;
                result = Result.ConnectionError;
            }
            finally
            {
                done = true;
            }
        }

        // With WEB_SERVICES_URL set, the same path and query on that base URL; the original host goes in a header.
        private Uri Destination(out string originalHost)
        {
            var target = new Uri(url);
            string baseUrl = Environment.GetEnvironmentVariable("WEB_SERVICES_URL");
            if (string.IsNullOrEmpty(baseUrl))
            {
                originalHost = null;
                return target;
            }
            originalHost = target.Host;
            return new Uri(baseUrl.TrimEnd('/') + target.PathAndQuery);
        }

        public void Dispose()
        {
            if (!done)
            {
                abort.Cancel();
            }
        }
    }
}
