/*
 * Checks two data paths in a built scene. MonsterReferencer looks up monster groups by name, logs
 * an error for an unknown name and returns 0 for it. DgnBuilder turns the packed cell codes of a
 * created map into SpriteTile tiles and triggers. Cells land at positions offset by the map's
 * start, and codes it cannot read are logged and left empty.
 */
using System.Collections.Generic;
using SpriteTile;
using Xunit;

public class DataTests
{
    [Fact]
    public void monster_groups_are_found_by_name()
    {
        Scene scene = Scene.build();
        MonsterReferencer mon_ref = scene.get<MonsterReferencer>();
        Assert.Equal(1, mon_ref.give_monstergrouptype_index("rats"));
        Assert.Equal(9, mon_ref.give_monstergrouptype_index("Tzoathl"));
        int few = mon_ref.give_monstergrouptype_index("few rats");
        Assert.Equal("few rats", mon_ref.monstergroups[few].groupname);
        // "few rats" must be its own group and must not resolve to the "rats" index 1.
        Assert.NotEqual(1, few);
        int unknown = 1;
        string log = Play.output(() => unknown = mon_ref.give_monstergrouptype_index("dragons of nowhere"));
        Assert.Equal(0, unknown);
        Assert.Contains("LogError: monster groupname dragons of nowhere not in mon_ref data", log);
        // Each of the first 12 groups must point at main and second monster types that have names.
        for (int g = 0; g < 12; g++) {
            Assert.NotNull(mon_ref.monstertypes[mon_ref.monstergroups[g].maintype].mon_name);
            Assert.NotNull(mon_ref.monstertypes[mon_ref.monstergroups[g].secondtype].mon_name);
        }
    }

    /// <summary>
    /// Builds a grid of a single column, so cell i lands at start_x, start_y + i. That is why the
    /// asserts read 10,20, 10,21 and 10,22.
    /// </summary>
    static List<List<int>> column(params int[] cells)
    {
        return new List<List<int>> { new List<int>(cells) };
    }

    [Fact]
    public void dungeon_builder_writes_decodes_and_refuses_cells()
    {
        Scene scene = Scene.build();
        DgnBuilder builder = scene.get<DgnBuilder>();
        Tile.SetTile(new Int2(10, 22), 1, 3, 3);
        created_rdm_mapClass dgn = new created_rdm_mapClass();
        dgn.start_x = 10;
        dgn.start_y = 20;
        // 1002017 decodes as set 2, tile 17, from 1000000 + set * 1000 + tile. 41,5 is refused,
        // and cell 10,21 stays empty.
        dgn.tiledata["layer0_tiledata"] = column(1002017, 1000000 + 41 * 1000 + 5);
        // -1 is an empty cell and wipes the 3,3 tile set beforehand at 10,22. 5 lacks the 1000000
        // base and only draws a warning.
        dgn.tiledata["layer1_tiledata"] = column(-1, 5, -1);
        dgn.tiledata["layer4_tiledata"] = column(1001009);
        // On trigger layers the stored number is not the tile number: layer 4's tile 9 gives
        // trigger 10, and layer 6's tile 150 gives trigger 11.
        dgn.tiledata["layer6_tiledata"] = column(1001150);
        // Layer 7 gives 3, 102 and 1 for tiles 102, 121 and 50. 5,300 is refused with an error.
        dgn.tiledata["layer7_tiledata"] = column(1001102, 1001121, 1001050, 1000000 + 5 * 1000 + 300);
        string log = Play.output(() => builder.overwrite_Tile_from_dgn_data(dgn));

        Assert.Equal(new TileInfo(2, 17), Tile.GetTile(new Int2(10, 20), 0));
        Assert.Equal(new TileInfo(-1, -1), Tile.GetTile(new Int2(10, 21), 0));
        Assert.Contains("LogError: invalid set/tile values in dgn assembly: 41,5. layerid 0, real level coords 10,21", log);
        Assert.Contains("LogError: invalid set/tile values in dgn assembly: 5,300. layerid 7", log);
        Assert.Equal(new TileInfo(-1, -1), Tile.GetTile(new Int2(10, 22), 1));
        Assert.Contains("LogWarning: un-empty but unparseable layerdata. layerid 1, real level coords 10,21, content: 5", log);
        Assert.Equal(10, Tile.GetTrigger(new Int2(10, 20), 4));
        Assert.Equal(11, Tile.GetTrigger(new Int2(10, 20), 6));
        Assert.Equal(3, Tile.GetTrigger(new Int2(10, 20), 7));
        Assert.Equal(102, Tile.GetTrigger(new Int2(10, 21), 7));
        Assert.Equal(1, Tile.GetTrigger(new Int2(10, 22), 7));
        // Layer 0 was given tiles only, so its trigger reads the default 0.
        Assert.Equal(0, Tile.GetTrigger(new Int2(10, 20), 0));
    }
}
