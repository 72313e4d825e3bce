// Stand-in of the Unity engine: the transfer under WWW and UnityWebRequest (real HTTP through EngineHost.HostMap, or a file read), done at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    internal sealed class WebResult
    {
        public byte[] Bytes;
        /// <summary>The HTTP status, 0 when no answer came.</summary>
        public long Status;
        public string Reason;
        /// <summary>Why no answer came (Unity's wording), or null.</summary>
        public string Failure;
    }

    internal static class WebTransfer
    {
        /// <summary>
        /// Every request gives up after five seconds and reports Request timeout, unlike Unity,
        /// whose WWW has no timeout and whose UnityWebRequest waits without limit by default.
        /// </summary>
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        /// <summary>scheme://host[:port]/rest becomes the base mapped to host (or host:port) + rest; other URLs stay.</summary>
        internal static string MapUrl(string url)
        {
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            if (scheme < 0)
                return url;
            int start = scheme + 3;
            int end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
            if (end < 0)
                end = url.Length;
            string authority = url.Substring(start, end - start);
            int colon = authority.LastIndexOf(':');
            string host = colon < 0 ? authority : authority.Substring(0, colon);
            foreach (KeyValuePair<string, string> pair in EngineHost.HostMap)
            {
                if (string.Equals(pair.Key, authority, StringComparison.OrdinalIgnoreCase) || string.Equals(pair.Key, host, StringComparison.OrdinalIgnoreCase))
                    return pair.Value.TrimEnd('/') + "/" + url.Substring(end).TrimStart('/');
            }
            return url;
        }

        internal static WebResult Send(string url, string method, byte[] body, IDictionary<string, string> headers)
        {
            string mapped = MapUrl(url);
            if (!mapped.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !mapped.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return ReadFile(mapped);
            var result = new WebResult();
            try
            {
                using (var request = new HttpRequestMessage(new HttpMethod(method), mapped))
                {
                    if (body != null)
                        request.Content = new ByteArrayContent(body);
                    if (headers != null)
                        foreach (KeyValuePair<string, string> header in headers)
                            if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    // The send blocks the calling thread until the whole answer is read, unlike
                    // Unity's web requests, which run in the background.
                    using (HttpResponseMessage response = s_Client.Send(request))
                    using (var data = new MemoryStream())
                    {
                        response.Content.ReadAsStream().CopyTo(data);
                        result.Bytes = data.ToArray();
                        result.Status = (long)response.StatusCode;
                        result.Reason = response.ReasonPhrase;
                    }
                }
            }
            catch (HttpRequestException e)
            {
                result.Failure = e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host"
                    : e.HttpRequestError == HttpRequestError.ConnectionError ? "Cannot connect to destination host" : e.Message;
            }
            catch (OperationCanceledException)
            {
                result.Failure = "Request timeout";
            }
            catch (UriFormatException)
            {
                result.Failure = "Malformed URL";
            }
            return result;
        }

        private static WebResult ReadFile(string url)
        {
            string path = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                path = new Uri(url).LocalPath;
            if (!File.Exists(path))
                return new WebResult { Failure = "Couldn't open file " + path };
            return new WebResult { Bytes = File.ReadAllBytes(path), Status = 200, Reason = "OK" };
        }
    }
}
