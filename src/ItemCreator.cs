/*
 * Builds item instances from the base item table on the same GameObject. initiate_my_stuff fills
 * the condition scale and the named groups of item classes. create_item copies one base row and
 * scales its numbers by the condition's percent. initiate_my_stuff must run before create_item,
 * because item_ref is looked up there and create_item reads conditions and condition_percent by
 * index.
 */
using UnityEngine;
using System.Collections.Generic;
using anon;

public class ItemCreator : MonoBehaviour {
	public Dictionary<string, List<string>> itemclass_lists = new Dictionary<string, List<string>>(); //item class category to the item classes in it
	public List<string> conditions = new List<string>(); //worst first; index 0-3 count as bland when an item has no prefix or suffix
	public List<int> condition_percent = new List<int>(); //per condition: percent of the base item's damage, armor and value
	ItemReferencer item_ref;

	/// <summary>
	/// conditions and condition_percent are filled in the same order, so a condition's index in one
	/// list is its percent's index in the other; adding a condition means adding a percent at the
	/// same position.
	/// </summary>
	public void initiate_my_stuff() {
		item_ref = GetComponent<ItemReferencer>();

		conditions = create_list("ruined", "damaged", "worn", "normal", "fine", "superior", "masterwork");
		condition_percent = new List<int>{ 50, 75, 90, 100, 110, 125, 140 };

		itemclass_lists = new Dictionary<string, List<string>>();
		itemclass_lists["random"] = create_list("1h blade", "2h blade", "1h blunt", "2h blunt", "2h axe", "ranged", "staff", "offhand", "shield", "armor", "cape", "helm", "gloves", "belt", "boots", "amulet", "ring");
		itemclass_lists["melee weapons"] = create_list("1h blade", "2h blade", "1h blunt", "2h blunt", "2h axe");
		itemclass_lists["melee weapons and staff"] = create_list("1h blade", "2h blade", "1h blunt", "2h blunt", "2h axe", "staff");
		itemclass_lists["melee weapons and offhand"] = create_list("1h blade", "2h blade", "1h blunt", "2h blunt", "2h axe", "offhand");
		itemclass_lists["melee weapons and staff and offhand"] = create_list("1h blade", "2h blade", "1h blunt", "2h blunt", "2h axe", "staff", "offhand");
		itemclass_lists["all weapons"] = create_list("1h blade", "2h blade", "1h blunt", "2h blunt", "2h axe", "staff", "ranged");
		itemclass_lists["all weapons no offhand"] = create_list("1h blade", "2h blade", "1h blunt", "2h blunt", "2h axe", "staff", "ranged");
		itemclass_lists["all weapons and offhand"] = create_list("1h blade", "2h blade", "1h blunt", "2h blunt", "2h axe", "staff", "ranged", "offhand");
		itemclass_lists["all armor"] = create_list("shield", "armor", "cape", "helm", "gloves", "belt", "boots");
		itemclass_lists["armor or jewelry"] = create_list("shield", "armor", "cape", "helm", "gloves", "belt", "boots", "amulet", "ring");
		itemclass_lists["jewelry"] = create_list("amulet", "ring");
		itemclass_lists["offhand"] = create_list("offhand");
		itemclass_lists["blunt weapons"] = create_list("1h blunt", "2h blunt");
		itemclass_lists["swords"] = create_list("1h blade", "2h blade");
		itemclass_lists["blade weapons"] = create_list("1h blade", "2h blade");
		itemclass_lists["armor"] = create_list("armor");
	}

	/// <summary>
	/// Exact, case-sensitive match that returns -1 when the name is not in conditions.
	/// </summary>
	public int index_of_cond(string condition) {
		return conditions.IndexOf(condition);
	}

	// A new item of base item baseid in the given condition: the condition scales its damage, armor and value.
	public Itemclass create_item(int baseid, string condition, bool identified) {
		// An out-of-range id falls back to row 0 instead of throwing, so a bad id still yields an
		// item.
		if (baseid < 0 || baseid >= item_ref.items_data.Count) {
			Debug.LogError("not a valid base item id: " + baseid + ". using item 0");
			baseid = 0;
		}
		int cond_ID = index_of_cond(condition);
		// An unknown condition becomes "normal" (index 3, 100 percent), so the item keeps its base
		// numbers.
		if (cond_ID == -1) {
			Debug.LogError("unsupported item condition: " + condition + ". using normal");
			condition = "normal";
			cond_ID = index_of_cond(condition);
		}
		int percent = condition_percent[cond_ID];
		baseitemclass b = item_ref.items_data[baseid];
		Itemclass item = new Itemclass();
		item.item_ID = baseid;
		item.itemname = b.itemname;
		item.item_class = b.item_class;
		item.subclass = b.subclass;
		item.condition = condition;
		// Integer math truncates: a fine long sword (value 80, damage 3 to 8, 110 percent) gets
		// 8800/100 = 88, 330/100 = 3 and 880/100 = 8. Only value is held at 1 or more; a ruined
		// dagger gets damage minimum 50/100 = 0.
		item.value = Mathf.Max(1, b.value * percent / 100);
		item.dam_min = b.dam_min * percent / 100;
		item.dam_max = b.dam_max * percent / 100;
		item.attackrange = b.attackrange;
		item.AC_slice = b.AC_slice * percent / 100;
		item.AC_pierce = b.AC_pierce * percent / 100;
		item.AC_bludg = b.AC_bludg * percent / 100;
		// identified is stored as the text "YES" or "NO", not as a bool.
		if (identified) {
			item.identified = "YES";
		} else {
			item.identified = "NO";
		}
		return item;
	}

	/// <summary>
	/// Copies the given strings, in order, into a new list; it fills conditions and every class
	/// group.
	/// </summary>
	List<string> create_list(params string[] stringlist) {
		List<string> newlist = new List<string>();
		foreach (string stringle in stringlist) {
			newlist.Add(stringle);
		}
		return newlist;
	}
}
