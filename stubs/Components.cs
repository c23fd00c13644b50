// Stand-in for the Unity engine's 2D physics, animation, audio and sprite components (UnityEngine).
// A body keeps its velocity and, simulated and not kinematic, moves by it each step: no gravity and
// no collision solving (the host reports contacts through Engine.Touch). An Animator remembers its
// parameters; an AudioSource prints and remembers what it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum ForceMode2D { Impulse }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public bool isKinematic;
    public bool simulated = true;

    /// <summary>Every body has mass 1, so an impulse adds itself to the velocity.</summary>
    public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force; }
}

public class Collider2D : Behaviour { }

public class CircleCollider2D : Collider2D { }

public class Collision2D
{
    public GameObject gameObject { get; internal set; }
}

public class SpriteRenderer : Component
{
    public int sortingOrder;
}

public class Animator : Behaviour
{
    public readonly Dictionary<string, object> parameters = new();

    public void SetBool(string name, bool value) { parameters[name] = value; }
    public void SetFloat(string name, float value) { parameters[name] = value; }
    public void SetTrigger(string name) { parameters[name] = true; }
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public readonly List<AudioClip> played = new();

    public void Play() { Record(clip); }
    public void PlayOneShot(AudioClip clip) { Record(clip); }

    private void Record(AudioClip sound)
    {
        played.Add(sound);
        Console.WriteLine("sound: " + sound.name);
    }
}
