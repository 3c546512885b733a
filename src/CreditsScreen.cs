/*
 * Shows a scrolling credits list built from a text resource. Show resets the content root's
 * height, turns each resource line into a UI object under it according to the line's prefix, and
 * starts a delayed coroutine that turns scrolling on. Update then moves the root upward each frame
 * and invokes OnCreditsScreenEsc on the exit key or once the content has passed its end. Hide
 * stops scrolling and destroys the objects that Show recorded in lineList.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Screens;
using System.Collections;
using System.Collections.Generic;
using UnityGameBase.Core.Globalization;


public class CreditsScreen : GameHub.Screens.BaseMainMenuScreen
{
	/// <summary>
	/// Upward speed in anchored units per second, since Update multiplies it by Time.deltaTime.
	/// </summary>
	private const float SCROLLSPEED = 65;
	private const float YSTARTPOS = 707;
	private const float STARTDELAY = 2.5f;

	public Action OnCreditsScreenEsc;
	bool shouldMove = false;
	private float canvasHeight = 1024;

	CreditsScreenReferences refs;
	bool isActive = false;

	List<GameObject> lineList = new List<GameObject> ();


	void Update ()
	{
		if (!isActive)
			return;

		if (GameRoot.IsMobile ())
		{
			if (Input.anyKeyDown && OnCreditsScreenEsc != null)
				OnCreditsScreenEsc ();
		}
		else
		{
			if (Input.GetKeyUp (KeyCode.Escape))
			{
				if (OnCreditsScreenEsc != null)
					OnCreditsScreenEsc ();
			}
			else if (Input.GetKeyUp (KeyCode.Space))
			{
				// Space toggles scrolling on desktop, and pressed before the start delay ends it
				// starts scrolling early.
				shouldMove = !shouldMove;
			}
		}

		if (shouldMove)
		{
			Vector2 pos = refs.contentRoot.GetComponent<RectTransform> ().anchoredPosition;
			pos.y += Time.deltaTime * SCROLLSPEED;

			refs.contentRoot.GetComponent<RectTransform> ().anchoredPosition = pos;

			// The end test adds canvasHeight to the content height. With content 3000 high, the
			// callback fires once y passes 4024, which from the start position of 707 takes about
			// 51 seconds at 65 per second.
			if (refs.contentRoot.GetComponent<RectTransform> ().anchoredPosition.y >
				refs.contentRoot.GetComponent<RectTransform> ().sizeDelta.y + canvasHeight)
			{
				if (OnCreditsScreenEsc != null)
					OnCreditsScreenEsc ();
			}
		}
	}

	public override void Show (Action onDone)
	{
		base.Show (onDone);

		isActive = true;
		refs = screenInstance.GetComponentInChildren<CreditsScreenReferences> ();

		Vector2 pos = refs.contentRoot.GetComponent<RectTransform> ().anchoredPosition;
		pos.y = YSTARTPOS;
		refs.contentRoot.GetComponent<RectTransform> ().anchoredPosition = pos;

		TextAsset source = Resources.Load<TextAsset> ("common/credits");
		// Splitting on both carriage return and line feed and dropping empty entries gives the
		// same lines for either line ending and removes blank lines, so gaps come only from lines
		// starting with two hyphens.
		string[] lines = source.text.Split (new char[] { Convert.ToChar (13), Convert.ToChar (10) }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string line in lines)
		{
			GameObject instance;
			// The first two characters pick the prefab and are cut off before use, so "*1Team"
			// becomes a headline reading "Team". "**" names an image looked up in the references,
			// and a line with no known prefix becomes a name entry.
			if (line.StartsWith ("*1"))
			{
				instance = (GameObject) Instantiate (refs.headlinePrefab, refs.contentRoot.transform, false);
				instance.GetComponent<LocalizedTextComponent> ().text = line.Substring (2);
			}
			else if (line.StartsWith ("*2"))
			{
				instance = (GameObject)Instantiate (refs.minorHeadlinePrefab, refs.contentRoot.transform, false);
				instance.GetComponent<LocalizedTextComponent> ().text = line.Substring (2);
			}
			else if (line.StartsWith ("**"))
			{
				instance = (GameObject)Instantiate (refs.imagePrefab, refs.contentRoot.transform, false);
				instance.GetComponent<Image> ().sprite = refs.GetImage (line.Substring (2));
			}
			else if (line.StartsWith ("--"))
			{
				instance = (GameObject)Instantiate (refs.emptySpacePrefab, refs.contentRoot.transform, false);
			}
			else
			{
				instance = (GameObject)Instantiate (refs.namePrefab, refs.contentRoot.transform, false);
				instance.GetComponent<LocalizedTextComponent> ().text = line;
			}
			lineList.Add (instance);
		}

		StartCoroutine (StartScrolling ());
	}

	IEnumerator StartScrolling()
	{
		yield return new WaitForSeconds (STARTDELAY);
		shouldMove = true;
	}

	public override void Hide(Action onDone)
	{
		StopCoroutine (StartScrolling ());

		shouldMove = false;
		isActive = false;
		foreach (GameObject line in lineList)
		{
			Destroy (line);
		}
		base.Hide (onDone);
	}
}
