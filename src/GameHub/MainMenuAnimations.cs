using System;
using System.Collections.Generic;
using Common.Net;
using UnityEngine;

namespace GameHub
{
    /// <summary>
    /// The main menu's 3D scene: the tile of the chosen game, its background colours, the empty tile and the
    /// containers that board previews are shown in. Nothing is drawn here; it keeps what is shown and moves on.
    /// </summary>
    public class MainMenuAnimations : MonoBehaviour
    {
        [SerializeField]
        private List<Transform> customContainers = new List<Transform>();

        private int nextCustomContainer;

        public ExpansionsEnum CurrentlyShowingContainer { get; private set; }

        public ExpansionsEnum LastExpansion { get; private set; }

        public ExpansionsEnum BackgroundColors { get; private set; }

        public bool Is3dSceneEnabled { get; private set; }

        private void Awake()
        {
            // All three values start from the expansion selected last in MainMenu.
            CurrentlyShowingContainer = LastExpansion = BackgroundColors = MainMenu.lastSelectedExpansion;
            Is3dSceneEnabled = true;
        }

        public void ShowTileAnimation(ExpansionsEnum expansion)
        {
            CurrentlyShowingContainer = expansion;
            LastExpansion = expansion;
        }

        public void ShowBackgroundColors(ExpansionsEnum expansion)
        {
            BackgroundColors = expansion;
        }

        /// <summary>
        /// onDone runs synchronously, before this method returns.
        /// </summary>
        public void ShowEmptyTile(Action onDone = null)
        {
            CurrentlyShowingContainer = ExpansionsEnum.None;
            if (onDone != null)
                onDone();
        }

        /// <summary>
        /// Only the flag is stored; animated has no effect here.
        /// </summary>
        public void Enable3dScene(bool enable, bool animated = true)
        {
            Is3dSceneEnabled = enable;
        }

        /// <summary>
        /// Hands the containers out in turn. An empty list gets one new container, so the modulo
        /// never divides by zero. The first call returns index 1: with three containers the order
        /// is 1, 2, 0, 1.
        /// </summary>
        public Transform GetNextCustomContainerTransform()
        {
            if (customContainers.Count == 0)
                customContainers.Add(new GameObject("CustomContainer").transform);
            nextCustomContainer = (nextCustomContainer + 1) % customContainers.Count;
            return customContainers[nextCustomContainer];
        }

        public void GotoCustomContainer(Action onDone)
        {
            CurrentlyShowingContainer = ExpansionsEnum.None;
            if (onDone != null)
                onDone();
        }
    }
}
