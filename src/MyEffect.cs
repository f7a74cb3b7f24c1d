using UnityEngine;

/// <summary>
/// Screen effects: fades of a full-screen black NGUI widget.
/// </summary>
public static class MyEffect
{
    /// <summary>
    /// Fades the screen in from black.
    /// </summary>
    public static void FadeInNGUI()
    {
        fadeNGUI(1f, 0f, 1f, 0f, 99999);
    }

    /// <summary>
    /// Fades the screen out to black over playTime, after waitTime.
    /// </summary>
    public static void FadeOutNGUI(float playTime = 1f, float waitTime = 0f, int depth = 99999)
    {
        fadeNGUI(0f, 1f, playTime, waitTime, depth);
    }

    private static void fadeNGUI(float from, float to, float playTime, float waitTime, int depth)
    {
        var fadeObj = new GameObject("Fade");
        var sprite = fadeObj.AddComponent<UISprite>();
        sprite.color = new Color(0f, 0f, 0f, from);
        sprite.depth = depth;
        var tween = fadeObj.AddComponent<TweenAlpha>();
        tween.from = from;
        tween.to = to;
        tween.duration = playTime;
        tween.delay = waitTime;
    }
}
