/*
 * Swaps a search button and a cancel button on an InputField found among the parents. The search
 * button shows while the text is empty, the cancel button shows while it is not, and cancel clears
 * the text. Both buttons give focus back to the field on desktop only.
 */
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Unity.UI
{
  public class InputFieldCancel : MonoBehaviour
  {
    [SerializeField]
    private Button searchButton;
    [SerializeField]
    private Button cancelButton;

    private InputField inputField;

    private void Start()
    {
      inputField = GetComponentInParent<InputField>();

      inputField.onValueChanged.AddListener(OnValueChanged);
      // Runs once by hand so the buttons match any text the field already holds.
      OnValueChanged(inputField.text);

      searchButton.onClick.AddListener(OnSearchClicked);
      cancelButton.onClick.AddListener(OnCancelClicked);
    }

    private void OnSearchClicked()
    {
      Activate();
    }

    private void OnCancelClicked()
    {
      // Clearing the text raises onValueChanged, which switches the buttons back to search.
      inputField.text = string.Empty;

      Activate();
    }

    private void OnValueChanged(string search)
    {
      searchButton.gameObject.SetActive(string.IsNullOrEmpty(search));
      cancelButton.gameObject.SetActive(!string.IsNullOrEmpty(search));
    }

    private void Activate()
    {
      if (GameRoot.IsDesktop())
      {
        inputField.ActivateInputField();
      }
    }
  }
}
