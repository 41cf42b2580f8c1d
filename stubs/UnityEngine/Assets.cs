// Stand-in for the Unity engine (UnityEngine): renderers, materials, textures, particles and audio. They
// keep state only: nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Shader : Object
{
    private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

    private Shader()
    {
    }

    /// <summary>
    /// Unknown names never give null here, unlike Unity, whose Shader.Find returns null for a
    /// shader it cannot find; each new name gets a Shader that is kept and returned again for that
    /// name.
    /// </summary>
    public static Shader Find(string name)
    {
        lock (shaders)
        {
            return shaders.TryGetValue(name, out Shader s) ? s : shaders[name] = new Shader { name = name };
        }
    }
}

public class Texture : Object
{
}

public class Texture2D : Texture
{
    /// <summary>
    /// Width and height are ignored in this stub, so the texture has no size, unlike Unity, where
    /// the new texture gets these dimensions.
    /// </summary>
    public Texture2D(int width, int height)
    {
    }
}

public class Sprite : Object
{
}

public class Material : Object
{
    private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

    public Material(Shader shader) => this.shader = shader;

    public Material(Material source)
    {
        (name, shader) = (source.name, source.shader);
        properties = new Dictionary<string, object>(source.properties);
    }

    public Shader shader { get; set; }
    public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
    private T Get<T>(string name) => properties.TryGetValue(name, out object v) && v is T t ? t : default;
    public void SetColor(string name, Color value) => properties[name] = value;
    public void SetFloat(string name, float value) => properties[name] = value;
    public float GetFloat(string name) => Get<float>(name);
    public void SetTexture(string name, Texture value) => properties[name] = value;
    public Texture GetTexture(string name) => Get<Texture>(name);
}

// material gives this renderer's own copy, made from the shared one on first use.
public class Renderer : Component
{
    [SerializeField] private Material shared;
    private Material own;

    public Material sharedMaterial { get => shared; set => shared = value; }

    public Material material
    {
        get
        {
            if (shared != null && shared != own)
            {
                own = shared = new Material(shared) { name = shared.name + " (Instance)" };
            }
            return shared;
        }
        set => own = shared = value;
    }
}

public class MeshRenderer : Renderer
{
}

public class SkinnedMeshRenderer : Renderer
{
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    // As in Unity, withChildren also plays or stops the particle systems below.
    public void Play(bool withChildren = true) => Each(withChildren, p => p.isPlaying = true);
    public void Stop(bool withChildren = true) => Each(withChildren, p => p.isPlaying = false);
    public void Clear(bool withChildren = true) { } // no particles are kept
    private void Each(bool withChildren, Action<ParticleSystem> action)
        => Array.ForEach(withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }, action);
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public float volume = 1f;
    public readonly List<AudioClip> PlayedOneShots = new List<AudioClip>(); // stand-in only: every PlayOneShot clip
    private double playedAt = double.NaN; // NaN: not playing

    // A clip that does not loop ends after its length.
    public bool isPlaying => clip != null && (loop ? !double.IsNaN(playedAt) : Time.now < playedAt + clip.length);
    public void Play() => playedAt = Playable() && clip != null ? Time.now : double.NaN;
    public void Stop() => playedAt = double.NaN;

    /// <summary>
    /// volumeScale is ignored in this stub, while Unity scales the shot's loudness by it.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
    {
        if (Playable() && clip != null)
        {
            PlayedOneShots.Add(clip);
        }
    }

    private bool Playable()
    {
        if (!isActiveAndEnabled)
        {
            Debug.LogWarning("Can not play a disabled audio source");
        }
        return isActiveAndEnabled;
    }
}

public sealed class AudioClip : Object
{
    private AudioClip()
    {
    }

    public int samples { get; private set; }
    public int frequency { get; private set; }
    public float length => frequency > 0 ? samples / (float)frequency : 0f;

    /// <summary>
    /// channels and stream are dropped in this stub, while Unity's clip keeps its channel count;
    /// length is samples / frequency, for example 44100 samples at 22050 Hz give 2 seconds.
    /// </summary>
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        => new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
}
