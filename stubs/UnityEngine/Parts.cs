// Stand-in for the Unity engine's parts (not the engine): cameras, canvases, animators, box
// colliders and rays, renderers with their materials, and textures as plain pixel arrays.
namespace UnityEngine
{
    /// <summary>A top-down camera: screen x, y are world x, z at the camera's height.</summary>
    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, transform.position.y, position.y);
    }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        public float speed = 1f;
    }

    /// <summary>A box given by the object's position and scale.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box that the segment from origin along direction meets.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            Vector3 unit = direction * (1f / direction.magnitude);
            foreach (Collider collider in Engine.Colliders())
            {
                float enter = 0, exit = maxDistance;
                float[] o = { origin.x, origin.y, origin.z }, d = { unit.x, unit.y, unit.z };
                Vector3 p = collider.transform.position, s = collider.transform.localScale;
                float[] min = { p.x - s.x / 2, p.y - s.y / 2, p.z - s.z / 2 }, max = { p.x + s.x / 2, p.y + s.y / 2, p.z + s.z / 2 };
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    if (d[axis] == 0)
                    {
                        if (o[axis] < min[axis] || o[axis] > max[axis]) exit = -1;
                        continue;
                    }
                    float t1 = (min[axis] - o[axis]) / d[axis], t2 = (max[axis] - o[axis]) / d[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class Material
    {
        public Texture2D mainTexture;
        public Color color = new Color(1, 1, 1);
    }

    /// <summary>Bounds from the object's position and scale; each copy of an object gets its own material.</summary>
    public class Renderer : Component
    {
        public Material material = new Material();
        public Bounds bounds => new Bounds(transform.position, transform.localScale);

        internal override Component CloneFor(GameObject owner)
        {
            Renderer clone = (Renderer)base.CloneFor(owner);
            clone.material = new Material { mainTexture = material.mainTexture, color = material.color };
            return clone;
        }
    }

    public enum FilterMode { Point, Bilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    /// <summary>Pixels in rows from the bottom; reads outside the texture are clamped to its edge.</summary>
    public class Texture2D
    {
        public readonly int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height) pixels[y * width + x] = color;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels needs width * height colours");
            colors.CopyTo(pixels, 0);
        }

        /// <summary>Uploads to the graphics card in the engine; there is none here.</summary>
        public void Apply() { }
    }
}
