/*
 * Defines a monster detail record holding an integer threshold, a text and a strength flag, plus
 * helpers that pack five or six such records, or loose strings and ints, into lists.
 * initiate_my_stuff runs initiate_mgroup_data and then initiate_montypes_data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SpriteTile;

public partial class MonsterReferencer : MonoBehaviour {

  /// <summary>
  /// The constructor's kills argument is stored as threshold.
  /// </summary>
  public class monsterdetail {
    public int threshold;
    public string detail_text;
    public bool is_it_a_strength;
    public monsterdetail(int kills, string detailtext, bool strength){
      threshold = kills;
      detail_text = detailtext;
      is_it_a_strength = strength;
    }
  }

  /// <summary>
  /// Entries keep argument order, so index 0 holds k1, d1 and str1, and the list always has exactly
  /// five items.
  /// </summary>
  public List<monsterdetail> define_5_attributes(int k1 , string d1, bool str1,
    int k2 , string d2, bool str2,
    int k3 , string d3, bool str3,
    int k4 , string d4, bool str4,
    int k5 , string d5, bool str5){
      List<monsterdetail> mlist = new List<monsterdetail>();
      mlist.Add(new monsterdetail(k1, d1, str1));
      mlist.Add(new monsterdetail(k2, d2, str2));
      mlist.Add(new monsterdetail(k3, d3, str3));
      mlist.Add(new monsterdetail(k4, d4, str4));
      mlist.Add(new monsterdetail(k5, d5, str5));
      return mlist;
  }

  /// <summary>
  /// Works like define_5_attributes, with the sixth entry appended last.
  /// </summary>
  public List<monsterdetail> define_6_attributes(
    int k1 , string d1, bool str1,
    int k2 , string d2, bool str2,
    int k3 , string d3, bool str3,
    int k4 , string d4, bool str4,
    int k5 , string d5, bool str5,
    int k6 , string d6, bool str6){
      List<monsterdetail> mlist = new List<monsterdetail>();
      mlist.Add(new monsterdetail(k1, d1, str1));
      mlist.Add(new monsterdetail(k2, d2, str2));
      mlist.Add(new monsterdetail(k3, d3, str3));
      mlist.Add(new monsterdetail(k4, d4, str4));
      mlist.Add(new monsterdetail(k5, d5, str5));
      mlist.Add(new monsterdetail(k6, d6, str6));
      return mlist;
  }


  // Use this for initialization
  void Start () {

  }


  // Update is called once per frame
  void Update () {

  }

  /// <summary>
  /// Copies the params array into a new list in the same order; a call with no arguments returns an
  /// empty list.
  /// </summary>
  List<string> create_list(params string[] stringlist){
    List<string> my_full_list = new List<string>();
    foreach(string strg in stringlist){
      my_full_list.Add(strg);
    }
    return my_full_list;
  }

  /// <summary>
  /// Integer counterpart of create_list.
  /// </summary>
  List<int> create_intlist(params int[] intlist){
    List<int> my_full_list = new List<int>();
    foreach(int intval in intlist){
      my_full_list.Add(intval);
    }
    return my_full_list;
  }

  public void initiate_my_stuff(){
    initiate_mgroup_data();
    initiate_montypes_data();
  }
}
