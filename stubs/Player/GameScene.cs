// Stand-in for the Unity player: builds the objects of the GameScene scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene: the map layers, the HUD, the windows, and each script on the object its code
/// looks for. The Canvas is 1920×1080 around its origin; the map, the grid and the full-screen
/// animations take its top-left corner (-960, 540) as their origin.
/// </summary>
public static class GameScene
{
    static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

    /// <summary>The object at this full path, made (with its missing parents) at local (x, y) the first time.</summary>
    static GameObject Make(string path, float x = 0, float y = 0)
    {
        if (made.TryGetValue(path, out GameObject go)) return go;
        int cut = path.LastIndexOf('/');
        go = new GameObject(path.Substring(cut + 1));
        if (cut > 0) go.transform.SetParent(Make(path.Substring(0, cut)).transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return made[path] = go;
    }

    /// <summary>Adds a T, set up by set if given; returns the object for the next one.</summary>
    static GameObject With<T>(this GameObject go, Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return go;
    }

    /// <summary>Starts hidden at x scale 0, as the code hides and shows it.</summary>
    static GameObject Hidden(this GameObject go)
    {
        go.transform.localScale = new Vector3(0, 1, 1);
        return go;
    }

    static GameObject Sprite(string path, float x = 0, float y = 0) => Make(path, x, y).With<SpriteRenderer>();
    static GameObject Text(string path, float x = 0, float y = 0) => Make(path, x, y).With<Text>();

    /// <summary>A menu button: a white overlay shown while pressed (ButtonSprite), as the main menu's.</summary>
    static GameObject MenuButton(string path, float x, float y) =>
        Make(path, x, y).With<SpriteRenderer>(r => r.color = new Color(1, 1, 1, 0)).With<ButtonSprite>().With<AlphaButton>();

    public static void Build()
    {
        made.Clear();
        Make("Main Camera").With<Camera>().With<AudioSource>().With<CameraSprite>();

        // The map: BackgroundController scrolls the background and puts legion and monsters at (-960, 537);
        // creatures are drawn in them at Utils.LatticeToCoordinate of their screen cell.
        Make("Canvas/background", -960, 540).With<BackgroundController>();
        // StrikeSprite (which nothing starts) ends by removing itself from Canvas/legion: it sits there.
        Make("Canvas/legion", -960, 537).With<StrikeSprite>();
        Make("Canvas/monsters", -960, 537);
        // UIController.Start makes its 20×10 cells "column_row" (each with a ClickSprite) at (i*96, -j*90-60),
        // so cell (i, j) covers the creature drawn on screen cell (i, j).
        Make("Canvas/lattice", -960, 540).With<UIController>();
        Sprite("Canvas/mask").Hidden();
        Make("Canvas/text");

        // Top bar: remark, stage progress, speed, population, pause.
        Sprite("Canvas/up/head", -900, 500);
        Text("Canvas/up/head/Text", 80, 0);
        Sprite("Canvas/up/process/inner", 0, 500);
        // The speed buttons are their own markers: only the chosen one is opaque.
        foreach (int n in new[] { 1, 2, 4 })
            Sprite("Canvas/up/speed/x" + n, 600 + n * 30, 500).With<SpeedController>(s => s.no = n)
                .GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, n == 1 ? 1 : 0);
        Text("Canvas/up/text/population", 780, 500);
        Text("Canvas/up/text/population_max", 840, 500);
        Make("Canvas/up/text").With<PopulationSprite>();
        Sprite("Canvas/up/pause", 900, 500).With<Pause>();

        // Bottom bar: stage name, the selected creature, its talents and skills, resources.
        Text("Canvas/down/mapname/Text", -900, -440);
        Sprite("Canvas/down/player", -800, -480);
        foreach (string t in new[] { "sword", "food", "heart", "coin", "skill1", "skill2", "lv", "atk", "spd", "def", "luk", "hp", "exp" })
            Text("Canvas/down/Canvas/" + t);
        Sprite("Canvas/down/hp");
        Sprite("Canvas/down/exp");
        for (int i = 0; i < 12; i++) Sprite("Canvas/down/stars/" + i).Hidden();
        for (int i = 0; i < 3; i++)
        {
            int no = i + 1;
            string slot = "Canvas/down/talent" + i;
            Sprite(slot, -300 + i * 100, -480).With<TalentController>(c => c.talent = no);
            Sprite(slot + "/back");
            Text(slot + "/level");
            Sprite(slot + "/frame").Hidden();
            Sprite(slot + "/arrow").With<TalentLevelup>(l => l.no = no).Hidden();
        }
        Text("Canvas/down/talent3/level", 0, -480);
        Sprite("Canvas/down/talent3/arrow", 0, -480).With<TalentLevelup>(l => l.no = 4);
        for (int i = 1; i <= 2; i++)
        {
            int no = i + 4;
            Sprite("Canvas/down/skill" + i, 100 + i * 100, -480).With<TalentController>(c => c.talent = no);
            Sprite("Canvas/down/skill" + i + "/frame").Hidden();
        }
        Text("Canvas/down/info/name", 400, -440);
        Text("Canvas/down/info/text", 400, -480);
        Sprite("Canvas/down/kick", 500, -480).With<Kick>();
        Make("Canvas/down/add", -960, -420);
        Sprite("Canvas/down/flame/swords").With<SwordsControllor>();
        Sprite("Canvas/down/flame/hearts").With<HeartsControllor>();
        Sprite("Canvas/down/flame/foods").With<FoodsControllor>();
        Sprite("Canvas/down/flame/coins").With<CoinsControllor>();
        // The resource slots by number, as ItemSprite reads its object's name (1 sword, 2 heart, 3 food, 4 coin).
        for (int i = 1; i <= 4; i++) Sprite("Canvas/down/items/" + i).With<ItemSprite>();

        // Pop-ups and full-screen animations.
        Sprite("Canvas/message/head");
        Text("Canvas/message/name");
        Text("Canvas/message/message");
        Make("Canvas/message").With<MessageSprite>();
        Sprite("Canvas/infowindow").With<InfoWindowSprite>().Hidden();
        Text("Canvas/infowindow/name");
        Text("Canvas/infowindow/info");
        Text("Canvas/infowindow/info2");
        Sprite("Canvas/dialog").Hidden();
        Text("Canvas/dialog/text");
        Sprite("Canvas/dialog/left");
        Sprite("Canvas/dialog/right");
        Make("Canvas/dialog").With<DialogController>();
        Make("Canvas/boss", -960, 540).Hidden();
        foreach (string p in new[] { "left", "right", "up", "down", "head", "head/pic" }) Sprite("Canvas/boss/" + p);
        Text("Canvas/boss/head/name");
        Make("Canvas/boss").With<BossAnimation>();

        // The enlist window: the monster's name and requests, return, attack and recruit.
        Sprite("front/enlist").Hidden();
        foreach (string t in new[] { "name", "sword", "heart", "food", "coin" }) Text("front/enlist/" + t);
        Sprite("front/enlist/return", 200, -200).With<ReturnSprite>();
        Sprite("front/enlist/attack", 0, -200).With<AttackSprite>();
        Sprite("front/enlist/recruit", -200, -200).With<EnlistSprite>();

        // The end screen; its window, once slid in, leads back to the menu.
        Sprite("front/end", -960, 540).Hidden();
        foreach (string p in new[] { "left", "right", "up", "down", "head", "frame" }) Sprite("front/end/" + p);
        for (int i = 0; i < 5; i++) Text("front/end/frame/total/" + i);
        for (int i = 0; i < 4; i++) Text("front/end/frame/add/" + i);
        for (int i = 0; i < 3; i++) Text("front/end/frame/lose/" + i);
        Sprite("front/end/window").With<QuitToMenu>();
        Make("front/end").With<EndAnimation>();

        // The pause menu.
        Sprite("menu/pause").Hidden();
        Sprite("menu/pause/icon", 0, 150);
        MenuButton("menu/pause/continue", 0, 50).With<Continue>();
        Text("menu/pause/continue/continue");
        MenuButton("menu/pause/surrender", 0, -50).With<Surrender>();
        MenuButton("menu/pause/quit", 0, -150).With<QuitToMenu>();

        // Last, so that GameData.Awake (which sets up the whole game) finds every other instance awake.
        Make("GameData").With<AudioSource>().With<SeedController>().With<Battle>().With<MonsterController>()
            .With<Control>().With<GameData>();
    }
}
