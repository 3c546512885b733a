/*
 * A scene component that holds the screen settings, screen animation settings, card sprite mapping
 * and dice mapping assigned in the Inspector. It exposes each one through a read-only property.
 */
using Cyrevio.Unity.UI;
using Cyrevio.Unity.UI.Cards;
using GameHub.Misc.ScreenAnimation;
using GameHub.Screens;
using UnityEngine;

public class Mappings : MonoBehaviour
{
    /// <summary>
    /// The fields are private but serialized, so their values come from the scene or prefab data,
    /// and no code here can change them.
    /// </summary>
    [SerializeField]
    private ScreenSettingsCollection screenSettings;
    [SerializeField]
    private ScreenElementsAnimationSettings screenElementsAnimationSettings;
    [SerializeField]
    private CardSpriteMapping cardSpriteMapping;
    [SerializeField]
    private DiceMapping diceMapping;

    public ScreenSettingsCollection ScreenSettings
    {
        get { return screenSettings; }
    }
    public ScreenElementsAnimationSettings ScreenElementsAnimationSettings
    {
        get { return screenElementsAnimationSettings; }
    }
    public CardSpriteMapping CardSpriteMapping
    {
        get { return cardSpriteMapping; }
    }
    public DiceMapping DiceMapping
    {
        get { return diceMapping; }
    }
}
