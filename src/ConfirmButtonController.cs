/*
 * Slides a confirm button in or out by playing named states on the Animator attached to the same
 * object.
 */
using UnityEngine;

public class ConfirmButtonController : MonoBehaviour 
{
    public void HideButton()
    {
        Animator animator = this.GetComponent<Animator>();
        animator.Play("ConfirmButtonSlideOut");
    }

    public void ShowButton()
    {
        Animator animator = this.GetComponent<Animator>();
        animator.Play("ConfirmButtonSlideIn");
    }
}
