// Stand-in of the Unity engine: WWW. The HTTP GET is done at once, synchronously, through the
// framework's HttpClient (10 s timeout); a yield on it resumes on the next frame.
#region __ USINGS __
using System;
using System.Net.Http;
#endregion // USINGS

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url)
        {
            this.url = url;
            text = "";
            try
            {
                using (HttpResponseMessage response = s_client.GetAsync(url).GetAwaiter().GetResult())
                {
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is InvalidOperationException || e is UriFormatException)
            {
                error = e is OperationCanceledException ? "Request timeout" : e.Message;
            }
            isDone = true;
        }

        public string url { get; }
        public bool isDone { get; }
        public string text { get; }
        public string error { get; }

        public void Dispose()
        {
        }
    }
}
