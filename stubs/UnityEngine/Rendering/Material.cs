// Stand-in for the engine's Material and Shader (UnityEngine): named colour properties kept by
// property id, and Shader.PropertyToID's name <-> id table.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly object s_Lock = new object();
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        private static readonly List<string> s_Names = new List<string>();
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        // The same name always gives the same id; different names give different ids.
        public static int PropertyToID(string name)
        {
            lock (s_Lock)
            {
                int id;
                if (!s_Ids.TryGetValue(name, out id))
                {
                    id = s_Names.Count + 1;
                    s_Ids.Add(name, id);
                    s_Names.Add(name);
                }
                return id;
            }
        }

        // The name an id was made from, or null for an id PropertyToID never returned.
        internal static string PropertyName(int id)
        {
            lock (s_Lock)
            {
                return id >= 1 && id <= s_Names.Count ? s_Names[id - 1] : null;
            }
        }

        // No shader sources exist here, so every name stands for one shader object, made on first request.
        public static Shader Find(string name)
        {
            lock (s_Lock)
            {
                Shader shader;
                if (!s_Shaders.TryGetValue(name, out shader))
                {
                    shader = new Shader();
                    shader.name = name;
                    s_Shaders.Add(name, shader);
                }
                return shader;
            }
        }
    }

    public class Material : Object
    {
        private Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();

        // The renderer that made this material as its own copy (Renderer.material); copies of the material have none.
        [System.NonSerialized] internal Renderer instanceOwner;

        private Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_Colors = new Dictionary<int, Color>(source.m_Colors);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            SetColor(Shader.PropertyToID(name), value);
        }

        public void SetColor(int nameID, Color value)
        {
            m_Colors[nameID] = value;
        }

        // A colour never set reads as the usual shader default: white for the main colour, black otherwise.
        public Color GetColor(string name)
        {
            return GetColor(Shader.PropertyToID(name));
        }

        public Color GetColor(int nameID)
        {
            Color value;
            if (m_Colors.TryGetValue(nameID, out value))
            {
                return value;
            }
            return Shader.PropertyName(nameID) == "_Color" ? Color.white : Color.black;
        }
    }
}
