/*
 * Runs as the "menu" builder that Program registers in Engine.scenes, so Engine.LoadScene calls it
 * after the previous scene's objects are removed. It creates the camera, one shared
 * BasePlayerStats and three prefab objects kept out of the scene. It then adds startManager and
 * fills its public asset fields by reflection. Only after that does it overwrite the references,
 * lists and layout that need real values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;

/// <summary>
/// The menu scene as the editor holds it: the intro camera, the startManager object with its
/// inspector values (blank placeholder art named after its fields), and the GPG, SHOP and IAP
/// prefabs. Layout values are in boxSide units, as startManager.InitGUI reads them.
/// </summary>
public class MenuScene
{
    public static void Build()
    {
        // The camera stays still until StartFlight is called; then CameraPilot.Update turns it 10
        // degrees a second about the y axis (flightSpeed * Time.deltaTime).
        new GameObject("Main Camera").AddComponent<CameraPilot>().flightSpeed = 10f;

        // The shop and the menu are handed this same object, so they share one pair of caps. With
        // startCap 10 and maxCap 40, GUI_shop can raise levelCap to 50 at most. Reaching 12 costs
        // 100*2*3/2 = 300 soul points.
        BasePlayerStats basePlayerStats = new BasePlayerStats();
        basePlayerStats.startCap = 10;
        basePlayerStats.maxCap = 40;

        // Engine.Prefab takes the object out of Engine.objects, and Engine.Frame only drives
        // objects in that list. So these components get no Start, Update or OnGUI from the prefab
        // itself, and PlayGamesManager does not sign in from here.
        GameObject gpg = Engine.Prefab("GPG");
        gpg.AddComponent<PlayGamesManager>();
        GameObject shop = Engine.Prefab("SHOP");
        GUI_shop shopControl = shop.AddComponent<GUI_shop>();
        shopControl.basePlayerStats = basePlayerStats;
        shopControl.texBtBack = Placeholder("texBtBack", 4);
        GameObject iap = Engine.Prefab("IAP");
        iap.AddComponent<IAPListener>();

        startManager menu = new GameObject("startManager").AddComponent<startManager>();
        AudioMixer mixer = new AudioMixer();
        // GetFields() without flags returns only public fields, so private ones stay unset. Public
        // fields of types no branch handles keep their defaults.
        foreach (FieldInfo field in typeof(startManager).GetFields())
        {
            if (field.FieldType == typeof(Texture2D))
            {
                // The portrait frames, the mask and the default pin-up are composed pixel by pixel.
                field.SetValue(menu, Placeholder(field.Name, field.Name == "defaultPinup" || field.Name.StartsWith("texArcadePortrait") ? 512 : 4));
            }
            else if (field.FieldType == typeof(Texture2D[]))
            {
                // Each array gets three 4x4 textures named after the field plus an index: a field
                // X gets X0, X1 and X2.
                field.SetValue(menu, Enumerable.Range(0, 3).Select(i => Placeholder(field.Name + i, 4)).ToArray());
            }
            else if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(menu, new AudioClip { name = field.Name });
            }
            else if (field.FieldType == typeof(AudioMixerGroup))
            {
                // Every mixer group points at the one mixer made above, so a SetFloat through any
                // group's audioMixer lands in the same parameters dictionary.
                field.SetValue(menu, new AudioMixerGroup { name = field.Name, audioMixer = mixer });
            }
            else if (field.FieldType == typeof(GameObject))
            {
                // Unlike the prefabs, these objects stay in Engine.objects and so are part of the
                // scene.
                field.SetValue(menu, new GameObject(field.Name));
            }
        }
        // These assignments come after the loop so that the loop cannot overwrite any of them that
        // has a type it fills.
        menu.basePlayerStats = basePlayerStats;
        menu.goGPGSManager = gpg;
        menu.prefabShop = shop;
        menu.prefabIAP = iap;
        // The lists must exist before sign-in succeeds, because PlayGamesManager.LoadCloudData
        // adds each cloud hero to cloudPlayerData.
        menu.arcadePinUp = new List<Texture2D>();
        menu.localPlayerData = new List<ArcadeData>();
        menu.cloudPlayerData = new List<ArcadeData>();

        // Nine styles, one for each weight (header, normal, bold) and alignment (left, center,
        // right). GUI_shop, for one, draws with "header_center" by name.
        string[] styles = { "header_left", "header_center", "header_right", "normal_left", "normal_center", "normal_right", "bold_left", "bold_center", "bold_right" };
        menu.guiSkinIblis = new GUISkin { customStyles = styles.Select(style => new GUIStyle { name = style }).ToArray() };

        menu.posHereticGods = new Rect(-2f, 0f, 4f, 1f);
        menu.posVersion = new Vector2(0f, 1.1f);
        menu.posNewsPic = new Rect(2f, 4f, 4f, 1f);
        menu.posHighScoreHeight = 1.5f;
        menu.posHighScoreLineHeight = 0.6f;
        menu.posHighScoreDifficulty = 0.2f;
        menu.posHighScoreName = 0.8f;
        menu.posHighScoreLvlTxt = 3f;
        menu.posHighScoreLvl = 4f;
        menu.posHighScoreStageTxt = 4.3f;
        menu.posHighScoreStage = 5.6f;
        menu.posHighScoreScore = 7.2f;
        // The background and the continue image share one rect, so the second covers the first
        // exactly.
        menu.posArcadePortraitBG = new Rect(6f, 1.5f, 4f, 4f);
        menu.posArcadePortraitContinue = new Rect(6f, 1.5f, 4f, 4f);
        // The text, name and level rects have zero width and height, like the label rects GUI_shop
        // passes with header_center.
        menu.posArcadePortraitText = new Rect(4f, 3.5f, 0f, 0f);
        menu.posArcadePortraitName = new Rect(4f, 5.7f, 0f, 0f);
        menu.posArcadePortraitLvl = new Rect(4f, 6.1f, 0f, 0f);
        menu.posArcadePortraitDelete = new Rect(1.8f, 1.5f, 1f, 1f);
        menu.posArcadeNewGameInfo = new Rect(6f, 6.4f, 4f, 0.4f);
        menu.posArcadeNewGameEnter = new Rect(6f, 6.8f, 4f, 0.6f);
        menu.posArcadeNewGameButton = new Rect(1.8f, 6.8f, 1.5f, 0.6f);
        menu.posMessageWindow = new Rect(0f, 1f, 10f, 6f);
        menu.heightMessageHeader = 1.4f;
        menu.posMessageText = new Vector2(-4.5f, 2f);
        menu.posUpdateText = new Vector2(0f, 3.3f);
        menu.posUpcomingText = new Vector2(0f, 3.8f);
        menu.heightMessageButton = 5.5f;
        menu.heightAcceptCounter = 5.5f;
    }

    /// <summary>
    /// A blank square ARGB32 texture without mipmaps, named so it can be told apart from the
    /// others.
    /// </summary>
    static Texture2D Placeholder(string name, int side)
    {
        return new Texture2D(side, side, TextureFormat.ARGB32, false) { name = name };
    }
}
