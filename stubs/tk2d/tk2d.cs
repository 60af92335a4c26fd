// Stand-in for 2D Toolkit's sprites, animated sprites and text meshes.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour { }
public class tk2dSprite : tk2dBaseSprite { }

// Every play of a clip lasts clipSeconds of game time, then calls animationCompleteDelegate once; a looping clip (its wrap
// mode, which the scene sets) plays on until stopped.
public class tk2dAnimatedSprite : tk2dSprite
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
    public AnimationCompleteDelegate animationCompleteDelegate;

    public static float clipSeconds = 0.5f;
    static readonly Dictionary<string, int> clipIds = new Dictionary<string, int>();

    public string clipName;     // the clip last played
    public bool loop;
    public int frame;
    float elapsed;
    public bool Paused { get; set; }
    public bool Playing { get; set; }

    public static int ClipId(string name)
    {
        name = name ?? string.Empty;
        int id;
        if (!clipIds.TryGetValue(name, out id)) clipIds[name] = id = clipIds.Count;
        return id;
    }

    public void Play() { PlayFromFrame(clipName, 0); }
    public void Play(string name) { PlayFromFrame(name, 0); }
    public void PlayFromFrame(string name, int frame)
    {
        clipName = name;
        this.frame = frame;
        elapsed = 0f;
        Playing = true;
        Paused = false;
    }

    public void Pause() { Paused = true; }
    public void Resume() { Paused = false; }
    public void SetFrame(int currFrame) { frame = currFrame; }
    public void Stop() { Playing = false; Paused = false; }
    public void StopAndResetFrame() { Stop(); frame = 0; }

    public void Update()
    {
        if (!Playing || Paused || loop) return;
        elapsed += Time.deltaTime;
        if (elapsed < clipSeconds) return;
        Playing = false;
        if (animationCompleteDelegate != null) animationCompleteDelegate(this, ClipId(clipName));
    }
}

// The text shows once committed; the colour is kept as set.
public class tk2dTextMesh : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public string text { get; set; } = string.Empty;
    public string committedText = string.Empty;
    public void Commit() { committedText = text; }
}
