using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    Scene scene;
    StringWriter log = new StringWriter();

    /// <summary>
    /// Each test plays a new scene, with the same random numbers, empty prefs and the printed
    /// lines kept.
    /// </summary>
    public GameTests()
    {
        UnityEngine.Random.InitState(3);
        PlayerPrefs.Load(null);
        Console.SetOut(log);
        scene = new Scene();
    }

    Ball Head
    {
        get
        {
            return BallManager.Instance.MainBall;
        }
    }

    static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 1000 && !done(); frame++)
        {
            Engine.Step();
        }
        Assert.True(done());
    }

    [Fact]
    public void SnakeRisesWithFiveBallsAlongTheHeadsTrail()
    {
        PlayerPrefs.SetInt("HighScore", 7);
        Engine.Run(1);
        var balls = UnityEngine.Object.FindObjectsOfType<Ball>().OrderByDescending(b => b.transform.position.y).ToArray();
        Assert.Equal(5, balls.Length);
        Assert.Equal(5, scene.Snake.BallCount);
        Assert.Same(balls[0], Head);
        Assert.Same(BallFactory.Instance.transform, balls[4].transform.parent);
        Assert.True(Head.transform.position.y > -1);
        for (int i = 1; i < balls.Length; i++)
        {
            var gap = balls[i - 1].movementController.Position_Visual - balls[i].transform.position;
            Assert.Equal(scene.Snake.spacing, gap.magnitude, 2);
        }
        Assert.True(scene.Snake.valueTextComponent.enabled);
        Assert.Equal("5", scene.Snake.valueTextComponent.text);
        Assert.Equal(5, PlayerPrefs.GetInt("SnakeScore", 0));
        Assert.Equal("7", scene.Snake.startHS.text);
        Assert.Equal("3", scene.Snake.snakeScoreText.text);
    }
}
