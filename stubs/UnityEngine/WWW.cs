// Stand-in for Unity's WWW: a real HTTP request on its own thread. With Engine.ServerUrl set, every
// request goes to that base (this machine's service server) with the URL's own path and query;
// without it a request fails at once and nothing leaves the machine. A plain path or file:// URL
// reads the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        volatile bool done;

        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return done; } }
        public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
            {
                Task.Run(() => Finish(() => File.ReadAllBytes(uri != null && uri.IsFile ? uri.LocalPath : url)));
                return;
            }
            if (Engine.ServerUrl == null)
            {
                error = "Cannot resolve destination host";
                done = true;
                return;
            }
            Uri target = new Uri(new Uri(Engine.ServerUrl), uri.PathAndQuery);
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            Task.Run(() => Finish(() =>
            {
                HttpResponseMessage response = client.Send(request);
                byte[] body = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
                return body;
            }));
        }

        void Finish(Func<byte[]> fetch)
        {
            try { bytes = fetch(); }
            catch (Exception e) { error = e.Message; }
            done = true;
        }
    }

    public class WWWForm { }
}
