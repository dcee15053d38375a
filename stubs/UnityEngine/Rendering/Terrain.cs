// Stand-in for the engine's Terrain and TerrainData (UnityEngine): a real heightmap (normalized heights in a
// float[,] indexed [y, x]), a size, splat-map textures, and neighbours found from the tiles' placement.
namespace UnityEngine
{
    public class TerrainData : Object
    {
        [SerializeField] private int m_HeightmapResolution = 33;
        [SerializeField] private float[,] m_Heights = new float[33, 33];
        [SerializeField] private Vector3 m_Size = new Vector3(1000f, 600f, 1000f);
        [SerializeField] private int m_AlphamapResolution = 512;
        [SerializeField] private Texture2D[] m_AlphamapTextures;

        // Rounded to a power of two plus one (512 becomes 513) within 33..4097; changing it clears the heights.
        public int heightmapResolution
        {
            get { return m_HeightmapResolution; }
            set
            {
                int resolution = 32;
                while (resolution + 1 < value && resolution < 4096)
                {
                    resolution *= 2;
                }
                resolution += 1;
                if (resolution != m_HeightmapResolution)
                {
                    m_HeightmapResolution = resolution;
                    m_Heights = new float[resolution, resolution];
                }
            }
        }

        // World width (x), height range (y) and length (z).
        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        // Normalized heights (0..1) of the given block, indexed [row (z), column (x)].
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            CheckBlock(xBase, yBase, width, height);
            float[,] block = new float[height, width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    block[y, x] = m_Heights[yBase + y, xBase + x];
                }
            }
            return block;
        }

        // Writes heights[row, column] from (xBase, yBase) on; values are kept within 0..1.
        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            int height = heights.GetLength(0);
            int width = heights.GetLength(1);
            CheckBlock(xBase, yBase, width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    m_Heights[yBase + y, xBase + x] = Mathf.Clamp01(heights[y, x]);
                }
            }
        }

        // World-unit height at normalized coordinates (0..1 across x and z), bilinear between samples.
        public float GetInterpolatedHeight(float x, float y)
        {
            int last = m_HeightmapResolution - 1;
            float fx = Mathf.Clamp01(x) * last;
            float fy = Mathf.Clamp01(y) * last;
            int x0 = System.Math.Min((int)fx, last - 1);
            int y0 = System.Math.Min((int)fy, last - 1);
            float tx = fx - x0;
            float ty = fy - y0;
            float bottom = Mathf.Lerp(m_Heights[y0, x0], m_Heights[y0, x0 + 1], tx);
            float top = Mathf.Lerp(m_Heights[y0 + 1, x0], m_Heights[y0 + 1, x0 + 1], tx);
            return Mathf.Lerp(bottom, top, ty) * m_Size.y;
        }

        // Changing it drops the splat textures; they are made again, all first layer, when next asked for.
        public int alphamapResolution
        {
            get { return m_AlphamapResolution; }
            set
            {
                m_AlphamapResolution = System.Math.Max(16, value);
                m_AlphamapTextures = null;
            }
        }

        // One RGBA texture holding the weights of the first four terrain layers, alphamapResolution square.
        public Texture2D[] alphamapTextures
        {
            get
            {
                if (m_AlphamapTextures == null)
                {
                    Texture2D splat = new Texture2D(m_AlphamapResolution, m_AlphamapResolution, TextureFormat.RGBA32, false, true);
                    splat.wrapMode = TextureWrapMode.Clamp;
                    for (int y = 0; y < m_AlphamapResolution; y++)
                    {
                        for (int x = 0; x < m_AlphamapResolution; x++)
                        {
                            splat.SetPixel(x, y, new Color(1f, 0f, 0f, 0f));
                        }
                    }
                    m_AlphamapTextures = new Texture2D[] { splat };
                }
                return (Texture2D[])m_AlphamapTextures.Clone();
            }
        }

        private void CheckBlock(int xBase, int yBase, int width, int height)
        {
            if (xBase < 0 || yBase < 0 || width < 0 || height < 0
                || xBase + width > m_HeightmapResolution || yBase + height > m_HeightmapResolution)
            {
                throw new System.ArgumentException("Heightmap block (" + xBase + ", " + yBase + ", " + width + "x" + height
                    + ") lies outside the " + m_HeightmapResolution + " resolution heightmap");
            }
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }

        // Tiles of the same size that touch edge to edge connect on their own, as the engine's auto-connect does.
        public bool allowAutoConnect { get; set; } = true;

        public Terrain leftNeighbor
        {
            get { return Neighbor(-1, 0); }
        }

        public Terrain rightNeighbor
        {
            get { return Neighbor(1, 0); }
        }

        public Terrain topNeighbor
        {
            get { return Neighbor(0, 1); }
        }

        public Terrain bottomNeighbor
        {
            get { return Neighbor(0, -1); }
        }

        // World-unit height of the surface under position, relative to the terrain's own height (bilinear).
        public float SampleHeight(Vector3 worldPosition)
        {
            if (terrainData == null)
            {
                return 0f;
            }
            Vector3 size = terrainData.size;
            Vector3 local = worldPosition - transform.position;
            return terrainData.GetInterpolatedHeight(local.x / size.x, local.z / size.z);
        }

        private Terrain Neighbor(int dx, int dz)
        {
            if (!allowAutoConnect || terrainData == null)
            {
                return null;
            }
            Vector3 size = terrainData.size;
            Vector3 here = transform.position;
            float tolerance = 0.001f * System.Math.Max(size.x, size.z);
            foreach (Terrain other in FindObjectsOfType<Terrain>())
            {
                if (other == this || !other.enabled || !other.allowAutoConnect || other.terrainData == null)
                {
                    continue;
                }
                Vector3 otherSize = other.terrainData.size;
                Vector3 there = other.transform.position;
                if (System.Math.Abs(otherSize.x - size.x) <= tolerance && System.Math.Abs(otherSize.z - size.z) <= tolerance
                    && System.Math.Abs(there.x - (here.x + dx * size.x)) <= tolerance
                    && System.Math.Abs(there.z - (here.z + dz * size.z)) <= tolerance)
                {
                    return other;
                }
            }
            return null;
        }
    }
}
