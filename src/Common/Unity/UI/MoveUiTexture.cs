/*
 * Scrolls a shader offset on an Image's material, with drift that eases toward a random direction,
 * and fades the image colour. Start gives the image its own copy of the material, so property
 * changes stay off the shared one. OnDestroy releases that copy. Each frame, Update eases the
 * drift velocity toward the target vector and adds it to the offset sent to the shader. Set picks
 * a new target vector and colour.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Unity.UI
{
  public class MoveUiTexture : MonoBehaviour
  {
    [SerializeField]
    private Image moveImage;
    [SerializeField]
    private float rotateSmooth = 2f;
    [SerializeField]
    private float moveSpeed = 1f;
    [SerializeField]
    private float colorDelay = 1f;

    private Vector2 targetVector;
    private Vector2 moveVector;
    private Vector2 moveVectorVelocity;
    private Vector2 currentOffset;

    private Color color = Color.white;
    private Color targetColor = Color.white;

    /// <summary>
    /// This copy is owned here and destroyed with the component.
    /// </summary>
    private Material mat;

    private void Start()
    {
      mat = new Material(moveImage.material);
      moveImage.material = mat;
    }

    private void OnDestroy()
    {
      Destroy(mat);
    }

    private void Update()
    {
      // rotateSmooth is the SmoothDamp time, so a new direction blends in over about two seconds
      // with the default instead of turning at once.
      moveVector = Vector2.SmoothDamp(moveVector, targetVector, ref moveVectorVelocity, rotateSmooth);

      currentOffset += moveVector * Time.deltaTime;

      mat.SetVector("_AlphaPosFromZero01", currentOffset);
    }

    public void Set(float speed, Color color)
    {
      moveSpeed = speed;
      // The direction is random but made non-negative on both axes. For example (-0.6, 0.8)
      // becomes (0.6, 0.8), and with speed 2 the target is (1.2, 1.6).
      targetVector = Random.insideUnitCircle;
      targetVector.Normalize();
      targetVector = new Vector2(Mathf.Abs(targetVector.x), Mathf.Abs(targetVector.y));
      targetVector *= speed;

      targetColor = color;

      if (gameObject.activeInHierarchy)
      {
        StopAllCoroutines();
        StartCoroutine(FadeToColorCoroutine());
      }
      else
      {
        // An inactive object cannot run the fade coroutine, so the colour is applied directly.
        moveImage.color = targetColor;
      }
    }

    private IEnumerator FadeToColorCoroutine()
    {
      float lerp = 0f;
      // The fade starts from the material's _Color, blends through the image colour, and finally
      // writes the material's _Color.
      var oldImageColor = mat.GetColor("_Color");

      while (lerp <= 1f)
      {
        var newImageColor = Color.Lerp(oldImageColor, targetColor, lerp);
        moveImage.color = newImageColor;
        yield return new WaitForEndOfFrame();

        // Frame time is capped at 0.05 s, so with colorDelay 1 the fade takes at least 20 frames.
        var delta = Mathf.Clamp(Time.deltaTime, 0f, 0.05f);
        lerp += delta / colorDelay;
      }

      mat.SetColor("_Color", targetColor);
    }
  }
}
