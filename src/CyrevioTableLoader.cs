/*
 * Keeps one table instance as a child, built from the active set's table reference, and rebuilds
 * it when the build menu reports a player count or the asset set changes; each rebuild also points
 * the camera bounds at the new table.
 */
using UnityEngine;

using Cyrevio.GamePieceManagement;

public class CyrevioTableLoader : MonoBehaviour 
{
	private TableComponent tableCompo;

	void Awake()
	{
        Cyrevio.Unity.UI.BuildMenuGenerator.OnBuildMenuCreated += UpdateTableSize;
        CyrevioBoardPieceReferenceManager.OnAssetSetChanged += OnAssetSetChanged;
    }

    void OnDestroy()
    {
        CyrevioBoardPieceReferenceManager.OnAssetSetChanged -= OnAssetSetChanged;
        Cyrevio.Unity.UI.BuildMenuGenerator.OnBuildMenuCreated -= UpdateTableSize;
    }

    private void OnAssetSetChanged()
    {
        CreateTable();
        // An asset set change carries no player count, so the parameterless size update is used.
        tableCompo.UpdateTableSize();
    }

    void UpdateTableSize(int playerCount)
    {
        CreateTable();
        tableCompo.UpdateTableSize(playerCount);
    }

    private void CreateTable()
    {
        if(tableCompo!=null)
        {
            // The old table goes at once, so only one table is attached when the camera bounds
            // switch.
            DestroyImmediate(tableCompo.gameObject);
        }

        GameObject tableAsset = CyrevioBoardPieceReferenceManager.Instance.GetTableReferenceForActiveSet().GetTableAsset();
        GameObject tableInstance = Instantiate(tableAsset, this.transform, false);
        tableCompo = tableInstance.GetComponent<TableComponent>();

		//Update the camera with the new bounds
		Common.Unity.CameraController.Instance.SetCameraBoundsObject (tableCompo.camBoundsGO);
	}
}   
