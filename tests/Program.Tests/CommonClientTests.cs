using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Common.AvatarSetup;
using Common.Net;
using Common.Unity.Animation;
using Common.Unity.Audio;
using Common.Unity.AvatarSetup;
using Common.Unity.DistributeEntries;
using Common.Unity.Utilities;
using GameHub;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The Unity client shared by both games (part common-client).</summary>
    public class CommonClientTests
    {
        // ---- common-unity: lists of entries, avatar items, the start options, menu sounds, card animations ----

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

        public class Row : IEntryDataObject
        {
            public Row(string id) { EntryId = id; }
            public string EntryId { get; private set; }
        }

        public class RowEntry : MonoBehaviour, IEntry<Row>
        {
            public int Updates;
            public Row DataObject { get; private set; }
            public string EntryId { get { return DataObject.EntryId; } }
            public void UpdateEntry(Row row) { DataObject = row; Updates++; }
            public void DestroyEntry() { Destroy(gameObject); }
            public void SetInteractable(bool connected) { }
        }

        public class RowList : DistributeEntriesAsync<RowEntry, Row>
        {
            public RowEntry Prefab;
            public GameObject EmptyPanel { set { emptyMessagePanel = value; } }
            public bool Busy { get { return CoroutineRunning; } }
            public List<RowEntry> Entries { get { return entries; } }
            protected override RowEntry GetSlotPrefab(Row row) { return Prefab; }
            protected override void SortEntries() { entries.Sort((a, b) => string.CompareOrdinal(a.EntryId, b.EntryId)); }
            protected override void SetupSlot(RowEntry slot) { }
        }

        static void Show(RowList list, params string[] ids)
        {
            list.UpdateListOfSlots(ids.Select(id => new Row(id)).ToList());
            Assert.True(RunFrames(() => !list.Busy, 200));
            StandIn.Frame();
        }

        // The friends, mail, guild and leaderboard lists: one entry for each row, sorted, beside the prefab; a row seen
        // again keeps its entry, the entry of a row that is gone is destroyed, and an empty list shows the empty panel.
        [Fact]
        public void AListKeepsOneEntryForEachRow()
        {
            StandIn.Reset();
            GameObject container = new GameObject("Entries");
            RowEntry prefab = new GameObject("Entry").AddComponent<RowEntry>();
            prefab.transform.SetParent(container.transform);
            prefab.gameObject.SetActive(false);
            GameObject emptyPanel = new GameObject("Empty");
            RowList list = new GameObject("List").AddComponent<RowList>();
            list.Prefab = prefab;
            list.EmptyPanel = emptyPanel;

            Show(list, "b", "a");
            Assert.Equal(new[] { "a", "b" }, list.Entries.Select(e => e.EntryId));
            Assert.All(list.Entries, e => Assert.True(e.gameObject.activeSelf && e.transform.parent == container.transform));
            Assert.False(emptyPanel.activeSelf);
            RowEntry b = list.Entries[1];

            Show(list, "c", "b");
            Assert.Equal(new[] { "b", "c" }, list.Entries.Select(e => e.EntryId));
            Assert.Same(b, list.Entries[0]);
            Assert.Equal(1, b.Updates);
            Assert.Equal(3, container.transform.childCount); // the hidden prefab, b and c

            Show(list);
            Assert.Empty(list.Entries);
            Assert.True(emptyPanel.activeSelf);

            StandIn.Reset();
        }

        // A local stand-in of the items' download server: answers each request with the status (and a bundle on 200).
        static HttpListener ServeBundles(int status, List<string> requests, out string baseUrl)
        {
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
                try { context = server.EndGetContext(result); }
                catch (Exception) { return; } // stopped
                lock (requests)
                    requests.Add(context.Request.Url.AbsolutePath);
                context.Response.StatusCode = status;
                byte[] bundle = { 0x55, 0x6e, 0x69, 0x74, 0x79, 0x46, 0x53 };
                if (status == 200)
                    context.Response.OutputStream.Write(bundle, 0, bundle.Length);
                context.Response.Close();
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
            RunFrames(() => false, 10);
            server.Stop();
            Assert.Equal(1, applied);
            Assert.Equal(tries, requests.Count);
            Assert.False(item.IsLoaded);
            Assert.Null(item.gameObject);
            StandIn.Reset();
        }

        // Avatar set-up: an equipped item is downloaded as its asset bundle, its model is put on the avatar's body, and
        // once every item is there the avatar tells it is fully loaded (the portrait then fades in).
        [Fact]
        public void AnEquippedItemIsDownloadedAndPutOnTheAvatar()
        {
            StandIn.Reset();
            List<string> requests = new List<string>();
            string baseUrl;
            HttpListener server = ServeBundles(200, requests, out baseUrl);

            AvatarDisplay avatar = new GameObject("Avatar").AddComponent<AvatarDisplay>();
            GameObject body = new GameObject("Body");
            body.AddComponent<SkinnedMeshRenderer>();
            typeof(AvatarDisplay).GetField("maleBodyDefs", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(avatar, new[] { new AvatarDisplay.BodyDefinition { body = body } });
            avatar.SetSex(Sex.Male);
            bool loaded = false;
            avatar.ModelFullyLoadedEvent += () => loaded = true;

            Item hat = new Item("hat", Categories.Hair, baseUrl + "items/hat.unity3d");
            hat.Color = new ItemColor();
            avatar.SetEquipment(new List<Item> { hat });
            Assert.True(RunFrames(() => loaded, 500, 10));
            server.Stop();

            Assert.Equal(new[] { "/items/hat.unity3d" }, requests);
            Transform item = avatar.bodyGO.transform.Cast<Transform>().Single();
            Assert.Equal("- Item: hat (" + hat.Name + ")", item.name);
            Assert.Equal(avatar.bodyGO.layer, item.gameObject.layer);
            StandIn.Reset();
        }
    }
}
