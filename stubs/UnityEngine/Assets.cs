// Stand-in for the Unity engine's animation, audio, sprite and text parts: they keep what the game
// sets on them and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        /// <summary>
        /// The trigger stays set until it is overwritten, while Unity resets it once a transition
        /// uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;

        protected internal override void Cloned() => parameters = new Dictionary<string, object>(parameters);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// isPlaying stays true until Stop, while in Unity it turns false when a clip that does not
        /// loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);

        protected internal override void Cloned() => oneShots = new List<AudioClip>();
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect };
    }

    public class SpriteRenderer : Component { public Sprite sprite; }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
    }

    public class TextMesh : Component { public string text; }
}
