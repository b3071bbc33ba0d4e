using UnityEngine;
using UnityEngine.UI;
using SpriteTile;

public partial class FightSceneManagement : ManagersThatResizeStuff
{
	// A tile of the fight field clicked while a target is chosen: the reserved quick action acts there (a monster, a player, the centre of an area, a place to go).
	public void fighttile_clicked(int x, int y) {
		if (!abortbutton_showing && QuickActionsPanel.activeSelf && calculator.free_neighbor_tiles_player(playeracting).Contains(new Int2(x, y))) {
			// no target to choose: a free tile next to the acting player is a step there, and the turn passes
			move_player_to(playeracting, x, y);
			calculator.fight_playerdata[playeracting].playertimer += calculator.movetime(playeracting);
			turncode.fightturn();
			return;
		}
		if (!abortbutton_showing || targetmode_showing.Equals(string.Empty)) {
			Debug.LogWarning("fight tile " + x + "," + y + " clicked while no target is chosen");
			return;
		}
		if (targetmode_showing.Equals("help")) {
			int pl = calculator.player_at(x, y);
			if (pl > -1 && PlayerTargetBtns[pl].activeSelf) {
				playertarget_clicked(pl);
			} else {
				show_message_short_retainer("Choose one of the players shown.");
			}
			return;
		}
		if (!marked_tiles.Contains(new Int2(x, y))) {
			if (targetmode_showing.Equals("normal")) {
				show_message_short_retainer("There is no target for " + ChooseTargetTypeText.GetComponent<Text>().text + " there.");
			} else {
				show_message_short_retainer("That place is out of reach.");
			}
			return;
		}
		int caster = playeraborting;
		bool won = QA_script.execute_targeted_quickaction(caster, aborting_type, aborting_skillspellnumber, aborting_level, x, y);
		if (aborting_type.Equals("spell")) {
			calculator.record_spelluse_and_record_potential_gain(caster, aborting_skillspellnumber);
		} else {
			calculator.record_skilluse_and_record_potential_gain(caster, aborting_skillspellnumber);
		}
		show_playertargets(false, caster, string.Empty, 0, string.Empty, false, false, false);
		AbortBtn.SetActive(false);
		abortbutton_showing = false;
		update_playerdisplay(caster);
		update_fightspelldisplay();
		if (won) {
			declare_victory();
			return;
		}
		turncode.fightturn();
	}
}
