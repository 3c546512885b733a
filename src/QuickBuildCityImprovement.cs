/*
 * Displays a city-improvement level as a row of images tinted in one colour over a background
 * drawn at alpha 0.6.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

public class QuickBuildCityImprovement : MonoBehaviour {

    [SerializeField]
    private  Image backGround;

    [SerializeField]
    private Image[] levels;

    public void SetColor(Color color)
    {
        this.backGround.color = new Color(color.r, color.g, color.b, 0.6f);
        foreach (var level in levels)
        {
            level.color = color;
        }
    }

    public void SetLevel(int level)
    {
        // Always loops over five images, so levels needs at least five entries. For level 3,
        // indices 0 to 2 are shown and 3 and 4 are hidden.
        for (int i = 0; i < 5; i++)
        {
            levels[i].gameObject.SetActive(i < level);
        }
    }
}
