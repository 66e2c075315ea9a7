// Game server stand-in (the real game server is not available here): the HTTP side (config, bundles).
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using GameBase.Network;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// HTTP on 127.0.0.1, port Port + 1:
    /// GET /config gives the client its server (HTTPConfig); GET /bundles/manifest gives
    /// {bundleName: hash}; GET /bundles/{name} gives a blank placeholder bundle, sent in a few
    /// chunks as a download takes a moment; PUT /bundles/{name} with a new hash as the body
    /// publishes a new version of that bundle (its hash changes in the manifest); GET /events/{page}.png
    /// gives a blank placeholder image, as the event pages' art is not here.
    /// </summary>
    public class HttpService
    {
        private const int BundleChunks = 8;
        private const int BundleChunkSize = 2048;
        private const int BundleChunkPauseMs = 25;

        /// <summary>
        /// A blank (transparent) 1x1 PNG.
        /// </summary>
        private static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        private readonly GameServerHost host;
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> bundleHashes = new Dictionary<string, string>();
        private volatile bool stopped;

        public HttpService(GameServerHost host)
        {
            this.host = host;
        }

        public void Start()
        {
            listener.Prefixes.Add("http://" + host.Address + ":" + host.HttpPort + "/");
            listener.Start();
            Thread thread = new Thread(Loop);
            thread.IsBackground = true;
            thread.Name = "GameServer http";
            thread.Start();
        }

        public void Stop()
        {
            stopped = true;
            listener.Close();
        }

        private void Loop()
        {
            while (!stopped)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e)
                {
                    if (!stopped)
                    {
                        host.Log("[http] stopped: " + e.Message);
                    }

                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string bundle = path.StartsWith("/bundles/", StringComparison.Ordinal) ? Uri.UnescapeDataString(path.Substring("/bundles/".Length)) : null;
            int status = 200;
            byte[] body;
            string contentType = "application/json";
            bool paced = false;
            try
            {
                if (context.Request.HttpMethod == "PUT" && bundle != null && host.Settings.BundleNames().Contains(bundle))
                {
                    string hash;
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        hash = reader.ReadToEnd().Trim();
                    }

                    lock (bundleHashes)
                    {
                        bundleHashes[bundle] = hash;
                    }

                    contentType = "text/plain";
                    body = Encoding.UTF8.GetBytes(bundle + " " + hash);
                }
                else if (context.Request.HttpMethod != "GET")
                {
                    status = 405;
                    body = Encoding.UTF8.GetBytes("method not allowed");
                }
                else if (path == "/config")
                {
                    body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(BuildConfig()));
                }
                else if (path == "/bundles/manifest")
                {
                    body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(BuildManifest()));
                }
                else if (path.StartsWith("/events/", StringComparison.Ordinal) && path.EndsWith(".png", StringComparison.Ordinal))
                {
                    contentType = "image/png";
                    body = BlankPng;
                }
                else if (bundle != null && host.Settings.BundleNames().Contains(bundle))
                {
                    contentType = "application/octet-stream";
                    body = new byte[BundleChunks * BundleChunkSize];
                    byte[] head = Encoding.UTF8.GetBytes("placeholder bundle " + bundle + " " + BundleHash(bundle) + "\n");
                    Array.Copy(head, body, head.Length);
                    paced = true;
                }
                else
                {
                    status = 404;
                    contentType = "text/plain";
                    body = Encoding.UTF8.GetBytes("not found");
                }
            }
            catch (Exception e)
            {
                status = 500;
                contentType = "text/plain";
                body = Encoding.UTF8.GetBytes(e.Message);
            }

            host.Log("[http] GET " + path + " -> " + status + " (" + body.Length + " bytes)");
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = body.Length;
                for (int offset = 0; offset < body.Length; offset += BundleChunkSize)
                {
                    context.Response.OutputStream.Write(body, offset, Math.Min(BundleChunkSize, body.Length - offset));
                    context.Response.OutputStream.Flush();
                    if (paced && offset + BundleChunkSize < body.Length)
                    {
                        Thread.Sleep(BundleChunkPauseMs);
                    }
                }

                context.Response.Close();
            }
            catch (Exception e)
            {
                host.Log("[http] write failed: " + e.Message);
            }
        }

        /// <summary>
        /// The client connects to domain:port; the one Android build listed is the client's own
        /// product and version.
        /// </summary>
        public HTTPConfig BuildConfig()
        {
            ServerSettings settings = host.Settings;
            string baseUrl = "http://" + host.Address + ":" + host.HttpPort;
            HTTPAppConfig app = new HTTPAppConfig();
            app.packageId = settings.ProductId ?? ServerConfigs.productId;
            app.version = settings.ProductVersion ?? ServerConfigs.productVersion;
            app.forceUpdate = settings.ForceUpdate;
            app.url = baseUrl + "/app";
            app.danger = false;

            TeleconService tel = new TeleconService();
            tel.telServiceIn = new List<int> { 0, 1, 2 };
            tel.telServiceOut = new List<int> { 0, 1, 2 };
            tel.telPriceIn = new List<long> { 10000, 20000, 50000, 100000, 200000, 500000 };
            tel.telPriceOut = new List<long> { 50000, 100000, 200000, 500000 };
            tel.telPriceInMultiply = 1f;
            tel.telPriceOutMultiply = 1.2f;

            HTTPConfig config = new HTTPConfig();
            config.domain = host.Address;
            config.port = host.Port;
            config.tel = tel;
            config.linkOTP = settings.LinkOtp ?? baseUrl + "/otp";
            config.app = new HTTPPlatformConfig { android = new List<HTTPAppConfig> { app } };
            return config;
        }

        public Dictionary<string, string> BuildManifest()
        {
            Dictionary<string, string> manifest = new Dictionary<string, string>();
            foreach (string name in host.Settings.BundleNames())
            {
                manifest[name] = BundleHash(name);
            }

            return manifest;
        }

        /// <summary>
        /// The hash of the bundle's version: the one published with PUT, else --bundle-hash.
        /// </summary>
        public string BundleHash(string name)
        {
            lock (bundleHashes)
            {
                string hash;
                return bundleHashes.TryGetValue(name, out hash) ? hash : host.Settings.BundleHash;
            }
        }
    }
}
