// Stand-in for the Unity engine (UnityEngine): WWW (file:// from disk, http(s):// through HttpClient); no renderer.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        // HttpClient's default handler honours HTTP_PROXY / HTTPS_PROXY.
        static readonly HttpClient http = new HttpClient();

        readonly Task<byte[]> load;
        readonly int startFrame = Time.frames;
        bool waited;

        public WWW(string url)
        {
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { load = http.GetByteArrayAsync(url); return; }
            try { load = Task.FromResult(File.ReadAllBytes(url.Substring("file://".Length))); }
            catch (Exception e) { load = Task.FromException<byte[]>(e); }
        }

        // A load is ready from the next frame on, which then waits for it, so that runs repeat exactly;
        // asking for its data earlier waits for it too, as Unity does for a local file, and a load
        // already finished (a local file) is done at once.
        public bool isDone
        {
            get { if (Time.frames != startFrame || load.IsCompleted) Wait(); return waited; }
        }

        public byte[] bytes => Wait() ? load.Result : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public string error => Wait() ? null : (load.Exception.InnerException ?? load.Exception).Message;

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (Wait()) texture.LoadImage(load.Result);
        }

        bool Wait()
        {
            waited = true;
            try { load.Wait(); } catch (AggregateException) { }
            return load.IsCompletedSuccessfully;
        }
    }
}
