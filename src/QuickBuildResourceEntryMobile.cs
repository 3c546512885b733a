/*
 * Shows one copy of a template icon for each needed unit. Units covered by the given amount are
 * drawn opaque and the rest are faded.
 */
using UnityGameBase.Core.XUI;
using UnityEngine;
using System;

[Serializable]
public class QuickBuildResourceEntryMobile : QuickBuildResourceEntryBase
{
    [SerializeField]
    private Image resourceImage;
    [Tooltip("Optional.")]
    [SerializeField]
    private float inactiveAlpha = .5f;

    private void Awake()
    {
        // The template stays hidden and only serves as the source for the copies.
        resourceImage.gameObject.SetActive(false);
    }

    public override void SetResources(Sprite sprite, double neededResource, double givenResource, Color color)
    {
        // For example, needed 3 and given 1 make three icons: the first is white and the other two
        // use alpha 0.5. A fractional need such as 2.5 also yields three icons.
        for (int i = 0; i < neededResource; i++)
        {
            Image resourceEntry = Instantiate(resourceImage);
            resourceEntry.gameObject.SetActive(true);
            resourceEntry.transform.SetParent(resourceImage.transform.parent);
            resourceEntry.transform.localScale = Vector3.one;
            bool canGive = i < givenResource;
            resourceEntry.color = canGive ? Color.white : new Color(1f, 1f, 1f, inactiveAlpha);
            resourceEntry.sprite = sprite;
        }
    }
}
