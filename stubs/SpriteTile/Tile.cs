// Stand-in for the SpriteTile tile-map asset: Tile, a sparse store of tiles and triggers per layer, and screen-to-tile conversion.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SpriteTile
{
    public static class Tile
    {
        // pixels per tile on screen; tile (x, y) has its centre at whole tile coordinates
        public const int tile_size_px = 32;
        public static Vector2 screen_size = new Vector2(1024f, 768f);
        // the camera whose position (in tile coordinates) is the centre of the screen
        static Camera view_camera;

        static readonly Dictionary<int, Dictionary<Int2, TileInfo>> tiles = new Dictionary<int, Dictionary<Int2, TileInfo>>();
        static readonly Dictionary<int, Dictionary<Int2, int>> triggers = new Dictionary<int, Dictionary<Int2, int>>();
        static readonly Dictionary<int, bool> layers_active = new Dictionary<int, bool>();

        public static void SetTile(Int2 pos, int layer, int set, int tile)
        {
            SetTile(pos, layer, new TileInfo(set, tile));
        }

        public static void SetTile(Int2 pos, int layer, TileInfo info)
        {
            if (!tiles.TryGetValue(layer, out Dictionary<Int2, TileInfo> cells))
            {
                cells = new Dictionary<Int2, TileInfo>();
                tiles[layer] = cells;
            }
            cells[pos] = info;
        }

        public static TileInfo GetTile(Int2 pos, int layer)
        {
            if (tiles.TryGetValue(layer, out Dictionary<Int2, TileInfo> cells) && cells.TryGetValue(pos, out TileInfo info))
            {
                return info;
            }
            return new TileInfo(-1, -1);
        }

        public static void DeleteTile(Int2 pos, int layer)
        {
            if (tiles.TryGetValue(layer, out Dictionary<Int2, TileInfo> cells)) { cells.Remove(pos); }
            if (triggers.TryGetValue(layer, out Dictionary<Int2, int> marks)) { marks.Remove(pos); }
        }

        public static void SetTrigger(Int2 pos, int layer, int trigger)
        {
            if (!triggers.TryGetValue(layer, out Dictionary<Int2, int> marks))
            {
                marks = new Dictionary<Int2, int>();
                triggers[layer] = marks;
            }
            marks[pos] = trigger;
        }

        public static int GetTrigger(Int2 pos, int layer)
        {
            if (triggers.TryGetValue(layer, out Dictionary<Int2, int> marks) && marks.TryGetValue(pos, out int trigger))
            {
                return trigger;
            }
            return 0;
        }

        public static void SetLayerActive(int layer, bool active)
        {
            layers_active[layer] = active;
        }

        public static void SetCamera(Camera cam)
        {
            view_camera = cam;
        }

        public static bool ScreenToMapPosition(Vector2 screenPos, out Int2 mapPos)
        {
            Vector3 centre = view_camera.GetComponent<Transform>().position;
            float tile_x = (screenPos.x - screen_size.x / 2f) / tile_size_px + centre.x;
            float tile_y = (screenPos.y - screen_size.y / 2f) / tile_size_px + centre.y;
            mapPos = new Int2((int)Math.Floor(tile_x + 0.5f), (int)Math.Floor(tile_y + 0.5f));
            return mapPos.x >= 0 && mapPos.y >= 0;
        }

        // for the host: the screen pixel at the centre of tile pos, the inverse of ScreenToMapPosition
        public static Vector3 MapToScreenPosition(Int2 pos)
        {
            Vector3 centre = view_camera.GetComponent<Transform>().position;
            return new Vector3((pos.x - centre.x) * tile_size_px + screen_size.x / 2f,
                               (pos.y - centre.y) * tile_size_px + screen_size.y / 2f, 0f);
        }

        // empties every layer (tiles, triggers, layer switches) before a new map is built
        public static void EraseLevel()
        {
            tiles.Clear();
            triggers.Clear();
            layers_active.Clear();
        }
    }
}
