// Stand-in for Unity's rendering types (Unity engine): cameras, renderers, materials, shaders, meshes, textures, sprites, canvases, colliders and particles; nothing is drawn, values are only stored.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        RGB565 = 4
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Camera : Behaviour
    {
        // The enabled camera tagged "MainCamera", as in Unity.
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public RenderTexture targetTexture { get; set; }

        public float fieldOfView { get; set; } = 60f;

        public int eventMask { get; set; } = -1;

        // No projection: both are the identity.
        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.identity; }
        }

        public Matrix4x4 projectionMatrix
        {
            get { return Matrix4x4.identity; }
        }

        // Without a projection, world and screen points are taken to be the same.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }

    // Starts with a blank material, so code that tints it goes on.
    public class Renderer : Component
    {
        private Material _material = new Material();

        public bool enabled { get; set; } = true;

        public Material material
        {
            // material and sharedMaterial return the same instance. In Unity, reading material
            // gives the renderer its own copy. Here a tint set through material also changes what
            // sharedMaterial returns, and it changes any renderer that was given the same
            // Material.
            get { return _material; }
            set { _material = value; }
        }

        public Material sharedMaterial
        {
            get { return _material; }
            set { _material = value; }
        }

        public Material[] materials
        {
            get { return new Material[] { _material }; }
        }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public Color[] colors { get; set; } = new Color[0];

        public Color32[] colors32 { get; set; } = new Color32[0];

        public void UploadMeshData(bool markNoLongerReadable)
        {
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, float> _globalFloats = new Dictionary<string, float>();

        public static Shader Find(string name)
        {
            // This always returns a new shader with the given name, even for a name no shader has,
            // where Unity's Shader.Find returns null. Two calls with one name give two different
            // objects.
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }

        public static void SetGlobalFloat(string name, float value)
        {
            _globalFloats[name] = value;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        /// <summary>
        /// This value is kept apart from the SetColor values. In Unity, color reads and writes the
        /// "_Color" property, but here SetColor("_Color", c) does not change it.
        /// </summary>
        public Color color { get; set; } = Color.white;

        public Texture mainTexture { get; set; }

        public void SetColor(string name, Color value)
        {
            _properties[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            _properties[name] = value;
        }

        public void SetVector(string name, Vector4 value)
        {
            _properties[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            _properties[name] = value;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Nothing is copied here, unlike Unity's Blit, which draws source into dest.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])_pixels.Clone();
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
            {
                for (int column = 0; column < blockWidth; column++)
                {
                    _pixels[(y + row) * width + x + column] = colors[row * blockWidth + column];
                }
            }
        }

        public void Apply()
        {
        }

        // No image decoder: the data is not read and the texture keeps its size.
        public bool LoadImage(byte[] data)
        {
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// IsCreated is true from construction. In Unity it stays false until the texture is
        /// created or first used.
        /// </summary>
        private bool _created = true;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public RenderTextureFormat format { get; private set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }

        public void Release()
        {
            _created = false;
        }

        public bool IsCreated()
        {
            return _created;
        }

        public void DiscardContents()
        {
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public Texture2D texture { get; private set; }

        // 100 pixels per unit, Unity's default.
        public Bounds bounds
        {
            get
            {
                Bounds b = new Bounds();
                b.size = new Vector3(rect.width / 100f, rect.height / 100f, 0f);
                return b;
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.rect = rect;
            sprite.texture = texture;
            return sprite;
        }
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }
    }

    // Particles never play, so a system is never alive.
    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get { return _system.emissionEnabled; }
                set { _system.emissionEnabled = value; }
            }
        }

        internal bool emissionEnabled = true;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public float playbackSpeed { get; set; } = 1f;

        public void Play()
        {
        }

        public void Play(bool withChildren)
        {
        }

        public void Pause()
        {
        }

        public bool IsAlive(bool withChildren)
        {
            return false;
        }
    }
}
