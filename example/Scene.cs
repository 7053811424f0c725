/*
 * Builds the scene the game's scripts expect, as the engine would load it: the GameManager and
 * MySentManager objects, the Canvas with every panel GameCtrl.Init finds, HelpUI and the prefabs,
 * with the inspector values the code relies on. Wire gives each public field of a scene component a
 * child object named after the field, so a path such as Canvas/WXLoadingUI/wxBtn names the button in
 * field wxBtn; the shape strings "container/field" put a field's child under another field's child.
 * Art is blank: one blank sprite, and for sprite arrays blank sprites named after the field and index.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is handed to EngineHost.LoadScene by the start. Every helper that makes an Image reads the
/// blank field, so Build sets it before anything else.
/// </summary>
static class Scene
{
    static Sprite blank;

    public static void Build()
    {
        // A 4x4 texture with a centred pivot; a sprite made this way has an empty name, so
        // Commands.Show lists no image that shows it.
        blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        Transform canvas = Node("Canvas", null).transform;

        MainUI main = Panel<MainUI>(canvas, "MainUI");
        // Made by hand rather than by Wire, because GameManager is later given them by these names
        // under MainUI.
        Node("bg", main.transform);
        Node("starGrid", main.transform);
        main.passSps = Sprites("passSps", 2);
        main.combos = Sprites("combos", 3);
        // Child wires bubbleParent first if it is unset. Each bubble gets its own Button as
        // randomRewardBtn before Wire runs, so Wire leaves that field alone.
        main.bubbleArr = Items<RandomRewardBtn>(Child(main, "bubbleParent"), "bubble", 3, b => b.randomRewardBtn = Own<Button>(b));
        // Each shape string puts the second field's node under the first's, giving paths such as
        // Canvas/MainUI/withdrawObj/goldMoneyText.
        Wire(main, null, "withdrawObj/goldMoneyText", "withdrawObj/goldCashOutBtn", "midLabs/midLevelLab", "midLabs/midTargetLab",
            "endReward/endLeaveLab", "endReward/endLeaveNumLab", "endReward/rewardLab", "endReward/rewardNumLab",
            "contentObj/continuePassBtn", "onLineRewardIntervalMask/onlineRewardIntervalText");
        // Hidden only after wiring, since Wire must first create these objects.
        Hide(main.contentObj, main.hand, main.receiveScroll.gameObject, main.onLineRewardIntervalMask.gameObject);
        foreach (RandomRewardBtn b in main.bubbleArr)
            Hide(b.gameObject);

        Wire(Panel<Guide>(canvas, "GuideMask"), null);

        CashUI cash = Panel<CashUI>(canvas, "WithdrawUI");
        Wire(cash, null);
        GameObject special = Node("ContentCashSpecial", cash.transform);
        special.AddComponent<ContentSizeFitter>();
        // ContentCashSpecial and PayCashSpecial share one object, so Wire puts both components'
        // children under ContentCashSpecial.
        ContentCashSpecial content = special.AddComponent<ContentCashSpecial>();
        PayCashSpecial pay = special.AddComponent<PayCashSpecial>();
        Wire(content, null);
        // Set before Wire(pay), which then skips them as already set, so the six items of each
        // list land under these nodes.
        pay.objNormalCashListReal = Node("objNormalCashListReal", special.transform);
        pay.objNormalCashListFake = Node("objNormalCashListFake", special.transform);
        Items<NormalCashItemReal>(pay.objNormalCashListReal.transform, "item", 6, i => i.btnCash = Own<Button>(i));
        Items<NormalCashItemFake>(pay.objNormalCashListFake.transform, "item", 6, i => i.btnCash = Own<Button>(i));
        Wire(pay, null, "withdrawConditionObj/withdrawConditionText", "withdrawConditionObj/withdrawConditionScrollText",
            "withdrawConditionObj/withdrawConditionScroll", "withdrawConditionObj/unconditionalText");

        WithdrawalsRecordUI records = Panel<WithdrawalsRecordUI>(canvas, "WithdrawalsRecordUI");
        // Assigned before Wire, so the field keeps the RecordItem prefab instead of getting a
        // plain child.
        records.prefabRecordItem = RecordItemPrefab();
        Wire(records, null, "objRecordListSV/objRecordList");
        records.objRecordList.AddComponent<ContentSizeFitter>();

        Wire(Panel<TurntableUI>(canvas, "TurntableUI"), null);
        Wire(Panel<PassUI>(canvas, "PassUI"), null, "passPanel/contentText", "passPanel/nextLvBtn", "energyPanel/energyAddText",
            "energyPanel/receiveBtn", "notEnergyPanel/contentText1", "notEnergyPanel/energyAddText1", "notEnergyPanel/getNowBtn",
            "notEnergyPanel/closeBtn");

        RedPacketUI red = Panel<RedPacketUI>(canvas, "RedPacketUI");
        red.titleSpriteArr = Sprites("titleSpriteArr", 6);
        red.GetSpriteArr = Sprites("GetSpriteArr", 2);
        Wire(red, null);

        Wire(Panel<WindFallUI>(canvas, "WindFallUI"), null);
        AccelerateTipsUI tips = Panel<AccelerateTipsUI>(canvas, "AccelerateTipsUI");
        tips.contentSp = Sprites("contentSp", 2);
        Wire(tips, null, "redOrProObj/tipsTypeValueText", "redOrProObj/sureGetBtn", "tipObj/contentImg", "tipObj/sureBtn");
        Wire(Panel<ReceiveCompleteUI>(canvas, "ReceiveCompleteUI"), null, "objReceiveInfo/textReceiveNum", "goldBullionObj/goldBullionText");
        Wire(Panel<TipUI>(canvas, "TipUI"), null);
        CertificationUI cert = Panel<CertificationUI>(canvas, "CertificationUI");
        Wire(cert, null);
        Hide(cert.tips);
        UpdateVersionUI update = Panel<UpdateVersionUI>(canvas, "UpdateVersionUI");
        Wire(update, null, "checkUpObj/downLoadBtn", "upObj/pro");
        Hide(update.upObj);

        GameObject loading = Node("LoadingUI", canvas);
        // LoadingUI has no script for Wire to read, so its bar and version text are added by name.
        Add(Node("Scrollbar", loading.transform), typeof(Scrollbar));
        Add(Node("versionText", loading.transform), typeof(Text));

        Wire(Panel<WXLoadingUI>(canvas, "WXLoadingUI"), null);
        Wire(Panel<UserAgreementUI>(canvas, "UserAgreementUI"), null, "content/infoText");
        Wire(Panel<PrivacyPolicyUI>(canvas, "PrivacyPolicyUI"), null, "content/infoText");

        HelpUI help = Panel<HelpUI>(canvas, "HelpUI");
        help.helpInfoPanelArray = Items<HelpInfoPanel>(Child(help, "helpInfoGroup"), "helpInfoPanel", 3, null);
        Wire(help, null, "helpInfoGroup/helpInfoGroupBgBtn");
        Hide(help.helpInfoGroup, help.hand, help.shieldBg);
        foreach (HelpInfoPanel p in help.helpInfoPanelArray)
            Hide(p.gameObject);

        // Only MainUI, LoadingUI and HelpUI start active. userExp and flowCloseBtn join the canvas
        // after this loop, so it does not touch them; Hide turns them off below.
        for (int i = 0; i < canvas.childCount; i++)
        {
            GameObject panel = canvas.GetChild(i).gameObject;
            panel.SetActive(panel.name == "MainUI" || panel.name == "LoadingUI" || panel.name == "HelpUI");
        }

        new GameObject("MySentManager").AddComponent<MySentManager>();

        GameObject root = new GameObject("GameManager");
        GameManager gm = root.AddComponent<GameManager>();
        // A 10 by 10 board, printed by show as ten rows of 19 characters.
        gm.MAX_ROW = 10;
        gm.MAX_COL = 10;
        gm.starGrid = main.transform.Find("starGrid");
        gm.bg = main.transform.Find("bg");
        gm.redStarPrefab = StarPrefab("red");
        gm.blueStarPrefab = StarPrefab("blue");
        gm.yellowStarPrefab = StarPrefab("orange");
        gm.purpleStarPrefab = StarPrefab("purple");
        gm.greenStarPrefab = StarPrefab("green");
        gm.starBg = StarPrefab(null);
        gm.redMoneyText = main.redMoneyText;
        gm.goldMoneyText = main.goldMoneyText;
        gm.userExp = Node("userExp", canvas);
        gm.flowCloseBtn = (Button)Add(Node("flowCloseBtn", canvas), typeof(Button));
        // Unset fields go under MainUI rather than the GameManager object, so they sit inside the
        // canvas and their paths start Canvas/MainUI/.
        Wire(gm, main.transform);
        Hide(gm.userExp, gm.flowCloseBtn.gameObject);

        GameCtrl ctrl = root.AddComponent<GameCtrl>();
        ctrl.toastUIPrf = ToastPrefab();
        root.AddComponent<StarManager>();

        EffectsManager effects = root.AddComponent<EffectsManager>();
        effects.redIcon = Prefab(Add(Node("redIcon", null), typeof(Image)).gameObject);
        effects.goldIcon = Prefab(Add(Node("goldIcon", null), typeof(Image)).gameObject);
        effects.addRedTextPrf = TextEffectPrefab("addRedText");
        effects.addGoldTextPrf = TextEffectPrefab("addGoldText");
        effects.addMoneyPrf = TextEffectPrefab("addMoney");
        GameObject energy = Node("energy", null);
        // Energy gets its own Image and a one-sprite array whose sprite is named spriteArr0.
        Energy e = (Energy)Add(energy, typeof(Energy));
        e.image = Own<Image>(e);
        e.spriteArr = Sprites("spriteArr", 1);
        effects.energyObj = Prefab(energy);
        GameObject starEffect = Node("starEffect", null);
        starEffect.AddComponent<ParticleSystem>();
        starEffect.AddComponent<AutoDestroyParticle>();
        effects.starEffect = Prefab(starEffect);
        Wire(effects, main.transform);

        Wire(root.AddComponent<AudioCtrl>(), null);
        root.AddComponent<ObjectPool>();
        root.AddComponent<DownLoadTool>();
    }

    static GameObject Node(string name, Transform parent)
    {
        // Every node carries a RectTransform; SetParent with worldPositionStays false keeps the
        // local position and scale as made.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    static T Panel<T>(Transform canvas, string name) where T : Component
    {
        return (T)Add(Node(name, canvas), typeof(T));
    }

    static Component Add(GameObject go, Type type)
    {
        // A Button always gets an Image first, carrying the blank sprite, so its object has a
        // Graphic for Commands.Touchable to check.
        if (type == typeof(Button))
            Add(go, typeof(Image));
        Component c = go.AddComponent(type);
        if (c is Image image)
            image.sprite = blank;
        return c;
    }

    static T Own<T>(Component c) where T : Component
    {
        T own = c.GetComponent<T>();
        // Reuses a component already on the object, otherwise adds one through Add, so a new Image
        // still gets the blank sprite.
        return own != null ? own : (T)Add(c.gameObject, typeof(T));
    }

    static void Hide(params GameObject[] objects)
    {
        foreach (GameObject go in objects)
            go.SetActive(false);
    }

    // Distinct blank sprites named after the field, so a player can tell which one an image shows.
    static Sprite[] Sprites(string field, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            // Each sprite is its own object over the shared blank texture, so it can carry a name:
            // Sprites("passSps", 2) gives passSps0 and passSps1.
            sprites[i] = Sprite.Create(blank.texture, blank.rect, new Vector2(0.5f, 0.5f));
            sprites[i].name = field + i;
        }
        return sprites;
    }

    // count children named name0, name1, ... each carrying T, set up by hand and then wired.
    static T[] Items<T>(Transform parent, string name, int count, Action<T> setup) where T : Component
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++)
        {
            items[i] = (T)Add(Node(name + i, parent), typeof(T));
            // setup runs before Wire, so any field it fills is left as set.
            setup?.Invoke(items[i]);
            Wire(items[i], null);
        }
        return items;
    }

    static Transform Child(Component c, string field)
    {
        object v = Field(c, field, null, new string[0]);
        return v is GameObject go ? go.transform : ((Component)v).transform;
    }

    // Gives every unset public field of a UnityEngine.Object type a child named after the field (under
    // `at`, or the component's own object): a GameObject field a plain child, a Transform field its
    // transform, a component field that component (itself wired when it is one of the game's), a
    // Sprite field the blank sprite, an array field an empty array.
    static void Wire(Component c, Transform at, params string[] shape)
    {
        // Public instance fields, inherited public ones included; a field already filled as a
        // container is skipped when its own turn comes.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            Field(c, f.Name, at, shape);
    }

    static object Field(Component c, string name, Transform at, string[] shape)
    {
        FieldInfo f = c.GetType().GetField(name);
        Type t = f.FieldType;
        object v = f.GetValue(c);
        // Left as is: fields marked HideInInspector, any array already present even if empty, and
        // any live Unity object. The existing value is returned so a container lookup can still
        // use it.
        if (f.IsDefined(typeof(HideInInspector), false) || v is Array || (v is UnityEngine.Object o && o != null))
            return v;
        if (t.IsArray)
        {
            // Only one-dimensional arrays of Unity objects get an empty array; other array fields
            // stay null.
            if (t.GetArrayRank() == 1 && typeof(UnityEngine.Object).IsAssignableFrom(t.GetElementType()))
                f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            return null;
        }
        if (t == typeof(Sprite))
        {
            f.SetValue(c, blank);
            return blank;
        }
        // A field type that is neither GameObject nor a Component, such as a string or a number,
        // stays as it is.
        if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            return null;
        Transform parent = at != null ? at : c.transform;
        foreach (string s in shape)
            if (s.EndsWith("/" + name))
            {
                // The container name is the shape string minus "/" and the field name:
                // "midLabs/midLevelLab" has 19 characters, less 12 leaves "midLabs". If two
                // strings end in the same field, the last one wins.
                object container = Field(c, s.Substring(0, s.Length - name.Length - 1), at, shape);
                parent = container is GameObject g ? g.transform : ((Component)container).transform;
            }
        GameObject go = Node(name, parent);
        if (t == typeof(GameObject))
            v = go;
        else if (t == typeof(Transform) || t == typeof(RectTransform))
            v = go.transform;
        else
        {
            // A component from the game's own assembly is wired in turn, its fields becoming
            // children of its own object.
            v = Add(go, t);
            if (t.Assembly == typeof(GameManager).Assembly)
                Wire((Component)v, null);
        }
        f.SetValue(c, v);
        return v;
    }

    static GameObject Prefab(GameObject root)
    {
        EngineHost.MakePrefab(root);
        // Returns the same object so a field can be set in one expression.
        return root;
    }

    // A star of the colour the tag names (EffectsManager switches on it), or without a tag the
    // background cell.
    static GameObject StarPrefab(string tag)
    {
        GameObject go = Node(tag == null ? "starBg" : tag + "Star", null);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        Star star = (Star)Add(go, typeof(Star));
        star.image = Own<Image>(star);
        if (tag != null)
        {
            // Only coloured stars get a tag and a Button; the background cell has neither, so show
            // would print it as '.'.
            go.tag = tag;
            star.btn = Own<Button>(star);
        }
        return Prefab(go);
    }

    static GameObject ToastPrefab()
    {
        GameObject go = Node("ToastUI", null);
        go.AddComponent<CanvasGroup>();
        ToastUI toast = go.AddComponent<ToastUI>();
        toast.toast = go;
        toast.titleMaxWidth = 900;
        toast.contentMaxWidth = 900;
        Wire(toast, null);
        // Added after Wire, which is what creates textTitle and textContent.
        toast.textTitle.gameObject.AddComponent<ContentSizeFitter>();
        toast.textContent.gameObject.AddComponent<ContentSizeFitter>();
        return Prefab(go);
    }

    static GameObject RecordItemPrefab()
    {
        GameObject go = Node("RecordItem", null);
        CashRecordItem item = go.AddComponent<CashRecordItem>();
        Wire(item, null);
        foreach (Text text in new[] { item.textRecordTime, item.textRecordNum, item.textRecordStatus })
            text.gameObject.AddComponent<ContentSizeFitter>();
        return Prefab(go);
    }

    static GameObject TextEffectPrefab(string name)
    {
        GameObject go = Node(name, null);
        go.AddComponent<CanvasGroup>();
        Add(Node("text", go.transform), typeof(Text));
        return Prefab(go);
    }
}
