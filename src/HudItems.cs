/*
 * Holds two matching sets of constants for the items named here: a text name for each and an
 * integer code for it, paired by the same suffix after the t or i prefix. The codes run without
 * gaps in the order the names are listed, so each name's position in the list equals its code.
 */
using UnityEngine;

public static class HudItems
{
    // short names

    public const string tNothing = "";
    public const string tNaviButton = "ButtonNavi";
    public const string tHelpButton = "ButtonHelp";
    public const string tKeysButton = "ButtonKeys";
    public const string tViewButton = "ButtonView";
    public const string tStyleButton = "ButtonStyle";
    public const string tQuitButton = "ButtonQuit";
    public const string tFireButton = "ButtonFire";
    public const string tThrustButton = "ButtonThrust";
    /// <summary>
    /// The text here begins with Button, although the constant calls it a panel.
    /// </summary>
    public const string tSightPanel = "ButtonSight";
    public const string tNaviSprite = "SpriteNavi";
    public const string tHelpSprite = "SpriteHelp";
    public const string tSightSprite = "SpriteSight";
    /// <summary>
    /// Unlike the other sprites, this text puts Keymap before Sprite.
    /// </summary>
    public const string tKeymapSprite = "KeymapSprite";
    /// <summary>
    /// Each digit name ends in its digit, from Keymap0 to Keymap9.
    /// </summary>
    public const string tKeymap0 = "Keymap0";
    public const string tKeymap1 = "Keymap1";
    public const string tKeymap2 = "Keymap2";
    public const string tKeymap3 = "Keymap3";
    public const string tKeymap4 = "Keymap4";
    public const string tKeymap5 = "Keymap5";
    public const string tKeymap6 = "Keymap6";
    public const string tKeymap7 = "Keymap7";
    public const string tKeymap8 = "Keymap8";
    public const string tKeymap9 = "Keymap9";
    public const string tKeymapF = "KeymapF";
    public const string tKeymapN = "KeymapN";
    public const string tKeymapS = "KeymapS";
    public const string tKeymapT = "KeymapT";
    public const string tKeymapV = "KeymapV";
    public const string tKeymapBack = "KeymapBack";
    public const string tButtonsLayer = "LayerButtons";
    public const string tKeysLayer = "LayerKeys";

    // numeric codes

    public const int iNothing = -1;
    /// <summary>
    /// Codes 0 to 7 cover the eight buttons and 8 the sight panel. A code of -1 marks no item and
    /// lies outside this range.
    /// </summary>
    public const int iNaviButton = 0;
    public const int iHelpButton = 1;
    public const int iKeysButton = 2;
    public const int iViewButton = 3;
    public const int iStyleButton = 4;
    public const int iQuitButton = 5;
    public const int iFireButton = 6;
    public const int iThrustButton = 7;
    public const int iSightPanel = 8;
    public const int iNaviSprite = 9;
    public const int iHelpSprite = 10;
    public const int iSightSprite = 11;
    public const int iKeymapSprite = 12;
    /// <summary>
    /// The ten digit codes are consecutive, so the code for digit d is 13 + d; for example, digit 7
    /// gives 20.
    /// </summary>
    public const int iKeymap0 = 13;
    public const int iKeymap1 = 14;
    public const int iKeymap2 = 15;
    public const int iKeymap3 = 16;
    public const int iKeymap4 = 17;
    public const int iKeymap5 = 18;
    public const int iKeymap6 = 19;
    public const int iKeymap7 = 20;
    public const int iKeymap8 = 21;
    public const int iKeymap9 = 22;
    public const int iKeymapF = 23;
    public const int iKeymapN = 24;
    public const int iKeymapS = 25;
    public const int iKeymapT = 26;
    public const int iKeymapV = 27;
    public const int iKeymapBack = 28;
    /// <summary>
    /// The two layers take the last codes, 29 and 30, so 31 codes are in use.
    /// </summary>
    public const int iButtonsLayer = 29;
    public const int iKeysLayer = 30;
}
