using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Cyrevio.Unity.UI.Trade
{
  /// <summary>
  /// The button of an opponent on the trade board: shows his color and his answer to the trade offer,
  /// and tells when the local player clicks it to pick him as trade partner.
  /// </summary>
  public class PlayerButton : MonoBehaviour
  {
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image[] colorImages;
    [SerializeField]
    private GameObject waitingImage;
    [SerializeField]
    private GameObject acceptedImage;
    [SerializeField]
    private GameObject deniedImage;
    [SerializeField]
    private GameObject selectedImage;

    public event Action<PlayerButton> ButtonClicked;

    public int ButtonIdx { get; set; }
    public int PlayerIdx { get; set; }
    public PlayerButtonState CurrentState { get; private set; }

    void Awake()
    {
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

    public void SetButtonState(PlayerButtonState state)
    {
      CurrentState = state;
      ShowImage(waitingImage, state == PlayerButtonState.WAITING);
      ShowImage(acceptedImage, state == PlayerButtonState.ACCEPTED);
      ShowImage(deniedImage, state == PlayerButtonState.DENIED);
    }

    public void SetSelected(bool selected)
    {
      ShowImage(selectedImage, selected);
    }

    private void ShowImage(GameObject image, bool show)
    {
      if (image != null)
      {
        image.SetActive(show);
      }
    }

    private void OnButtonClicked()
    {
      if (ButtonClicked != null)
      {
        ButtonClicked(this);
      }
    }
  }
}
