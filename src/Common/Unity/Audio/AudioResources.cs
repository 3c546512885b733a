using UnityEngine;

namespace Common.Unity.Audio
{
    /// <summary>The sound effects of the games and menus; each is the clip Resources/audio/fx/&lt;name&gt;.</summary>
    public enum FX
    {
        ClickButton,
        ClickCancel,
        ClickEmpty,
        Dissolve,
        Win,
        Lose,
        DiceAction,
        OnNextPlayer,
        OnProgressCard,
        OnTradeIn,
        OnTradeOut,
        OnBarbarianWinMultiple,
        LongestRoad,
        PlaceRoad,
        PlaceSettlement,
        PlaceCity,
        PlaceMetropol,
        PlaceShip,
        PlaceWall,
        PlaceRobber,
        MoveShip,
        MoveKnight,
        ActivateKnight,
        UpgradeKnight,
        UpgradeCityBonus,
        ExploreFogTile,
        ObtainTreasure,
        RivalsCardPlay,
        RivalsCardIncreaseRotation,
        RivalsCardDecreaseRotation,
        RivalsCardReturnToOrigin,
        RivalsCardSnapToBuildPosition,
        RivalsCardTurnAroundInHand,
        RivalsCardZoomIn,
        RivalsCardZoomBack,
        RivalsDrawStartCards,
        RivalsGainAdvantageToken,
        RivalsGameEndLose,
        RivalsGameEndVictory,
        RivalsRollDice,
        RivalsTradeFinished,
        ShopOpenAnimationCoins,
        ShopOpenAnimationHookClose,
        ShopOpenAnimationWoodClose,
        ShopOpenAnimationWoodScrap,
        ShopCloseAnimationWoodScrap,
        VikingsMeat1,
        VikingsMeat2,
        AmbientMenuBaseGame,
        AmbientMenuSF,
        AmbientMenuCAK,
        AmbientMenuRivals,
    }

    /// <summary>
    /// Plays the sound effects (one shot each) and the looping ambient sound of the menus, at the sound volume of the
    /// game's options, on audio sources of an object that lives as long as the program.
    /// </summary>
    public static class AudioResources
    {
        const string ClipFolder = "audio/fx/";

        static GameObject root;
        static AudioSource effects;
        static AudioSource ambient;

        static FX? CurrentAmbient { get; set; }

        /// <summary>
        /// Full volume when no game exists yet. Read at each play, so a volume change reaches later
        /// effects, but a looping ambient sound only when it is started again.
        /// </summary>
        static float Volume
        {
            get { return UnityGameBase.Game.Instance != null ? UnityGameBase.Game.Instance.gameOptions.CurrentSoundVolume : 1f; }
        }

        public static AudioClip GetClip(FX fx)
        {
            // Loads by the enum member's name, e.g. FX.Win from Resources/audio/fx/Win, so
            // renaming a member loses its clip.
            return Resources.Load<AudioClip>(ClipFolder + fx);
        }

        /// <summary>Plays the effect once, on the given source or else on the shared effects source.</summary>
        public static void Play(FX fx, AudioSource source = null)
        {
            var clip = GetClip(fx);
            if (clip == null)
            {
                Debug.LogWarning("No audio clip for " + fx);
                return;
            }
            (source ?? EnsureSources().effects).PlayOneShot(clip, Volume);
        }

        /// <summary>Loops the ambient sound, replacing the one that plays.</summary>
        public static void PlayAmbient(FX fx)
        {
            var source = EnsureSources().ambient;
            // Asking again for the ambient sound that is playing does nothing, so it is not
            // restarted.
            if (CurrentAmbient == fx && source.isPlaying)
                return;
            source.Stop();
            source.clip = GetClip(fx);
            source.loop = true;
            source.volume = Volume;
            // Recorded even when the clip is missing; the source then is not playing, so the next
            // call for it tries again.
            CurrentAmbient = fx;
            if (source.clip != null)
                source.Play();
        }

        public static void StopAmbient()
        {
            CurrentAmbient = null;
            // The source exists only after the first play, so stopping before then only clears the
            // current ambient.
            if (ambient != null)
                ambient.Stop();
        }

        static (AudioSource effects, AudioSource ambient) EnsureSources()
        {
            // Created on first use; once the object is destroyed, Unity's null check makes the
            // next call create new sources.
            if (root == null)
            {
                root = new GameObject("AudioResources");
                // Kept across scene loads so the ambient sound continues through scene changes.
                Object.DontDestroyOnLoad(root);
                effects = root.AddComponent<AudioSource>();
                effects.playOnAwake = false;
                ambient = root.AddComponent<AudioSource>();
                ambient.playOnAwake = false;
            }
            return (effects, ambient);
        }
    }
}
