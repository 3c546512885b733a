using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Cyrevio.Unity.UI.Trade
{
  /// <summary>
  /// The button of an opponent on the trade board: shows his color, keeps his answer to the trade offer,
  /// and tells when the local player clicks it to pick him as trade partner.
  /// </summary>
  public class PlayerButton : MonoBehaviour
  {
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image[] colorImages;

    public event Action<PlayerButton> ButtonClicked;

    public int ButtonIdx { get; set; }
    public int PlayerIdx { get; set; }
    public PlayerButtonState CurrentState { get; private set; }

    void Awake()
    {
      // If no button is assigned in the inspector, ButtonClicked is never raised.
      if (button != null)
      {
        button.onClick.AddListener(OnButtonClicked);
      }
    }

    public void SetColor(Color color)
    {
      if (colorImages != null)
      {
        foreach (Image image in colorImages)
        {
          image.color = color;
        }
      }
    }

    /// <summary>
    /// Only stores the answer; the button's look is not changed here.
    /// </summary>
    public void SetButtonState(PlayerButtonState state)
    {
      CurrentState = state;
    }

    // the button's selection shows in its art (not shipped)
    public void SetSelected(bool selected)
    {
    }

    private void OnButtonClicked()
    {
      // Passes this button so one handler can serve every opponent button and read its PlayerIdx.
      if (ButtonClicked != null)
      {
        ButtonClicked(this);
      }
    }
  }
}
