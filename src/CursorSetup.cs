/*
 * Sets a custom cursor at start and swaps to the clicked texture while the left mouse button is
 * held. The isClicked flag limits SetCursor calls to the press and release transitions instead of
 * every frame.
 */
using UnityEngine;

public class CursorSetup : MonoBehaviour {
    public Texture2D cursorTexture;
    public Texture2D cursorClickedTexture;
    public CursorMode cursorMode = CursorMode.Auto;
    /// <summary>
    /// Pixel offset within the texture that acts as the click point.
    /// </summary>
    public Vector2 hotSpot = new Vector2(5, 1);

    private bool isClicked = false;

    void OnEnable() {
    }

    void Start()
    {
        if (cursorTexture != null)
        {
            Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
        }	
    }

    void Update()
    {
        if (Input.GetMouseButton(0) && !isClicked)
        {
            isClicked = true;
            Cursor.SetCursor(cursorClickedTexture, hotSpot, cursorMode);
        }
        else if (!Input.GetMouseButton(0) && isClicked)
        {
            isClicked = false;
            Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
        }
    }
}
