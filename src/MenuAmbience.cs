/*
 * Crossfades the audio mixer to the snapshot mapped to the current menu screen state. OnEnable
 * turns the mapping into parallel snapshot and weight arrays, plus a lookup from state name to
 * array index.
 */
using System.Collections.Generic;

using Common.Net;

using UnityEngine;

using UnityGameBase;
using UnityGameBase.Core.Utils;

using UnityEngine.Audio;

using GameHub.States;

public class MenuAmbience : GameComponent<GameRoot>
{
    [System.Serializable]
    public class SnapShotForMenuState
    {
        public GameHubMenuStates state;
        public AudioMixerSnapshot snapShot;
    }

    public AudioMixer mixer;

    public List<SnapShotForMenuState> mapping = new List<SnapShotForMenuState>();

    private AudioMixerSnapshot[] snapshots;
    private float[] weights;
    private Dictionary<string, int> stateToSnapshot = new Dictionary<string, int>();

    void OnEnable()
    {
        snapshots = new AudioMixerSnapshot[mapping.Count];
        weights = new float[mapping.Count];

        int i = 0;
        foreach (SnapShotForMenuState state in mapping)
        {
            snapshots[i] = state.snapShot;
            // Keyed by the enum value's name, which is later matched against BaseState.Name. A
            // duplicate state keeps the last index, though both snapshots stay in the array.
            stateToSnapshot[state.state.ToString()] = i;

            ++i;
        }

        Game.ScreenStateMachineChangeTriggeredEvent += HandleScreenStateMachineChangeTriggeredEvent;
    }

    void OnDisable()
    {
        Game.ScreenStateMachineChangeTriggeredEvent -= HandleScreenStateMachineChangeTriggeredEvent;
    }

    void HandleScreenStateMachineChangeTriggeredEvent(UnityGameBase.Core.Utils.BaseState obj)
    {
        // States without a mapping leave the mix as it is.
        if (stateToSnapshot.ContainsKey(obj.Name))
        {
            int idx = stateToSnapshot[obj.Name];

            for (int i = 0; i < weights.Length; ++i)
            {
                weights[i] = i == idx ? 1 : 0;
            }

            // Blends over 0.5 seconds; with three snapshots and index 1, for example, the weights
            // are 0, 1, 0.
            mixer.TransitionToSnapshots(snapshots, weights, 0.5f);
        }
    }
}
