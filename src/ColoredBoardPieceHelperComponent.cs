/*
 * Exposes a board piece's plain and skinned mesh renderer references.
 */
using UnityEngine;

public class ColoredBoardPieceHelperComponent : MonoBehaviour
{
    public MeshRenderer meshRenderer;

    public SkinnedMeshRenderer skinnedMeshRenderer;
}
