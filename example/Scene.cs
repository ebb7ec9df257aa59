// The game's scene built in code: what Unity would load from the scene file. Placeholder objects
// only, no art; every script of src/ sits on its object with its fields wired.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Building a Scene replaces everything the engine held before; its public fields are the handles
/// the host reads to print the view and to click buttons.
/// </summary>
public class Scene
{
    // The blocks' colours colA to colZ.
    public static readonly Color[] Palette = new Color[26];

    public GameObject SnakeRoot, StartPanel, IngamePanel, OverPanel, DailyPanel, PurchasePanel, StarButton, Camera;
    public BallSnake Snake;
    public Text CoinsText;
    public checkBallSize RangeChecker;
    public Transform Appender, Background;
    public List<CircleMovement> Rows = new List<CircleMovement>();
    public List<blockScript> Blocks = new List<blockScript>();
    public List<Egg> Eggs = new List<Egg>();
    public Dictionary<string, Button> Buttons = new Dictionary<string, Button>();

    static Scene()
    {
        for (int i = 0; i < Palette.Length; i++)
        {
            // Palette runs from green to red: index 0 is (0, 1, 0.5), 12 is (0.48, 0.52, 0.5), 25
            // is (1, 0, 0.5); all 26 differ, so a colour maps back to one index.
            Palette[i] = new Color(i / 25f, 1 - i / 25f, 0.5f);
        }
    }

