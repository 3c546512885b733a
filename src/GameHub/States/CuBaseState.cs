/*
 * Sits at the bottom of the hub's states. Start and End run onDone at once, and SetupScreen
 * applies the screen settings stored under the state's name.
 */
using System;
using GameHub.Screens;
using UnityGameBase.Core.Utils;
namespace GameHub.States
{
    public class CuBaseState : BaseState
    {
        public CuBaseState(string name) : base(name)
        {
        }

        public override void Start(Action onDone = null)
        {
            if (onDone != null)
                onDone();
        }

        public override void End(Action onDone = null)
        {
            if (onDone != null)
                onDone();
        }

        public override void Update()
        {
        }

        public void SetupScreen()
        {
            // Settings are looked up by this state's Name, not by the screen's name.
            ScreenSettingsCollection.ApplyScreenSettings(Name);
        }
    }
}
