/*
 * Describes what an overlay shows and which callbacks it calls. OverlaySetupSimple holds the text,
 * image and confirm action, and OverlaySetup adds the overlay type, further callbacks and options.
 * The static factories fill the fields for common overlay layouts. Most of them call
 * SetButtonNamingOnIngameOverlays, so in-game blocking overlays get OK/Cancel buttons.
 */
using System;
using System.Collections.Generic;
using Common.Metatutorial;
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Common.Screens.Overlay
{
    public class OverlaySetup : OverlaySetupSimple
    {
        public OverlayType OverlayType { get; set; }

        public Action EndAction { get; set; }

        public Action CancelAction { get; set; }

        public Action HelpAction { get; set; }

        public Action SpecialButtonAction { get; set; }

        public Action OnDoneAction { get; set; }

        public Action OnHideAction { get; set; }

        public Action<bool> ToggleConfirmAction { get; set; }

        public Action BackbuttonAction { get; set; }

        public List<MetaTutorialButtonData> MetaTutorialButtons { get; set; }

        public Action<MetaTutorialButtonData> MetaTutorialAction { get; set; }

        public bool EnableBackbutton { get; set; }

        public ButtonNaming ButtonNaming { get; set; }

        public Error Error { get; set; }

        public string ToggleText { get; set; }

        public Color Color { get; set; }

        /// <summary>
        /// Only CreateMetaTutorialOverlay sets this, since the setter is private.
        /// </summary>
        public CandamirState CandamirAnimation { get; private set; }

        /// <summary>
        /// A null headline becomes an empty string; text and header are the only content set.
        /// </summary>
        public static OverlaySetup CreateSimple(OverlayType type, string text, string headline = null, Action onDone = null)
        {
            OverlaySetup setup = new OverlaySetup();
            setup.OverlayType = type;
            setup.Text = text;
            setup.Header = headline ?? string.Empty;
            setup.OnDoneAction = onDone;
            SetButtonNamingOnIngameOverlays(setup);
            return setup;
        }

        /// <summary>
        /// Sets OK/Cancel naming and enables the back button for every overlay type, without going
        /// through SetButtonNamingOnIngameOverlays.
        /// </summary>
        public static OverlaySetup CreateError(OverlayType type, Error error, Action onConfirm, Action onDone = null)
        {
            return new OverlaySetup
            {
                OverlayType = type,
                Error = error,
                ConfirmAction = onConfirm,
                OnDoneAction = onDone,
                EnableBackbutton = true,
                ButtonNaming = ButtonNaming.OK_CANCEL
            };
        }

        /// <summary>
        /// Unlike CreateSimple, the headline is stored as given, even when null.
        /// </summary>
        public static OverlaySetup CreateWithEndAction(OverlayType type, string text, string headline, Action onDone = null, Action endAction = null)
        {
            OverlaySetup setup = new OverlaySetup();
            setup.OverlayType = type;
            setup.Text = text;
            setup.Header = headline;
            setup.EndAction = endAction;
            setup.OnDoneAction = onDone;
            SetButtonNamingOnIngameOverlays(setup);
            return setup;
        }

        /// <summary>
        /// Only INGAME_BLOCKING is changed; every other type keeps the ButtonNaming it already had.
        /// </summary>
        private static void SetButtonNamingOnIngameOverlays(OverlaySetup setup)
        {
            if (setup.OverlayType == OverlayType.INGAME_BLOCKING)
            {
                setup.ButtonNaming = ButtonNaming.OK_CANCEL;
            }
        }

        /// <summary>
        /// Adds a confirm action, an optional cancel action and an onHide callback to the text and
        /// header.
        /// </summary>
        public static OverlaySetup CreateWithOrientation(OverlayType type, string text, string headline, Action confirm, Action cancel = null, Action onDone = null, Action onHide = null)
        {
            OverlaySetup setup = new OverlaySetup();
            setup.OverlayType = type;
            setup.Text = text;
            setup.Header = headline;
            setup.ConfirmAction = confirm;
            setup.CancelAction = cancel;
            setup.OnDoneAction = onDone;
            setup.OnHideAction = onHide;
            SetButtonNamingOnIngameOverlays(setup);
            return setup;
        }

        /// <summary>
        /// Same as CreateWithOrientation, but with an optional help action and no onHide callback.
        /// </summary>
        public static OverlaySetup CreateWithOrientationAndQuestionmark(OverlayType type, string text, string headline, Action confirm, Action cancel = null, Action help = null, Action onDone = null)
        {
            OverlaySetup setup = new OverlaySetup();
            setup.OverlayType = type;
            setup.Text = text;
            setup.Header = headline;
            setup.ConfirmAction = confirm;
            setup.CancelAction = cancel;
            setup.HelpAction = help;
            setup.OnDoneAction = onDone;
            SetButtonNamingOnIngameOverlays(setup);
            return setup;
        }

        /// <summary>
        /// Confirm and optional cancel callbacks, with no help, special or onHide callback.
        /// </summary>
        public static OverlaySetup CreateSimpleWithConfirmCancel(OverlayType type, string text, string headline, Action confirm, Action cancel = null, Action onDone = null)
        {
            OverlaySetup setup = new OverlaySetup();
            setup.OverlayType = type;
            setup.Text = text;
            setup.Header = headline;
            setup.ConfirmAction = confirm;
            setup.CancelAction = cancel;
            setup.OnDoneAction = onDone;
            SetButtonNamingOnIngameOverlays(setup);
            return setup;
        }

        /// <summary>
        /// Adds a third, special button action to the confirm and cancel callbacks.
        /// </summary>
        public static OverlaySetup CreateSimpleWithConfirmCancelSpecial(OverlayType type, string text, string headline, Action confirm, Action cancel = null, Action special = null, Action onDone = null)
        {
            OverlaySetup setup = new OverlaySetup();
            setup.OverlayType = type;
            setup.Text = text;
            setup.Header = headline;
            setup.ConfirmAction = confirm;
            setup.CancelAction = cancel;
            setup.SpecialButtonAction = special;
            setup.OnDoneAction = onDone;
            SetButtonNamingOnIngameOverlays(setup);
            return setup;
        }

        /// <summary>
        /// Localizes the step's text key, and its header key only when it is non-empty, otherwise
        /// using an empty header. The step's buttons, image and CandamirState are passed on, and
        /// the exit and collapse callbacks become CancelAction and BackbuttonAction.
        /// MetaTutorialScreen reads these fields in SetupOverlay.
        /// </summary>
        public static OverlaySetup CreateMetaTutorialOverlay(MetaTutorialStep tutStep, Action<MetaTutorialButtonData> onClick, Action onExit, Action onCollapse)
        {
            return new OverlaySetup
            {
                OverlayType = OverlayType.METATUTORIAL,
                Text = (string)new LString(tutStep.textKey),
                Header = !string.IsNullOrEmpty(tutStep.headerKey) ? new LString(tutStep.headerKey).ToString() : string.Empty,
                MetaTutorialButtons = tutStep.buttonList,
                MetaTutorialAction = onClick,
                CancelAction = onExit,
                BackbuttonAction = onCollapse,
                Sprite = tutStep.image,
                CandamirAnimation = tutStep.candamirAnimation
            };
        }
    }

    /// <summary>
    /// Base set of overlay content; OverlaySetup extends it.
    /// </summary>
    public class OverlaySetupSimple
    {
        public string Header { get; set; }

        public string SubHeader { get; set; }

        public string Text { get; set; }

        public Sprite Sprite { get; set; }

        public bool UseGiantImageTicker { get; set; }

        public Action ConfirmAction { get; set; }

        /// <summary>
        /// As in CreateSimple, a null headline becomes an empty string.
        /// </summary>
        public static OverlaySetupSimple Create(string text, string headline, Sprite sprite, Action onConfirm = null)
        {
            return new OverlaySetupSimple
            {
                Text = text,
                Header = headline ?? string.Empty,
                Sprite = sprite,
                ConfirmAction = onConfirm
            };
        }
    }
}
