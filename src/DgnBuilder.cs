/*
 * Copies generated dungeon grids onto SpriteTile layers at an offset given by the dungeon's start
 * coordinates. Each cell code above 1000000 is split into a set id and a tile id, checked against
 * the inspector bounds, then placed, with some layers also getting a trigger number. Every other
 * cell ends with its tile deleted.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

public class DgnBuilder : MonoBehaviour
{
  /// <summary>
  /// Inclusive bounds; a decoded id outside them is logged and its cell cleared.
  /// </summary>
  [SerializeField] public int max_setid;
  [SerializeField] public int min_setid;
  [SerializeField] public int max_tileid;
  [SerializeField] public int min_tileid;
  
  public void overwrite_Tile_from_dgn_data(created_rdm_mapClass dgn) {
        
    // Only layers 0, 1, 4, 6 and 7 are written, so tiles on other layers stay as they were.
    this.overwrite_one_layer_with_data(0, dgn.tiledata["layer0_tiledata"], dgn.start_x, dgn.start_y);
    this.overwrite_one_layer_with_data(1, dgn.tiledata["layer1_tiledata"], dgn.start_x, dgn.start_y);
    this.overwrite_one_layer_with_data(4, dgn.tiledata["layer4_tiledata"], dgn.start_x, dgn.start_y);
    this.overwrite_one_layer_with_data(6, dgn.tiledata["layer6_tiledata"], dgn.start_x, dgn.start_y);
    this.overwrite_one_layer_with_data(7, dgn.tiledata["layer7_tiledata"], dgn.start_x, dgn.start_y);

  }
  
  private void overwrite_one_layer_with_data(int layerid, List<List<int>> thedata, int start_x, int start_y)
  {
    // The outer list is x columns and each inner list is the y cells of one column, so columns may
    // differ in height.
    int x_count = thedata.Count;
    int y_count;
    int realcoord_x;
    int realcoord_y;
    int setid;
    int tileid;
    int tilecontent;
    for (int i=0; i<x_count; i++) {
      realcoord_x = i+start_x;
      y_count = thedata[i].Count;
      for (int j=0; j<y_count; j++) {
        realcoord_y = j+start_y;
        tilecontent = thedata[i][j];
        bool tiledata_not_applied = true;
        //decode it
        if ((tilecontent > 1000000)) {
          // Example: 1002015 gives tileid 1002015 - 1002000 = 15 and setid 2015 / 1000 = 2.
          tileid = tilecontent - ((tilecontent/1000)*1000);
          setid = (tilecontent-1000000)/1000;
          
          if ((setid < min_setid) |
          (setid > max_setid) |
          (tileid < min_tileid) |
          (tileid > max_tileid)) {
            Debug.LogError("invalid set/tile values in dgn assembly: "+setid+","+tileid+". layerid "+layerid+", real level coords "+realcoord_x+","+realcoord_y+", content: "+tilecontent);
          } else {
            tiledata_not_applied = false;
            Tile.SetTile(new Int2(realcoord_x,realcoord_y),layerid,setid,tileid);
            switch (layerid) {
              case 4: Tile.SetTrigger(new Int2(realcoord_x,realcoord_y),layerid,(tileid+1)); break;
              case 5: Tile.SetTrigger(new Int2(realcoord_x,realcoord_y),layerid,(tileid-159)); break;
              case 6: Tile.SetTrigger(new Int2(realcoord_x,realcoord_y),layerid,(tileid-139)); break;
              case 7:
                // Tiles 100–107 map to pickups 1–8 and tiles 120–126 to 101–107, e.g. tile 122
                // gives 103; any other tile falls back to 1.
                int pickupitemref = 1;
                if ((tileid>99) && (tileid<108)) {
                  pickupitemref = tileid - 99;
                } else if ((tileid > 119) && (tileid<127)) {
                  pickupitemref = (tileid-119)+100;
                }
                Tile.SetTrigger(new Int2(realcoord_x, realcoord_y),layerid,pickupitemref);
                break;
            }
          }
        } else if (tilecontent != -1) {
          Debug.LogWarning("un-empty but unparseable layerdata. layerid "+layerid+", real level coords "+realcoord_x+","+realcoord_y+", content: "+tilecontent);
        }
        // -1 marks an empty cell; empty, out-of-range and unparseable cells all delete the tile
        // here.
        if (tiledata_not_applied) {
          Tile.DeleteTile(new Int2(realcoord_x,realcoord_y),layerid);
        }
      }
    }
  }
  
  /// <summary>
  /// Empty Unity hooks; all work runs when overwrite_Tile_from_dgn_data is called.
  /// </summary>
  void Start () 
  {
  }
  
  void Update () 
  {
  }
}
