/*
 * Shows or hides the button by toggling its own GameObject.
 */
using UnityEngine;

public class CyrevioAlmanachButton : MonoBehaviour
{
    public void ShowButton()
    {
        gameObject.SetActive(true);
    }

    public void HideButton()
    {
        gameObject.SetActive(false);
    }
}
