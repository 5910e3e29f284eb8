// Stand-in for the sprite package the scripts use (PackedSprite, SpriteBase, SpriteRoot, UVAnimation):
// it is sold outside any registry, so this small replacement is written from the scripts' calls.
// Frames advance in the sprite's Update by Time.deltaTime; nothing is drawn.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: AssemblyMetadata("EngineStandIn", "true")]

/// <summary>A named run of frames played at a rate, looping or once; it knows its current frame.</summary>
[Serializable]
public class UVAnimation : ICloneable
{
    public string name;
    public int frameCount = 1;
    public float framerate = 15f;
    /// <summary>0 plays once; -1 loops for ever.</summary>
    public int loopCycles;
    /// <summary>Each frame's size where the frames differ (trimmed frames of a packed atlas); null keeps the sprite's size.</summary>
    public Vector2[] frameSizes;
    internal int curFrame;

    public UVAnimation() { }
    public UVAnimation(string name, int frameCount, float framerate, int loopCycles)
    {
        this.name = name; this.frameCount = frameCount; this.framerate = framerate; this.loopCycles = loopCycles;
    }
    public int GetCurPosition() => curFrame;
    public object Clone() => MemberwiseClone();
    public override string ToString() => name;
}

public class SpriteRoot : MonoBehaviour
{
    public delegate void SpriteResizedDelegate(float newWidth, float newHeight, SpriteRoot sprite);
    public float width = 1f, height = 1f;
    public Color color = Color.white;
    public Vector3 offset;
    public bool hidden;
    SpriteResizedDelegate resized;

    public void SetColor(Color c) => color = c;
    public void SetOffset(Vector3 o) => offset = o;
    public void SetSpriteResizedDelegate(SpriteResizedDelegate del) => resized = del;
    public void SetSize(float w, float h)
    {
        width = w; height = h;
        resized?.Invoke(w, h, this);
    }
}

public class SpriteBase : SpriteRoot
{
    public delegate void AnimCompleteDelegate(SpriteBase sprite);
    AnimCompleteDelegate complete;
    public void SetAnimCompleteDelegate(AnimCompleteDelegate del) => complete = del;
    internal void Completed() => complete?.Invoke(this);

    public virtual void PlayAnim(string name) { }
    public virtual void PlayAnimInReverse(string name) { }
}

public class PackedSprite : SpriteBase
{
    public UVAnimation[] animations = new UVAnimation[0];
    /// <summary>The scene setting: play animations[defaultAnim] when the sprite starts.</summary>
    public bool playAnimOnStart;
    public int defaultAnim;
    UVAnimation current;
    bool reverse;
    float timer;

    public virtual void Start() { if (playAnimOnStart) PlayAnim(defaultAnim); }

    public UVAnimation GetAnim(string name) => animations.FirstOrDefault(a => a.name == name);
    public UVAnimation GetCurAnim() => current;

    public void PlayAnim(UVAnimation anim, int frame)
    {
        if (anim == null) return;
        current = anim; reverse = false; timer = 0; hidden = false;
        anim.curFrame = Math.Clamp(frame, 0, anim.frameCount - 1);
        ShowFrame(anim);
    }
    public void PlayAnim(UVAnimation anim) => PlayAnim(anim, 0);
    public void PlayAnim(int index) => PlayAnim(animations[index], 0);
    public override void PlayAnim(string name) => PlayAnim(GetAnim(name), 0);
    public void PlayAnimInReverse(UVAnimation anim)
    {
        if (anim == null) return;
        current = anim; reverse = true; timer = 0; hidden = false;
        anim.curFrame = anim.frameCount - 1;
        ShowFrame(anim);
    }
    public override void PlayAnimInReverse(string name) => PlayAnimInReverse(GetAnim(name));
    /// <summary>Stops on the static frame.</summary>
    public void RevertToStatic() => current = null;
    /// <summary>Stops and shows nothing until the next play.</summary>
    public void Clear() { current = null; hidden = true; }

    /// <summary>A frame of another size resizes the sprite, which reports it.</summary>
    void ShowFrame(UVAnimation anim)
    {
        if (anim.frameSizes == null) return;
        var size = anim.frameSizes[anim.curFrame];
        if (size.x != width || size.y != height) SetSize(size.x, size.y);
    }

    public virtual void Update()
    {
        if (current == null || current.framerate <= 0) return;
        timer += Time.deltaTime;
        float step = 1f / current.framerate;
        while (current != null && timer >= step - 1e-5f)
        {
            timer -= step;
            var anim = current;
            int next = anim.curFrame + (reverse ? -1 : 1);
            if (next >= 0 && next < anim.frameCount) { anim.curFrame = next; ShowFrame(anim); continue; }
            if (anim.loopCycles != 0) { anim.curFrame = reverse ? anim.frameCount - 1 : 0; ShowFrame(anim); continue; }
            current = null;
            Completed();
        }
    }
}
