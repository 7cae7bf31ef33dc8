// Stands in for BestHTTP (namespace BestHTTP: HTTPRequest, HTTPResponse, HTTPMethods, OnRequestFinishedDelegate)
// over System.Net.Http: Send runs the request in the background and the callback on the frame loop;
// a request that fails (no connection, timeout) calls back with a null response.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public byte[] Data { get; internal set; }
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
        public string DataAsText { get { return Data == null ? null : System.Text.Encoding.UTF8.GetString(Data); } }
    }

    public class HTTPRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public Uri Uri { get; set; }
        public HTTPMethods MethodType { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        /// <summary>
        /// Never read in this stub. Only Timeout bounds the whole exchange, connecting included,
        /// whereas BestHTTP applies this limit to setting up the connection.
        /// </summary>
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
        public HTTPResponse Response { get; private set; }

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null) { }
        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }
        public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null) { }
        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback) { Uri = uri; MethodType = methodType; Callback = callback; }

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddHeader(string name, string value) { headers.Add(new KeyValuePair<string, string>(name, value)); }

        public HTTPRequest Send()
        {
            var msg = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
            if (fields.Count > 0) msg.Content = new FormUrlEncodedContent(fields);
            foreach (var h in headers) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
            EngineLoop.RequestSent();
            Task.Run(async () =>
            {
                HTTPResponse r = null;
                try
                {
                    using (var cts = new CancellationTokenSource(Timeout))
                    using (var res = await client.SendAsync(msg, cts.Token))
                        r = new HTTPResponse { StatusCode = (int)res.StatusCode, Data = await res.Content.ReadAsByteArrayAsync(cts.Token) };
                }
                catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is System.IO.IOException) { }
                EngineLoop.Post(() => { Response = r; if (Callback != null) Callback(this, r); });
                EngineLoop.RequestAnswered();
            });
            return this;
        }
    }
}
