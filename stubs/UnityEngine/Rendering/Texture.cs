// Stand-in for the engine's textures and sprites (UnityEngine): Texture, Texture2D (real pixels in memory),
// TextureFormat, TextureWrapMode, RenderTexture (size only) and Sprite (a rectangle of a texture).
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }

        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        // Row-major from the bottom row up (y = 0 is the bottom), as the engine lays out pixel data.
        private Color[] m_Pixels;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            if (width <= 0 || height <= 0)
            {
                throw new System.ArgumentException("Texture2D size must be positive: " + width + "x" + height);
            }
            base.width = width;
            base.height = height;
            format = textureFormat;
            m_Pixels = new Color[width * height];
        }

        public TextureFormat format { get; private set; }

        public override int width
        {
            get { return base.width; }
            set { throw new System.InvalidOperationException("Texture2D size cannot be set; make a new texture"); }
        }

        public override int height
        {
            get { return base.height; }
            set { throw new System.InvalidOperationException("Texture2D size cannot be set; make a new texture"); }
        }

        // Coordinates outside the texture wrap or clamp by wrapMode.
        public Color GetPixel(int x, int y)
        {
            return m_Pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            m_Pixels[Index(x, y)] = color;
        }

        // Four bytes (r, g, b, a) per pixel, rows from the bottom up; the data must cover every pixel.
        public void LoadRawTextureData(byte[] data)
        {
            if (data == null || data.Length < m_Pixels.Length * 4)
            {
                throw new System.ArgumentException("LoadRawTextureData: not enough data for " + m_Pixels.Length + " pixels of " + format);
            }
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                int o = i * 4;
                m_Pixels[i] = new Color(data[o] / 255f, data[o + 1] / 255f, data[o + 2] / 255f, data[o + 3] / 255f);
            }
        }

        // Would upload the pixels to the graphics card; the pixels here are already the texture.
        public void Apply()
        {
        }

        private int Index(int x, int y)
        {
            int w = base.width;
            int h = base.height;
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = x < 0 ? 0 : (x >= w ? w - 1 : x);
                y = y < 0 ? 0 : (y >= h ? h - 1 : y);
            }
            else
            {
                x = ((x % w) + w) % w;
                y = ((y % h) + h) % h;
            }
            return y * w + x;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }
    }

    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        // The pivot in pixels from the rect's bottom-left corner.
        public Vector2 pivot { get; private set; }

        // pivot is given relative to the rect (0..1), as the engine takes it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            if (texture != null)
            {
                sprite.name = texture.name;
            }
            return sprite;
        }
    }
}
