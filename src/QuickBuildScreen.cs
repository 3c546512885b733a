/*
 * A screen whose Show and Hide pass straight to the base class. SetPosition moves the screen
 * instance's transform to the given position.
 */
using System;
using UnityGameBase.Core.XUI;
using Common.Unity;
using UnityEngine;
using UnityEngine.UI;

public class QuickBuildScreen : BaseScreen
{
    public override void Show(Action onDone = null)
    {
        base.Show(onDone);
    }

    public override void Hide(Action onDone = null)
    {
        base.Hide(onDone);
    }

    public void SetPosition(Vector3 position)
    {
        screenInstance.transform.position = position;
    }
}
