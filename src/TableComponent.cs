using System.Collections;
using Cyrevio.Unity;
using Cyrevio.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;

public class TableComponent : MonoBehaviour
{
    public GameObject camBoundsGO;
    [SerializeField] private MeshFilter mainTableMeshFilter;
    [SerializeField] private float minTableSize = 0.7f;

    [SerializeField] private float tableBorderDistance = 2.5f;
    
    /// <summary>
    /// Several resize requests in one frame collapse into one. The first coroutine to reach end of
    /// frame sets this, and the rest stop.
    /// </summary>
    private bool updatedThisFrame;
    private int playerCountInt = 4;

    public Bounds GetTableBounds()
    {
        return mainTableMeshFilter.gameObject.GetBounds();
    }

    public void UpdateTableSize(int playerCount)
    {
        // Stored so the parameterless overload reuses the last count. It defaults to 4.
        playerCountInt = playerCount;
        UpdateTableSize();
    }

    public void UpdateTableSize()
    {
        StartCoroutine(SetTableSize(playerCountInt));
    }

    private IEnumerator SetTableSize(int playerCount)
    {
        // wait until the end of the frame
        // remember:
        // Start is called for every element, so the object dont know about each other yet...
        yield return new WaitForEndOfFrame();

        // if updated this frame, stop here
        if (updatedThisFrame) yield break;

        // we are first, continue, but lock this
        updatedThisFrame = true;

        // get size of top-menu
        BuildMenuGenerator menu = BuildMenuGenerator.Instance;
        var menuSize = menu.gameObject.GetBounds().size;

        // get size of table
        var tableSize = GetTableBounds().size;
        var tableScale = transform.localScale;

        // The three-player layout needs the menu width scaled by 1.25.
        float threePlayerCorr = playerCount == 3 ? 1.25f : 1f;

        // calculate required size
        var xPer = (menuSize.x * threePlayerCorr + tableBorderDistance * 2f) / (tableSize.x * tableScale.x);
        var zPer = (menuSize.z + tableBorderDistance * 2f) / (tableSize.z * tableScale.z);
        // Uniform scale is the required size over the current size, with a border on both sides.
        // For example, menu x 10, border 2.5 and table x 10 at scale 1 give (10 + 5) / 10 = 1.5.
        // It is never below minTableSize.
        float percent = Mathf.Max(Mathf.Max(xPer, zPer), minTableSize);

        transform.localScale = new Vector3(percent, percent, percent);

        // wait until end of the frame to reset updating
        StartCoroutine(ResetUpdated());
    }

    /// <summary>
    /// Cleared a frame later, so a request in a later frame can resize again.
    /// </summary>
    private IEnumerator ResetUpdated()
    {
        yield return new WaitForEndOfFrame();
        updatedThisFrame = false;
    }
}
