/*
 * Shows a resource as text: given over needed, tinted in the supplied colour, with an optional
 * border in the same colour.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

public class QuickBuildResourceEntryDesktop : QuickBuildResourceEntryBase
{

    [Tooltip("Optional.")]
    [SerializeField]
    private LocalizedTextComponent resourceGiven;
    [SerializeField]
    private LocalizedTextComponent resourceNeeded;
    [SerializeField]
    private Image resourceImage;
    [Tooltip("Optional.")]
    [SerializeField]
    private Image border;

    public override void SetResources(Sprite sprite, double neededResource, double givenResource, Color color)
    {
        resourceNeeded.color = color;
        resourceImage.sprite = sprite;
        // Without a separate label for the given amount, one text shows both; given 2 and needed 3
        // give "2/3". Otherwise the given label shows "2" and the needed label shows "/3".
        if (resourceGiven == null)
        {
            resourceNeeded.text = string.Format("{0}/{1}", givenResource, neededResource);
        }
        else
        {
            resourceGiven.text = givenResource.ToString();
            resourceNeeded.text = string.Format("/{0}", neededResource);
            resourceGiven.color = color;
        }
        if (border != null)
        {
            border.color = color;
        }
    }
}
