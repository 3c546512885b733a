/*
 * Shows the barbarian strength in the top text and the knight strength in the bottom text, and
 * sets an animator flag from how the two compare. Setup fills both values from a given game state.
 * Start subscribes to the player controller, after which every played action recomputes both
 * totals from the state carried by the delayed event. OnDestroy drops the subscription.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityEngine;
using UnityGameBase.Core.XUI;

public class BarbarianIndicator : MonoBehaviour
{
    [SerializeField]
    private LocalizedTextComponent topValue;

    [SerializeField]
    private LocalizedTextComponent bottomValue;

    [SerializeField]
    private Animator animator;

    void Start()
    {
        UnityPlayerController.Instance.WhenAnyActionPlayed(this, OnAnyActionPlayed);
    }

    private void OnDestroy()
    {
        // Unsubscribing is skipped when no controller instance exists.
        if (UnityPlayerController.Instance != null)
        {
            UnityPlayerController.Instance.RemoveSubscriptions(this);
        }
    }

    public void Setup(CyrevioGameState gameState)
    {
        UpdateIndicator(gameState);
    }

    private void OnAnyActionPlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
    {
        UpdateIndicator(delayedEvent.GameState.CyrevioGameState);
    }

    private void UpdateIndicator(CyrevioGameState gameState)
    {
        int knight = CakBarbarianRule.GetTotalKnightStrength(gameState);
        int barbarian = CakBarbarianRule.GetTotalBarbarStrength(gameState);

        UpdateIndicator(knight, barbarian);
    }

    private void UpdateIndicator(int knight, int barbarian)
    {
        topValue.text = barbarian.ToString();
        bottomValue.text = knight.ToString();

        // "up" is true when the knights match or beat the barbarians: knight 5 against barbarian 5
        // gives true, and 4 against 5 gives false.
        animator.SetBool("up", knight >= barbarian);
    }
}
