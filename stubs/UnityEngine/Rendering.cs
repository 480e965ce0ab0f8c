// Stands in for the Unity engine's renderer: textures, materials and cameras keep their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture {
        static readonly List<RenderTexture> released = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth) {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture GetTemporary(int width, int height) {
            RenderTexture texture = released.FindLast(t => t.width == width && t.height == height);
            if (texture == null) {
                return new RenderTexture(width, height, 0);
            }
            released.Remove(texture);
            return texture;
        }

        public static void ReleaseTemporary(RenderTexture texture) {
            released.Add(texture);
        }
    }

    public class Material : Object {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        T Get<T>(string name) => properties.TryGetValue(name, out object value) ? (T)value : default;

        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetVector(string name, Vector4 value) => properties[name] = value;
        public void SetColor(string name, Color value) => properties[name] = value;
        public void SetTexture(string name, Texture value) => properties[name] = value;

        public float GetFloat(string name) => Get<float>(name);
        public Vector4 GetVector(string name) => Get<Vector4>(name);
        public Color GetColor(string name) => Get<Color>(name);
        public Texture GetTexture(string name) => Get<Texture>(name);
    }

    public static class Graphics {
        public static void Blit(Texture source, RenderTexture dest) {
        }

        // Binds the source as the material's _MainTex, as Unity does before it draws.
        public static void Blit(Texture source, RenderTexture dest, Material mat) {
            mat.SetTexture("_MainTex", source);
        }
    }

    public class Camera : Behaviour {
        const int screenWidth = 1920, screenHeight = 1080;

        public float depth;
        public float fieldOfView = 60;
        public RenderTexture targetTexture;

        // Each enabled script's OnRenderImage reads what the one before it wrote; the last writes to targetTexture.
        public void Render() {
            var effects = new List<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>()) {
                if (behaviour.enabled && behaviour.Find("OnRenderImage") != null) {
                    effects.Add(behaviour);
                }
            }
            RenderTexture source = new RenderTexture(screenWidth, screenHeight, 24);
            for (int i = 0; i < effects.Count; ++i) {
                RenderTexture dest = i == effects.Count - 1 ? targetTexture : RenderTexture.GetTemporary(screenWidth, screenHeight);
                effects[i].Send("OnRenderImage", source, dest);
                if (i > 0) {
                    RenderTexture.ReleaseTemporary(source);
                }
                source = dest;
            }
        }
    }
}
