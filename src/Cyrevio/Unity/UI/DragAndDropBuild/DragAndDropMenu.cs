/*
 * Ties the build buttons' drag-and-drop components to two animated panels. While a piece is
 * dragged the destroy panel shows and the build panel hides, and a build or a cancel hides the
 * destroy panel again. The build panel is shown only when at least one button can build and the
 * in-game options panel is not expanded. Button subscriptions are made in OnEnable and removed in
 * OnDisable, and Start publishes the static Instance and hooks the options panel's expand event.
 */
using Cyrevio.GameLogic.Model;
using Common.Unity.UI;
using System;
using UnityEngine;

namespace Cyrevio.Unity.UI.DragAndDropBuild
{
    public class DragAndDropMenu : MonoBehaviour
    {
        [SerializeField]
        private Animator panelAnimator;

        [SerializeField]
        private Animator destroyGamePiecePanel;

        [SerializeField]
        private ScrollRectHelper scrollHelper;

        [SerializeField]
        private DragAndDropBuildButton[] buildButtons;

        private bool showBuildMenu;
        
        private ExpandablePanel expandPanel;

        public event Action<HexGridPosition> OnMouseUpOverPositionAction;
        public event Action OnBuiltAction;

        /// <summary>
        /// This holds the most recently started menu.
        /// </summary>
        public static DragAndDropMenu Instance { get; private set; }

        private void Start()
        {
            Instance = this;

            // expandPanel is still null during the first OnEnable, which runs before Start, so the
            // null check there skips it and the subscription is made here.
            expandPanel = IngameOptions.Instance.ExpandOptionsPanel;
            expandPanel.PanelExpandStarted += OnIngameOptionsVisible;
        }

        private void OnEnable()
        {
            foreach (var button in buildButtons)
            {
                button.OnCanBuild += OnButtonCanBuild;
                button.DragAndDrop.OnStartDragging += OnStartDragging;
                button.DragAndDrop.OnBuildCancelled += OnStopDragging;
                button.DragAndDrop.OnBuilt += OnBuilt;
                button.DragAndDrop.OnMouseUpOverPosition += OnMouseUpOverPosition;
            }

            if (expandPanel != null)
            {
                // Removing the handler before adding it keeps a single subscription however often
                // OnEnable runs after Start.
                expandPanel.PanelExpandStarted -= OnIngameOptionsVisible;
                expandPanel.PanelExpandStarted += OnIngameOptionsVisible;
            }
        }

        private void OnMouseUpOverPosition(HexGridPosition obj)
        {
            if(OnMouseUpOverPositionAction != null)
            {
                OnMouseUpOverPositionAction.Invoke(obj);
            }
        }

        private void OnDisable()
        {
            foreach (var button in buildButtons)
            {
                button.OnCanBuild -= OnButtonCanBuild;
                button.DragAndDrop.OnStartDragging -= OnStartDragging;
                button.DragAndDrop.OnBuildCancelled -= OnStopDragging;
                button.DragAndDrop.OnBuilt -= OnBuilt;
                button.DragAndDrop.OnMouseUpOverPosition -= OnMouseUpOverPosition;
            }

            if (expandPanel != null)
            {
                expandPanel.PanelExpandStarted -= OnIngameOptionsVisible;
            }
        }

        /// <summary>
        /// Only the destroy panel is hidden here; the build panel stays as it was until
        /// CheckShowMenu runs again.
        /// </summary>
        private void OnBuilt(HexGridPosition obj)
        {
            destroyGamePiecePanel.SetBool("show", false);
            if(OnBuiltAction != null)
            {
                OnBuiltAction.Invoke();
            }
        }

        private void OnStopDragging()
        {
            destroyGamePiecePanel.SetBool("show", false);
            panelAnimator.SetBool("show", true);
        }

        private void OnStartDragging()
        {
            destroyGamePiecePanel.SetBool("show", true);
            panelAnimator.SetBool("show", false);
        }

        private void OnButtonCanBuild(bool obj)
        {
            // The argument is ignored and every button's CanBuild is read instead, so the menu
            // shows when any one of them can build.
            showBuildMenu = false;

            foreach (var button in buildButtons)
            {
                if (button.CanBuild)
                {
                    showBuildMenu = true;
                    break;
                }
            }

            CheckShowMenu();
        }

        private void OnIngameOptionsVisible(ExpandablePanel exp)
        {
            CheckShowMenu();
        }

        private void CheckShowMenu()
        {
            panelAnimator.SetBool("show", showBuildMenu && !IngameOptions.Instance.ExpandOptionsPanel.IsExpanded);

            // Scrolling is on only when the content is taller than the viewport: content 600 high
            // against a viewport 400 high enables it. The scroll position is then reset to zero.
            bool mustBeActive = scrollHelper.ScrollRect.content.sizeDelta.y > scrollHelper.ScrollRect.viewport.sizeDelta.y;
            scrollHelper.ScrollRect.enabled = mustBeActive;

            scrollHelper.AnimateToNormalizedPosition(Vector2.zero);
        }
    }
}
