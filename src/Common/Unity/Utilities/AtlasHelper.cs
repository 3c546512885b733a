using System.Collections.Generic;
using UnityEngine;

namespace Common.Unity.Utilities
{
    /// <summary>
    /// Shows one sprite of a texture atlas on a mesh: while playing, through a copy of the reference mesh whose UVs
    /// point at the sprite's rect (one copy for each mesh and rect, kept until CleanUp); in the editor, through the
    /// renderer's property block (texture and its scale and offset), which leaves the shared mesh untouched.
    /// </summary>
    public static class AtlasHelper
    {
        private const string MainTexture = "_MainTex";
        private const string MainTextureScaleOffset = "_MainTex_ST";

        private static readonly Dictionary<string, Mesh> meshes = new Dictionary<string, Mesh>();

        /// <summary>The sprite's rect in the atlas, in UV space (0..1).</summary>
        public static Rect GetUVRect(Rect textureRect, Texture texture)
        {
            // Example: rect (256, 0, 128, 64) in a 1024x512 atlas gives (0.25, 0, 0.125, 0.125).
            return new Rect(textureRect.x / texture.width, textureRect.y / texture.height,
                textureRect.width / texture.width, textureRect.height / texture.height);
        }

        public static void SetMeshRendererUVS(MeshRenderer renderer, Mesh referenceMesh, Rect textureRect, Texture texture)
        {
            Rect uvRect = GetUVRect(textureRect, texture);
            // The key is the mesh instance ID plus the round-trip ("R") UV values. Equal rects on
            // the same reference mesh share one copy, and rects differing in any float get
            // separate copies.
            string key = referenceMesh.GetInstanceID() + ":" + uvRect.x.ToString("R") + ";" + uvRect.y.ToString("R") + ";"
                + uvRect.width.ToString("R") + ";" + uvRect.height.ToString("R");

            Mesh mesh;
            // An entry whose mesh has been destroyed compares equal to null and is rebuilt.
            if (!meshes.TryGetValue(key, out mesh) || mesh == null)
            {
                Vector2[] referenceUV = referenceMesh.uv;
                Vector2[] uv = new Vector2[referenceUV.Length];
                for (int i = 0; i < uv.Length; i++)
                {
                    // Maps reference UVs 0..1 into the rect. Example: u 0.5 with x 0.25 and width
                    // 0.125 gives 0.3125.
                    uv[i] = new Vector2(uvRect.x + referenceUV[i].x * uvRect.width, uvRect.y + referenceUV[i].y * uvRect.height);
                }

                mesh = new Mesh();
                mesh.name = referenceMesh.name + " " + textureRect;
                // Only vertices, normals, colors, triangles and the first UV set are copied. Other
                // channels of the reference mesh are absent from the copy.
                mesh.vertices = referenceMesh.vertices;
                mesh.normals = referenceMesh.normals;
                mesh.colors = referenceMesh.colors;
                mesh.triangles = referenceMesh.triangles;
                mesh.uv = uv;
                mesh.RecalculateBounds();
                meshes[key] = mesh;
            }

            // sharedMesh assigns the cached copy itself, so renderers with the same key share one
            // mesh. The renderer needs a MeshFilter on the same object.
            renderer.GetComponent<MeshFilter>().sharedMesh = mesh;
        }

        public static void SetMaterialProperyBlockUVS(MeshRenderer renderer, Rect textureRect, Texture texture)
        {
            Rect uvRect = GetUVRect(textureRect, texture);
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            // Reading the existing block first keeps the other properties already set on the
            // renderer.
            renderer.GetPropertyBlock(block);
            block.SetTexture(MainTexture, texture);
            // _ST holds scale x, scale y, offset x, offset y.
            block.SetVector(MainTextureScaleOffset, new Vector4(uvRect.width, uvRect.height, uvRect.x, uvRect.y));
            renderer.SetPropertyBlock(block);
        }

        /// <summary>Destroys the mesh copies.</summary>
        public static void CleanUp()
        {
            foreach (Mesh mesh in meshes.Values)
            {
                if (mesh != null)
                {
                    // Destroy takes effect at the end of the frame. Clear empties the cache, so
                    // later calls build new copies.
                    Object.Destroy(mesh);
                }
            }
            meshes.Clear();
        }
    }
}
