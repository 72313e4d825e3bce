// Stand-in of the Unity engine: UnityWebRequest, whose request is done when it is sent (see WebTransfer).
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        private bool m_Done;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public string url { get; set; }

        public string method { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        /// <summary>Unity's wording: "HTTP/1.1 404 Not Found" for an HTTP failure, else why no answer came; null on success.</summary>
        public string error { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            m_Headers[name] = value;
        }

        /// <summary>
        /// Blocks until the answer is in and returns an operation that is already done, unlike
        /// Unity, where the request runs over later frames.
        /// </summary>
        public AsyncOperation Send()
        {
            WebResult result = WebTransfer.Send(url, method, uploadHandler != null ? uploadHandler.data : null, m_Headers);
            if (downloadHandler != null)
                downloadHandler.data = result.Bytes;
            if (result.Failure != null)
                error = result.Failure;
            else if (result.Status >= 400)
                error = "HTTP/1.1 " + result.Status + " " + result.Reason;
            m_Done = true;
            return new AsyncOperation(() => m_Done);
        }

        public void Dispose()
        {
            uploadHandler = null;
            downloadHandler = null;
        }
    }
}
