/*
 * Adds the game's own switches and anti-aliasing level to the base GameOptions and keeps each in
 * PlayerPrefs under keys that start with cu_option_. Load lets the base read its own values first,
 * then reads each switch. A switch with no stored key keeps its field's initial value, and Load
 * then applies the anti-aliasing level. Each setter writes its field, stores it at once and calls
 * Changed; reading a property never touches PlayerPrefs.
 */
using UnityEngine;
using UnityGameBase;

/// <summary>
/// The game's options on GameRoot's object: the base's language and volumes, and the menus', tutorials',
/// graphics and device switches, kept in PlayerPrefs as the base keeps its own.
/// </summary>
public class CyrevioUniverseGameOptions : GameOptions
{
	const string Prefix = "cu_option_";

	bool showTooltips = true;
	bool showMainMenuTutorials = true;
	bool enableMetaTutorials = true;
	bool enableFreematch;
	bool enableVibration = true;
	bool activeVFXOption = true;
	bool activeFastInfoOverlay = true;
	bool activeSaveBattery;
	bool showIngameAnimations = true;
	/// <summary>
	/// Sample count in force until Load finds a stored one; it has no property, so only
	/// SetAntiAliasing changes it afterwards.
	/// </summary>
	int antiAliasing = 2;

	public bool ShowTooltips { get { return showTooltips; } set { Set(ref showTooltips, "tooltips", value); } }
	public bool ShowMainMenuTutorials { get { return showMainMenuTutorials; } set { Set(ref showMainMenuTutorials, "mainmenu_tutorials", value); } }
	public bool EnableMetaTutorials { get { return enableMetaTutorials; } set { Set(ref enableMetaTutorials, "meta_tutorials", value); } }
	public bool EnableFreematch { get { return enableFreematch; } set { Set(ref enableFreematch, "freematch", value); } }
	public bool EnableVibration { get { return enableVibration; } set { Set(ref enableVibration, "vibration", value); } }
	public bool ActiveVFXOption { get { return activeVFXOption; } set { Set(ref activeVFXOption, "vfx", value); } }
	public bool ActiveFastInfoOverlay { get { return activeFastInfoOverlay; } set { Set(ref activeFastInfoOverlay, "fast_info_overlay", value); } }
	public bool ActiveSaveBattery { get { return activeSaveBattery; } set { Set(ref activeSaveBattery, "save_battery", value); } }
	public bool ShowIngameAnimations { get { return showIngameAnimations; } set { Set(ref showIngameAnimations, "ingame_animations", value); } }

	public override void Load()
	{
		base.Load();
		showTooltips = Get("tooltips", showTooltips);
		showMainMenuTutorials = Get("mainmenu_tutorials", showMainMenuTutorials);
		enableMetaTutorials = Get("meta_tutorials", enableMetaTutorials);
		enableFreematch = Get("freematch", enableFreematch);
		enableVibration = Get("vibration", enableVibration);
		activeVFXOption = Get("vfx", activeVFXOption);
		activeFastInfoOverlay = Get("fast_info_overlay", activeFastInfoOverlay);
		activeSaveBattery = Get("save_battery", activeSaveBattery);
		showIngameAnimations = Get("ingame_animations", showIngameAnimations);
		// Read as a plain int rather than through Get, since it is a sample count and not a
		// switch; the key matches the one SetAntiAliasing writes.
		antiAliasing = PlayerPrefs.GetInt(Prefix + "anti_aliasing", antiAliasing);
		UpdateAntiAliasing();
	}

	/// <summary>Keeps the anti-aliasing level (0, 2, 4 or 8 samples) and applies it.</summary>
	public void SetAntiAliasing(int samples)
	{
		antiAliasing = samples;
		PlayerPrefs.SetInt(Prefix + "anti_aliasing", samples);
		UpdateAntiAliasing();
		Changed();
	}

	/// <summary>Applies the kept anti-aliasing level to the quality settings (after a scene change too).</summary>
	public void UpdateAntiAliasing()
	{
		QualitySettings.antiAliasing = antiAliasing;
	}

	bool Get(string key, bool fallback)
	{
		// Switches are stored as ints, true as 1 and false as 0, and any nonzero stored value
		// reads as true; with no key and a fallback of true, GetInt gets 1 and this returns true.
		return PlayerPrefs.GetInt(Prefix + key, fallback ? 1 : 0) != 0;
	}

	void Set(ref bool field, string key, bool value)
	{
		field = value;
		// Each key passed here must match the one Load passes to Get for the same field, or a
		// stored value would never be read back.
		PlayerPrefs.SetInt(Prefix + key, value ? 1 : 0);
		Changed();
	}
}
