/*
 * Defines the contract for one resource row in the quick-build menu: a sprite, the amount needed
 * and the amount given, shown in a colour.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using System;

[Serializable]
public abstract class QuickBuildResourceEntryBase : MonoBehaviour
{
    public abstract void SetResources(Sprite sprite, double neededResource, double givenResource, Color color);
}
