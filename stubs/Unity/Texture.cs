// Stand-in for the Unity engine: Texture, Texture2D (size only, read from PNG bytes) and Sprite.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Width and height are the big-endian words at bytes 16 and 20 of a PNG's IHDR; other data gives 0x0.
        internal static Texture2D FromImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return new Texture2D(0, 0);
            return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
        }

        static int BigEndian(byte[] b, int i)
        {
            return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}
