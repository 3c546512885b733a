/*
 * Displays a resource card's count and image. Setting Amount writes the number into AmountText,
 * and setting CurrentResource swaps the sprite. ExecuteInEditMode makes Start refresh the sprite
 * in the editor as well.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using UnityEngine;
using UnityGameBase.Core.XUI;

[ExecuteInEditMode]
public class ResourceCard : MonoBehaviour
{
    public LocalizedTextComponent AmountText;
    public List<Sprite> ResourceSprites;
    private int amount;
    /// <summary>
    /// Writing this public field directly does not update the sprite until Start runs or the
    /// property is set.
    /// </summary>
    public BaseResourceType currentResource;

    public int Amount
    {
        get { return amount; }
        set
        {
            amount = value;
            AmountText.text = value.ToString();
        }
    }

    public BaseResourceType CurrentResource
    {
        get { return currentResource; }
        set 
        {
            currentResource = value;

            UpdateSprite();
        }
    }

    void Start()
    {
        UpdateSprite();
    }

    private void UpdateSprite()
    {
        var image = GetComponent<Image>();
        if(image)
            image.sprite = ResourceSprites[(int)CurrentResource];
    }

    public void HideCard()
    {
        gameObject.SetActive(false);
    }

    public void ShowCard()
    {
        gameObject.SetActive(true);
    }

}
