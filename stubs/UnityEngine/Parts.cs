// A plain stand-in for the Unity engine, not the engine: camera, sound, animation and the GUI
// parts, plain state holders; placeholder art and sound are blank objects with a name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class AudioClip : Object {
        public AudioClip(string name) : base(name) { }
    }

    public class Texture : Object {
        public Texture(string name) : base(name) { }
    }

    public class Sprite : Object {
        public Sprite(string name) : base(name) { }
    }

    public class Camera : Component {
        public float orthographicSize = 5f;
        public float aspect = 1.5f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main {
            get {
                GameObject found = EngineLoop.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy);
                return found == null ? null : found.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / (2f * orthographicSize * aspect) + 0.5f, offset.y / (2f * orthographicSize) + 0.5f, offset.z);
        }
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true after Play until Pause or Stop is called, unlike Unity, where it
        /// turns false once a clip that does not loop has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Component {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
    }

    public class GUITexture : Component {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class GUIText : Component {
        public string text = string.Empty;
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = string.Empty;
    }
}
