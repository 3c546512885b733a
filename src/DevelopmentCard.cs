/*
 * Plays the slide-out or slide-in animation state on the object's Animator.
 */
using UnityEngine;

public class DevelopmentCard : MonoBehaviour
{
    public void SlideOut()
    {
        Animator anim = GetComponent<Animator>();
        anim.Play("CardSlideOut");
    }

    public void SlideIn()
    {
        Animator anim = GetComponent<Animator>();
        anim.Play("CardSlideIn");
    }
}
