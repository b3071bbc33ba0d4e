/*
 * Maps item, spell, spellbook and class ids to sprites. Every lookup is range-checked and falls
 * back to the question mark with a logged error instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ImageReferencer : MonoBehaviour {
	public Sprite questionmark;
	public Sprite DEATH_overlay;
	public Sprite EMPTY_overlay;
	public Sprite GREENHIGHLIGHT_overlay;
	public Sprite LEVELUP_overlay;
	public List<Sprite> item_pics; //by ItemReferencer picture index
	public List<Sprite> spell_pics; //by spell id
	public List<Sprite> skill_pics; //by skill id
	public List<Sprite> spellbook_pics; //by spellbook id
	public List<Sprite> playerclass_pics; //portraits_per_class pictures for each player class, class 0 first
	public int portraits_per_class = 4;

	/// <summary>
	/// A null list also gives the question mark, so an unassigned inspector list is survivable.
	/// </summary>
	Sprite from_list(List<Sprite> pics, int index, string listname) {
		if (pics == null || index < 0 || index >= pics.Count) {
			Debug.LogError("no picture " + index + " in " + listname + ". using the question mark");
			return questionmark;
		}
		return pics[index];
	}

	/// <summary>
	/// The sprite is chosen by the base item's picture field, not by item_ID itself, so several
	/// items can share one picture.
	/// </summary>
	public Sprite give_item_pic(int item_ID) {
		List<baseitemclass> items = GetComponent<ItemReferencer>().items_data;
		if (item_ID < 0 || item_ID >= items.Count) {
			Debug.LogError("not a valid item id: " + item_ID + ". using the question mark");
			return questionmark;
		}
		return from_list(item_pics, items[item_ID].picture, "item_pics");
	}

	public Sprite give_spell_pic(int spellid) {
		return from_list(spell_pics, spellid, "spell_pics");
	}

	public Sprite give_spellbook_pic(int book_ID) {
		return from_list(spellbook_pics, book_ID, "spellbook_pics");
	}

	/// <summary>
	/// Portraits sit in blocks per class: class 2, portrait 1, with 4 per class, is entry 9. A bad
	/// portrait index becomes 0. A bad class is not checked here and ends in from_list's fallback.
	/// </summary>
	public Sprite give_playerclass_pic(int plclass, int pic_index) {
		if (pic_index < 0 || pic_index >= portraits_per_class) {
			Debug.LogError("not a valid portrait index: " + pic_index + " for player class " + plclass + ". using portrait 0");
			pic_index = 0;
		}
		return from_list(playerclass_pics, plclass * portraits_per_class + pic_index, "playerclass_pics");
	}

	/// <summary>
	/// These return the overlay fields as assigned, which may be null.
	/// </summary>
	public Sprite give_DEATH_overlaypic() { return DEATH_overlay; }
	public Sprite give_EMPTY_overlaypic() { return EMPTY_overlay; }
	public Sprite give_GREENHIGHLIGHT_overlaypic() { return GREENHIGHLIGHT_overlay; }
	public Sprite give_LEVELUP_overlaypic() { return LEVELUP_overlay; }
}
