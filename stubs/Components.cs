// Stand-in for the Unity engine's built-in components that only hold state here: Camera, Canvas,
// renderers, Material, Rigidbody2D and colliders (no physics solver), TextMesh, Texture2D (a real
// PNG encoder) and Animator (triggers and bools kept, and the events its clips call; nothing plays).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5.4f;
        public Color backgroundColor;
        public int cullingMask = -1;
        float m_aspect = -1f;
        public float aspect
        {
            get { return m_aspect > 0 ? m_aspect : (float)Screen.width / Screen.height; }
            set { m_aspect = value; }
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public virtual Bounds bounds
        {
            // A collider that isn't a box reports zero-size bounds at its offset point here; in
            // Unity a circle's or polygon's bounds enclose its shape.
            get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Scale is applied but rotation is not, so a rotated box keeps its unrotated width
                // and height; Unity's bounds is the axis-aligned box enclosing the rotated shape.
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public TextAnchor anchor;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>A blank (transparent) image of the texture's size, as a valid PNG file.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteInt(len, 0, data.Length);
            s.Write(len);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc(body));
            s.Write(crc);
        }

        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The triggers set, in order, and the bools: what the animation would play.</summary>
        readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetTrigger(string name) { triggers.Add(name); }
        public List<string> Triggered() { return triggers; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>The events that this animator's clips call on its object (the scene's data).</summary>
        public string[] events = new string[0];
    }
}
