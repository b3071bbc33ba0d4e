// Stand-in for the SpriteTile tile-map asset: Int2, a tile position (x, y) with value equality.
using System;

namespace SpriteTile
{
    public struct Int2 : IEquatable<Int2>
    {
        public int x;
        public int y;

        public Int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(Int2 other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object other)
        {
            return other is Int2 i && Equals(i);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        public static bool operator ==(Int2 a, Int2 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Int2 a, Int2 b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
