// The host's part, what Unity and the device would do: builds the scene, runs one command a line
// from standard input (mouse button 0 in screen pixels, y up; the scene's buttons by name) and
// prints what a player would see.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // A whole-number first argument seeds UnityEngine.Random so the same commands replay the
        // same game; any other first argument is reported and play goes on with an unseeded
        // generator.
        int seed;
        if (args.Length > 0 && int.TryParse(args[0], out seed))
        {
            UnityEngine.Random.InitState(seed);
        }
        else if (args.Length > 0)
        {
            Console.WriteLine("the seed must be a whole number, not " + args[0]);
        }
        // Building the scene resets the engine first, so the loop starts at time 0.
        var scene = new Scene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, and a blank line gives none at all, so it is
            // skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Command(scene, words);
            }
        }
    }

    static void Command(Scene scene, string[] words)
    {
        float x, y;
        switch (words[0])
        {
            case "wait":
                if (words.Length == 2 && Number(words[1], out x) && x >= 0)
                {
                    // Run turns seconds into whole 0.02 steps, rounded: wait 1 runs 50 frames,
                    // wait 0.005 runs none but still prints the view. Only wait prints the view.
                    Engine.Run(x);
                    Show(scene);
                    return;
                }
                Console.WriteLine("wait takes seconds: wait S");
                return;
            case "press":
            case "drag":
            case "release":
                if (words.Length == 3 && Number(words[1], out x) && Number(words[2], out y))
                {
                    Input.mousePosition = new Vector3(x, y);
                    // press holds button 0 and release lets go; drag keeps it held only when it
                    // already was, so a drag with no press first just moves the pointer. The one
                    // Step lets the input see the change as a down or an up in that frame.
                    Input.mouseHeld = words[0] == "press" || (Input.mouseHeld && words[0] == "drag");
                    Engine.Step();
                    return;
                }
                Console.WriteLine(words[0] + " takes screen pixels: " + words[0] + " X Y");
                return;
            case "click":
                Button button;
                // Only buttons built with a handler are in the dictionary, so an unknown name
                // lists just those.
                if (words.Length != 2 || !scene.Buttons.TryGetValue(words[1], out button))
                {
                    Console.WriteLine("click takes a button: " + string.Join(", ", scene.Buttons.Keys));
                }
                else if (!button.isActiveAndEnabled)
                {
                    Console.WriteLine(words[1] + " is not shown");
                }
                else
                {
                    // The handler runs straight away, outside any engine frame, and nothing is
                    // printed until the next wait.
                    button.onClick();
                }
                return;
        }
        Console.WriteLine("unknown command " + words[0] + ": wait, press, drag, release or click");
    }

    static bool Number(string word, out float value)
    {
        // Invariant culture keeps the decimal point a dot whatever the machine's locale;
        // NumberStyles.Float also accepts a sign and an exponent.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    static void Show(Scene scene)
    {
        // Before BallManager's Awake has run, or before a main ball is set, there is no head, and
        // its position is left out.
        var head = BallManager.Instance != null ? BallManager.Instance.MainBall : null;
        Console.WriteLine("time " + Format(Time.time) + (head != null ? "  head " + Format(head.movementController.Position_Visual) : ""));
        var snake = scene.Snake;
        var texts = new[] { snake.valueTextComponent, snake.scoreText, scene.CoinsText, snake.startHS, snake.snakeScoreText, snake.goScore, snake.goHS };
        var labels = new[] { "count", "score", "coins", "HighScore", "SnakeScore", "game over score", "best" };
        // texts and labels pair by index, as do shown and names below, so each pair of arrays must
        // keep the same order and length; hidden texts are left out.
        Console.WriteLine("texts: " + string.Join(", ", Enumerable.Range(0, texts.Length).Where(i => texts[i].isActiveAndEnabled).Select(i => labels[i] + " " + texts[i].text)));
        var shown = new[] { scene.StartPanel, scene.IngamePanel, scene.OverPanel, scene.DailyPanel, scene.PurchasePanel, snake.TimeScaleButton.gameObject, scene.StarButton };
        var names = new[] { "start", "ingame", "gameover", "daily", "purchase", "timescale", "star" };
        Console.WriteLine("shown: " + string.Join(" ", names.Where((n, i) => shown[i].activeInHierarchy)));
        // Blocks not yet numbered are still above the view.
        foreach (var block in UnityEngine.Object.FindObjectsOfType<blockScript>().Where(b => b.dispNum.text != ""))
        {
            // Blocks are coloured from Palette, so the index maps back to a letter: 0 gives A, 25
            // gives Z, and a colour outside the palette gives -1, printed as @.
            int colour = Array.IndexOf(Scene.Palette, block.spriteRend.color);
            Console.WriteLine("block " + Format(block.transform.position) + " " + block.dispNum.text + " " + (char)('A' + colour));
        }
        foreach (var egg in UnityEngine.Object.FindObjectsOfType<Egg>())
        {
            Console.WriteLine("egg " + Format(egg.transform.position) + " " + egg.Value);
        }
        foreach (var coin in UnityEngine.Object.FindObjectsOfType<coinScript>())
        {
            Console.WriteLine("coin " + Format(coin.transform.position));
        }
    }

    static string Format(float value)
    {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    static string Format(Vector3 position)
    {
        return "(" + Format(position.x) + ", " + Format(position.y) + ")";
    }
}
