/*
 * Declares an empty screen type that takes all of its behaviour from BaseScreen and adds nothing.
 */
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Common.Net;
using Common.Unity.Utilities;
using GameHub.Screens;
using Common.Unity.PlayerPortrait;

namespace GameHub
{
    public class MainMenuBackgroundPanel : BaseScreen
    {

    }
}
