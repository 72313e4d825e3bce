// Stand-in of the Unity engine: WWW, whose request is done when it is created (see WebTransfer).
using System;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private byte[] m_Bytes;
        private readonly string m_Error;

        public WWW(string url)
        {
            WebResult result = WebTransfer.Send(url, "GET", null, null);
            m_Bytes = result.Bytes;
            if (result.Failure != null)
                m_Error = result.Failure;
            else if (result.Status >= 400)
                m_Error = result.Status + " " + result.Reason;
        }

        private WWW(byte[] cached)
        {
            m_Bytes = cached;
        }

        /// <summary>The cached copy of this version if Caching holds one, else a download that is cached when it succeeds.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string cached = Caching.PathOf(url, version);
            if (File.Exists(cached))
                return new WWW(File.ReadAllBytes(cached));
            var www = new WWW(url);
            if (www.error == null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(cached));
                File.WriteAllBytes(cached, www.bytes);
            }
            return www;
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        /// <summary>
        /// isDone and progress are fixed at true and 1 because the constructor finishes the request
        /// before it returns, unlike Unity, where WWW downloads in the background and both change
        /// over time.
        /// </summary>
        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }

        public string error
        {
            get { return m_Error; }
        }

        public byte[] bytes
        {
            get { return m_Bytes ?? new byte[0]; }
        }

        public int bytesDownloaded
        {
            get { return bytes.Length; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
        }

        public void Dispose()
        {
            m_Bytes = null;
        }
    }
}
