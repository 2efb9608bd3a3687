// Stand-in for Unity's WWW download: fetches an http(s) URL from this machine, or reads a file path, for
// real. The fetch is done when the object is made, so a coroutine that waits for it goes on the next frame.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using HttpResponseMessage response = _client.GetAsync(url).GetAwaiter().GetResult();
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                else
                    bytes = File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url);
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is UnauthorizedAccessException || e is System.Threading.Tasks.TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                error = e.Message;
                bytes = new byte[0];
            }
        }

        public bool isDone
        {
            get { return true; }
        }

        public byte[] bytes { get; }
        public string error { get; }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public int size
        {
            get { return bytes.Length; }
        }

        public void Dispose()
        {
        }
    }
}
