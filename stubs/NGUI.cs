// Stand-in for NGUI, the UI library: not NGUI's code. Widgets only hold their colour, sprite name and
// text; the alpha tween and the typewriter run on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something drawn: its colour and depth.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
    public int depth;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>
/// A list of callbacks that a tween or typewriter runs when it finishes.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    private EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        Add(list, callback);
    }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        list.Add(new EventDelegate(callback));
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(item => item.callback == callback) > 0;
    }

    /// <summary>
    /// Runs a copy of the list, since the callbacks may change the list itself.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (var item in list.ToArray())
        {
            item.callback();
        }
    }
}

/// <summary>
/// Moves its widget's alpha from "from" to "to" while enabled; at the end it disables itself and runs onFinished.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
    public float from;
    public float to = 1f;
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float factor;
    private float direction = 1f;
    private float waited;

    public void PlayForward()
    {
        direction = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        direction = -1f;
        enabled = true;
    }

    void Update()
    {
        if ((waited += Time.deltaTime) < delay)
        {
            return;
        }
        factor = Math.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f);
        var widget = GetComponent<UIWidget>();
        widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, from + (to - from) * factor);
        if (factor == (direction > 0f ? 1f : 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
}

/// <summary>
/// Types its label's text at charsPerSecond from the moment it is enabled, then runs onFinished.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private string fullText;
    private float typed;

    void OnEnable()
    {
        var label = GetComponent<UILabel>();
        fullText = label.text;
        label.text = "";
        typed = 0f;
    }

    void Update()
    {
        typed += Time.deltaTime * charsPerSecond;
        var label = GetComponent<UILabel>();
        label.text = fullText.Substring(0, Math.Min(fullText.Length, (int)typed));
        if (label.text == fullText)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
}
