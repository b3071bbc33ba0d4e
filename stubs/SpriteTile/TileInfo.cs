// Stand-in for the SpriteTile tile-map asset: TileInfo, the set and tile number of one cell (an empty cell reads -1, -1).
using System;

namespace SpriteTile
{
    public struct TileInfo : IEquatable<TileInfo>
    {
        public int set;
        public int tile;

        public TileInfo(int set, int tile)
        {
            this.set = set;
            this.tile = tile;
        }

        public bool Equals(TileInfo other)
        {
            return set == other.set && tile == other.tile;
        }

        public override bool Equals(object other)
        {
            return other is TileInfo t && Equals(t);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(set, tile);
        }

        public static bool operator ==(TileInfo a, TileInfo b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(TileInfo a, TileInfo b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return "(set " + set + ", tile " + tile + ")";
        }
    }
}
