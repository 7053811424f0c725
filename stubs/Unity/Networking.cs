// Stand-in for the Unity engine: UnityWebRequest with its upload/download handlers, and WWW; real HTTP through one shared HttpClient, each request tracked by EngineHost so frames wait for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture
        {
            get { return Texture2D.FromImage(data); }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; private set; }

        internal UnityWebRequestAsyncOperation(UnityWebRequest webRequest)
        {
            this.webRequest = webRequest;
        }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }

        public override float progress
        {
            // This jumps straight from 0 to 1, whereas Unity reports values in between while the
            // transfer is under way.
            get { return isDone ? 1f : 0f; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// This client keeps HttpClient's default 100-second timeout, so a slower reply ends as a
        /// transport failure with responseCode 0. A UnityWebRequest's timeout defaults to 0, which
        /// means no limit.
        /// </summary>
        internal static readonly HttpClient client = new HttpClient();

        readonly string url;
        readonly string method;
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Task sending;

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        // Set on a transport failure (responseCode 0) and, as Unity does, on an HTTP status of 400 or more.
        public string error { get; private set; }

        public bool isDone
        {
            get { return sending != null && sending.IsCompleted; }
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        // Nothing native is held here; the reply was read whole when it came.
        public void Dispose()
        {
        }

        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
        }

        public string GetResponseHeader(string name)
        {
            return responseHeaders.TryGetValue(name, out string value) ? value : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call sends the request again and replaces the tracked task, where Unity
            // throws InvalidOperationException because a request can be sent only once.
            sending = Send();
            EngineHost.TrackRequest(sending);
            return new UnityWebRequestAsyncOperation(this);
        }

        async Task Send()
        {
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null)
                    request.Content = new ByteArrayContent(uploadHandler.data);
                foreach (var h in requestHeaders)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                        request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = await client.SendAsync(request))
                {
                    responseCode = (long)response.StatusCode;
                    foreach (var h in response.Headers)
                        responseHeaders[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers)
                        responseHeaders[h.Key] = string.Join(", ", h.Value);
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    if (downloadHandler != null)
                        downloadHandler.data = body;
                    if (responseCode >= 400)
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                responseCode = 0;
                error = e.Message;
            }
        }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task loading;
        long received;
        long length = -1;

        public WWW(string url)
        {
            loading = Load(url);
            EngineHost.TrackRequest(loading);
        }

        public bool isDone
        {
            get { return loading.IsCompleted; }
        }

        public float progress
        {
            get { return isDone ? 1f : length > 0 ? (float)received / length : 0f; }
        }

        // Empty when the download failed.
        public byte[] bytes { get; private set; } = new byte[0];

        // Set on a transport failure and on an HTTP status of 400 or more, as for UnityWebRequest.
        public string error { get; private set; }

        public void Dispose()
        {
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        async Task Load(string url)
        {
            try
            {
                using (var response = await Networking.UnityWebRequest.client.GetAsync(url, System.Net.Http.HttpCompletionOption.ResponseHeadersRead))
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    length = response.Content.Headers.ContentLength ?? -1;
                    var buffer = new MemoryStream();
                    var chunk = new byte[81920];
                    int n;
                    while ((n = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0)
                    {
                        buffer.Write(chunk, 0, n);
                        received += n;
                    }
                    bytes = buffer.ToArray();
                    if ((int)response.StatusCode >= 400)
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
