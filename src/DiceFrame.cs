/// <summary>
/// DiceFrame is a simple script to switch the images for both dices.
/// The images are index based
/// </summary>

using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.XUI;

public class DiceFrame: MonoBehaviour {
    /// <summary>
    /// Left dice is the Version Dice and right one is number
    /// </summary>
    public Image LeftDice;
    public Image RightDice;

    /// <summary>
    /// List of Sprites starting from 1 and ending on 6 of dice animation sprites
    /// </summary>
    public List<Sprite> DiceImages;

    /// <summary>
    /// Switch both dices Image 
    /// </summary>
    /// <param name="leftValue">Left dice value</param>
    /// <param name="rightValue">Right dice value</param>
    public void setDiceImages(int leftValue, int rightValue) {
        // Values run 1-6 and value 1 maps to index 0; a value of 0 or above the list count throws.
        LeftDice.sprite = DiceImages[leftValue - 1];
        LeftDice.enabled = true;
        RightDice.sprite = DiceImages[rightValue - 1];
        RightDice.enabled = true;
    }
    /// <summary>
    /// Don't need both dices for tutorials and angle
    /// </summary>
    public void HideDices() {
        // Only disables the images; the sprites stay assigned until the next setDiceImages.
        LeftDice.enabled = false;
        RightDice.enabled = false;
    }
}
