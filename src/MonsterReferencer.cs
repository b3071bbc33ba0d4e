/*
 * Holds the game's table of monster group definitions and maps a group's name to its position in
 * that table. initiate_mgroup_data replaces monstergroups with a fixed list of mgroupclass
 * entries, then copies each entry's groupname, in the same order, into
 * quick_monstergroupnamelookup. give_monstergrouptype_index searches that name list, so the index
 * it returns is the group's position in monstergroups. The name list is filled only by
 * initiate_mgroup_data, so that method must run before any lookup. Until it does, the list is
 * empty and every lookup logs an error and falls back to index 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class MonsterReferencer : MonoBehaviour {
	/// <summary>
	/// Starts empty and is replaced whole by initiate_mgroup_data. The order of its entries defines
	/// the indices that give_monstergrouptype_index hands out, so moving or inserting an entry
	/// shifts the index of every group after it.
	/// </summary>
	public List<mgroupclass> monstergroups = new List<mgroupclass>(); //contains all used monster group types
	public List<monsterclass> monstertypes = new List<monsterclass>(); //contains all monster types, which are later (config-file dependent) used to fill the groups. 
	/// <summary>
	/// A parallel list in which slot i holds monstergroups[i].groupname, so a plain string search
	/// yields the group index directly. Only initiate_mgroup_data keeps the two lists aligned. If
	/// monstergroups is changed without rebuilding this list, names map to the wrong entries.
	/// </summary>
	public List<string> quick_monstergroupnamelookup = new List<string>();


	/// <summary>
	/// Builds the group table from scratch and then rebuilds the name lookup from it. Both lists
	/// are replaced, not appended to, so calling this again gives the same result as calling it
	/// once. The lookup must be built after the table, because it reads the groupname of each
	/// finished entry.
	/// </summary>
	void initiate_mgroup_data() {
		// Each entry's place in this list is its group type index. For example, "wolves" is 0,
		// "rats" is 1, "orcs" is 2 and "Tzoahl" is 9. New groups are safest appended at the end,
		// because index-based references to existing groups then stay valid. Entries pass 16, 17
		// or 18 arguments, so mgroupclass must accept optional trailing arguments or have
		// overloads for these counts. Only groupname is used for lookup here. The descriptive text
		// repeats across entries, for example the mercenary variants or "Deluon" and "angry tree",
		// so it cannot identify a group. The blank lines inside the initializer are layout only.
		monstergroups = new List<mgroupclass>{
			new mgroupclass("wolves", 		19, 	1000, 	3, 	45,	500, 	0, 	2, 	3, 	 0, 0, 0, 0, false, 90, 	"a pack of wolves"),
			new mgroupclass("rats", 		15, 	980, 	4, 	36,	700, 	1, 	4, 	7, 	 500, 1, 1, 2, false, 92, 	"a pack of rats"),
			new mgroupclass("orcs", 		7, 		980, 	7, 	36,	600, 	2, 	2, 	4, 	 100, 20, 1, 1,false, 5, 	"a band of orcs", 10),
			new mgroupclass("orc mage party", 13, 	950, 	7, 	40,	500, 	3,	1, 	2,   1000, 2, 1, 2, false, 8, 	"an orc mage party", 100),
			new mgroupclass("skeletons", 	74, 	850, 	4, 	18,	400, 	4, 	2, 	4,	 400, 5,  1, 1, false, 35, 	"a bunch of skeletons", 3),
			new mgroupclass("skeleton warriors", 77,940, 	6, 	23,	500, 	5, 	2, 	3,	 1000,4,  1, 2, false, 28, 	"some armed skeletons", 5),
			new mgroupclass("spiders", 		50, 	940, 	5, 	43,	600, 	6, 	3, 	4,	 500, 6,  1, 2, false, 85, 	"some spiders"),
			new mgroupclass("archers", 		83, 	990, 	4, 	33, 500, 	7, 	3, 	3, 	 80, 7,   1, 1,	false, 45, 	"a group of archers", 12),
			new mgroupclass("huge spider", 	99, 	970, 	4, 	33,	700, 	8,	1,	1, 	 250, 6,  1, 2, true, 65, 	"a massive spider"),
			new mgroupclass("Tzoahl", 		51, 	970, 	2, 	53,	0,  	9, 	1, 	1,   1000,6,  3, 4,	true, 25, 	"an ancient spider queen", 500),
			new mgroupclass("single ghost", 76, 	870, 	4, 	23,	150,	10,	1,	1,   0,10, 3, 4, true, 90, 	"a ghost"),
			new mgroupclass("zombies", 		75, 	950, 	3, 	18,	300, 	11,	2,	3, 	 400,11,	 1, 1,	false, 22, 	"a bunch of zombies", 10),
			new mgroupclass("undead wizard",78, 	1000, 	12, 63,	0, 		12, 1, 	1, 	 1000,5,  3, 3,	true, 30, 	"an undead wizard", 1200),
			new mgroupclass("scorpions",	100, 	960, 	5, 	23,	440,	13,	3,	3,	 200, 13,  1, 1,false, 45, 	"some giant scorpions"),
			new mgroupclass("boss rat",	16, 		770, 	3, 	43,	200, 	14, 1,	1,	 1000,1,  5, 6,	true, 85, 	"a strange rat"),
			new mgroupclass("angry tree", 	95, 	0, 		1, 	23,	0, 		15, 1, 	1, 	 1000,0,  3, 4,	true, 10, 	"an angry evil tree", 3200), //flying 0 makes it immobile. 
			new mgroupclass("vampire bats",49, 		900, 	4, 	33,	990, 	17, 2, 	4, 	 1000,16,  3, 7,true, 90, 	"a group of scary large bats"),
			new mgroupclass("ants", 		26, 	920, 	3, 	26,	990, 	19, 7, 	10, 200, 76,  1, 1,	false, 72, 	"a pack of giant ants"),
			new mgroupclass("warrior ants", 208, 	920, 	4, 	36,	990, 	76, 2, 	2, 	 800, 19,  1, 4,false, 72, 	"a pair of warrior ants"),
			new mgroupclass("ant queen",	210, 	0, 		1, 	53,	0, 		77, 1, 	1, 	 1000,78, 3, 4,false, 25, 	"an ant queen", 500),
			new mgroupclass("orc warriors", 9, 		970, 	7, 	40, 660, 	20,	2,	3,	 800, 2,  1, 2,	true, 8, 	"a group of orc warriors", 130),
			new mgroupclass("orc warlord", 	14, 	990, 	7, 	53,	500, 	21,	1,	1,	 1000,20,  2, 2, true, 11, "an orc warlord", 10000),
			new mgroupclass("spectres",		23,		970,	5,	53,	450,	22,	2,	2,	500,22,  1, 1, true, 90,	"some eery spectres"),
			new mgroupclass("Xerxe",		32,		1000,	8,	93,	100,	23,	1,	1,	1000,22,	2,3, true, 30, "a powerful lich", 10000),
			new mgroupclass("young dragon",	1,		950,	6,	53,	300,	24,	1,	1,	 0,24,  0, 0, false, 11, "a young dragon"),
			new mgroupclass("single chaos worm",62, 810, 3, 23, 450, 25, 1, 1, 100, 26, 1, 1, false, 20, "a giant worm"), //horror_worm
			new mgroupclass("single chaos kempa",55, 810, 3, 23, 450, 27, 1, 1, 0, 28, 1, 1, false, 2, "a chaotic monstrosity", 1000), //chaos_kempa
			new mgroupclass("single apparition", 56, 910, 4, 43, 750, 29, 1, 1, 0, 29,		 1, 1, false, 90, "a chaotic apparition", 1000), //chaos_apparition
			new mgroupclass("pair of trolls", 148, 950, 5, 20, 760, 33, 2, 2, 100, 33, 1, 1, false, 5, "a pair of trolls", 30), 
			new mgroupclass("group of trolls", 148, 950, 5, 20, 760, 33, 3, 4, 100, 33, 1, 1, false, 5, "a group of trolls", 30), 
			new mgroupclass("ice beast", 92, 970, 	3,	33,	200, 	34,	1,	1,	0,34, 	 1, 1, true, 25,	"a huge icy beast"), 
			new mgroupclass("ice demon", 119, 970, 	4,	43,	500, 	35,	1,	1,	0,34, 	 1, 1, true, 45,	"an ice demon", 1000), 
			new mgroupclass("hunter spiders", 149, 970, 5,53,880, 36, 3, 5, 250,36,	1, 2, false, 55, "hunter spiders"),
			new mgroupclass("stone golem", 	69, 	770, 	3, 	13,	100, 	37, 1, 	1, 0,37, 1, 1, false, 5, 	"a stone golem"),
			new mgroupclass("pest slimes", 	152, 	440, 	3, 	23,	100, 	38, 2, 	2, 	 300, 38,  1, 1,false, 45, 	"some pestilent slimes", 50),
			new mgroupclass("vampire", 		79, 	990, 	7, 	93,	400, 	40, 1, 	1, 0, 5, 3, 3, true, 80, 	"a vampire", 6200),
			new mgroupclass("fire drake", 	166, 	970, 	8, 	43,	600, 	41, 1, 	1, 	 0, 41,  1, 1, false, 25, 	"a fire drake"), 
			new mgroupclass("fire acolyte", 171, 	970, 	8, 	63, 300, 	42, 1, 	1, 	1000,41, 1, 1, false, 35,	"a fire acolyte"),
			new mgroupclass("minotaurs",	150, 920, 4, 23, 800, 43, 2, 2, 300, 43, 1, 1, false, 5, "some minotaurs", 250),
			new mgroupclass("cute bunny",	154, 	400, 	2, 	43,	100, 	44, 1, 	1, 0, 44, 0, 0, false, 85, 	"a cute bunny"), //bunny_cute
			new mgroupclass("overlord",		142, 900, 4, 33, 400, 45, 1, 1, 1000, 43, 2, 2, true, 5, "a minotaur overlord", 2000),
			new mgroupclass("mature dragon", 2, 850, 2, 53, 220, 46, 1, 1, 0, 24, 0, 0, false, 8, "a mature dragon"),
			new mgroupclass("elder dragon", 3, 850, 3, 53, 100, 47, 1, 1, 0, 24, 0, 0, false, 5, "an elder dragon"),
			new mgroupclass("headless knight",109, 1000, 5, 53, 0, 48, 1, 1, 1000, 49, 2, 3,true, 25, "a headless knight", 10000),
			new mgroupclass("skeletal beasts", 207, 920, 4, 23, 800, 49, 2, 3, 300, 49, 1, 1,	false, 5, "some skeletal beasts"),
			new mgroupclass("baby floaters", 	27, 720, 	3, 23,	400, 	50, 3,	4,  300, 50,  1,1,	false, 65, "some baby floaters"),
			new mgroupclass("floater", 			28, 780, 	3, 28,	220, 	51, 1,	1,  0, 50, 1, 1, false, 55, "a floater", 600),
			new mgroupclass("master floater", 	29, 850, 	3, 33,	200, 	52, 1,	1,  80, 51, 1, 1, false, 45, "a master floater", 1200),
			new mgroupclass("ancient floater", 	33, 880, 	3, 43,	160, 	53, 1,	1,  220, 51, 1, 2, true, 35, "an ancient floater", 4200),
			new mgroupclass("ember orcs", 		192, 980, 	 7, 36, 		 700, 		 58,  3, 	4,  100, 59,  1, 1, 	 false, 5, 		"a band of ember orcs", 100),
			new mgroupclass("ember orc giants", 102, 960, 	 6, 26, 		 500, 		 59,  2, 	3,  400, 58,  1, 2, 	 false, 2, 		"a band of ember orc giants", 130),
			new mgroupclass("ember orc king", 	103, 990, 	 6, 53, 	 200, 		 60,  1, 	 1,  1000,59,  2, 2,	 true, 25, 	 "the ember orc king", 10000),
			new mgroupclass("mud corpses", 		139, 650, 	 3, 8, 	 200, 	61,  2, 	3, 300, 61, 1, 1, false, 22, 		"a bunch of mud corpses", 10),
			new mgroupclass("ghouls", 			21, 650, 	3, 8, 	 200, 	63,  2, 	2, 300, 63, 1, 1, false, 22, 		"a bunch of ghouls", 10),
			new mgroupclass("wight", 			131, 870, 5, 33, 150, 	62, 	1, 	1, 0, 62, 1, 1, true, 90, "a wight" ),
			new mgroupclass("banshee", 			137, 870, 5, 33, 150, 	64, 	1, 	1, 0, 64, 1, 1, true, 90, "a banshee" ),
			new mgroupclass("dark wizard", 		47, 870, 5, 63, 350, 	65, 	1, 	1, 10000, 49, 1, 1, true, 90, "a dark wizard" ),
			new mgroupclass("pair of ogres",11, 950, 5, 50, 760, 	66, 	2, 	2, 0, 66, 1, 1, false, 5, "a pair of ogres", 50), 
			new mgroupclass("single ogre", 	11, 950, 5, 50, 760, 	66, 	1, 	1, 0, 66, 1, 1, false, 5, "single ogre", 50), 
			new mgroupclass("pair of winged evil", 58, 950, 7, 90, 760, 67, 2, 2, 0, 66, 1, 1, false, 35, "a pair of winged evil creatures", 450, true),
			new mgroupclass("crushers",61, 500, 4, 25, 400, 18, 2, 3,100, 18, 1,1,	false, 30, "a bunch of crushers"),
			new mgroupclass("gnomes", 		155, 940, 	5, 46, 800, 	68, 	4, 	6, 400, 69, 1,2, false, 25, 		"a band of gnomes", 40),
			new mgroupclass("gnome mages", 	156, 910, 	6, 50, 700, 	69, 	2, 	3, 1000, 68, 3,5, false, 28, 		"a gnome mage party", 160),
			new mgroupclass("gnome shaman", 157, 990, 	7, 63, 500, 	70, 	1, 	1, 1000, 69, 2,3, true, 31, 		"a gnome shaman", 10000),
			new mgroupclass("Kratos", 		38, 1000, 5, 99, 0, 71, 1, 1, 0, 18, 1, 1, true, 1, "a mystical mountain spirit"),
			new mgroupclass("Deluon",194, 0, 1, 43, 0, 57, 1, 1, 1000, 0, 8, 10, true, 10, "an angry evil tree", 10000),
			new mgroupclass("Ryld",		 167,		940,		3,		53,		20,		54,		1,		1,		1000,	7,		4,	6,		true,	5,	"an evil knight"),
			new mgroupclass("mercenaries",	97,		910, 6,	50,		700,		55,		2,		3,	700,		55,		1,	1,	false, 	28,		"a group of mercenaries"),
			new mgroupclass("mercs and archers",	97,		970, 	6,	50,		700,	55,		2,		3,	1000,		7,		2,	5,	false, 	28,		"a group of mercenaries"),
			new mgroupclass("mercs and conjurers",	97,		980, 	6,	50,		700,	55,		2,		3,	1000,		56,		1,	1,	false, 	28,		"a group of mercenaries", 1000),
			new mgroupclass("ancient dragon",5,		850,	5,		63,		300,	72, 			1,	1,	0,24,	 0,0,false, 5, "an ancient dragon"),
			new mgroupclass("undead dragon", 6,		0,	5,		83,		0,	73, 			1,	1,	0,24,	 0,0, false, 5, "an undead dragon"),
			new mgroupclass("single wisp", 	46, 	940, 	6, 	73,	750, 	75, 1, 	1, 50, 	75,  1, 1,false, 90, 	"a wisp", 3000),
			new mgroupclass("shadow beast",	190, 	800, 	5, 	43,	400, 	79, 1, 	1, 100, 79,  1, 1,	false, 25, 	"a huge shadow beast"), 
			new mgroupclass("wyrm",	209, 	990, 	8, 	63,	150, 	80, 1, 	1, 0, 	75,  1, 1,	false, 10, 	"a huge wyrm", 2000), 
			new mgroupclass("arctodus",	212, 	500, 	4, 	43,	300, 	81, 1, 	1, 	0, 	81, 0, 0, false,   25, 	"a gigantic bear"), 
			
			new mgroupclass("bloated zombie",101, 450, 3, 18, 200, 82, 2, 2, 200, 82, 1 ,1, false, 22, 		"a bloated zombie", 10),
			new mgroupclass("bloated zombies",101, 450, 3, 18, 200, 82, 2, 3, 300, 82, 1 ,1, false, 22, 		"a bunch of bloated zombies", 10),
			new mgroupclass("shadow pixies",213, 980, 	6, 46, 900, 	84, 	4, 	5, 400, 84, 1,1, false, 85, 	"a group of shadow pixies", 1500), 
			new mgroupclass("frost zombies",215, 450, 3, 18, 200, 	85, 	2, 	3, 700, 85, 1, 1, false, 22, 		"a pack of frost zombies", 10),

			new mgroupclass("golden dragon", 	30,		0,		1,		83,		0,		88, 		1,		1,		1000,87,	3,3,	true, 	5,	"a GOLDEN DRAGON"),
			new mgroupclass("diamond dragon", 	225,	0,		1,		73,		0,		90, 		1,		1,		1000,87,	3,3,	true, 	5,	"a DIAMOND DRAGON"),
			new mgroupclass("spectral dragon", 	232,	0,		1,		83,		0,		91, 		1,		1,		1000,92,	3,3,	true, 	5,	"a SPECTRAL DRAGON"),
			
			new mgroupclass("few rats", 15, 980, 4, 36, 700, 1, 4, 4, 500, 1, 1, 2, false, 92, 	"a small pack of rats"),
			new mgroupclass("dormant lurker",242, 0, 1, 0, -1, 96,	 1, 1, 0, 0, 0, 0, false, 90, "a dormant lurker"),
			new mgroupclass("moving lurker",242, 1000, 4, 100, -1, 96,	 1, 1, 0, 0, 0, 0, false, 90, "a moving lurker"),
			new mgroupclass("clay golem", 	68, 	870, 	4, 	23,	200, 	104, 	1, 	1, 	100, 104, 	1, 	1,	false, 5, 		"a clay golem"),
			new mgroupclass("mutant wolves",		306,	1000,	6,		75,			800,	114,		4,		6,		300, 114,		1,		2,		false, 90,		"a pack of mutant wolves"),
			new mgroupclass("mutant ants",		307,		920,		3,		26,		990,		115,		7,		10,		200, 115,		1,		1,		false, 72,		"a pack of mutant ants"),
			new mgroupclass("dark orcs",		105,	980,	7,		36,	700,	116,	4,	6, 100,116 ,1,1,	false, 5,	"a band of dark orcs", 100),
			new mgroupclass("mutant scorpions",		308,		960,		5,		23,		440,		117,		3,		3,		200, 117,		1,		1,		false, 45,		"giant mutant scorpions"),
			new mgroupclass("evil forest spirit",299, 870, 7, 33, 350, 118, 1, 1, 200, 118, 1, 1, false, 90,  "an evil forest spirit", 1500),
			new mgroupclass("plain nether dwarves", 245, 970, 8, 50, 700, 126, 2, 4, 1000, 127, 2, 4, false,	 22, "a group of nether dwarves", 		80), 
			new mgroupclass("neth/d berserkers", 245, 970, 8, 50, 700, 129, 2, 3, 800, 129, 1, 2, false,	 22, "a group of nether dwarf berserkers", 80), 
			new mgroupclass("lava pixies",263, 980, 	6, 46, 900, 	128, 	4, 	5, 400, 128, 1,1, false, 85, 	"a group of lava pixies", 1500), 
			new mgroupclass("vampire lord", 141, 990, 7, 93, 400, 			130, 	1, 	1, 1000, 40, 2, 3, true, 80, 	"a vampire lord", 6200),
			new mgroupclass("neth/d shaman", 245, 970, 8, 50, 700, 131, 1, 1, 800, 129, 2, 2, false,	 22, "a nether dwarf shaman and gang", 80), 
			new mgroupclass("fire titan", 	262, 470, 	 4, 43, 500, 	120, 1, 	1, 0, 34, 	 1, 1, true, 45, 	"a fire titan"),
			new mgroupclass("succubus", 304, 1000, 2, 23, 0, 132, 1, 1, 1000, 133, 3, 4,	 true, 10,		 "a succubus in a nest"),
			new mgroupclass("lesser demons", 	254, 995, 6, 36, 700, 133, 4, 6, 500, 133, 1, 2, false, 92, 	"a pack of lesser demons"), 
			new mgroupclass("Chris", 			303, 990, 7, 93, 400, 134, 	1, 	1, 1000, 135, 2, 2, true, 10, 	"the crypt keeper", 6200),
			new mgroupclass("Chaos Demon Lord", 309, 995, 6, 36, 700, 136, 	1, 	1, 0, 136, 0, 0, false, 92, 	"the Chaos Demon Lord"),
			new mgroupclass("hellhounds", 256, 995, 6, 36, 700, 137, 	2, 	2, 0, 136, 0, 0, false, 92, 	"a pair of hellhounds"),
			new mgroupclass("chaos fiends", 54, 995, 6, 36, 700, 138, 	2, 	2, 0, 136, 0, 0, false, 92, 	"a pair of chaos fiends"),
			new mgroupclass("nether spheres", 319, 980, 4, 36, 700, 142, 	6, 	8, 1000, 142, 1, 2, false, 92, 	"a swarm of nether spheres"),
			new mgroupclass("undead knights", 290, 950, 5, 20, 760, 135, 3, 4, 400, 135, 1, 1, false, 5, "a band of undead knights", 30),
			new mgroupclass("Tzoahl's Mother", 	270, 970, 	2, 53, 0, 143, 1, 1, 1000, 36, 5, 6, true, 25, "an ancient spider queen's mother", 500),
			new mgroupclass("hunter spiders_lots",149, 970, 5, 53, 880, 36, 6, 7, 750, 36, 2, 3, false, 55, "hunter spiders"),
			new mgroupclass("lost souls", 279, 940, 5, 43, 600, 144, 3, 4, 200, 144, 1, 1, false, 85, "some lost souls"),
			new mgroupclass("archlich", 220, 1000, 8, 93, 100, 95, 1, 1, 1000, 133, 2, 2, true, 30, "a powerful archlich", 10000),
			new mgroupclass("rats mimic", 15, 980, 4, 36, 700, 145, 4, 7, 500, 145, 1, 2, false, 92, 	"a pack of rats"),
			new mgroupclass("wolves mimic", 19, 1000, 3, 45, 500, 146, 2, 3, 300, 146, 1, 1, false, 90, 	"a pack of wolves"),
			new mgroupclass("vampires", 79, 950, 5, 20, 760, 40, 	3, 	3, 330, 40, 1, 1, false, 5, 		"a band of vampires", 30), 
			new mgroupclass("Vanedor", 91, 1000, 8, 93, 100, 148, 1, 1, 0, 148, 0, 0,	 true, 30, "an elf assassin"), 
			new mgroupclass("undead knight guards", 290, 1000, 2, 99, 0, 135, 3, 4, 400, 135, 1, 1, false, 5, "a band of undead knights", 30),
			new mgroupclass("undead Ryld", 303, 940, 3, 93, 0, 159, 1, 1, 1000, 135, 4, 4,	 false, 5, "an evil UNDEAD knight"),
			new mgroupclass("war ogres", 326, 950, 7, 50, 760, 160, 3, 5, 300, 160, 1, 1, false, 5, "a group of war ogres", 50), 
			new mgroupclass("Ramath", 113, 990, 2, 53, 20, 162, 1, 1, 1000, 161, 2, 2, true, 5, "a female necromancer, and two undead giants"), 
			new mgroupclass("evil ranger", 342, 900, 3, 83, 700, 180, 1, 1, 1000, 81, 4, 5, false, 25, "an evil ranger with some gigantic bears"), 
			new mgroupclass("frost acolyte and troll", 330, 970, 2, 63, 0, 		182, 1, 1, 1000, 181, 1, 1, false, 1, "a giant frost troll protecting a frost acolyte"), 
			new mgroupclass("ice titan", 59, 900, 5, 83, 300, 119, 1, 1, 1000, 35, 3, 3, false, 5, "an ice titan with some ice demons"), 
			new mgroupclass("Nosos", 280, 500, 5, 83, 300, 183, 1, 1, 1000, 38, 4, 4, false, 5, "a horrible slime boss"), 
			new mgroupclass("dark invokers 6", 291, 980, 6, 83, 700, 191, 2, 2, 1000, 197, 5, 7, true, 25, "a duo of dark invokers"),
			new mgroupclass("dark invokers 5", 291, 980, 6, 83, 700, 191, 2, 2, 1000, 196, 5, 7, true, 25, "a duo of dark invokers"),
			new mgroupclass("dark invokers 4", 291, 980, 6, 83, 700, 191, 2, 2, 1000, 195, 5, 7, true, 25, "a duo of dark invokers"),
			new mgroupclass("dark invokers 3", 291, 980, 6, 83, 700, 191, 2, 2, 1000, 194, 5, 7, true, 25, "a duo of dark invokers"),
			new mgroupclass("dark invokers 2", 291, 980, 6, 83, 700, 191, 2, 2, 1000, 193, 5, 7, true, 25, "a duo of dark invokers"),
			new mgroupclass("dark invokers 1", 291, 980, 6, 83, 700, 191, 2, 2, 1000, 192, 5, 7, true, 25, "a duo of dark invokers"),

			new mgroupclass("demonic warriors 1", 292, 1000, 4, 99, 850, 192, 4, 6, 800, 192, 1, 3, false, 5, "a band of demonic warriors", 30), 
			new mgroupclass("demonic warriors 2", 293, 1000, 4, 99, 850, 193, 4, 6, 800, 193, 1, 3, false, 5, "a band of demonic warriors", 30), 
			new mgroupclass("demonic warriors 3", 294, 1000, 4, 99, 850, 194, 4, 6, 800, 194, 1, 3, false, 5, "a band of demonic warriors", 30), 
			new mgroupclass("demonic warriors 4", 295, 1000, 4, 99, 850, 195, 4, 6, 800, 195, 1, 3, false, 5, "a band of demonic warriors", 30), 
			new mgroupclass("demonic warriors 5", 297, 1000, 4, 99, 850, 196, 4, 6, 800, 196, 1, 3, false, 5, "a band of demonic warriors", 30), 
			new mgroupclass("demonic warriors 6", 298, 1000, 4, 99, 850, 197, 4, 6, 800, 197, 1, 3, false, 5, "a band of demonic warriors", 30), 
			new mgroupclass("giant snakes", 52, 960, 5, 23, 440, 201, 3, 4, 300, 201, 1, 1, false, 45, "some giant snakes"),
			new mgroupclass("TRAZ", 	94, 		999, 	2, 83, 0, 	200, 1, 1, 1000,201, 5, 7, true, 	 75, "a vile snake-like boss"),
			new mgroupclass("kelpie", 320, 999, 2, 68, 200, 202, 1, 1, 0, 202, 1, 1, false, 22, "a kelpie"),
			new mgroupclass("nightmares", 311, 980, 5, 36, 700, 204, 4, 6, 600, 204, 1, 2, false, 22, "a herd of nightmares"),
			new mgroupclass("unicorn", 322, 999, 2, 68, 200, 205, 1, 1, 0, 205, 1, 1, false, 22, "a unicorn"),
			new mgroupclass("grey steed", 321, 999, 2, 68, 200, 203, 1, 1, 0, 203, 1, 1, false, 22, "a grey steed"),
			new mgroupclass("lizardmen", 338, 920, 5, 46, 500, 216, 3, 4, 1000, 217, 3, 4,	 false, 15, "a band of lizardmen"), 
			new mgroupclass("poison drake", 275, 980, 7, 63, 350, 218, 1, 1, 1000, 217, 7, 9, true, 10, "a green glowing drake", 2000),
			new mgroupclass("griffins", 339, 870, 4, 45, 300, 219, 4, 5, 300, 219, 1, 1, false, 70, "a flock of griffins"),
			new mgroupclass("many griffins", 339, 870, 4, 45, 300, 219, 7, 9, 500, 219, 1, 2, false, 70, "a large flock of griffins"),
			new mgroupclass("ROC", 314, 800, 7, 83, 900, 220, 1, 1, 1000, 219, 4, 4, true, 5, "a gigantic eagle"),
			new mgroupclass("draco lich", 217, 0, 1, 83, 0, 221, 1, 1, 1000, 222, 5, 5,true, 5, "a DRACOLICH"),
			new mgroupclass("undead minotaurs", 313, 920, 4, 23, 800, 223, 3, 5, 300, 223, 1, 1,	false, 5, "a gang of undead minotaurs"), 


		};



		// A fresh list is made so a repeated call does not append a second copy of every name
		// after the first. Extra copies would not change what IndexOf finds, but they would grow
		// the list on each call.
		quick_monstergroupnamelookup = new List<string>();
		// Copies names in table order so lookup position i matches monstergroups position i. If
		// two entries ever share a groupname, IndexOf in give_monstergrouptype_index returns the
		// earlier one, and the later entry cannot be reached by name.
		for (int i = 0; i < monstergroups.Count; i++) {
			quick_monstergroupnamelookup.Add (monstergroups [i].groupname);
		}

	}




	/// <summary>
	/// Converts a group name into its index in monstergroups by searching
	/// quick_monstergroupnamelookup. Matching uses ordinal string equality, so it is
	/// case-sensitive: "orcs" gives 2, but "Orcs" is not found. An unknown name is logged and
	/// mapped to 0 rather than causing an exception. A null name throws a NullReferenceException at
	/// the Equals call, before any lookup happens.
	/// </summary>
	public int give_monstergrouptype_index(string monstergroupname) { //can be used by multiple shrine scripts
		// Redirects the spelling "Tzoathl" to the table's "Tzoahl" entry. This happens only when
		// "Tzoahl" exists and "Tzoathl" does not, so a group actually named "Tzoathl" added to the
		// table would take precedence over the redirect. Traced: "Tzoathl" becomes "Tzoahl", which
		// then resolves to index 9. Every other name skips this block unchanged.
		if (monstergroupname.Equals ("Tzoathl")) {
			if (quick_monstergroupnamelookup.Contains ("Tzoahl")) {
				if (quick_monstergroupnamelookup.Contains ("Tzoathl") == false) {
					monstergroupname = "Tzoahl"; //I made a spelling error with this boss.
				}
			}
		}
		// Contains followed by IndexOf scans the list twice. Together they return the first
		// position whose name matches exactly, and they take the else branch when there is no
		// match.
		if (quick_monstergroupnamelookup.Contains (monstergroupname)) {
			return quick_monstergroupnamelookup.IndexOf (monstergroupname);
		} else {
			// Debug.LogError only writes to the Unity console; it does not throw. The method
			// therefore returns 0, the first table entry ("wolves"), and the caller gets a usable
			// index. A caller cannot tell this fallback apart from a real request for "wolves"
			// except by checking the log.
			Debug.LogError ("monster groupname " + monstergroupname+ " not in mon_ref data. using mgroup 0");
			return 0;
		}
	}




}
