// Stand-in for the SpriteTile tile-map asset: TileInfo, the set and tile number of one cell (an empty cell reads -1, -1).
namespace SpriteTile
{
    public struct TileInfo
    {
        public int set;
        public int tile;

        public TileInfo(int set, int tile)
        {
            this.set = set;
            this.tile = tile;
        }
    }
}
