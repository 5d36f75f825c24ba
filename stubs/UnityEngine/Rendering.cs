// Stand-in for the Unity engine's rendering data (Camera, Light, MeshRenderer, Material, Texture, Texture2D,
// Sprite, ParticleSystem, CanvasRenderer): they keep the values the scripts set and read; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth { get; set; }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class MeshRenderer : Component
    {
        Material shared;

        // A renderer always has a material: a blank one until the scene sets its own.
        public Material material
        {
            get { return shared ?? (shared = new Material()); }
            set { shared = value; }
        }
    }

    public class CanvasRenderer : Component
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : default(Color);
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24,
        RGBA32
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Copies a block of the screen to (destX, destY); the screen is blank, so the block turns black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int py = System.Math.Max(destY, 0); py < System.Math.Min(destY + h, height); py++)
                for (int px = System.Math.Max(destX, 0); px < System.Math.Min(destX + w, width); px++)
                    pixels[py * width + px] = Color.black;
        }

        // Would upload the pixels to the graphics card; there is none.
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class ParticleSystem : Component
    {
        float mainDuration = 5f;

        public MainModule main { get { return new MainModule(this); } }

        // A view of the system's main settings, as in Unity: setting through a copy changes the system.
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration
            {
                get { return system.mainDuration; }
                set { system.mainDuration = value; }
            }
        }
    }
}