    /// <summary>
    /// Starts a new scene: the engine's objects are gone and the game is not over.
    /// </summary>
    public Scene()
    {
        // Reset drops the objects, coroutines and pending destroys of any earlier scene and puts
        // time back to 0; the static game-over flag outlives that, so it is cleared here as well.
        Engine.Reset();
        gameManager.IsGameOver = false;

        SnakeRoot = Make("SnakeRoot", null, 0, 0);
        Snake = Make("BallSnake", SnakeRoot.transform, 0, -5).AddComponent<BallSnake>();
        var factory = Make("BallFactory", SnakeRoot.transform, 0, 0).AddComponent<BallFactory>();
        // The ball is a template kept out of the running scene, so only the copies BallFactory
        // makes get messages and physics.
        var ballPrefab = Engine.Prefab(Make("Ball", null, 0, 0, "Player"));
        var ball = ballPrefab.AddComponent<Ball>();
        ball.movementController = ballPrefab.AddComponent<BallMovement>();
        ball.movementController.m_Rigidbody = ballPrefab.AddComponent<Rigidbody2D>();
        // Gravity off, so the rigidbody does not fall on its own.
        ball.movementController.m_Rigidbody.gravityScale = 0;
        // One solid circle of radius 0.3 serves as both the ball's and its movement's collider.
        ball.sphereCollider = ball.movementController.SphereCollider = Circle(ballPrefab, 0.3f, false);
        factory.ballPrefab = ball;
        Make("BallManager", null, 0, 0).AddComponent<BallManager>();

        var canvas = Make("Canvas", null, 0, 0);
        StartPanel = Make("StartPanel", canvas.transform, 0, 0);
        Snake.startHS = Label(StartPanel);
        Snake.snakeScoreText = Label(StartPanel);
        IngamePanel = Make("IngamePanel", canvas.transform, 0, 0);
        Snake.scoreText = Label(IngamePanel);
        Snake.scoreText.text = "0";
        Snake.valueTextComponent = Label(IngamePanel);
        CoinsText = Label(IngamePanel);
        // With no handler the timescale button stays out of Buttons, so the click command cannot
        // reach it; it also starts hidden.
        Snake.TimeScaleButton = Press(IngamePanel, "timescale", null);
        Snake.TimeScaleButton.gameObject.SetActive(false);
        OverPanel = Make("GameOverPanel", canvas.transform, 0, 0);
        Snake.goScore = Label(OverPanel);
        Snake.goHS = Label(OverPanel);
        OverPanel.SetActive(false);
        Snake.ingameObj = IngamePanel;
        Snake.overobj = OverPanel;
        DailyPanel = Make("DailyPanel", canvas.transform, 0, 0);
        PurchasePanel = Make("PurchasePanel", canvas.transform, 0, 0);
        var panels = canvas.AddComponent<ConstComponents>();
        panels.StartObj = StartPanel;
        panels.DailyRObj = DailyPanel;
        panels.PurchaseObj = PurchasePanel;
        panels.snakeRoot = SnakeRoot;
        // These four handlers are what the click command can call, by these names.
        Press(StartPanel, "daily", panels.OnDailyShow);
        Press(StartPanel, "purchase", panels.OnPurchaseShow);
        Press(DailyPanel, "dailyclose", panels.OnDailyCross);
        Press(PurchasePanel, "purchaseclose", panels.OnPurchaseCross);
        // The two popups are hidden after their close buttons are made, so click reports
        // dailyclose and purchaseclose as not shown until something shows their panel.
        DailyPanel.SetActive(false);
        PurchasePanel.SetActive(false);
        // star has no handler either; it is kept only so the host can print whether it is active.
        StarButton = Press(StartPanel, "star", null).gameObject;
        canvas.AddComponent<checkNet>().starMultiButton = StarButton;
        Snake.clip = new AudioClip { name = "clip" };
        Snake.egg = new AudioClip { name = "egg" };
        Snake.gameOver = new AudioClip { name = "gameOver" };

        // The camera comes after the snake: CameraFollowController starts from the head.
        Camera = Make("Main Camera", null, 0, 0, "MainCamera");
        Camera.transform.position = new Vector3(0, 0, -10);
        var adapt = Camera.AddComponent<CameraAdaptSizeToKeepSameWidth>();
        adapt.cameraComponent = Camera.AddComponent<UnityEngine.Camera>();
        adapt.LeftBoxCollider = Box(Make("LeftWall", Camera.transform, 0, 0), 1, 1, false);
        adapt.RightBoxCollider = Box(Make("RightWall", Camera.transform, 0, 0), 1, 1, false);
        Camera.AddComponent<CameraFollowController>();
        Snake.camAnimator = Camera.AddComponent<Animator>();
        // A trigger strip 10.8 wide, 10.5 above the camera; as the camera's child it moves with
        // it.
        var range = Make("RangeChecker", Camera.transform, 0, 10.5f, "RangeChecker");
        Box(range, 10.8f, 1, true);
        RangeChecker = range.AddComponent<checkBallSize>();
        RangeChecker.ballsnakeholder = Snake;
        var bigT = Make("bigT", Camera.transform, 0, 0);
        // 10.8 by 19.2 is the 1080 by 1920 pixel screen divided by 100.
        Box(bigT, 10.8f, 19.2f, true);
        var counter = bigT.AddComponent<bigTScript>();
        counter.coinsText = CoinsText;
        counter.coinsHolderUI = Make("coinsHolderUI", Camera.transform, 4.5f, 9).transform;
        // Below the camera and moving with it: the Appender trigger 11 down, the garbage collector
        // 14 down, the movement stopper 5.5 down.
        Appender = Box(Make("Appender", Camera.transform, 0, -11, "Appender"), 10.8f, 1, true).transform;
        Box(Make("GarbageCollector", Camera.transform, 0, -14), 12, 2, true).gameObject.AddComponent<garbageCollector>();
        Box(Make("MovementStopper", Camera.transform, 0, -5.5f, "MovementStopper"), 10.8f, 0.2f, true);

        var blockDeath = Engine.Prefab(new GameObject("blockDeath"));
        var blockZero = Engine.Prefab(new GameObject("blockZero"));
        // Six rows at y 14, 20, 26, 32, 38 and 44, each a thin trigger with five blocks at x
        // -4.32, -2.16, 0, 2.16 and 4.32; blocks 2.1 wide leave 0.06 between them and span 10.74
        // of the 10.8.
        for (int r = 0; r < 6; r++)
        {
            var row = Make("Row", null, 0, 14 + 6 * r);
            Box(row, 10.8f, 0.1f, true);
            Rows.Add(row.AddComponent<CircleMovement>());
            for (int i = -2; i <= 2; i++)
            {
                var blockObject = Make("Block", row.transform, 2.16f * i, 0);
                Box(blockObject, 2.1f, 1, false);
                var block = blockObject.AddComponent<blockScript>();
                block.spriteRend = blockObject.AddComponent<SpriteRenderer>();
                block.dispNum = blockObject.AddComponent<Text>();
                block.blockAnim = blockObject.AddComponent<Animator>();
                block.blockDeath = blockDeath;
                block.blockZero = blockZero;
                for (int c = 0; c < Palette.Length; c++)
                {
                    // Fills colA to colZ by name with Palette's colours; each name must be a
                    // public field of blockScript, since GetField gives null for any other and
                    // SetValue then throws.
                    typeof(blockScript).GetField("col" + (char)('A' + c)).SetValue(block, Palette[c]);
                }
                Blocks.Add(block);
            }
        }
        // Eggs at y 11, 23 and 35 sit below the first row, between the rows at 20 and 26, and
        // between those at 32 and 38.
        foreach (var y in new[] { 11, 23, 35 })
        {
            var eggObject = Make("Egg", null, 0, y);
            Circle(eggObject, 0.4f, true);
            var egg = eggObject.AddComponent<Egg>();
            egg.valueTextComponent = eggObject.AddComponent<Text>();
            Eggs.Add(egg);
        }
        // The coin and its pickup effect are templates; the three spawners at y 4, 17 and 29 all
        // share the one coin.
        var coinInc = Engine.Prefab(Make("coinInc", null, 0, 0, "coinInc"));
        Circle(coinInc, 0.1f, true);
        var coinPrefab = Engine.Prefab(Make("Coin", null, 0, 0, "Coin"));
        Circle(coinPrefab, 0.3f, true);
        var coin = coinPrefab.AddComponent<coinScript>();
        coin.coinInst = coinInc;
        coin.destroyAfter = 1;
        coin.rotSpeed = 5;
        coin.coinAnimator = coinPrefab.AddComponent<Animator>();
        foreach (var y in new[] { 4, 17, 29 })
        {
            Make("coinSpawner", null, 0, y).AddComponent<coinSpawner>().coin = new[] { coinPrefab };
        }
        Box(Make("GreenBlock", null, 0, 8), 2, 0.5f, true).gameObject.AddComponent<GreenBlock>();
        var background = Make("Background", null, 0, 0).AddComponent<camMove>();
        background.offset = new Vector3(0, 1, 0);
        background.ySpeed = 2;
        Background = background.transform;
        Make("Swipe", null, 0, 0).AddComponent<boxmove>();
    }

    /// <summary>
    /// Tags default to Untagged; with a null parent the object stays at the root, and x and y are
    /// relative to the parent, or world coordinates at the root.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged")
    {
        var gameObject = new GameObject(name);
        gameObject.tag = tag;
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    static BoxCollider2D Box(GameObject owner, float width, float height, bool trigger)
    {
        var box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static CircleCollider2D Circle(GameObject owner, float radius, bool trigger)
    {
        var circle = owner.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
        return circle;
    }

    /// <summary>
    /// Each label is its own child at the panel's origin, so several labels can share one panel.
    /// </summary>
    static Text Label(GameObject panel)
    {
        return Make("Text", panel.transform, 0, 0).AddComponent<Text>();
    }

    /// <summary>
    /// Only a button with a handler is registered for click, under its name; a later button of the
    /// same name would replace it in Buttons.
    /// </summary>
    Button Press(GameObject panel, string name, System.Action onClick)
    {
        var button = Make(name, panel.transform, 0, 0).AddComponent<Button>();
        button.onClick = onClick;
        if (onClick != null)
        {
            Buttons[name] = button;
        }
        return button;
    }
}
