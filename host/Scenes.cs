// The two scenes, built in code as the editor's scene and prefab files would hold them. All art
// and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Scenes
{
    // What the host's input reaches in the scene built last.
    public static Joystick joystick;
    public static readonly Dictionary<string, (GameObject control, Action press, Action release)> holds =
        new Dictionary<string, (GameObject, Action, Action)>();

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Ui(string name, Transform parent, params Type[] components) =>
        Make(name, parent, components.Append(typeof(RectTransform)).ToArray());

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, Action onClick)
    {
        var button = Ui(name, parent, typeof(Image)).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject Panel(string name, Transform parent)
    {
        GameObject panel = Ui(name, parent, typeof(Image));
        panel.SetActive(false);
        return panel;
    }

    static Sprite[] Sprites(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    static UIModel Dialog()
    {
        var model = Engine.Prefab("Dialog", typeof(RectTransform)).AddComponent<UIModel>();
        model.text = Label("Message", model.transform);
        model.yesText = Label("YesText", Btn("Yes", model.transform, model.Yes).transform);
        model.noText = Label("NoText", Btn("No", model.transform, model.No).transform);
        return model;
    }

    public static void Title()
    {
        GameObject canvas = Ui("Canvas", null);
        var come = canvas.AddComponent<ComeManger>();
        come.newButton = Btn("NewGame", canvas.transform, come.NewGame);
        come.nextButton = Btn("Continue", canvas.transform, come.NextGame);
        come.uIModel = Dialog();
        come.loadScenePrb = Engine.Prefab("Loading").AddComponent<LoadScenes>();
    }

    // A car part; parts with a script animate with a "CarHead" state.
    static CarCompAssets Part(int id, CarCompAssets.CompType type, Type script, Action<CarCompAssets> stats)
    {
        var part = ScriptableObject.CreateInstance<CarCompAssets>();
        part.id = id;
        part.type = type;
        part.title = part.carName = type + " " + id;
        part.prefab = Engine.Prefab(part.title, typeof(SpriteRenderer));
        part.prefab.GetComponent<SpriteRenderer>().sprite = new Sprite { name = part.title };
        if (script != null)
        {
            var animator = part.prefab.AddComponent<Animator>();
            animator.AddState("CarHead", 0.4f, Sprites(part.title, 4));
            animator.enabled = script == typeof(CarCompFoot);
            part.prefab.AddComponent(script);
        }
        stats(part);
        return part;
    }

    static void Npc(string name, Vector3 position, GameObject funcBtn)
    {
        GameObject npc = Make(name, null, typeof(SpriteRenderer));
        npc.transform.position = position;
        var area = npc.AddComponent<BoxCollider2D>();
        area.isTrigger = true;
        area.size = new Vector2(2, 2);
        npc.AddComponent<NpcShowBtn>().funcBtn = funcBtn;
    }

    public static void Game()
    {
        int groundLayer = LayerMask.NameToLayer("Ground");
        var manager = Make("GameManager", null).AddComponent<GameManager>();
        var audio = Make("AudioManager", null).AddComponent<AudioManager>();
        audio.bgClip = Clip("bg", 30);
        audio.atkOreClip = new[] { Clip("atkOre", 0.5f) };
        audio.flyClip = Clip("fly", 1);
        audio.boomClip = Clip("boom", 1);

        var parts = Make("AllCarComp", null).AddComponent<AllCarComp>();
        parts.carCompAssets.Add(Part(13, CarCompAssets.CompType.Head, typeof(CarCompHead), p => p.atk = 10));
        parts.carCompAssets.Add(Part(6, CarCompAssets.CompType.Fly, null, p => p.flyForce = 0.5));
        parts.carCompAssets.Add(Part(18, CarCompAssets.CompType.Tail, typeof(CarCompTail), p => p.runSpeed = 1));
        parts.carCompAssets.Add(Part(1, CarCompAssets.CompType.Body, null, p =>
        {
            p.lifeMax = 140;
            p.oliMax = 100;
        }));
        parts.carCompAssets.Add(Part(9, CarCompAssets.CompType.Foot, typeof(CarCompFoot), p => p.def = 1));

        var shop = Make("AllSp", null).AddComponent<AllSp>();
        for (int id = 1; id <= 2; id++)
        {
            var item = ScriptableObject.CreateInstance<CenterShopItemAssets>();
            item.id = id;
            item.title = "道具" + id;
            item.goldCoin = 10 * id;
            shop.carCompAssets.Add(item);
        }

        var oreData = Make("OreData", null).AddComponent<OreData>();
        GameObject ore = Engine.Prefab("Ore");
        ore.tag = "Ore";
        // Inside its cell, so that only a dug cell's ore is touched.
        var oreBox = ore.AddComponent<BoxCollider2D>();
        oreBox.offset = new Vector2(0.5f, 0.5f);
        oreBox.size = new Vector2(0.9f, 0.9f);
        oreData.OrePrefab = ore.AddComponent<OreController>();
        oreData.OrePrefab.spriteRenderer = ore.AddComponent<SpriteRenderer>();
        oreData.ores = new List<GoodsItemAssets>();
        for (int id = 1; id <= 3; id++)
        {
            var goods = ScriptableObject.CreateInstance<GoodsItemAssets>();
            goods.id = id;
            goods.life = 100 * id;
            goods.sprite = new Sprite { name = "ore" + id };
            oreData.ores.Add(goods);
        }

        GameObject ground = Make("Ground", null, typeof(Tilemap), typeof(TilemapCollider2D));
        ground.tag = "Ground";
        ground.layer = groundLayer;
        var map = ground.AddComponent<MapManger>();
        map.tilemap = ground.GetComponent<Tilemap>();

        GameObject player = Make("Player", null, typeof(Rigidbody2D));
        player.tag = "Player";
        player.transform.position = new Vector3(20, 1);
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        var boomRenderer = player.AddComponent<SpriteRenderer>();
        boomRenderer.enabled = false;
        var boom = player.AddComponent<Animator>();
        boom.AddState("Boom", 0.6f, Sprites("boom", 6), "_GameOverSet");
        boom.enabled = false;
        var controller = player.AddComponent<PlayerController>();
        controller.speed = 4;
        controller.jumpForce = 10;
        controller.tilemap = map.tilemap;
        controller.gameOverAnimator = boom;
        controller.gameOverSpriteRenderer = boomRenderer;
        GameObject Slot(string name)
        {
            GameObject slot = Make(name, player.transform);
            Make(name + "Part", slot.transform, typeof(SpriteRenderer));
            return slot;
        }
        controller.Fly = Slot("Fly");
        controller.Tail = Slot("Tail");
        controller.Body = Slot("Body");
        controller.Head = Slot("Head");
        controller.Foot = Slot("Foot");
        GameObject camera = Make("Camera", player.transform, typeof(Camera));
        camera.transform.localPosition = new Vector3(0, 0, -10);
        var background = Make("Background", null, typeof(SpriteRenderer)).AddComponent<BackgroundMove>();
        background.transform.position = new Vector3(20, 1);
        background.BGCamera = camera.GetComponent<Camera>();

        GameObject canvas = Ui("Canvas", null);
        var ui = canvas.AddComponent<UIManager>();
        ui.spaceText = Label("Depth", canvas.transform);
        ui.lifeText = Label("Life", canvas.transform);
        ui.oliText = Label("Fuel", canvas.transform);
        ui.coinText = Label("Coin", canvas.transform);
        ui.goldCoinText = Label("GoldCoin", canvas.transform);
        ui.countText = Ui("Ore", canvas.transform).AddComponent<TextMeshProUGUI>();
        ui.uIModel = Dialog();
        ui.uITips = Engine.Prefab("Tips", typeof(RectTransform)).AddComponent<UITips>();
        ui.uITips.text = Label("Tip", ui.uITips.transform);
        ui.planeTo = Panel("Fade", canvas.transform);
        ui.planeTo.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        controller.joystick = joystick = Ui("Joystick", canvas.transform).AddComponent<Joystick>();
        holds["Dig"] = (Btn("Dig", canvas.transform, null).gameObject, controller.WorkOre, controller.StopWorkOre);

        controller.gameOverPlane = Panel("GameOver", canvas.transform);
        Btn("Revive", controller.gameOverPlane.transform, () => controller.GameReset());
        Btn("ReviveAd", controller.gameOverPlane.transform, () => controller.GameReset(true));

        GameObject menu = Panel("Menu", canvas.transform);
        menu.AddComponent<Menu>().audioText = Label("AudioText", Btn("Audio", menu.transform, audio.TriggerAudio).transform);
        Btn("CloseMenu", menu.transform, () => menu.SetActive(false));
        Btn("MenuBtn", canvas.transform, () => menu.SetActive(true));

        GameObject bag = Panel("Bag", canvas.transform);
        Label("BagTitle", bag.transform, "背包");
        Button bagIcon = Btn("BagIcon", canvas.transform, null);
        var bao = bagIcon.gameObject.AddComponent<BaoIconBtn>();
        bao.SpBag = bag;
        bagIcon.onClick.AddListener(bao.ShowOrHide);

        GameObject service = Panel("ServicePanel", canvas.transform);
        var center = service.AddComponent<CenterBag>();
        Btn("AddLife", service.transform, center.AddLife);
        Btn("AddOli", service.transform, center.AddOli);
        Btn("CloseService", service.transform, () => service.SetActive(false));
        GameObject serviceButton = Btn("Service", canvas.transform, () => service.SetActive(true)).gameObject;
        serviceButton.SetActive(false);
        Npc("Station", new Vector3(20, 1), serviceButton);

        GameObject gates = Panel("GatePanel", canvas.transform);
        var door = Engine.Prefab("Door", typeof(SpriteRenderer)).AddComponent<SpriteAnimation>();
        door.ActionArray = Sprites("door", 4);
        int[] deeps = { 0, -10, -20 }, golds = { 0, 50, 100 };
        for (int i = 0; i < 3; i++)
        {
            string index = (i + 1).ToString();
            Button entry = Btn("Gate" + index, gates.transform, null);
            var gate = entry.gameObject.AddComponent<ChuanSongUiItem>();
            entry.onClick.AddListener(gate.GoSpace);
            gate.index = index;
            gate.title = "传送门" + index;
            gate.doorPrb = door.gameObject;
            gate.bg = entry.GetComponent<Image>();
            gate.deep = Label("Gate" + index + "Deep", entry.transform);
            gate.unLock = Btn("Gate" + index + "UnLock", entry.transform, gate.UnLock);
            gate.delete = Btn("Gate" + index + "Delete", entry.transform, gate.Delete);
            gate.unLockDeep = deeps[i];
            gate.goldCoin = golds[i];
            manager.chuanSongUiItems.Add(gate);
        }
        Btn("CloseGates", gates.transform, () => gates.SetActive(false));
        GameObject gatesButton = Btn("Gates", canvas.transform, () => gates.SetActive(true)).gameObject;
        gatesButton.SetActive(false);
        Npc("GateKeeper", new Vector3(25.5f, 1), gatesButton);

        GameObject monster = Make("Monster", null, typeof(BoxCollider2D));
        monster.tag = "Master";
        monster.layer = groundLayer;
        monster.transform.position = new Vector3(32.5f, 0.5f);
        var master = monster.AddComponent<MasterItem>();
        master.spriteRenderer = monster.AddComponent<SpriteRenderer>();
        master.atk = 2;
        master.atkRadius = 3;
        master.awardOre.AddRange(new[] { 1, 2 });
        GameObject bullet = Engine.Prefab("Bullet", typeof(SpriteRenderer), typeof(Rigidbody2D));
        bullet.GetComponent<Rigidbody2D>().gravityScale = 0;
        var hitBox = bullet.AddComponent<BoxCollider2D>();
        hitBox.isTrigger = true;
        hitBox.size = new Vector2(0.2f, 0.2f);
        master.bullet = bullet.AddComponent<BulletItem>();
    }
}
