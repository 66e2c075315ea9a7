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
    /// {bundleName: hash}; GET /bundles/{name} gives a small blank placeholder bundle.
    /// </summary>
    public class HttpService
    {
        private readonly GameServerHost host;
        private readonly HttpListener listener = new HttpListener();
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
            int status = 200;
            byte[] body;
            string contentType = "application/json";
            try
            {
                if (context.Request.HttpMethod != "GET")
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
                else if (path.StartsWith("/bundles/", StringComparison.Ordinal) && host.Settings.BundleNames().Contains(Uri.UnescapeDataString(path.Substring("/bundles/".Length))))
                {
                    string name = Uri.UnescapeDataString(path.Substring("/bundles/".Length));
                    contentType = "application/octet-stream";
                    body = Encoding.UTF8.GetBytes("placeholder bundle " + name + " " + host.Settings.BundleHash + "\n");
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
                context.Response.OutputStream.Write(body, 0, body.Length);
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
            tel.telPriceOut = new List<long> { 20000, 50000, 100000, 200000, 500000 };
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
                manifest[name] = host.Settings.BundleHash;
            }

            return manifest;
        }
    }
}
