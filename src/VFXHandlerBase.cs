/*
 * Base for components that react to VFX option changes: Start subscribes to the static OnUpdateVFX
 * and applies once, and OnDestroy unsubscribes so destroyed handlers are not called.
 */
using UnityEngine;

public abstract class VFXHandlerBase : MonoBehaviour
{
  private void Start()
  {
    VFXOptionManager.OnUpdateVFX += UpdateVFX;
    UpdateVFX();
  }

  private void OnDestroy()
  {
    VFXOptionManager.OnUpdateVFX -= UpdateVFX;
  }

  protected abstract void UpdateVFX();
}
