using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Common.AvatarSetup;
using Common.Net;
using Common.Unity.AvatarSetup;
using Common.Unity.Utilities;
using GameHub;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The Unity client shared by both games (part common-client).</summary>
    public class CommonClientTests
    {
        /// <summary>
        /// Steps the frame loop until done holds or maxFrames frames have run. done() is checked
        /// once more at the end, so a condition met on the last frame still counts. With 500 frames
        /// and 10 ms sleeps, the wait gives at least about 5 s to work on other threads.
        /// </summary>
        static bool RunFrames(Func<bool> done, int maxFrames, int sleepMs = 0)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                StandIn.Frame();
                if (sleepMs > 0)
                    Thread.Sleep(sleepMs);
            }
            return done();
        }

        // A local stand-in of the items' download server: answers each request with the status (and a bundle on 200).
        static HttpListener ServeBundles(int status, List<string> requests, out string baseUrl)
        {
            // Port 0 has the OS pick a free port. The probe is stopped so that the HttpListener
            // can take that port.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = "http://localhost:" + port + "/";
            HttpListener server = new HttpListener();
            server.Prefixes.Add(baseUrl);
            server.Start();
            AsyncCallback answer = null;
            answer = result =>
            {
                HttpListenerContext context;
                // EndGetContext throws once the listener is stopped. The callback then returns
                // without asking for another request.
                try { context = server.EndGetContext(result); }
                catch (Exception) { return; } // stopped
                // Callbacks run on pool threads while the test reads the list, so every access is
                // locked.
                lock (requests)
                    requests.Add(context.Request.Url.AbsolutePath);
                context.Response.StatusCode = status;
                byte[] bundle = { 0x55, 0x6e, 0x69, 0x74, 0x79, 0x46, 0x53 };
                if (status == 200)
                    context.Response.OutputStream.Write(bundle, 0, bundle.Length);
                context.Response.Close();
                // Armed again after each answer, so every retry of the same item is answered and
                // counted.
                server.BeginGetContext(answer, null);
            };
            server.BeginGetContext(answer, null);
            return server;
        }

        // Avatar set-up: an item the server does not have (404) is given up at once, one that fails otherwise is tried
        // MAX_DOWNLOAD_TRIES times; either way the avatar is told it is applied (so it does not wait for it), unloaded.
        [Theory]
        [InlineData(404, 1)]
        [InlineData(500, 3)]
        public void AnAvatarItemThatCannotBeDownloadedIsGivenUp(int status, int tries)
        {
            StandIn.Reset();
            List<string> requests = new List<string>();
            string baseUrl;
            HttpListener server = ServeBundles(status, requests, out baseUrl);
            DisplayedItem item = new DisplayedItem(null, new Item("hat", Categories.Hair, baseUrl + "items/hat.unity3d"));
            int applied = 0;
            item.ItemAppliedEvent += () => applied++;

            item.Load();
            Assert.True(RunFrames(() => applied > 0, 500, 10)); // the downloads run on the thread pool
            // Extra frames after the first applied event, so that a late retry or a second applied
            // event would still show in the counts below.
            RunFrames(() => false, 10);
            server.Stop();
            Assert.Equal(1, applied);
            Assert.Equal(tries, requests.Count);
            Assert.False(item.IsLoaded);
            Assert.Null(item.gameObject);
            StandIn.Reset();
        }
    }
}
