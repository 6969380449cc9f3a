// Stand-in for the Unity player: builds the objects of the MenuScene scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MenuScene
{
    static readonly string[] Clips = {
        "menu_moveout", "menu_movein", "area_movein", "area_moveout", "level_movein",
        "area_select_fast_movein", "area_select_fast_moveout", "area_select_fast_totem_movein",
        "area_select_fast_totem_moveout", "area_select_fast_start", "shop_movein", "shop_moveout", "hero_select" };

    /// <summary>An object under parent (the root when null).</summary>
    static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>An object under parent with a component T, which it returns.</summary>
    static T Make<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static GameObject Button(string name, GameObject parent, UnityAction action)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Button>().onClick.AddListener(action);
        return go;
    }

    static void At(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y, 0); }
    static void Hidden(GameObject go) { go.transform.localScale = new Vector3(0, 1, 1); }

    public static void Build()
    {
        GameObject camera = Make("Main Camera", null);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<CameraSprite>();

        GameObject canvas = Make("Canvas", null);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<AnimationEnd>();
        Buttons buttons = canvas.AddComponent<Buttons>();
        Animation animation = canvas.AddComponent<Animation>();
        foreach (string name in Clips)
        {
            // These clips carry only events and no curves, so playing one moves nothing. Their
            // length stays 0, so each ends once its last event, at 0.5 s (frame 30), is sent.
            AnimationClip clip = new AnimationClip();
            clip.AddEvent(new AnimationEvent { functionName = "StartAnimation", time = 0f });
            if (name == "hero_select") clip.AddEvent(new AnimationEvent { functionName = "HeroInfo", time = 0.25f });
            clip.AddEvent(new AnimationEvent { functionName = name == "area_select_fast_start" ? "QuickStart" : "End", time = 0.5f });
            animation.AddClip(clip, name);
        }

        // Main menu: profiles (portrait window, delete confirm) and the four buttons.
        GameObject menu = Make<MainMenu>("menu", canvas).gameObject;
        GameObject profile = Make("profile", menu);
        for (int i = 0; i < 3; i++)
        {
            ClickChar slot = Make<ClickChar>(i.ToString(), profile);
            slot.no = i;
            At(slot.gameObject, -600 + 500 * i, 300);
            Make<Text>("seed", slot.gameObject);
            Make<SpriteRenderer>("head", slot.gameObject);
            ClickDelete delete = Make<ClickDelete>("delete", slot.gameObject);
            delete.no = i;
            At(delete.gameObject, 150, 60);
        }
        GameObject charWindow = Make<SpriteRenderer>("char_window", menu).gameObject;
        charWindow.AddComponent<CharWindowSprite>();
        Hidden(charWindow);
        for (int j = 0; j < 12; j++)
        {
            GameObject head = Make<SpriteRenderer>(j.ToString(), charWindow).gameObject;
            head.AddComponent<CharSelect>().no = j;
            At(head, -150 + 100 * (j % 4), 100 - 100 * (j / 4));
        }
        GameObject deleteWindow = Make<SpriteRenderer>("delete_profile", menu).gameObject;
        deleteWindow.AddComponent<DeleteWindowSprite>();
        Hidden(deleteWindow);
        At(Make<SaveDelete>("confirm", deleteWindow).gameObject, -60, 0);
        At(Make<DeleteCancel>("cancel", deleteWindow).gameObject, 60, 0);
        UnityAction[] actions = { buttons.Campaign, buttons.FastGame, buttons.Shop, buttons.QuitGame };
        string[] names = { "campaign", "fast_game", "shop", "quit" };
        string[] labels = { "Campaign", "Quick game", "Shop", "Quit" };
        for (int i = 0; i < 4; i++)
        {
            GameObject b = Button(names[i], menu, actions[i]);
            b.AddComponent<Text>().text = labels[i];
            b.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            b.AddComponent<ButtonSprite>();
            b.AddComponent<AlphaButton>();
            At(b, 0, -100 - 120 * i);
        }
        Make<FastAreaSelect>("1", Make("fast_area", menu));

        // Shop: 12 goods slots, description, the two tabs, buy and return.
        ShopManager shop = Make<ShopManager>("shop", canvas);
        GameObject goods = Make("goods", shop.gameObject);
        for (int j = 0; j < 12; j++)
        {
            GameObject slot = Make<SpriteRenderer>(j.ToString(), goods).gameObject;
            slot.AddComponent<ClickGoods>().no = j;
            At(slot, -500 + 150 * (j % 4), 200 - 150 * (j / 4));
            Make<Text>("Text", slot);
        }
        Make<Text>("Text", Make("right", shop.gameObject));
        Button("selling", shop.gameObject, () => shop.Tab(true));
        Button("owned", shop.gameObject, () => shop.Tab(false));
        Button("buy", shop.gameObject, buttons.ShopBuy);
        Button("return", shop.gameObject, buttons.ShopReturnToMenu);

        // Quick game: countries of the goods' heroes, the totem and three hero columns, the hero panel.
        GameObject fast = Make("area_select_fast", canvas);
        GameObject down = Make("area_select_down", fast);
        Make<Text>("name", down);
        Button("start", down, buttons.StartFastGame);
        Button("return", down, buttons.ReturnToAreaSelectFast);
        Button("menu", down, buttons.AreaSelectFastReturnToMenu);
        Make<AreaSelectFastReturnToMenu>("return", fast);
        GameObject countries = Make("countries", fast);
        List<string> made = new List<string>();
        foreach (Goods g in GoodsController.GetInstance().GetAllGoods())
        {
            if (g.type != Type.Hero) continue;
            string country = g.id.Substring(4, g.id.LastIndexOf('_') - 4);
            if (made.Contains(country)) continue;
            made.Add(country);
            Make<FastSelectCountry>(country, countries).name = country;
        }
        Make<SpriteRenderer>("left", fast);
        GameObject column = Make<SpriteRenderer>("column", fast).gameObject;
        for (int i = 0; i < 3; i++)
        {
            GameObject hero = Make<SpriteRenderer>(i.ToString(), column).gameObject;
            hero.AddComponent<PolygonCollider2D>();
            HeroSelect select = hero.AddComponent<HeroSelect>();
            select.no = i;
            select.locked = true;
            Make("lock", hero);
        }
        GameObject right = Make("right", fast);
        Make<Text>("name", right);
        Make<Text>("info", right);
        GameObject flame = Make("flame", right);
        Hidden(flame);
        Make<SpriteRenderer>("head", flame);
        Make<Text>("name", flame);
        Make<Text>("info", flame);

        // Campaign: area 1 leads to map_1, whose level 1 loads map1.
        Make<AreaSelect>("1", Make("area_select", canvas));
        GameObject map = Make<SpriteRenderer>("map_1", Make("maps", Make("level_select", canvas))).gameObject;
        map.AddComponent<MapSprite>();
        Hidden(map);
        Hidden(Make<LevelSelect>("1", map).gameObject);
    }
}
