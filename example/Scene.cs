// The host's part: builds in code the scene that Unity would load, with the game's own classes
// and blank placeholder art. It holds no game logic.
using System;
using System.Collections.Generic;
using System.Linq;
using JalreTo;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the scene's object tree in code and keeps references that Program reads back: the arcade,
/// camera, light, water mesh and colour materials.
/// </summary>
public class Scene
{
    public TorroDorArcade arcade;
    public GamesManager games;
    public Camera camera;
    public Light light;
    public Mesh water;
    /// <summary>
    /// Seven materials. Index 0, Red, is the one most blocks are built with; Classic's shapes get
    /// all seven, the other modes the first four.
    /// </summary>
    public Material[] colors;
    /// <summary>
    /// Top-level objects, created inactive and switched on together at the end of Load, so they
    /// become active only after the whole tree is wired.
    /// </summary>
    readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Parent of the prefab templates; it is taken out of roots, so it and everything under it stay
    /// inactive.
    /// </summary>
    Transform prefabs;

    /// <summary>
    /// With no parent the object starts inactive and is recorded as a root; with a parent it
    /// follows that parent's activity. The position is always local.
    /// </summary>
    GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent == null) { g.SetActive(false); roots.Add(g); }
        else g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component, new() => g.AddComponent<T>();

    /// <summary>
    /// Makes a new child named name that holds just this one component.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        return g.AddComponent<T>();
    }

    static Material Mat(string name, float r, float g, float b) => new Material { name = name, color = new Color(r, g, b) };
    static AudioClip Clip(string name) => new AudioClip { name = name };
    /// <summary>
    /// Numbered from 1: Clips("Break", 5) gives Break1 to Break5.
    /// </summary>
    static AudioClip[] Clips(string name, int n) => Enumerable.Range(1, n).Select(i => Clip(name + i)).ToArray();
    static Texture Tex(string name, int w, int h) => new Texture { name = name, width = w, height = h };

    /// <summary>
    /// Every button also gets a UISprite on the same object, and the callback is set on its onClick
    /// list.
    /// </summary>
    static UIButton Button(string name, Transform parent, EventDelegate.Callback onClick)
    {
        UIButton b = Add<UIButton>(name, parent);
        Add<UISprite>(b.gameObject);
        EventDelegate.Set(b.onClick, onClick);
        return b;
    }

    /// <summary>
    /// A placeholder block: a MeshRenderer with the given material and an empty mesh named like the
    /// object.
    /// </summary>
    static Renderer Block(string name, Transform parent, Material m)
    {
        MeshRenderer r = Add<MeshRenderer>(name, parent);
        r.sharedMaterial = m;
        Add<MeshFilter>(r.gameObject).sharedMesh = new Mesh { name = name };
        return r;
    }

    static ParticleSystem Particles(string name, Transform parent) => Add<ParticleSystem>(name, parent);

    /// <summary>A particle system under its own pivot, which the players stretch along the shot.</summary>
    static ParticleSystem Trail(Transform parent)
    {
        var pivot = new GameObject("ShootPivot");
        pivot.transform.SetParent(parent);
        return Particles("ShootParticle", pivot.transform);
    }

    public static Scene Build()
    {
        var s = new Scene();
        // Load fills instance fields (roots, prefabs, colors), so it runs once on a fresh Scene.
        s.Load();
        return s;
    }

    void Load()
    {
        // Prefabs must exist before Skin, Shape, Target and the switch-buttons template parent
        // objects to it.
        prefabs = Obj("Prefabs").transform;
        roots.Remove(prefabs.gameObject);
        colors = new[] { Mat("Red", 1, 0, 0), Mat("Blue", 0, 0, 1), Mat("Green", 0, 1, 0), Mat("Yellow", 1, 1, 0), Mat("Purple", .6f, 0, 1), Mat("Orange", 1, .5f, 0), Mat("Cyan", 0, 1, 1) };

        // Arcade: flow, save, characters, daily reward.
        GameObject arcadeGo = Obj("Arcade");
        arcade = Add<TorroDorArcade>(arcadeGo);
        Add<SaveGameSystem>(arcadeGo);
        Add<DailyScreen>(arcadeGo);
        CharacterManager characters = Add<CharacterManager>(arcadeGo);
        // Five skins with ids 0 to 4. The third and fourth arguments are price and unlock
        // threshold: ruby costs 100, and diamond has threshold 50.
        characters.characters = new[] { Skin(0, "crystal", 0, 0), Skin(1, "ruby", 100, 0), Skin(2, "emerald", 300, 0),
            Skin(3, "diamond", 0, 50), Skin(4, "gold", -1, 0) };
        arcade.configuration.gameLogoTexture = Tex("Logo", 800, 300);

        GameObject sound = Obj("SoundManager");
        Add<AudioSource>(sound);
        Add<SoundManager>(sound).clips = new[] { "Tap to play", "Shoot", "Shootbad", "Gem", "Bomb", "GameOver", "Woosh", "Blop", "button" }.Select(Clip).ToArray();
        GameObject fx = Obj("ParticleManager");
        Add<ParticleManager>(fx);
        foreach (string n in new[] { "Gem", "GemInvader", "NearFx (1)", "X" }) Particles(n, fx.transform);
        Add<LineControler>(Obj("Line"));
        // roots.Last() is the Line object made on the line above, so the LineRenderer sits beside
        // the LineControler.
        Add<LineRenderer>(roots.Last());

        GameObject rig = Obj("CameraRig");
        Add<Animator>(rig);
        // The camera sits 40 units up, under a rig that carries the Animator.
        GameObject cam = Obj("Main Camera", rig.transform, 0, 40, 0);
        cam.tag = "MainCamera";
        camera = Add<Camera>(cam);
        camera.orthographicSize = 25;
        Add<MatrixBlender>(cam);

        GameObject skin = Obj("SkinManager");
        SkinManager skins = Add<SkinManager>(skin);
        skins.spriteRenderer = Add<SpriteRenderer>("Sky", skin.transform);

        PowerUpFX powerFx = Add<PowerUpFX>(Obj("PowerUpFX"));
        powerFx.explosion = Obj("Explosion", powerFx.transform);
        powerFx.slowmoAnim = Add<Animator>(Obj("Slowmo", powerFx.transform));
        powerFx.explosion2 = Particles("Explosion2", powerFx.transform);

        GameObject checker = Obj("FPSChecker");
        // A single chained assignment: the same new light becomes both the checker's
        // directionalLight and this Scene's light, and it is a child of the FPSChecker object.
        Add<FPSChecker>(checker).directionalLight = light = Add<Light>("Directional Light", checker.transform);

        GameObject waterGo = Obj("Water");
        // A 4 × 4 grid of vertices at z 0; vertex i is (i % 4, i / 4), so i = 6 gives (2, 1, 0).
        water = Add<MeshFilter>(waterGo).sharedMesh = new Mesh { name = "Water", vertices = Enumerable.Range(0, 16).Select(i => new Vector3(i % 4, i / 4, 0)).ToArray() };
        Add<FacetedWater>(waterGo);

        // Roots are switched on in creation order, so the tutorial manager and loading screen come
        // before the UI Root and the GamesManager.
        BuildTutorialManager();
        GameObject loading = Obj("LoadingScreen");
        Add<UIPanel>(loading);
        Add<LoadingScreen>(loading);
        // BuildUI and BuildGames write screens and the games manager into arcade, so they must run
        // after arcade is set.
        BuildUI();
        BuildGames();

        foreach (GameObject root in roots) root.SetActive(true);
    }

    SkinCharacter Skin(int id, string name, int price, int threshold)
    {
        SkinCharacter c = ScriptableObject.CreateInstance<SkinCharacter>();
        // name and internalName are set to the same string.
        c.id = id; c.internalName = c.name = name; c.price = price; c.unlockThreshold = threshold;
        c.menuTexture = Tex(name, 200, 100);
        // The character prefab goes under prefabs, so it never becomes active here; Look finds
        // these objects by their "Skin_" prefix.
        c.characterPrefab = Obj("Skin_" + name, prefabs);
        c.skyTexture = new Sprite { name = "Sky_" + name };
        return c;
    }


    void BuildTutorialManager()
    {
        GameObject t = Obj("TutorialManager");
        Add<UIPanel>(t);
        Tutorial_Manager_Crystal m = Add<Tutorial_Manager_Crystal>(t);
        // Nine hand positions, each 10 further right and 10 further down: index 2 is (20, -20, 0).
        m.handPositions = Enumerable.Range(0, 9).Select(i => new Vector3(i * 10, -i * 10, 0)).ToArray();
        m.background = Add<UITexture>("TutorialBackground", t.transform);
        m.handPos = Obj("Hand", t.transform);
        Add<UISprite>("HandSprite", m.handPos.transform);
    }

    void BuildUI()
    {
        GameObject ui = Obj("UI Root");

        // Start screen.
        GameObject start = Obj("StartScreen", ui.transform);
        StartScreen_Custom startScreen = Add<StartScreen_Custom>(start);
        arcade.startScreen = startScreen;
        Button("PlayButton", start.transform, startScreen.onPlay);
        // The shop button sets the arcade state directly instead of calling a StartScreen_Custom
        // method.
        Button("ShopButton", start.transform, () => arcade.setState(TorroDorArcade.State.SHOP_SCREEN));
        Button("DailyButton", start.transform, startScreen.onDaily);
        GameObject roulette = Obj("RouletteIcon", start.transform);
        // The roulette button runs the same onDaily callback as the daily button; its parent
        // RouletteIcon is the transform the first tutorial sprite entry points at.
        Add<RouletteButton>(Button("RouletteButton", roulette.transform, startScreen.onDaily).gameObject);
        GameObject pack = Obj("StarterPack", start.transform);
        // The tween is added disabled, and nothing here enables it.
        Add<TweenPosition>(pack).enabled = false;
        Add<StarterPackButton_Custom>(Button("StarterPackButton", pack.transform, startScreen.onStarterPack).gameObject);
        GameObject center = Obj("Center", start.transform);
        Add<TweenPosition>(center).enabled = false;
        Add<UITexture>("Logo", center.transform).width = 400;

        PowerUps_UI_Manager powerups = Add<PowerUps_UI_Manager>(Obj("PowerUps", start.transform));
        powerups.bombLabel = Add<UILabel>("BombCount", powerups.transform);
        powerups.slowLabel = Add<UILabel>("SlowCount", powerups.transform);
        // The icon is kept for the tutorial sprite entry built below.
        UIButton icon = Button("PowerUpIcon", powerups.transform, powerups.onIconClick);
        startScreen.powerupsManager = powerups;

        GameObject modes = Obj("GameModes", start.transform);
        startScreen.gameModes_Animator = Add<Animator>(modes);
        GameObject mainMode = Obj("MainModeButton", modes.transform);
        MainMode_Button modeButton = Add<MainMode_Button>(mainMode);
        // The button's scene defaults are Classic's, as its mode starts there.
        modeButton.modeLabel = Add<UILabel>("ModeLabel", mainMode.transform);
        modeButton.modeLabel.text = "Classic";
        modeButton.modeSprite = Add<UISprite>("ModeSprite", mainMode.transform);
        modeButton.modeSprite.spriteName = "CrystalButtonBlue";
        modeButton.modeBackSprite = Add<UISprite>("ModeBack", mainMode.transform);
        // Four colours, one per entry of GamesManager.gameModes.
        modeButton.colors = new[] { new Color(0, .4f, 1), new Color(1, .2f, .2f), new Color(.2f, .8f, .2f), new Color(.6f, .2f, 1) };
        Add<Animator>(modeButton.modeSprite.gameObject);
        EventDelegate.Set(Add<UIButton>(mainMode).onClick, modeButton.OnButtonClick);
        GameObject select = Obj("ModeSelect", modes.transform);
        Add<UIWidget>(select);
        TweenWidth width = Add<TweenWidth>(select);
        // The width tween goes from 480 to 120 over 0.3 s and stays disabled until PlayForward
        // runs it.
        width.from = 480; width.to = 120; width.duration = 0.3f; width.enabled = false;
        ModeSelectAnimation anim = Add<ModeSelectAnimation>(select);
        anim.panel = Add<UIPanel>("ModePanel", select.transform);
        anim.modeButton = modeButton;
        anim.modeSelectSprite = Add<UISprite>("ModeSelectSprite", select.transform);
        Add<UILabel>("ModeSelectLabel", anim.modeSelectSprite.transform);
        // When the tween finishes it calls SetPanelAlpha on the ModeSelectAnimation, found by
        // method name.
        width.onFinished.Add(new EventDelegate(anim, "SetPanelAlpha"));
        UIButton selectButton = Add<UIButton>(select);
        // A click runs its delegates in the order they are added: SetNextWidth first, then the
        // tween's PlayForward.
        selectButton.onClick.Add(new EventDelegate(anim, "SetNextWidth"));
        selectButton.onClick.Add(new EventDelegate(width, "PlayForward"));

        GameObject changer = Obj("ModesChanger", start.transform);
        Add<ModesChanger>(changer);
        // The template lives under prefabs, so it stays inactive; it is registered with Resources
        // under its own name.
        GameObject switchButtons = Obj("SwitchModesButtons", prefabs);
        Add<UIWidget>(switchButtons);
        Add<UITexture>("Icon", Add<UIButton>("SwitchModesButton", switchButtons.transform).transform);
        Resources.Register("SwitchModesButtons", switchButtons);

        // The roulette icon covers the RICON and RSPIN states and the power-up icon covers SICON,
        // each at sprite depth 20.
        startScreen.tutorial_Sprites = new[] {
            Sprite(roulette.transform, Tutorial_Manager_Crystal.TutorialState.RICON, Tutorial_Manager_Crystal.TutorialState.RSPIN),
            Sprite(icon.transform, Tutorial_Manager_Crystal.TutorialState.SICON) };

        // Shop.
        GameObject shop = Obj("ShopScreen", ui.transform);
        ShopScreen_Custom shopScreen = Add<ShopScreen_Custom>(shop);
        arcade.shopScreen = shopScreen;
        Animator shopAnim = Add<Animator>(shop);
        // Maps the animation event "Close" on the shop's Animator to the method name
        // onAnimOutFinish.
        shopAnim.events["Close"] = "onAnimOutFinish";
        shopScreen.background = Add<UITexture>("ShopBackground", shop.transform);
        GameObject shopAnimRoot = Obj("Anim", shop.transform);
        GameObject scroller = Obj("Scroller", shopAnimRoot.transform);
        Add<UIScrollView>(scroller);
        GameObject grid = Obj("Grid", scroller.transform);
        // Three shop items per grid row.
        Add<UIGrid>(grid).maxPerLine = 3;
        // A single item template. It has a UIEventTrigger but no UIButton, which is the case
        // Program.Click falls back on.
        GameObject item = Obj("Template", grid.transform);
        ShopItem_Custom shopItem = Add<ShopItem_Custom>(item);
        Add<UIEventTrigger>(item);
        Add<Animator>(item);
        shopItem.texture = Add<UITexture>("Texture", item.transform);
        shopItem.priceText = Add<UILabel>("Price", item.transform);
        // Program.Look skips sprites with this name.
        shopItem.background = Add<UISprite>("Background", item.transform);
        // The title label sits three levels down, under Top and NameBack, inside the animated
        // root.
        Add<UILabel>("Title", Obj("NameBack", Obj("Top", shopAnimRoot.transform).transform).transform);
        Button("BackButton", shopAnimRoot.transform, shopScreen.onBackClick);
        Button("DuplicateButton", shopAnimRoot.transform, shopScreen.onDuplicateClick);

        // Gameplay.
        GameObject gameplay = Obj("GameplayScreen", ui.transform);
        GameplayScreen_Custom gameplayScreen = Add<GameplayScreen_Custom>(gameplay);
        arcade.gameplayScreen = gameplayScreen;
        gameplayScreen.scoreLabel = Add<UILabel>("Score", gameplay.transform);
        Add<Animator>(gameplayScreen.scoreLabel.gameObject);
        // The ShootButton component sits on the gameplay object, and the button's click calls its
        // OnTap.
        Button("ShootButton", gameplay.transform, Add<ShootButton>(gameplay).OnTap);
        // These lambdas read GameMode.instance at click time, so they act on whichever mode is
        // current then.
        Button("BombButton", gameplay.transform, () => GameMode.instance.UseBomb());
        Button("SlowButton", gameplay.transform, () => GameMode.instance.UseSlowmo());

        // Pop-ups, hidden until shown.
        GameObject popups = Obj("Popups", ui.transform);
        Add<PopupManager>(popups);
        Popup_Tutorial tuto = Popup<Popup_Tutorial>("Popup_Tutorial", popups.transform);
        // The tutorial pages follow the same order as GamesManager.gameModes.
        tuto.pages = new[] { "Classic", "Defender", "Sniper", "Gear" }.Select(n => Obj("Tuto" + n, tuto.transform)).ToArray();
        Button("CloseButton", tuto.transform, tuto.hide);
        Popup_Daily daily = Popup<Popup_Daily>("Popup_Daily", popups.transform);
        Button("ClaimButton", daily.transform, daily.onDailyClick);
        Popup_Reward_Custom reward = Popup<Popup_Reward_Custom>("Popup_Reward", popups.transform);
        reward.rewardLabel = Add<UILabel>("RewardLabel", reward.transform);
        PopUp_SkinPreview_Custom preview = Popup<PopUp_SkinPreview_Custom>("PopUp_SkinPreview", popups.transform);
        preview.nameLabel = Add<UILabel>("SkinName", preview.transform);
        preview.preview = Add<UITexture>("SkinTexture", preview.transform);
        Popup<IPopup_IAP>("Popup_IAP", popups.transform);
        Popup<IPopup_HalfPack>("Popup_HalfPack", popups.transform);
        Popup<PopUp_PUOffer_Custom>("PopUp_PUOffer", popups.transform);
    }

    T Popup<T>(string name, Transform parent) where T : Popup, new()
    {
        // The component gets its own child object, which is then switched off.
        T p = Add<T>(name, parent);
        p.gameObject.SetActive(false);
        return p;
    }

    /// <summary>
    /// One TutorialSprite for the given transform, with one entry per state, each at sprite depth
    /// 20.
    /// </summary>
    static TutorialSprite Sprite(Transform sprite, params Tutorial_Manager_Crystal.TutorialState[] states) => new TutorialSprite
    {
        sprite = sprite,
        tutorial_sprite_state = states.Select(st => new TutorialSpriteState { tutoState = st, spriteDepth = 20 }).ToArray()
    };

    void BuildGames()
    {
        GameObject gm = Obj("GamesManager");
        games = Add<GamesManager>(gm);
        arcade.game = games;
        // The background fades its alpha from 0 over 0.5 s and also holds a UITexture.
        games.background = Add<TweenAlpha>(Obj("Background", gm.transform));
        Add<UITexture>(games.background.gameObject);
        games.background.from = 0;
        games.background.duration = 0.5f;
        // This order matches GameModeButton.Mode: CLASSIC, MASTERSHOT, COLORSNIPER, CLOCKWORK.
        games.gameModes = new GameMode[] { Classic(gm.transform), Defender(gm.transform), Sniper(gm.transform), Gear(gm.transform) };
        // Each manager sits on a child of its mode object, so switching off the parent hides that
        // whole mode. Only Classic, at index 0, stays active.
        for (int i = 1; i < 4; i++) games.gameModes[i].transform.parent.gameObject.SetActive(false);
    }

    GameMode Classic(Transform parent)
    {
        GameObject mode = Obj("Classic", parent);
        ClassicGameManager manager = Add<ClassicGameManager>("ClassicGameManager", mode.transform);

        NewShapeManager shapes = Add<NewShapeManager>("NewShapeManager", mode.transform);
        shapes.colors = colors;
        // The shapes grow by 0.25 per spawn, and 12 break sounds are given, named Break1 to
        // Break12.
        shapes.sizeAddPerSpawn = 0.25f;
        shapes.breakSounds = Clips("Break", 12);
        // Walls in a ring around the player at the ray's height: 4, 3, 5 and 6 sides; the
        // triangle's first wall is a gem (a trigger collider).
        shapes.shapesPrefab = new[] { Shape("Square", 4, -1), Shape("Triangle", 3, 0), Shape("Pentagon", 5, -1), Shape("Hexagon", 6, -1) };

        GameObject playerGo = Obj("PlayerClasic", mode.transform);
        PlayerClasic player = Add<PlayerClasic>(playerGo);
        player.rotationSpeed = 90;
        GameObject pivot = Obj("ConePivot", playerGo.transform);
        player.cone = Block("Cone", pivot.transform, colors[0]);
        // The cone sits 0.3 ahead of its pivot, and the shot trail hangs under the same pivot.
        player.cone.transform.localPosition = new Vector3(0, 0, 0.3f);
        Add<Animator>(player.cone.gameObject);
        player.cilinder = Block("Cilinder", playerGo.transform, colors[0]);
        Add<Animator>(player.cilinder.gameObject);
        player.shootParticle = Trail(pivot.transform);
        // Three particle systems share the name BlockExplosion.
        player.blockExplosion = Enumerable.Range(0, 3).Select(i => Particles("BlockExplosion", mode.transform)).ToArray();

        GameObject tuto = Obj("ShapeShooterTutorial", mode.transform);
        ShapeShooterTutorial hints = Add<ShapeShooterTutorial>(tuto);
        hints.matchColor = Add<Animator>("MatchColor", tuto.transform);
        Add<UILabel>(hints.matchColor.gameObject);
        hints.nextColor = Add<Animator>("NextColor", tuto.transform);
        hints.nextColorText = Add<UILabel>(hints.nextColor.gameObject);
        // Both hint objects start hidden.
        hints.matchColor.gameObject.SetActive(false);
        hints.nextColor.gameObject.SetActive(false);
        return manager;
    }

    /// <summary>
    /// Builds an inactive prefab of sides walls forming a regular polygon, each wall one unit from
    /// the centre.
    /// </summary>
    GameObject Shape(string name, int sides, int gem)
    {
        GameObject shape = Obj(name, prefabs);
        Add<NewShape>(shape);
        // The side of a regular polygon whose walls sit 1 from the centre is 2·tan(π/n): 2 for the
        // square, about 1.155 for the hexagon.
        float width = 2 * (float)Math.Tan(Math.PI / sides);
        for (int i = 0; i < sides; i++)
        {
            Renderer wall = Block("Block" + i, shape.transform, colors[0]);
            // Wall i is turned by i·360/n degrees and pushed one unit along its own forward; for
            // the square, wall 1 sits at (1, 0, 0) facing +x.
            Quaternion turn = Quaternion.Euler(0, i * 360f / sides, 0);
            wall.transform.localRotation = turn;
            wall.transform.localPosition = turn * Vector3.forward;
            BoxCollider box = Add<BoxCollider>(wall.gameObject);
            // The box is 2% wider than the side, so neighbouring boxes overlap a little at each
            // corner; it is 1 high and 0.05 thick.
            box.size = new Vector3(width * 1.02f, 1, 0.05f);
            // A gem index of -1 matches no wall, so only the triangle, given 0, gets a trigger
            // wall.
            box.isTrigger = i == gem;
        }
        return shape;
    }

    GameMode Defender(Transform parent)
    {
        GameObject mode = Obj("Defender", parent);
        InvadersGameManager manager = Add<InvadersGameManager>("InvadersGameManager", mode.transform);
        // The death line sits 5 units along z from the mode's origin.
        manager.deathLine = Obj("DeathLine", mode.transform, 0, 0, 5).transform;

        InvadersShapeManager shapes = Add<InvadersShapeManager>("InvadersShapeManager", mode.transform);
        shapes.colors = colors.Take(4).ToArray();
        // One mesh per colour, named after it, such as FichaRed.
        shapes.fichas = shapes.colors.Select(c => new Mesh { name = "Ficha" + c.name }).ToArray();
        shapes.breakSounds = Clips("Break", 5);
        // Two spawn bands: from 0 to 5, spawn 1 to 3 invaders, and from 5 to 20, spawn 2 to 4.
        shapes.thresholds = new[] {
            new InvaderThreshold { start = 0, end = 5, minToSpawn = 1, maxToSpawn = 3 },
            new InvaderThreshold { start = 5, end = 20, minToSpawn = 2, maxToSpawn = 4 } };
        // Slots are 4 apart: the shape's box fills its slot, at the cone's ray height.
        shapes.shapePrefab = Target("Invader", 4);
        shapes.shapePrefab.AddComponent<InvadersShape>();

        GameObject playerGo = Obj("InvadersPlayer", mode.transform);
        InvadersPlayer player = Add<InvadersPlayer>(playerGo);
        player.maxDistance = 8;
        // The out arguments write straight into the player's own fields; the player stands at (0,
        // 0, 2) with its cone 8 up.
        Player(player, playerGo, 0, 0, 2, 8, out player.cone, out player.crystal, out player.shapeExplosion, out player.shootParticle);
        return manager;
    }

    GameMode Sniper(Transform parent)
    {
        GameObject mode = Obj("Sniper", parent);
        FpsGameManager manager = Add<FpsGameManager>("FpsGameManager", mode.transform);
        FpsShapeManager shapes = Add<FpsShapeManager>("FpsShapeManager", mode.transform);
        shapes.colors = colors.Take(4).ToArray();
        shapes.fichas = shapes.colors.Select(c => new Mesh { name = "Ficha" + c.name }).ToArray();
        shapes.breakSounds = Clips("Break", 5);
        // Sniper targets are 1.5 wide, against 4 for Defender.
        shapes.shapePrefab = Target("FpsShape", 1.5f);
        shapes.shapePrefab.AddComponent<FpsShape>();

        GameObject playerGo = Obj("FpsPlayer", mode.transform);
        FpsPlayer player = Add<FpsPlayer>(playerGo);
        player.speed = 20;
        // The ray starts at the player, at the height the shapes rise to.
        Player(player, playerGo, 0, 1, -9, 0, out player.cone, out player.crystal, out player.shapeExplosion, out player.shootParticle);
        return manager;
    }

    /// <summary>
    /// The box collider sits on the root and the renderer on the child "Mesh"; the box is size wide
    /// and 2 high and deep.
    /// </summary>
    GameObject Target(string name, float size)
    {
        GameObject target = Obj(name, prefabs);
        Block("Mesh", target.transform, colors[0]);
        Add<BoxCollider>(target).size = new Vector3(size, 2, 2);
        return target;
    }

    /// <summary>
    /// Shared build for the Defender and Sniper players. It places the player and makes a cone
    /// pivot holding the cone, a helper guide and the trail, and puts a crystal and an explosion on
    /// the player itself.
    /// </summary>
    void Player(Player player, GameObject go, float x, float y, float z, float coneHeight,
        out Renderer cone, out Renderer crystal, out ParticleSystem explosion, out ParticleSystem shoot)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        GameObject pivot = Obj("ConePivot", go.transform);
        cone = Block("Cone", pivot.transform, colors[0]);
        // coneHeight lifts the cone, and with it the ray that Program.Aim casts for Defender.
        cone.transform.localPosition = new Vector3(0, coneHeight, 0.3f);
        Add<Animator>(cone.gameObject);
        // The helper guide is built but not handed back to the player.
        Block("HelperGuide", pivot.transform, colors[0]);
        crystal = Block("Crystal", go.transform, colors[0]);
        Add<Animator>(crystal.gameObject);
        explosion = Particles("ShapeExplosion", go.transform);
        shoot = Trail(pivot.transform);
    }

    GameMode Gear(Transform parent)
    {
        GameObject mode = Obj("Gear", parent);
        RingGameManager manager = Add<RingGameManager>("RingGameManager", mode.transform);

        GameObject ringGo = Obj("PlayerRing", mode.transform);
        Add<Animator>(ringGo);
        PlayerRing ring = Add<PlayerRing>(ringGo);
        // The part of colour i sits a half turn past where the shooter aims colour i.
        ring.parts = Enumerable.Range(0, 4).Select(i =>
        {
            Renderer part = Block("Part" + i, ringGo.transform, colors[i]);
            // Part i is turned 90·i + 180 degrees and pushed 4 along its forward: part 0 sits at
            // (0, 0, -4), part 1 at (-4, 0, 0).
            Quaternion turn = Quaternion.Euler(0, 90 * i + 180, 0);
            part.transform.localRotation = turn;
            part.transform.localPosition = turn * Vector3.forward * 4;
            // At radius 4 the four parts form an 8 × 8 square; the 8.2-wide boxes reach 0.1 past
            // each corner.
            Add<BoxCollider>(part.gameObject).size = new Vector3(8.2f, 1, 0.3f);
            Add<Animator>(part.gameObject);
            return part.gameObject;
        }).ToArray();

        GameObject shooters = Obj("ShootersController", mode.transform);
        ShootersController controller = Add<ShootersController>(shooters);
        controller.colors = colors.Take(4).ToList();
        // White is the starting material of both the arrow and the crystal.
        controller.initialColor = Mat("White", 1, 1, 1);
        controller.breakSounds = Clips("Break", 5).ToList();
        controller.arrowPivot = Obj("ArrowPivot", shooters.transform);
        controller.arrow = Block("Arrow", controller.arrowPivot.transform, controller.initialColor).gameObject;
        // The arrow sits 1 ahead of its pivot; its Renderer is what Program.Aim reads for this
        // mode.
        controller.arrow.transform.localPosition = new Vector3(0, 0, 1);
        Add<Animator>(controller.arrow);
        controller.crystal = Block("Crystal", shooters.transform, controller.initialColor).gameObject;
        Add<Animator>(controller.crystal);

        RingGameTutorial tuto = Add<RingGameTutorial>("RingGameTutorial", mode.transform);
        tuto.steps = new[] { Obj("TurnHint", tuto.transform) };
        // The only tutorial step starts hidden.
        tuto.steps[0].SetActive(false);
        return manager;
    }
}
