/*
 * Abstract base for grid components: it can clear its child objects and draws a debug grid as
 * gizmos, while subclasses supply snapping, element handling and the gizmo drawing.
 */
using Common;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase;

namespace Common.Unity
{
    public abstract class GameGridComponentBase : GameComponent<GameRoot>
    {
        public abstract void SnapAllChildren();
        public abstract void AddGridElement();
        public abstract void RemoveGridElement();
        public abstract void GetGridElement();

        public void Clear()
        {
            if (Application.isPlaying)
            {
                // In play mode Destroy takes effect at the end of the frame, so destroying
                // children while enumerating the transform does not change what is being
                // enumerated.
                foreach (Transform child in this.transform)
                {
                    Destroy(child.gameObject);
                }
            }
            else
            {
                // DestroyImmediate(GameObject) seems to crash unity
                // do loop to count down instead of fixed loop counter to make unity less crashy!
                int n = 0;
                // In edit mode the first child is removed until none are left, and the counter
                // stops the loop after 50000 passes.
                while (transform.childCount > 0)
                {
                    DestroyImmediate(transform.GetChild(0).gameObject);
                    n++;

                    if (n > 50000)
                        break;
                }
            }
        }

        void OnDrawGizmos()
        {
            ShowDebugGrid();
        }

        protected abstract void ShowDebugGrid();
    }
}
