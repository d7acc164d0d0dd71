using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: registers the scenes, loads scene 0, runs frames of 0.02 s and turns
/// typed commands into input. See README.md for the commands.
/// </summary>
public class Player
{
    public Player(int seed)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Application.identifier = "com.example.slicer";
        Application.companyName = "Example Games";
        Application.productName = "Slicer";
        Scenes.Register();
        Engine.LoadScene(0);
    }

    public bool Ended => Engine.quit;

    public void Run(TextReader input)
    {
        string line;
        while (!Ended && (line = input.ReadLine()) != null) Do(line);
        Console.WriteLine(Ended ? "quit" : "end of input");
    }

    public void Do(string line)
    {
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait" when float.TryParse(rest, out var seconds): Wait(seconds); break;
            case "swipe" when Points(rest) is float[] points: Swipe(points); break;
            case "key" when Enum.TryParse<KeyCode>(rest, out var key):
                Input.key = key;
                Frame();
                break;
            case "wait": case "swipe": case "key": Console.WriteLine("cannot read: " + line.Trim()); break;
            case "click": Click(rest); break;
            case "type":
                var field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault();
                if (field) field.text = rest; else Console.WriteLine("no input field");
                break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    void Frame()
    {
        if (!Ended) Engine.Frame();
    }

    public void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0 && !Ended; i--) Frame();
    }

    // X Y pairs, at least two; null when the text is not that.
    static float[] Points(string text)
    {
        var p = text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => float.TryParse(w, out var v) ? v : float.NaN).ToArray();
        return p.Length >= 4 && p.Length % 2 == 0 && !p.Any(float.IsNaN) ? p : null;
    }

    // One stroke along the path through the points: each leg is dragged over a few frames, each a
    // Moved touch, the leg's end point its last sample; then the finger lifts once.
    void Swipe(float[] p)
    {
        for (int i = 2; i < p.Length; i += 2)
        {
            float x = p[i - 2], y = p[i - 1], dx = p[i] - x, dy = p[i + 1] - y;
            int steps = Math.Max(3, (int)Math.Ceiling(Math.Sqrt(dx * dx + dy * dy) / 20));
            var delta = new Vector2(dx / steps, dy / steps);
            for (int k = 1; k <= steps; k++)
            {
                Input.touch = new Touch { phase = TouchPhase.Moved, deltaPosition = delta };
                Input.mouse = new Vector3(x + delta.x * k, y + delta.y * k, 0);
                Frame();
            }
        }
        Input.mouseUp = true;
        Frame();
    }

    // The click comes in a frame after the last command, so a scene just loaded has started.
    void Click(string name)
    {
        Frame();
        var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled);
        if (!button)
        {
            Console.WriteLine("no button " + name);
            return;
        }
        try { button.onClick.Invoke(); }
        catch (Exception e) { Engine.Report(button, "onClick " + name, e); }
        Frame();
    }

    // The screen as text, in creation order.
    void Show()
    {
        var camera = Camera.main;
        foreach (var c in Engine.components)
        {
            if (!c || !c.gameObject.activeInHierarchy) continue;
            switch (c)
            {
                case Text text:
                    Console.WriteLine($"text {text.name}: {text.text.Replace("\n", " | ")}");
                    break;
                case Button button:
                    var face = button.GetComponent<Image>();
                    Console.WriteLine("button " + button.name + (face.sprite ? ": " + face.sprite.name : ""));
                    break;
                case InputField field:
                    Console.WriteLine($"input {field.name}: {field.text}");
                    break;
                case Image image when !image.GetComponent<Button>():
                    var alpha = image.canvasRenderer.GetAlpha();
                    Console.WriteLine($"image {image.name}: {(image.sprite ? image.sprite.name : "none")}{(alpha < 1 ? $" alpha {alpha:0.00}" : "")}");
                    break;
                case SlicedObject sliceable when camera && sliceable.GetComponent<BoxCollider>():
                    var at = camera.WorldToScreenPoint(sliceable.transform.position);
                    if (at.x >= 0 && at.x <= Screen.width && at.y >= 0 && at.y <= Screen.height)
                        Console.WriteLine($"object {sliceable.name} at {Math.Round(at.x)},{Math.Round(at.y)}");
                    break;
            }
        }
    }
}
