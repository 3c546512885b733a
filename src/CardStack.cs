/*
 * Moves the object down from its starting height in proportion to how empty the stack is, where
 * filled 1 keeps the starting position.
 */
using UnityEngine;
using UnityGameBase;

public class CardStack : GameComponent<GameRoot>
{

    public bool CanBuyCards { get; set; }

    float height;
    float startY;
    public float filled = 1;

    void Start()
    {
        height = GetComponentInChildren<Renderer>().bounds.extents.y * 2.1f;
        startY = transform.position.y;
    }

    void Update()
    {
        // Recomputed every frame from startY, so moves do not add up; with filled 0.5 and height
        // 2, y sits 1 below startY.
        transform.position = new Vector3(transform.position.x,
                                         startY - (1 - filled) * height,
                                         transform.position.z);
    }

}
