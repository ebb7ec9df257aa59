using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Some tests assign a new Scene here partway through, and later steps then act on that new
    /// scene.
    /// </summary>
    Scene scene;
    /// <summary>
    /// Collects everything printed through Console; tests search it for lines such as "anim:
    /// camShake", "sound: egg" and " swipe".
    /// </summary>
    StringWriter log = new StringWriter();

    /// <summary>
    /// Each test plays a new scene, with the same random numbers, empty prefs and the printed
    /// lines kept.
    /// </summary>
    public GameTests()
    {
        // A fixed seed makes values such as egg worth and spawn timing repeat from run to run,
        // which the exact timings below rely on.
        UnityEngine.Random.InitState(3);
        PlayerPrefs.Load(null);
        // Console.SetOut swaps the process-wide writer, so only one test may run at a time for its
        // log to hold only its own lines.
        Console.SetOut(log);
        scene = new Scene();
    }

    /// <summary>
    /// Read afresh on each use, so after a hit it returns the ball that took over; tests that need
    /// the old head keep their own reference.
    /// </summary>
    Ball Head
    {
        get
        {
            return BallManager.Instance.MainBall;
        }
    }

    /// <summary>
    /// Checks done before each step, for at most 1000 steps, so a condition that already holds
    /// costs no step; if the cap is reached, the final assert fails the test.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 1000 && !done(); frame++)
        {
            Engine.Step();
        }
        Assert.True(done());
    }

    /// <summary>
    /// Writes the private count and calls the private colour refresh by reflection; if either
    /// member is renamed, the lookup gives null and the call throws.
    /// </summary>
    static void SetCount(blockScript block, int count)
    {
        typeof(blockScript).GetField("randomNumber", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(block, count);
        typeof(blockScript).GetMethod("checkColor", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(block, null);
    }

    /// <summary>
    /// FindObjectsOfType keeps only active objects in the scene, so a hidden or prefab object is
    /// never found; First throws when no name matches.
    /// </summary>
    static Transform Find(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == name);
    }

    /// <summary>
    /// Plays until the head presses up against the middle block of the first row, which is given
    /// the count.
    /// </summary>
    blockScript PressFirstBlock(int count)
    {
        var block = scene.Blocks[2];
        Engine.Run(2);
        SetCount(block, count);
        RunUntil(() => Head.transform.position.y > 13.1f);
        return block;
    }

    [Fact]
    public void SnakeRisesWithFiveBallsAlongTheHeadsTrail()
    {
        PlayerPrefs.SetInt("HighScore", 7);
        Engine.Run(1);
        // Sorted highest first, so balls[0] is the leading ball and balls[4] the last one, which
        // stays under BallFactory's transform.
        var balls = UnityEngine.Object.FindObjectsOfType<Ball>().OrderByDescending(b => b.transform.position.y).ToArray();
        Assert.Equal(5, balls.Length);
        Assert.Equal(5, scene.Snake.BallCount);
        Assert.Same(balls[0], Head);
        Assert.Same(BallFactory.Instance.transform, balls[4].transform.parent);
        Assert.True(Head.transform.position.y > -1);
        for (int i = 1; i < balls.Length; i++)
        {
            // Measures from the leading ball's visual position to the follower's transform; each
            // gap must match spacing to two decimals.
            var gap = balls[i - 1].movementController.Position_Visual - balls[i].transform.position;
            Assert.Equal(scene.Snake.spacing, gap.magnitude, 2);
        }
        Assert.True(scene.Snake.valueTextComponent.enabled);
        Assert.Equal("5", scene.Snake.valueTextComponent.text);
        Assert.Equal(5, PlayerPrefs.GetInt("SnakeScore", 0));
        Assert.Equal("7", scene.Snake.startHS.text);
        Assert.Equal("0", scene.Snake.snakeScoreText.text);
    }

    [Fact]
    public void HeadPressingABlockLosesABallAHitUntilTheBlockBreaks()
    {
        var block = PressFirstBlock(7);
        int balls = scene.Snake.BallCount;
        var oldHead = Head;
        // The extra 0.02 lets the pressing head pass ColliderTime, so exactly one hit lands.
        Engine.Run(BallManager.Instance.ColliderTime + 0.02f);
        Assert.Equal(balls - 1, scene.Snake.BallCount);
        Assert.Equal("6", block.dispNum.text);
        // Count 6 gives palette index (6 - 1) / 2 = 2.
        Assert.Equal(Scene.Palette[2], block.spriteRend.color);
        Assert.Equal("1", scene.Snake.scoreText.text);
        // The time-scale button stays visible only while more than five balls remain after the
        // hit.
        Assert.Equal(balls > 5, scene.Snake.TimeScaleButton.gameObject.activeSelf);
        var popped = oldHead.movementController;
        // The popped head flies off sideways at a speed of 2 to 4 and turns into a trigger, so it
        // no longer blocks.
        Assert.InRange(Math.Abs(popped.m_Rigidbody.velocity.x), 2, 4);
        Assert.True(popped.SphereCollider.isTrigger);
        float rising = popped.m_Rigidbody.velocity.y;

        // With a count of 1, the next hit breaks the block; block == null uses the overloaded
        // operator, so a destroyed block counts as null.
        SetCount(block, 1);
        RunUntil(() => block == null);
        Assert.Equal(balls - 2, scene.Snake.BallCount);
        // By then the popped ball's vertical speed has dropped by more than 1, so it is falling.
        Assert.True(popped.m_Rigidbody.velocity.y < rising - 1);
        Assert.False(scene.Snake.TimeScaleButton.gameObject.activeSelf);
        // The effects are looked up right after the break, while they are still active and can be
        // found by name.
        var effects = new[] { Find("blockDeath"), Find("blockZero") };
        Engine.Run(1.9f);
        // Still present 1.9 seconds after the break, and gone by 2.02, again through the
        // destroyed-equals-null operator.
        Assert.True(effects[0] != null);
        Engine.Run(0.12f);
        Assert.All(effects, e => Assert.True(e == null));
    }

    [Fact]
    public void HitsLandOnlyFromBelowAndAfterColliderTime()
    {
        var side = scene.Blocks[3];
        // Puts the block beside the snake's path, so the snake passes it without pressing it from
        // below.
        side.transform.position = new Vector3(1.3f, 4, 0);
        SetCount(side, 5);
        Engine.Run(2.4f);
        Assert.Equal(5, scene.Snake.BallCount);
        Assert.Equal("5", side.dispNum.text);

        scene = new Scene();
        // Set on the new scene's manager before the press, so no hit may land until 0.5 seconds
        // have passed.
        UnityEngine.Object.FindObjectsOfType<BallManager>()[0].ColliderTime = 0.5f;
        PressFirstBlock(7);
        int balls = scene.Snake.BallCount;
        Engine.Run(0.4f);
        Assert.Equal(balls, scene.Snake.BallCount);
        Engine.Run(0.2f);
        Assert.Equal(balls - 1, scene.Snake.BallCount);
    }

    [Fact]
    public void ColoursGoInPairsOfCountsUpToColZ()
    {
        var block = scene.Blocks[0];
        // Pairs of counts share a colour, (count - 1) / 2, up to index 25: 13 gives 6 and 52 gives
        // 25, and 60 also gives 25 instead of 29.
        foreach (var pair in new[] { Tuple.Create(1, 0), Tuple.Create(2, 0), Tuple.Create(3, 1), Tuple.Create(13, 6), Tuple.Create(52, 25), Tuple.Create(60, 25) })
        {
            SetCount(block, pair.Item1);
            Assert.Equal(Scene.Palette[pair.Item2], block.spriteRend.color);
        }
        // A negative count shows as 1 and takes the first colour.
        SetCount(block, -1);
        Assert.Equal("1", block.dispNum.text);
        Assert.Equal(Scene.Palette[0], block.spriteRend.color);
    }

    [Fact]
    public void LosingTheLastBallEndsTheGameAndStopsSnakeAndCamera()
    {
        PlayerPrefs.SetInt("HighScore", 2);
        // A count of 60 outlasts all five balls, so pressing it ends the game.
        PressFirstBlock(60);
        RunUntil(() => scene.Snake.BallCount == 1);
        Assert.False(scene.Snake.valueTextComponent.enabled);
        RunUntil(() => gameManager.IsGameOver);
        Assert.Contains("anim: camShake", log.ToString());
        Assert.Equal(scene.Snake.score.ToString(), scene.Snake.goScore.text);
        Assert.Equal(scene.Snake.goScore.text, scene.Snake.goHS.text);
        // The score beats the stored high score of 2, so it is saved and shown on both game-over
        // texts.
        Assert.Equal(scene.Snake.score, PlayerPrefs.GetInt("HighScore", 0));
        Assert.True(scene.OverPanel.activeSelf);
        Assert.False(scene.IngamePanel.activeSelf);
        // Taken at game over; a further second must leave the camera and snake at the same height.
        var stopped = new[] { scene.Camera.transform.position.y, scene.Snake.transform.position.y };
        Engine.Run(1);
        Assert.Equal(stopped, new[] { scene.Camera.transform.position.y, scene.Snake.transform.position.y });
    }

    [Fact]
    public void HighScoreIsSavedOnlyWhenBeaten()
    {
        PlayerPrefs.SetInt("HighScore", 100);
        PressFirstBlock(60);
        RunUntil(() => gameManager.IsGameOver);
        Assert.Equal(100, PlayerPrefs.GetInt("HighScore", 0));
        Assert.Equal("100", scene.Snake.goHS.text);
    }

    [Fact]
    public void HitCutsTheTrailAndTheNextBallTakesOverAsHead()
    {
        PressFirstBlock(7);
        // The highest ball other than the head, taken before the hit; this is the one expected to
        // take over.
        var next = UnityEngine.Object.FindObjectsOfType<Ball>().Where(b => b != Head).OrderByDescending(b => b.transform.position.y).First();
        float trailY = next.transform.position.y;
        Engine.Run(BallManager.Instance.ColliderTime + 0.02f);
        Assert.Same(next, Head);
        Assert.Same(next, scene.Snake.MainBall);
        Assert.True(next.CanHit);
        Assert.True(next.movementController.Active);
        Assert.Equal(0, next.transform.position.x);
        Assert.InRange(next.transform.position.y, trailY, trailY + 0.2f);
        // The highest ball whose collider is off, that is, the first of the trailing balls; it
        // must sit within spacing below the new head.
        var tail = UnityEngine.Object.FindObjectsOfType<Ball>().Where(b => !b.movementController.SphereCollider.enabled).OrderByDescending(b => b.transform.position.y).First();
        Assert.InRange(next.transform.position.y - tail.transform.position.y, 0.1f, scene.Snake.spacing);
    }

    [Fact]
    public void HeadTakesAnEggsValueInBallsAndTheAppenderRemovesEggs()
    {
        var egg = scene.Eggs[0];
        Engine.Run(2.6f);
        int balls = scene.Snake.BallCount;
        int value = egg.Value;
        Assert.InRange(value, 1, 4);
        RunUntil(() => egg == null);
        Assert.Equal(balls + value, scene.Snake.BallCount);
        Assert.Contains("sound: egg", log.ToString());

        // Placing an egg on the Appender removes it within one step, without giving its balls to
        // anyone.
        scene.Eggs[1].transform.position = scene.Appender.position;
        Engine.Step();
        Assert.True(scene.Eggs[1] == null);
        Assert.Equal(balls + value, scene.Snake.BallCount);
    }

    [Fact]
    public void BallsOtherThanTheHeadTakeNoEggOrCoin()
    {
        Engine.Run(1.3f);
        var coin = UnityEngine.Object.FindObjectsOfType<coinScript>().First();
        PressFirstBlock(7);
        var popped = Head;
        Engine.Run(BallManager.Instance.ColliderTime + 0.4f);
        int balls = scene.Snake.BallCount;
        // The egg and the coin are placed on the popped ball, which is no longer the head, so
        // neither may be taken.
        scene.Eggs[1].transform.position = coin.transform.position = popped.transform.position;
        Engine.Run(0.1f);
        Assert.True(scene.Eggs[1] != null);
        Assert.Equal(balls, scene.Snake.BallCount);
        Assert.Equal(0, PlayerPrefs.GetInt("Coins", 0));
    }

    [Fact]
    public void RangeCheckerNumbersBlocksFromTheChainSampledAtThreeSecondsThenEveryFive()
    {
        Engine.Run(3);
        Assert.Equal(0, scene.RangeChecker.ballsCount);
        Engine.Step();
        int sampled = scene.Snake.BallCount;
        Assert.Equal(sampled, scene.RangeChecker.ballsCount);
        // The ball count changes meanwhile, but the sampled value holds until the next step, five
        // seconds after the first sample.
        Engine.Run(4.98f);
        Assert.NotEqual(sampled, scene.Snake.BallCount);
        Assert.Equal(sampled, scene.RangeChecker.ballsCount);
        Engine.Step();
        Assert.Equal(scene.Snake.BallCount, scene.RangeChecker.ballsCount);

        scene.RangeChecker.ballsCount = 20;
        var block = scene.Blocks[29];
        block.transform.position = scene.RangeChecker.transform.position;
        Engine.Step();
        // With ballsCount at 20, a block reaching the checker gets a count from 1 to 24, coloured
        // by the same (count - 1) / 2 rule.
        int count = int.Parse(block.dispNum.text);
        Assert.InRange(count, 1, 24);
        Assert.Equal(Scene.Palette[(count - 1) / 2], block.spriteRend.color);
    }

    [Fact]
    public void HeadTakesACoinThatFliesToTheCounter()
    {
        Engine.Run(1.1f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<coinScript>());
        Engine.Run(0.2f);
        var coin = UnityEngine.Object.FindObjectsOfType<coinScript>().First();
        Assert.NotNull(coin.transform.parent.GetComponent<coinSpawner>());
        // A new coin is a child of its spawner and starts at the spawner's position.
        Assert.Equal(coin.transform.parent.position, coin.transform.position);
        coin.transform.position = Head.transform.position + new Vector3(0, 1);
        var counter = Find("coinsHolderUI");
        // Only x and y count toward the distance; depth is dropped by the Vector2 conversion.
        float distance = ((Vector2)(coin.transform.position - counter.position)).magnitude;
        Engine.Run(0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("Coins", 0));
        Assert.Equal("1", scene.CoinsText.text);
        Assert.True(((Vector2)(coin.transform.position - counter.position)).magnitude < distance);
        Engine.Run(1);
        Assert.True(coin == null);
    }

    [Fact]
    public void CameraKeepsTheWidthAndFollowsTheHead()
    {
        Engine.Run(3);
        var camera = scene.Camera.GetComponent<UnityEngine.Camera>();
        Assert.Equal(9.6f, camera.orthographicSize, 3);
        // The wall height 19.2 is twice the orthographic size of 9.6, so the walls span the whole
        // view.
        Assert.Equal(new Vector2(1, 19.2f), Find("RightWall").GetComponent<BoxCollider2D>().size);
        Assert.Equal(-5.9f, Find("LeftWall").localPosition.x, 3);
        Assert.Equal(5.9f, Find("RightWall").localPosition.x, 3);
        Assert.InRange(scene.Camera.transform.position.y - 5, Head.transform.position.y - 3, Head.transform.position.y);
        Assert.Equal(6, scene.Background.position.y, 3);
    }

    [Fact]
    public void DragShiftsEachRowUntilTheMovementStopper()
    {
        Engine.Run(0.5f);
        // Holding at (540, 960) and then moving 100 pixels right shifts each row by 0.3, to three
        // decimals.
        Input.mouseHeld = true;
        Input.mousePosition = new Vector3(540, 960);
        Engine.Step();
        var before = scene.Rows.Select(r => r.transform.position.x).ToArray();
        Input.mousePosition = new Vector3(640, 960);
        Engine.Step();
        Assert.All(scene.Rows.Select((r, i) => r.transform.position.x - before[i]), shift => Assert.Equal(0.3f, Math.Abs(shift), 3));

        // A row placed on the MovementStopper stays still when dragged back, while the other rows
        // still move.
        scene.Rows[0].transform.position = Find("MovementStopper").position;
        Engine.Step();
        before = scene.Rows.Select(r => r.transform.position.x).ToArray();
        Input.mousePosition = new Vector3(540, 960);
        Engine.Step();
        Assert.Equal(before[0], scene.Rows[0].transform.position.x);
        Assert.NotEqual(before[1], scene.Rows[1].transform.position.x);
    }

    [Fact]
    public void SwipeUpIsLoggedAndATapIsNot()
    {
        Engine.Step();
        // Two presses at (500, 500): the first is released 400 pixels higher, the second where it
        // began; only the first may log a swipe.
        foreach (var y in new[] { 900, 500 })
        {
            Input.mouseHeld = true;
            Input.mousePosition = new Vector3(500, 500);
            Engine.Step();
            Input.mouseHeld = false;
            Input.mousePosition = new Vector3(500, y);
            Engine.Step();
        }
        Assert.Equal(1, log.ToString().Split('\n').Count(l => l.EndsWith(" swipe")));
        Assert.Contains("up swipe", log.ToString());
    }

    [Fact]
    public void StarMultiplayerButtonShowsOnlyWhenReachable()
    {
        // Reachability is read on the first step after the scene is built, so a new scene is
        // needed to test the other value.
        Application.internetReachability = NetworkReachability.NotReachable;
        Engine.Step();
        Assert.False(scene.StarButton.activeSelf);
        scene = new Scene();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Step();
        Assert.True(scene.StarButton.activeSelf);
    }

    [Fact]
    public void DailyAndPurchasePanelsHideAndRestoreTheStartPanelAndSnake()
    {
        Engine.Run(0.5f);
        foreach (var panel in new[] { "daily", "purchase" })
        {
            // onClick is invoked directly, as a press would; while a panel is open, the head must
            // not move for 0.2 seconds.
            scene.Buttons[panel].onClick();
            Assert.Equal(new[] { true, false, false }, new[] { panel == "daily" ? scene.DailyPanel.activeSelf : scene.PurchasePanel.activeSelf, scene.StartPanel.activeSelf, scene.SnakeRoot.activeSelf });
            float y = Head.transform.position.y;
            Engine.Run(0.2f);
            Assert.Equal(y, Head.transform.position.y);
            scene.Buttons[panel + "close"].onClick();
            Assert.False(scene.DailyPanel.activeSelf || scene.PurchasePanel.activeSelf);
            Assert.True(scene.StartPanel.activeSelf && scene.SnakeRoot.activeSelf);
        }
    }

    [Fact]
    public void AppenderHandsBallsBackForReuseAndRemovesBlocksWhileTheGarbageCollectorRemovesAll()
    {
        PressFirstBlock(7);
        var popped = Head;
        Engine.Run(BallManager.Instance.ColliderTime + 0.02f);
        // A ColliderTime of 100 stops any further hits, so only the popped ball leaves the chain
        // and gets deactivated.
        BallManager.Instance.ColliderTime = 100;
        RunUntil(() => !popped.gameObject.activeSelf);
        int balls = scene.Snake.BallCount;
        // Giving one ball reuses that deactivated ball instead of making a new one.
        scene.Snake.Give(1);
        Assert.True(popped.gameObject.activeSelf);
        Assert.Equal(balls + 1, scene.Snake.BallCount);

        // A block on the Appender and an egg on the GarbageCollector both disappear within a
        // single step.
        scene.Blocks[27].transform.position = scene.Appender.position;
        scene.Eggs[2].transform.position = Find("GarbageCollector").position;
        Engine.Step();
        Assert.True(scene.Blocks[27] == null && scene.Eggs[2] == null);
    }

    [Fact]
    public void HeadPassingTheGreenBlockGainsOneBall()
    {
        // The head has five balls at 2.3 seconds and six by 2.7 seconds, after passing the green
        // block.
        Engine.Run(2.3f);
        Assert.Equal(5, scene.Snake.BallCount);
        Engine.Run(0.4f);
        Assert.Equal(6, scene.Snake.BallCount);
        Assert.Contains("sound: egg", log.ToString());
    }
}
