/*
 * Moves UI selection with Tab: down the Selectable navigation links, or up with Shift held. When
 * the current selection has no neighbor that way, selection jumps to the first entry in
 * Selectable.allSelectables. Nothing happens when no selectable object is selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenuTabNavigation : MonoBehaviour {

    void Update ()
    {
        if (!Input.GetKeyDown(KeyCode.Tab))
            return;

        var eventSystem = EventSystem.current;
        var selected = eventSystem.currentSelectedGameObject != null ? eventSystem.currentSelectedGameObject.GetComponent<Selectable>() : null;

        if (selected != null)
        {
            Selectable next = (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                ? selected.FindSelectableOnUp() : selected.FindSelectableOnDown();

            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();
                if (inputfield != null)
                    inputfield.OnPointerClick(new PointerEventData(eventSystem));  //if it's an input field, also set the text caret

                eventSystem.SetSelectedGameObject(next.gameObject);
            }
            else
            {
                next = Selectable.allSelectables[0];
                eventSystem.SetSelectedGameObject(next.gameObject);
            }
        }
    }
}
