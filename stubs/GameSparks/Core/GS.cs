// Replacement for the GameSparks SDK (stubs/GameSparks): GS, the SDK's entry point, and GSInstance, its connection.
// GameSparksUnity initialises GS when the game starts it and pumps it every frame (GSInstance.Update): the connection
// becomes available on the first frame, and the requests sent so far are handed to the service stand-in
// (GameSparksService) and answered through their callbacks. The auth token of a sign-in is kept in PlayerPrefs: on the
// next start the player's session goes on (GameSparksAuthenticated) until he signs out (GS.Reset). With
// GameSparksSettings.DebugBuild (a development build) each request is logged as it is sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameSparks.Core
{
    public static class GS
    {
        static readonly GSInstance instance = new GSInstance();

        // null until the SDK is started (GameSparksUnity)
        public static GSInstance Instance { get { return instance.Initialised ? instance : null; } }

        public static bool Available { get { return instance.Available; } }

        public static bool Authenticated { get { return instance.UserId != null; } }

        public static event Action<bool> GameSparksAvailable;

        public static event Action<string> GameSparksAuthenticated;

        // signs the player out and opens a new connection
        public static void Reset() { instance.Reset(); }

        public static void Reconnect() { instance.Reconnect(); }

        internal static void Initialise() { instance.Initialised = true; }

        internal static void ShutDown() { instance.ShutDown(); }

        internal static void Send(GSRequestData request, bool durable, Action<GSObject> callback)
        {
            instance.Send(request, durable, callback);
        }

        internal static void NotifyAvailable(bool available)
        {
            if (GameSparksAvailable != null) GameSparksAvailable(available);
        }

        internal static void NotifyAuthenticated(string userId)
        {
            if (GameSparksAuthenticated != null) GameSparksAuthenticated(userId);
        }
    }

    public class GSInstance
    {
        class Pending
        {
            public GSRequestData Request;
            public bool Durable;
            public Action<GSObject> Callback;
        }

        readonly List<Pending> pending = new List<Pending>();
        readonly GameSparksService service = new GameSparksService();
        // the signed-in player's session, kept on this install (PlayerPrefs) until he signs out
        const string AuthToken = "gamesparks.authtoken";

        internal bool Initialised { get; set; }

        internal bool Available { get; private set; }

        internal string UserId { get; private set; }

        internal void Send(GSRequestData request, bool durable, Action<GSObject> callback)
        {
            pending.Add(new Pending { Request = request, Durable = durable, Callback = callback });
        }

        // one frame: connect if not connected, then answer the requests sent before this frame
        internal void Update()
        {
            if (!Initialised) return;
            if (!Available)
            {
                Available = true;
                GS.NotifyAvailable(true);
                // the session of the player who signed in last on this install goes on
                UserId = service.Resume(PlayerPrefs.GetString(AuthToken));
                if (UserId != null) GS.NotifyAuthenticated(UserId);
            }
            Pending[] due = pending.ToArray();
            pending.Clear();
            foreach (Pending p in due)
            {
                // a development build logs each request it sends
                if (GameSparksSettings.DebugBuild) Debug.Log("GS: SEND " + p.Request.JSON);
                GSObject response = service.Answer(p.Request);
                string userId = response.GetString("userId");
                if (userId != null && response.GetString("authToken") != null)
                {
                    UserId = userId;
                    PlayerPrefs.SetString(AuthToken, response.GetString("authToken"));
                    GS.NotifyAuthenticated(userId);
                }
                if (p.Callback != null) p.Callback(response);
            }
        }

        internal void Reset()
        {
            UserId = null;
            PlayerPrefs.SetString(AuthToken, "");
            service.SignOut();
            pending.RemoveAll(p => !p.Durable);
            Reconnect();
        }

        // the SDK is stopped: nothing pending, nobody signed in, not available until it is started again
        internal void ShutDown()
        {
            pending.Clear();
            UserId = null;
            service.SignOut();
            Available = false;
            Initialised = false;
        }

        internal void Reconnect()
        {
            if (!Available) return;
            Available = false;
            GS.NotifyAvailable(false);
        }
    }
}
