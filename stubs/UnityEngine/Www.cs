// Stand-in for Unity's WWW and yield instructions (not Unity): a real request with HttpClient, file:// from disk.
// The setting WWW_HOST_MAP ("host=127.0.0.1:port,...") points a host name at a loopback address over plain
// http; any other host is not reached (this machine has no network), and answers with an error.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => !predicate();
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>
        /// Unity's WWW sets no timeout of its own; here a request still unanswered after ten
        /// seconds fails, and the exception's message becomes the error.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        volatile bool done;
        Texture2D loadedTexture;

        public string url { get; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public bool isDone => done;
        public override bool keepWaiting => !done;

        public Texture2D texture
        {
            get
            {
                if (loadedTexture == null)
                {
                    loadedTexture = new Texture2D(8, 8);
                    loadedTexture.LoadImage(bytes);
                }
                return loadedTexture;
            }
        }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(() => Fetch(form));
        }

        async Task Fetch(WWWForm form)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    bytes = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                Uri target = Map(uri);
                if (target == null)
                {
                    error = "Cannot resolve destination host";
                    return;
                }
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(target)
                    : await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        static Uri Map(Uri uri)
        {
            if (uri.IsLoopback) return uri;
            string map = Environment.GetEnvironmentVariable("WWW_HOST_MAP") ?? "";
            foreach (string entry in map.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split('=', 2);
                if (parts.Length == 2 && parts[0].Trim().Equals(uri.Host, StringComparison.OrdinalIgnoreCase))
                    return new Uri("http://" + parts[1].Trim() + uri.PathAndQuery);
            }
            return null;
        }

        /// <summary>
        /// Unity's Dispose aborts a request still in flight; this one does nothing, so the fetch
        /// runs on and still sets its fields.
        /// </summary>
        public void Dispose() { }
    }
}
