/*
 * Runs the game with no player window and drives it as a text console. The constructor resets
 * EngineHost and adds a GameLaunch component to a new object. Every command then steps frames
 * through EngineHost.Frame at the target frame time. Click and Slider find controls by walking the
 * first canvas's layer children, top-most first, act on the match, and run five frames so its
 * effects land. Show writes panels, collider objects grouped by screen row and looping music, then
 * takes the sounds and vibrations EngineHost has collected. Pause stops all frame stepping through
 * _paused until Resume clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the part of Unity's player that the game needs: makes the object holding GameLaunch as its
/// first scene would, runs frames, passes the user's input and prints the screen as text.
/// </summary>
public class GameHost
{
    /// <summary>
    /// While set, Frames runs nothing and Wait sleeps real time instead of stepping the game.
    /// </summary>
    private bool _paused;

    public GameHost(string persistentDataPath = null)
    {
        EngineHost.Reset(persistentDataPath);
        new GameObject("GameLaunch").AddComponent<GameLaunch>();
    }

    /// <summary>
    /// A zero or negative targetFrameRate falls back to 60 frames a second; for example, a
    /// targetFrameRate of 30 gives about 0.033 seconds a frame.
    /// </summary>
    private static float FrameTime => Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60;

    public void Frames(int count)
    {
        // Because the pause check sits in the loop condition, a call made while paused runs no
        // frames, and the count is dropped rather than queued.
        for (int i = 0; i < count && !_paused; i++)
            EngineHost.Frame(FrameTime);
    }

    /// <summary>Runs the game for some seconds; while it is paused the time passes with no frames.</summary>
    public void Wait(float seconds)
    {
        // At 60 frames a second, 0.5 seconds rounds to 30 frames and 0.01 seconds rounds to 1
        // frame. While paused, the thread sleeps for the time instead.
        if (_paused)
            Thread.Sleep((int)(seconds * 1000));
        else
            Frames((int)Math.Round(seconds / FrameTime));
    }

    private static Transform[] Layers()
    {
        // Only the first canvas found counts, and its direct children are taken as the layers.
        // With no canvas there are no panels, so Click and Slider report that nothing matched.
        var canvas = UnityEngine.Object.FindObjectsOfType<Canvas>().FirstOrDefault();
        if (canvas == null)
            return new Transform[0];
        return Enumerable.Range(0, canvas.transform.childCount).Select(canvas.transform.GetChild).ToArray();
    }

    /// <summary>Active panels, top-most first.</summary>
    private static IEnumerable<(Transform layer, Transform panel)> Panels() =>
        from layer in Layers().Reverse()
        from panel in Enumerable.Range(0, layer.childCount).Select(layer.GetChild).Reverse()
        where panel.gameObject.activeInHierarchy
        select (layer, panel);

    /// <summary>A button's label: its name, and "#n" for the n-th of several with that name.</summary>
    private static List<(string label, T control)> Labelled<T>(Transform panel) where T : Component
    {
        var controls = panel.GetComponentsInChildren<T>();
        return controls.Select(c =>
        {
            // Duplicates are numbered in hierarchy order, so three buttons named Buy become Buy#1,
            // Buy#2 and Buy#3, while a lone Close stays Close.
            var same = controls.Where(o => o.name == c.name).ToList();
            return (same.Count > 1 ? $"{c.name}#{same.IndexOf(c) + 1}" : c.name, c);
        }).ToList();
    }

    public string Click(string name)
    {
        // The search starts at the top-most panel, so a matching label on a higher layer wins. A
        // match that is not interactable is skipped, and the search goes on.
        foreach (var (_, panel) in Panels())
            foreach (var (label, button) in Labelled<Button>(panel))
                if (label == name && button.interactable)
                {
                    button.onClick.Invoke();
                    Frames(5);
                    return $"clicked {name} on {panel.name}";
                }
        return $"no active button {name}";
    }

    public string Slider(string name, float value)
    {
        foreach (var (_, panel) in Panels())
            foreach (var (label, slider) in Labelled<Slider>(panel))
                if (label == name)
                {
                    // Unlike Click, this ignores interactable. The reply reads slider.value back,
                    // so it shows whatever value the slider kept after the assignment.
                    slider.value = value;
                    Frames(5);
                    return $"{name} = {slider.value:0.##}";
                }
        return $"no active slider {name}";
    }

    /// <summary>Presses at the first screen point, moves to the second over some frames, releases.</summary>
    public void Drag(float x1, float y1, float x2, float y2)
    {
        // The loop presses at eleven points, both ends included, one frame each. A drag from (0,0)
        // to (100,0) presses at x = 0, 10, … 100, then releases at the end point.
        const int steps = 10;
        for (int i = 0; i <= steps; i++)
        {
            EngineHost.SetMouse(new Vector3(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps), true);
            Frames(1);
        }
        EngineHost.SetMouse(new Vector3(x2, y2), false);
        Frames(5);
    }

    public void Shake()
    {
        // An 8-unit spike on x lasts one frame, then the reading returns to (0,0,-1).
        EngineHost.SetAcceleration(new Vector3(8, 0, -1));
        Frames(1);
        EngineHost.SetAcceleration(new Vector3(0, 0, -1));
        Frames(5);
    }

    public void Pause()
    {
        EngineHost.SendApplicationPause(true);
        _paused = true;
    }

    public void Resume()
    {
        // The flag is cleared before the resume message is sent, so the five frames that follow
        // actually run.
        _paused = false;
        EngineHost.SendApplicationPause(false);
        Frames(5);
    }

    /// <summary>
    /// Strips every angle-bracket tag, so "&lt;b&gt;3&lt;/b&gt;" becomes "3".
    /// </summary>
    private static string Plain(string text) => Regex.Replace(text, "<[^>]+>", "");

    private static Vector2 ScreenPoint(Transform element)
    {
        var canvas = element.root;
        var p = canvas.InverseTransformPoint(element.position);
        // Offsets the canvas-local point by half the screen, giving pixels from the bottom-left.
        // On a 1920×1080 screen, local (0,0) becomes (960,540).
        return new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
    }

    /// <summary>
    /// The screen as text: open panels by layer, top-most first, with their visible texts, buttons,
    /// sliders and images; each active object with a collider at its screen point; the music
    /// playing; the sounds and vibrations since the last show.
    /// </summary>
    public string Show()
    {
        var text = new StringBuilder();
        text.AppendLine($"scene: {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}");
        foreach (var (layer, panel) in Panels())
        {
            text.AppendLine($"[{layer.name}] {panel.name}");
            var buttons = Labelled<Button>(panel);
            // Includes the panel itself; GetComponentsInChildren without an argument skips
            // inactive objects.
            foreach (var t in panel.GetComponentsInChildren<Transform>())
            {
                // When no button matches, FirstOrDefault returns a default tuple with a null
                // control, which is why the check below tests control.
                var button = buttons.FirstOrDefault(b => b.control.transform == t);
                var label = t.GetComponent<TextMeshProUGUI>();
                var slider = t.GetComponent<Slider>();
                var rect = t as RectTransform;
                // A position is printed only for rect transforms that have a nonzero anchored
                // position.
                string position = rect != null && (rect.anchoredPosition.x != 0 || rect.anchoredPosition.y != 0) ? $" at {ScreenPoint(t)}" : "";
                // Each transform gives at most one line, chosen in this order: button, non-empty
                // text, slider, image.
                if (button.control != null)
                    text.AppendLine($"  [{button.label}]");
                else if (label != null && label.text != "")
                    text.AppendLine($"  {t.name}: {Plain(label.text)}{position}");
                else if (slider != null)
                    text.AppendLine($"  {t.name} = {slider.value:0.##}");
                else if (t.GetComponent<Image>() != null)
                    text.AppendLine($"  {t.name}{position}");
            }
        }
        var camera = Camera.main;
        // Rows are keyed by the rounded screen y and run top to bottom, with x left to right
        // inside a row. "(Clone)" is dropped from instantiated names.
        var objects = from collider in UnityEngine.Object.FindObjectsOfType<BoxCollider>()
                      where collider.enabled
                      let p = camera.WorldToScreenPoint(collider.transform.position)
                      orderby -Math.Round(p.y), p.x
                      group $"{collider.name.Replace("(Clone)", "")} x={p.x:0}" by Math.Round(p.y);
        foreach (var row in objects)
            text.AppendLine($"objects at y={row.Key}: {string.Join(", ", row)}");
        // Any looping source that is playing is reported as music.
        foreach (var music in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.loop && s.isPlaying))
            text.AppendLine($"music: {music.clip.name} ({(music.mute ? "muted" : $"volume {music.volume:0.##}")})");
        var sounds = EngineHost.TakeSounds();
        if (sounds.Count > 0)
            text.AppendLine($"sounds: {string.Join(", ", sounds)}");
        int vibrations = EngineHost.TakeVibrations();
        if (vibrations > 0)
            text.AppendLine($"vibrations: {vibrations}");
        return text.ToString();
    }
}
