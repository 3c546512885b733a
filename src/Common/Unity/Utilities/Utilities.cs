/*
 * Static Unity helpers: transform snapshots, projecting a UI rect onto a world plane, building
 * Resources and asset paths, clearing UI navigation, combined renderer bounds, a per-frame cached
 * test for whether the pointer is over blocking UI, pivot changes that keep a rect in place, word
 * width from font metrics and color-to-hex text. The pointer test keeps its result, its frame
 * number, a reusable PointerEventData and a result list in static fields shared by all callers.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Common.Filesystem;

using Rivals.DragInput;

namespace Common.Unity.Utilities
{
  public class Utilities
  {
    /// <summary>
    /// Holds world position, world rotation and local scale; scale is localScale, not lossyScale.
    /// </summary>
    public struct TransformData
    {
      public Vector3 position, scale;
      public Quaternion rotation;

      public static TransformData Create(GameObject obj)
      {
        var data = new TransformData();
        data.position = obj.transform.position;
        data.scale = obj.transform.localScale;
        data.rotation = obj.transform.rotation;

        return data;
      }

      /// <summary>
      /// Returns one entry per object, in array order.
      /// </summary>
      public static List<TransformData> Create(GameObject[] objects)
      {
        var list = new List<TransformData>();

        foreach (var obj in objects)
        {
          list.Add(Create(obj));
        }

        return list;
      }
    }

    /// <summary>
    /// Passing a null camera treats the rect's x and y as screen coordinates; a ray from the main
    /// camera through that point is cast against plane p, and dist receives the distance along the
    /// ray.
    /// </summary>
    public static Vector3 GetWorldPosFromUiRectCenter(RectTransform rect, Plane p, out float dist)
    {
      var screenPoint = RectTransformUtility.WorldToScreenPoint(null, new Vector3(rect.position.x, rect.position.y, -1000.0f));
      var ray = Camera.main.ScreenPointToRay(screenPoint);
      var retour = p.Raycast(ray, out dist);
      var intersection = ray.GetPoint(dist);
      return intersection;
    }

    /// <summary>
    /// Example: "Cards/Back" gives ProjectAssetPath + "/Resources/Cards/Back".
    /// </summary>
    public static string GetEditorPath(string resourcePath)
    {
      return ProjectLocations.ProjectAssetPath + "/Resources/" + resourcePath;
    }
    /// <summary>
    /// Parts are joined with "/", so ("Cards", "Back") gives the same path as the single-string
    /// overload with "Cards/Back".
    /// </summary>
    public static string GetEditorPath(params string[] resourcePath)
    {
      return ProjectLocations.ProjectAssetPath + "/Resources/" + string.Join("/", resourcePath);
    }

    /// <summary>
    /// Starts from Application.dataPath rather than ProjectLocations, with parts joined by "/".
    /// </summary>
    public static string GetEditorAssetPath(params string[] assetPathParts)
    {
      string projectPath = Application.dataPath;
      return projectPath + "/" + string.Join("/", assetPathParts);
    }

    /// <summary>
    /// Passing true to GetComponentsInChildren also reaches inactive children, so buttons and
    /// toggles that are shown later are covered too.
    /// </summary>
    public static void SetNavigationModeToNone(MonoBehaviour mono)
    {
      var nav = new UnityEngine.UI.Navigation();
      nav.mode = UnityEngine.UI.Navigation.Mode.None;

      var buttons = mono.GetComponentsInChildren<Button>(true);
      foreach (var button in buttons)
      {
        button.navigation = nav;
      }

      var toggles = mono.GetComponentsInChildren<Toggle>(true);
      foreach (var toggle in toggles)
      {
        toggle.navigation = nav;
      }
    }

    /// <summary>
    /// Merges the bounds of the active child renderers. Zero extents mean "not yet seeded": the
    /// first renderer with non-zero extents becomes the start, so the empty default at the origin
    /// is never encapsulated. Renderers with zero extents are skipped, and if none remain the
    /// result is a zero-size box at the origin.
    /// </summary>
    public static Bounds GetBounds(GameObject go)
    {
      var bounds = new Bounds();

      var renderers = go.GetComponentsInChildren<Renderer>();

      foreach (var r in renderers)
      {
        if (bounds.extents == Vector3.zero)
        {
          if (r.bounds.extents != Vector3.zero)
          {
            bounds = r.bounds;
          }
        }
        else
        {
          if (r.bounds.extents != Vector3.zero)
          {
            bounds.Encapsulate(r.bounds);
          }
        }
      }

      bounds.SetMinMax(new Vector3(bounds.min.x, bounds.min.y, bounds.min.z),
                       new Vector3(bounds.max.x, bounds.max.y, bounds.max.z));

      return bounds;
    }

    /// <summary>
    /// Holds the result for the frame stored in lastUpdateFrame; later calls in that frame return
    /// it without raycasting.
    /// </summary>
    private static bool isPointerOverGameObject = false;
    private static int lastUpdateFrame = -1;
    /// <summary>
    /// Reused by every call, so no new list is allocated.
    /// </summary>
    private static readonly List<RaycastResult> isPointerOverGameObjectResults = new List<RaycastResult>(20);
    private static PointerEventData isPointerOverGameObjectPointerEventData;
    /// <summary>
    /// Instance ID of the EventSystem that the cached PointerEventData was built for.
    /// </summary>
    private static int isPointerOverGameObjectPointerCurrentId;

    /// <summary>
    /// Returns true when the pointer is over UI that should block world input. Order matters: no
    /// EventSystem, or a handheld device with no touches, gives false, and an active, unhidden
    /// overlay gives true, all before the cache is read or written. Otherwise one raycast per frame
    /// decides, and a hit counts if it is on layer 5 or lacks DragAndDropHandler, so objects with
    /// that handler on other layers do not block.
    /// </summary>
    public static bool IsPointerOverGameObject()
    {
      if(EventSystem.current == null
      || (SystemInfo.deviceType == DeviceType.Handheld && UnityEngine.Input.touchCount == 0))
        return false;

      if(Rivals.Unity.RivalsOverlayController.Instance != null
         && Rivals.Unity.RivalsOverlayController.Instance.IsOverlayActive
         && !Rivals.Unity.RivalsOverlayController.Instance.IsOverlayHidden)
      {
        return true;
      }

      if(lastUpdateFrame == Time.frameCount)
      {
        return isPointerOverGameObject;
      }

      // The frame is stamped before the raycast, so the early false return below is cached as
      // well.
      isPointerOverGameObject = false;
      lastUpdateFrame = Time.frameCount;

      // Rebuilt when none exists yet or EventSystem.current has changed, because a
      // PointerEventData is tied to one EventSystem.
      if(isPointerOverGameObjectPointerEventData == null || EventSystem.current.GetInstanceID() != isPointerOverGameObjectPointerCurrentId)
      {
        isPointerOverGameObjectPointerCurrentId = EventSystem.current.GetInstanceID();
        isPointerOverGameObjectPointerEventData = new PointerEventData(EventSystem.current);
      }

      // -1 asks the EventSystem about the mouse; when touches exist, the first touch's finger ID
      // is used instead.
      int fingerID = -1;

      if(UnityEngine.Input.touchCount > 0)
      {
        fingerID = UnityEngine.Input.GetTouch(0).fingerId;
      }

      var isPointer = EventSystem.current.IsPointerOverGameObject(fingerID);

      // Cheap reject before the full RaycastAll.
      if(!isPointer)
        return false;

      isPointerOverGameObjectPointerEventData.position = UnityEngine.Input.mousePosition;
      EventSystem.current.RaycastAll(isPointerOverGameObjectPointerEventData, isPointerOverGameObjectResults);

      if(isPointerOverGameObjectResults.Count > 0)
      {
        for(int i = 0; i < isPointerOverGameObjectResults.Count; ++i)
        {
          var result = isPointerOverGameObjectResults[i];

          // Layer 5 is Unity's built-in UI layer.
          if(result.gameObject.layer == 5
          || result.gameObject.GetComponent<DragAndDropHandler>() == null)
          {
            isPointerOverGameObject = true;
            break;
          }
        }
      }

      return isPointerOverGameObject;
    }



    /// <summary>
    /// Changes the pivot without moving the rect on screen by shifting localPosition by the pivot
    /// change times the rect size. Example: size 100x50 with pivot moving from (0.5, 0.5) to (0, 0)
    /// gives a delta of (0.5, 0.5), so localPosition moves by (-50, -25).
    /// </summary>
    public static void SetPivot(RectTransform rectTransform, Vector2 pivot)
    {
      Vector2 size = rectTransform.rect.size;
      Vector2 deltaPivot = rectTransform.pivot - pivot;
      Vector3 deltaPosition = new Vector3(deltaPivot.x * size.x, deltaPivot.y * size.y);
      rectTransform.pivot = pivot;
      rectTransform.localPosition -= deltaPosition;
    }

    /// <summary>
    /// Forces a canvas update first, then adds up each character's advance at the Text's font size.
    /// </summary>
    public static float GetSizeOfWord(UnityEngine.UI.Text text, string word)
    {
      Canvas.ForceUpdateCanvases();

      float total = 0;

      CharacterInfo characterInfo;
      foreach(var character in word)
      {
        text.font.GetCharacterInfo(character, out characterInfo, text.fontSize);
        total += characterInfo.advance;
      }

      return total;
    }

    /// <summary>
    /// Returns RRGGBB in upper case and drops alpha; (255, 128, 0) becomes "FF8000".
    /// </summary>
    public static string ColorToHex(Color32 color)
    {
      var hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
      return hex;
    }
  }
}
