/*
 * Shows which player is acting, prepares that player's action range, moves players, allies and
 * monsters on the grid, and finds how far a monster is from its nearest target. The three move
 * methods share one order: clear the unit's visuals at the old spot, write the new position,
 * redraw, then refresh its conditions. The distance search keeps its coordinates in class fields
 * rather than locals, so those fields hold the last target checked once it returns. It counts both
 * the six player slots and every active ally.
 */
using UnityEngine;
using SpriteTile;

public partial class FightSceneManagement : ManagersThatResizeStuff {

	// this shows highlights in case of centering or highlighting
	void setactinghighlight(int pl) {
		// The tile goes at the player's position as stored now, so a move must be written before
		// calling this or the mark lands on the old square.
		Tile.SetTile(new Int2(calculator.fight_playerdata[pl].posx,calculator.fight_playerdata[pl].posy),8,11,  189); // indicator of char being active, star
		overlay_highlight[pl].SetActive(true);
       }


	// this prepares for example changes in action-specific values as action-range
	void set_playeraction_start_details(int pl) {
		// Starts from the player's base attack range and scales it by the range_plus percent of
		// the weapon action named in platwillaction_name.
		attackrange = players[pl].plattackrange;
		aname_for_actiondetails = players[pl].platwillaction_name;          
		// for each action, check, if it has a rangebonus and use this for overwriting range-info:
		aindex_for_actiondetails = waction_ref.index_of_weaponaction(aname_for_actiondetails, false);
		actionrangefactor_for_actiondetails =  waction_ref.weaponactions_data[aindex_for_actiondetails].range_plus;
		// Integer math truncates: range 4 with range_plus 50 gives 4*150/100 = 6, and with
		// range_plus -25 gives 4*75/100 = 3.
		attackrange = attackrange*(100+actionrangefactor_for_actiondetails)/100;

		// Zeroed on every call, so no sprint value from an earlier action remains when this one
		// starts.
		sprintfactor = 0;
	}


	// these move single characters on the battlefield, for example after attack, or in case of movement abilities
	public void move_ally_to(int aid, int newx, int newy) {
		// Visuals are cleared while posx/posy still hold the old square; clearing after the write
		// would leave a stale image behind.
		calculator.clear_allyvisuals(aid);
		calculator.all_allies[aid].posx = newx;
		calculator.all_allies[aid].posy = newy;
		calculator.draw_ally_using_ALLALLYID(aid);
		calculator.update_allyconditions(aid);
		}

	public void move_monster_to(int mid, int newx, int newy) {
		calculator.clear_monstervisuals(mid);
		calculator.all_monsters[mid].posx = newx;
		calculator.all_monsters[mid].posy = newy;
		calculator.draw_monster_using_ALLMONID(mid);
		calculator.update_monsterconditions(mid);
		}

	/// <summary>
	/// Unlike the ally and monster moves, this also refreshes every monster's HP bar after
	/// redrawing the player.
	/// </summary>
	public void move_player_to(int pl, int newx, int newy) {
		clear_playervisuals(pl);
		calculator.fight_playerdata[pl].posx = newx;
		calculator.fight_playerdata[pl].posy = newy;
		draw_player(pl);
		update_playerconditions(pl);
		calculator.update_all_monsterhpbars();
		}


	/// <summary>
	/// Returns the smallest Manhattan distance from the monster to any living player or active
	/// ally. For example, a monster at 5,5 and a player at 7,6 give 2+1 = 3. Targets further than
	/// one square count only when the line-of-sight factor is below 99. Adjacent targets count
	/// without that check. If nothing qualifies, the result stays 99.
	/// </summary>
	public int distancetonextplayer(int mid) {
		int minimum_of_mondists_to_players = 99;
		monx_dist_to_pl = calculator.all_monsters[mid].posx;
		mony_dist_to_pl = calculator.all_monsters[mid].posy;
		xb_dist_mon = 0;
		yb_dist_mon = 0;
		int actual_mondist_to_player = 0;
		int losfactor;

		for(int i=0; i < 6; i++) {
			if(calculator.fight_playerdata[i].status.Equals("alive")) {
				xb_dist_mon = calculator.fight_playerdata[i].posx;
				yb_dist_mon = calculator.fight_playerdata[i].posy;
				actual_mondist_to_player = Mathf.Abs(monx_dist_to_pl - xb_dist_mon) + Mathf.Abs(mony_dist_to_pl - yb_dist_mon);
				if(actual_mondist_to_player < minimum_of_mondists_to_players) {
					if(actual_mondist_to_player>1) {
						// Coordinates below 1 are logged before the line-of-sight call, but the
						// call still runs.
						if((xb_dist_mon < 1)||(monx_dist_to_pl < 1)||(yb_dist_mon < 1)||(mony_dist_to_pl < 1)) {
							Debug.LogError("los calc done with monster at "+ monx_dist_to_pl+","+mony_dist_to_pl+"  and player target "+xb_dist_mon+","+yb_dist_mon);}
						losfactor = calculator.calc_lineofsightfactor(monx_dist_to_pl, mony_dist_to_pl, xb_dist_mon, yb_dist_mon, true);
				            if(losfactor < 99) {
							minimum_of_mondists_to_players = actual_mondist_to_player;}
						}
					else {
						minimum_of_mondists_to_players = actual_mondist_to_player;
						}
					}
				}
			}
		// Allies are found through their IDs in active_allies_and_their_ID, with no alive check;
		// being in that list is all that qualifies them.
		for(int i=calculator.active_allies_and_their_ID.Count-1; i > -1; i--) {
			aid_dist_to_pl = calculator.active_allies_and_their_ID[i];
				xb_dist_mon = calculator.all_allies[aid_dist_to_pl].posx;
				yb_dist_mon = calculator.all_allies[aid_dist_to_pl].posy;
				actual_mondist_to_player = Mathf.Abs(monx_dist_to_pl - xb_dist_mon) + Mathf.Abs(mony_dist_to_pl - yb_dist_mon);
				if(actual_mondist_to_player < minimum_of_mondists_to_players) {
					if(actual_mondist_to_player>1) {
						if((xb_dist_mon < 1)||(monx_dist_to_pl < 1)||(yb_dist_mon < 1)||(mony_dist_to_pl < 1)) {
							Debug.LogError("los calc done with monster at "+ monx_dist_to_pl+","+mony_dist_to_pl+"  and player target "+xb_dist_mon+","+yb_dist_mon);}
						losfactor = calculator.calc_lineofsightfactor(monx_dist_to_pl, mony_dist_to_pl, xb_dist_mon, yb_dist_mon, true);
				            if(losfactor < 99) {
							minimum_of_mondists_to_players = actual_mondist_to_player;}
						}
					else {
						minimum_of_mondists_to_players = actual_mondist_to_player;
						}
					}
			}
		return minimum_of_mondists_to_players;
		}
}
