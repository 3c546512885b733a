// Replacement for the UnityGameBase framework (stubs/UnityGameBase): music states with their clips, the game's
// music player and the audio set-up. The engine stand-in plays no sound; the clips are loaded and set as the
// engine would play them.
using System.Collections.Generic;
using UnityEngine;

namespace UnityGameBase.Core.Audio
{
    /// <summary>A music state (menu, ingame, ...) with the clips (Resources paths) that play in it.</summary>
    public class SMusicState
    {
        static readonly Dictionary<ushort, SMusicState> states = new Dictionary<ushort, SMusicState>();
        readonly List<string> clips = new List<string>();

        SMusicState(ushort id, string name)
        {
            Id = id;
            Name = name;
        }

        internal ushort Id { get; private set; }
        internal string Name { get; private set; }
        internal IList<string> Clips { get { return clips; } }

        public static SMusicState Add(ushort id, string name)
        {
            var state = new SMusicState(id, name);
            states[id] = state;
            return state;
        }

        public void AddClip(string resourcePath)
        {
            clips.Add(resourcePath);
        }

        public static explicit operator SMusicState(int id)
        {
            SMusicState state;
            return states.TryGetValue((ushort)id, out state) ? state : null;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Plays the clips of the current music state one after another, at the options' music volume.</summary>
    public class GameMusic : MonoBehaviour
    {
        AudioSource source;
        int clipIndex;

        internal SMusicState CurrentState { get; private set; }

        public void PlayClip(SMusicState state)
        {
            if (state == null || state == CurrentState)
                return;
            CurrentState = state;
            clipIndex = 0;
            PlayCurrent();
        }

        void Update()
        {
            if (CurrentState != null && source != null && !source.isPlaying && CurrentState.Clips.Count > 1)
            {
                clipIndex = (clipIndex + 1) % CurrentState.Clips.Count;
                PlayCurrent();
            }
        }

        void PlayCurrent()
        {
            if (source == null)
                source = gameObject.AddComponent<AudioSource>();
            if (CurrentState.Clips.Count == 0)
            {
                source.Stop();
                return;
            }
            source.clip = Resources.Load<AudioClip>(CurrentState.Clips[clipIndex]);
            ApplyVolume();
            source.Play();
        }

        internal void ApplyVolume()
        {
            if (source != null && UnityGameBase.Game.Instance != null)
                source.volume = UnityGameBase.Game.Instance.gameOptions.CurrentMusicVolume;
        }
    }

    /// <summary>Sets up the game's music from the options, and keeps it following them.</summary>
    public class AudioSetup : MonoBehaviour
    {
        public void Initialize()
        {
            var game = UnityGameBase.Game.Instance;
            if (game == null)
                return;
            game.gameOptions.OptionsChanged -= Apply;
            game.gameOptions.OptionsChanged += Apply;
            Apply();
        }

        void Apply()
        {
            var game = UnityGameBase.Game.Instance;
            if (game == null)
                return;
            game.gameMusic.ApplyVolume();
        }
    }
}
