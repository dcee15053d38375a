// Stand-in for the maths library's types (Unity.Mathematics): the int2 vector and math.lerp.
// The library spells its types in lower case.
#pragma warning disable CS8981

namespace Unity.Mathematics
{
    [System.Serializable]
    public struct int2 : System.IEquatable<int2>
    {
        public int x;
        public int y;

        public int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(int2 other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object obj)
        {
            return obj is int2 other && Equals(other);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(x, y);
        }

        public override string ToString()
        {
            return "int2(" + x + ", " + y + ")";
        }
    }

    public static class math
    {
        // x at s = 0, y at s = 1, not clamped.
        public static float lerp(float x, float y, float s)
        {
            return x + s * (y - x);
        }
    }
}
