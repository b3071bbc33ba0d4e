using UnityEngine;
using System.Collections.Generic;

// One fighter on the fight's field: a player (calculator.fight_playerdata[i], mc is null), a monster or an ally (mc is its type).
public class fightunitClass {
	public monsterclass mc;
	public int posx;
	public int posy;
	public string status = "alive"; //"alive" or "dead"
	public int playertimer; //time till the unit acts again; 0 is now. A move at speed 100 takes 100.
	public int hp; //monsters and allies; a player's hp is Playerclass.plhp
	public int hpmax;
	public int sp;
	public int bleedeffect; //hp lost each own turn
	public int coldeffect; //percent of speed lost, thaws each own turn
	public int poisonticker; //poison damage still to come
	public int stunticker; //time the next turn is put off
	public string stuntype = string.Empty; //"stunned" or "paralysed"
	public List<int> recharges = new List<int>(); //per action of mc: own turns till it can be used again
	public List<int> skillgains = new List<int>(); //players: skill ids that gain proficiency after a won fight
	public List<int> spells_used = new List<int>(); //players: spell ids cast in this fight
}
