/*
 * Builds monster definitions piece by piece: the set_ helpers write groups of arguments onto a
 * monsterclass passed in, each new_..._action method creates a fresh monsteraction with a fixed
 * type string and condition, and the define_N_attributes methods pack monsterdetail entries into a
 * list. The action builders share one pattern: they copy the distance window, mana cost, chance,
 * time cost, recharge settings, sound and text, and then store type-specific options in the
 * general-purpose output, damage and condition fields. Apart from a few flag tests and one
 * empty-string test, no method checks its inputs, so ranges and consistency are left to the
 * caller. Several builders encode options as strings added to output_type, so the order of the Add
 * calls sets the list layout that readers of an action see.
 */
using System;
using UnityEngine;
using System.Collections.Generic;



public partial class MonsterReferencer : MonoBehaviour
{

    /// <summary>
    /// Writes ten resistance values onto mon in place, in the fixed order elec, fire, cold, magic,
    /// poison, drain, stone, crit, sleep, paral. All ten are unnamed ints at a positional call
    /// site, so swapping two arguments still compiles and silently moves a value into the wrong
    /// resistance. No range is checked, and mon must not be null.
    /// </summary>
    void set_resist(monsterclass mon, int elec, int fire, int cold, int magic, int poison, int drain, int stone, int crit, int sleep, int paral)
    {
        mon.mon_reselec = elec;
        mon.mon_resfire = fire;
        mon.mon_rescold = cold;
        mon.mon_resmagic = magic;
        mon.mon_respoison = poison;
        mon.mon_resdrain = drain;
        mon.mon_resstone = stone;
        mon.mon_rescrit = crit;
        mon.mon_ressleep = sleep;
        mon.mon_resparal = paral;

    }


    /// <summary>
    /// Overwrites the gold fields of mon. goldmin and goldmax are stored as given, with no check
    /// that goldmin is at most goldmax. For example, set_gold(mon, 25, 10, 40) leaves chance 25
    /// with range 10..40, and a swapped pair would be stored swapped.
    /// </summary>
    void set_gold(monsterclass mon, int goldchance, int goldmin, int goldmax)
    {

        mon.chance_anygold_found = goldchance;
        mon.gold_min = goldmin;
        mon.gold_max = goldmax;
    }





    /// <summary>
    /// Stores the loot count range and the per-roll chance unchanged. lootmin is not compared with
    /// lootmax, so the caller must keep them ordered.
    /// </summary>
    void set_lootmetrics(monsterclass mon, int lootmin, int lootmax, int lootchanceperroll)
    {

        mon.loot_mincount = lootmin;
        mon.loot_maxcount = lootmax;
        mon.loot_chancebyitem = lootchanceperroll;

    }




    /// <summary>
    /// Sets one armour value for each of the three physical damage kinds, plus evade, all in place
    /// on mon. The three AC arguments share a type, so their order at the call site matters.
    /// </summary>
    void set_AC_and_evade(monsterclass mon, int ACslice, int ACpierce, int ACbludg, int evade)
    {

        mon.AC_slice = ACslice;
        mon.AC_pierce = ACpierce;
        mon.AC_bludg = ACbludg;

        mon.evade = evade;
    }

    /// <summary>
    /// Stores the flee text and three numbers. percentage_to_consider_it goes to
    /// flee_considered_at_hp_percent, chance_to_flee goes to flee_chance, and
    /// percentage_to_definitely_flee goes to flee_hpcrit. The two hp thresholds are stored
    /// independently, with no ordering check between them.
    /// </summary>
    void set_flee_behaviour(monsterclass mon, string fleeverb, int percentage_to_consider_it, int chance_to_flee, int percentage_to_definitely_flee)
    {
        mon.flee_verb = fleeverb;
        mon.flee_considered_at_hp_percent = percentage_to_consider_it;
        mon.flee_chance = chance_to_flee;
        mon.flee_hpcrit = percentage_to_definitely_flee;
    }





    /// <summary>
    /// Stores five grammatical forms of the monster's name. The parameter and field names differ:
    /// witharticle goes to sentencename and startofsentence goes to bigsentencename. Keep that
    /// pairing in mind when reading the text fields elsewhere.
    /// </summary>
    void set_names(monsterclass mon, string simplename, string plural, string witharticle, string startofsentence, string thirdperson)
    {
        mon.mon_name = simplename;
        mon.mon_pluralname = plural;
        mon.sentencename = witharticle;
        mon.bigsentencename = startofsentence;
        mon.thirdpersonname = thirdperson;
    }




    /// <summary>
    /// The assignment order below differs from the parameter order. The parameters are hpmin,
    /// hpmax, hpregen, hpreaddifficulty, then the two flags canbleed and isundead. Callers must
    /// follow the parameter list, because the four adjacent ints can be swapped without a compile
    /// error. hpmin is not checked against hpmax.
    /// </summary>
    void set_health(monsterclass mon, int hpmin, int hpmax, int hpregen, int hpreaddifficulty, bool canbleed, bool isundead)
    {
        mon.hp_min = hpmin;
        mon.hp_max = hpmax;
        mon.does_it_bleed = canbleed;
        mon.is_it_an_undead = isundead;
        mon.hp_regen = hpregen;
        mon.hp_read_difficulty = hpreaddifficulty;
    }

    /// <summary>
    /// Copies the mana range and regeneration value onto mon, with no check that spmin is at most
    /// spmax.
    /// </summary>
    void set_mana(monsterclass mon, int spmin, int spmax, int spregen)
    {
        mon.sp_min = spmin;
        mon.sp_max = spmax;
        mon.sp_regen = spregen;
    }




    /// <summary>
    /// Builds a "buff self" action. The buff duration range goes into output_min/output_max and the
    /// label into target_condition_displaytext. The effects pass through create_list into damages,
    /// so the field that attack builders fill with damage entries carries buff effects here.
    /// </summary>
    monsteraction new_BUFFSELF_action(int mindist, int maxdist, string condition, int manareq, int chance, int timecost, int duration_min, int duration_max, string buff_displayname, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative, params string[] effectlist)
    {
        // Each call creates its own monsteraction, so actions returned from separate calls are
        // distinct objects.
        monsteraction output = new monsteraction();

        output.type = "buff self";
        // mindist and maxdist are stored as bounds on enemy distance without validation. A window
        // with mindist greater than maxdist is accepted as is.
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.other_condition = condition;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.target_condition_displaytext = buff_displayname;
        output.output_min = duration_min;
        output.output_max = duration_max;
        // effectlist is a params array, so a call with no trailing effects passes an empty array,
        // not null, to create_list.
        output.damages = create_list(effectlist);


        // The recharge requirement and the start-of-fight recharge window are copied unchanged.
        // rech_startmin is not required to be at most rech_startmax.
        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;



        output.soundid = soundid;
        output.actiontext = narrative;

        return output;
    }

    /// <summary>
    /// Builds a "summon" action. The monster id to summon goes into output_id, the count range into
    /// output_min/output_max, and the per-fight cap into action_limit. Options go into output_type:
    /// the destination first, then optional restriction markers.
    /// </summary>
    monsteraction new_SUMMON_action(int mindist, int maxdist, string condition, int manareq, int chance, int timecost, int mon_id, int mon_mincount, int mon_maxcount, int max_in_fight_ever, string summon_destination, bool allowed_if_ally, bool allowed_if_arenachallenge, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative)
    {
        monsteraction output = new monsteraction();

        output.type = "summon";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.other_condition = condition;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.output_id = mon_id;
        output.output_min = mon_mincount;
        output.output_max = mon_maxcount;
        // Adding here assumes a new monsteraction already holds a non-null output_type list;
        // otherwise this line would throw. The destination is always element 0.
        output.output_type.Add(summon_destination);
        // The two markers are added only when the matching flag is false. For example,
        // allowed_if_ally = true with allowed_if_arenachallenge = false gives [destination,
        // "not_in_arena"]. Readers should therefore search the list for markers rather than expect
        // fixed positions after element 0.
        if (allowed_if_ally == false) { output.output_type.Add("not_as_ally"); }
        if (allowed_if_arenachallenge == false) { output.output_type.Add("not_in_arena"); }
        output.action_limit = max_in_fight_ever;


        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;



        output.soundid = soundid;
        output.actiontext = narrative;

        return output;
    }

    /// <summary>
    /// Builds a "debuff enemies" action. target becomes output_type[0], range_max goes into
    /// dam_range_max, the duration range into output_min/output_max, and the effects into damages
    /// through create_list. The effects are added last, after the recharge fields, which has no
    /// effect on the result.
    /// </summary>
    monsteraction new_DEBUFFENEMIES_action(int mindist, int maxdist, string condition, int manareq, int chance, int timecost, string target, int range_max, int duration_min, int duration_max, string debuff_displayname, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative, params string[] effectlist)
    {
        monsteraction output = new monsteraction();

        output.type = "debuff enemies";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.other_condition = condition;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.output_type.Add(target);
        output.output_min = duration_min;
        output.output_max = duration_max;
        output.target_condition_displaytext = debuff_displayname;
        output.dam_range_max = range_max;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.damages = create_list(effectlist);

        output.soundid = soundid;
        output.actiontext = narrative;

        return output;
    }

    /// <summary>
    /// Builds a group heal whose type depends on also_self. The heal amount range goes into
    /// output_min/output_max and the reach into dam_range_max. Each cleansing flag adds its own
    /// marker.
    /// </summary>
    monsteraction new_HEALALLOTHER_action(int mindist, int maxdist, string condition, int manareq, int chance, int timecost, int heal_min, int heal_max, bool also_self, bool heal_bleed, bool heal_poison, int heal_max_range, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative)
    {
        monsteraction output = new monsteraction();
        string spelltype = "heal all other";
        // also_self = true changes the type to "heal all"; otherwise it stays "heal all other".
        // Code that dispatches on type must handle both strings.
        if (also_self) { spelltype = "heal all"; }


        output.type = spelltype;
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.other_condition = condition;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.output_min = heal_min;
        output.output_max = heal_max;
        output.dam_range_max = heal_max_range;
        // The markers are added in a fixed order, bleeding before poison. Both flags true gives
        // ["heal bleeding", "heal poison"], and both false leaves output_type empty.
        if (heal_bleed == true) { output.output_type.Add("heal bleeding"); }
        if (heal_poison == true) { output.output_type.Add("heal poison"); }


        output.soundid = soundid;
        output.actiontext = narrative;


        return output;

    }

    /// <summary>
    /// Same layout as the group heal, but the type is fixed at "heal other" and there is no
    /// also_self choice. heal_max_range is still stored in dam_range_max, and the cleansing markers
    /// follow the same bleeding-then-poison order.
    /// </summary>
    monsteraction new_HEALOTHER_action(int mindist, int maxdist, string condition, int manareq, int chance, int timecost, int heal_min, int heal_max, bool heal_bleed, bool heal_poison, int heal_max_range, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative)
    {
        monsteraction output = new monsteraction();
        string spelltype = "heal other";


        output.type = spelltype;
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.other_condition = condition;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.output_min = heal_min;
        output.output_max = heal_max;
        output.dam_range_max = heal_max_range;
        if (heal_bleed == true) { output.output_type.Add("heal bleeding"); }
        if (heal_poison == true) { output.output_type.Add("heal poison"); }

        output.soundid = soundid;
        output.actiontext = narrative;


        return output;

    }



    /// <summary>
    /// Self heal: the type is fixed at "heal self" and there is no range parameter, so
    /// dam_range_max is not assigned and keeps whatever a new monsteraction holds. The heal range
    /// and cleansing markers are stored as in the other heal builders.
    /// </summary>
    monsteraction new_HEALSELF_action(int mindist, int maxdist, string condition, int manareq, int chance, int timecost, int heal_min, int heal_max, bool heal_bleed, bool heal_poison, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative)
    {
        monsteraction output = new monsteraction();
        string spelltype = "heal self";


        output.type = spelltype;
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.other_condition = condition;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.output_min = heal_min;
        output.output_max = heal_max;
        if (heal_bleed == true) { output.output_type.Add("heal bleeding"); }
        if (heal_poison == true) { output.output_type.Add("heal poison"); }


        output.soundid = soundid;
        output.actiontext = narrative;


        return output;

    }


    /// <summary>
    /// Builds a "dispel holychant" action whose condition is fixed at "holychant active", so
    /// callers cannot pass their own condition. Only the distance window, cost, chance, time cost,
    /// recharge, sound and text are taken from the arguments.
    /// </summary>
    monsteraction new_DISPEL_HOLYCHANT_action(int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative)
    {

        monsteraction output = new monsteraction();

        output.type = "dispel holychant";
        output.other_condition = "holychant active";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;


        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;



        output.soundid = soundid;
        output.actiontext = narrative;

        return output;
    }

    /// <summary>
    /// Builds a "tell" action with condition "none" and no output, damage or range. Its effect
    /// comes only from the narrative text and sound, gated by the usual distance, mana, chance and
    /// recharge values.
    /// </summary>
    monsteraction new_TELL_action(int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative)
    {

        monsteraction output = new monsteraction();

        output.type = "tell";
        output.other_condition = "none";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;


        output.soundid = soundid;
        output.actiontext = narrative;

        return output;
    }


    /// <summary>
    /// Builds a "die" action. There is no narrative parameter: actiontext is forced to an empty
    /// string. The only type-specific option is show_skull, stored in show_a_skull.
    /// </summary>
    monsteraction new_DIE_action(int mindist, int maxdist, int mana_req, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,
        string soundid, bool show_skull)
    {
        monsteraction output = new monsteraction();

        output.type = "die";
        output.other_condition = "none";
        output.mana_required = mana_req;
        output.actiontext = String.Empty;

        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.soundid = soundid;


        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;


        output.show_a_skull = show_skull;



        return output;

    }


    /// <summary>
    /// Builds a "ball" attack. Accuracy, the line-of-sight flag, the impact-display flag and the
    /// damage radius around the ball centre are stored directly. The optimal-tile flag and the
    /// visual effect are encoded as strings in output_type, and the damage entries go into damages.
    /// </summary>
    monsteraction new_BALL_action(int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, bool lineofsight_needed, bool playerimpactshown, int max_dam_range_from_ballcentre, bool always_hit_optimal_tile, string visual_and_arena_FX,

        string soundid, string narrative, params string[] damagelist)
    {
        monsteraction output = new monsteraction();

        output.type = "ball";
        output.other_condition = "none";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.lineofsightneeded = lineofsight_needed;
        output.playerimpactshown = playerimpactshown;
        output.dam_range_max = max_dam_range_from_ballcentre;

        // Concatenating a bool uses its "True"/"False" text, so element 0 is always "hit optimal
        // tile:True" or "hit optimal tile:False". Readers must parse this prefixed form.
        output.output_type.Add("hit optimal tile:" + always_hit_optimal_tile);
        // The effect name is added as element 1 only when it is not empty, so output_type may have
        // one or two entries. A null effect name would throw here, because Equals is called on it.
        if (visual_and_arena_FX.Equals(string.Empty) == false) { output.output_type.Add(visual_and_arena_FX); }

        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;

        return output;

    }

    /// <summary>
    /// Builds a "blast" attack with condition "none". Unlike the ball builder, it has no
    /// optimal-tile flag and adds visual_and_arena_FX unconditionally. An empty effect name
    /// therefore still becomes output_type[0].
    /// </summary>
    monsteraction new_BLAST_action(
        int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, bool lineofsight_needed, bool playerimpactshown, int max_dam_range,

        string visual_and_arena_FX,

        string soundid, string narrative, params string[] damagelist)
    {
        monsteraction output = new monsteraction();

        output.type = "blast";
        output.other_condition = "none";
        output.output_type.Add(visual_and_arena_FX);

        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.lineofsightneeded = lineofsight_needed;
        output.playerimpactshown = playerimpactshown;
        output.dam_range_max = max_dam_range;

        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;

        return output;

    }

    /// <summary>
    /// Produces the same "blast" type as the unconditioned builder, so the two can be told apart
    /// only by other_condition. Every other field is filled the same way, including the
    /// unconditional effect entry in output_type.
    /// </summary>
    monsteraction new_BLASTWITHCONDITION_action(int mindist, int maxdist, string condition, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, bool lineofsight_needed, bool playerimpactshown, int max_dam_range,

        string visual_and_arena_FX,

        string soundid, string narrative, params string[] damagelist)
    {
        monsteraction output = new monsteraction();

        output.type = "blast";
        // Prefixing string.Empty turns a null condition into "" instead of storing null. Any other
        // string is stored unchanged.
        output.other_condition = string.Empty + condition;
        output.output_type.Add(visual_and_arena_FX);

        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.lineofsightneeded = lineofsight_needed;
        output.playerimpactshown = playerimpactshown;
        output.dam_range_max = max_dam_range;

        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;

        return output;

    }


    /// <summary>
    /// Builds a "teleport player" action. The target argument is stored in other_condition, not in
    /// output_type, and is passed last after the narrative. Prefixing string.Empty converts a null
    /// target to "".
    /// </summary>
    monsteraction new_TELEPORTPLAYER_action(int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        string soundid, string narrative, string target)
    {
        monsteraction output = new monsteraction();

        output.type = "teleport player";
        output.other_condition = string.Empty + target;
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.soundid = soundid;
        output.actiontext = narrative;

        return output;

    }




    /// <summary>
    /// Builds a plain "shoot" action with condition "none". Unlike the area attacks, it sets
    /// accuracy but not line of sight, impact display or damage range. Those fields keep their
    /// defaults.
    /// </summary>
    monsteraction new_SHOOT_action(int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, string soundid, string narrative, params string[] damagelist)
    {
        monsteraction output = new monsteraction();

        output.type = "shoot";
        output.other_condition = "none";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;


        return output;
    }

    /// <summary>
    /// Same result as the plain shoot builder except that the caller's condition is stored. Note
    /// that condition is the first parameter here, not third as in some other builders. It is
    /// assigned directly, so a null condition stays null.
    /// </summary>
    monsteraction new_SHOOT_action_with_condition(string condition, int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, string soundid, string narrative, params string[] damagelist)
    {
        monsteraction output = new monsteraction();

        output.type = "shoot";
        output.other_condition = condition;
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;


        return output;
    }
    /// <summary>
    /// Builds a "targeted shoot" action. The target string goes into other_condition, with null
    /// becoming "". target comes just before the damage list, so it must be passed before the
    /// trailing damage entries.
    /// </summary>
    monsteraction new_TARGETED_SHOOT_action(int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, string soundid, string narrative, string target, params string[] damagelist)
    {
        monsteraction output = new monsteraction();

        output.type = "targeted shoot";
        output.other_condition = string.Empty + target;
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;
        // The damage range is tied to the upper distance bound. For example, maxdist 6 gives
        // dam_range_max 6, so changing the distance window also changes the range.
        output.dam_range_max = maxdist;

        return output;
    }
    /// <summary>
    /// The melee builders all use the type "melee" and differ only in other_condition: "none",
    /// "flanked target", "flanked identical target", "double flanked identical target", or a
    /// caller-supplied string. This one stores "flanked target". Code that reads melee actions must
    /// branch on the condition text.
    /// </summary>
    monsteraction new_MELEE_FLANKED_action(int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, string soundid, string narrative, params string[] damagelist)
    {
        monsteraction output = new monsteraction();


        output.type = "melee";
        output.other_condition = "flanked target";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;


        return output;
    }

    /// <summary>
    /// Melee variant whose condition is the fixed text "flanked identical target". All other fields
    /// follow the plain melee layout.
    /// </summary>
    monsteraction new_MELEE_MIRRORFLANKED_action(int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, string soundid, string narrative, params string[] damagelist)
    {
        monsteraction output = new monsteraction();


        output.type = "melee";
        output.other_condition = "flanked identical target";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;


        return output;
    }

    /// <summary>
    /// Melee variant with the fixed condition "double flanked identical target". It differs from
    /// the single mirror version only in that string.
    /// </summary>
    monsteraction new_MELEE_DOUBLEMIRRORFLANKED_action(int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, string soundid, string narrative, params string[] damagelist)
    {
        monsteraction output = new monsteraction();


        output.type = "melee";
        output.other_condition = "double flanked identical target";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;


        return output;
    }

    /// <summary>
    /// Basic melee with condition "none": accuracy, damage entries, costs, recharge, sound and
    /// text, and no range or line-of-sight fields.
    /// </summary>
    monsteraction new_MELEE_action(int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, string soundid, string narrative, params string[] damagelist)
    {
        monsteraction output = new monsteraction();


        output.type = "melee";
        output.other_condition = "none";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;


        return output;
    }

    /// <summary>
    /// Melee whose condition comes from the first parameter and is stored as given, with no
    /// null-to-empty conversion, unlike the builders that prefix string.Empty.
    /// </summary>
    monsteraction new_MELEE_action_with_condition(string condition, int mindist, int maxdist, int manareq, int chance, int timecost, int rech_need, int rech_startmin, int rech_startmax,

        int accuracy, string soundid, string narrative, params string[] damagelist)
    {
        monsteraction output = new monsteraction();


        output.type = "melee";
        output.other_condition = condition;
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;

        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.accuracy = accuracy;
        output.damages = create_list(damagelist);

        output.soundid = soundid;
        output.actiontext = narrative;


        return output;
    }

    /// <summary>
    /// Builds a "retreat" action. Unlike most builders, chance and timecost come before manareq, so
    /// positional calls must follow this order. The minimum distance after retreating is stored in
    /// output_id and the movement reach range in output_min/output_max.
    /// </summary>
    monsteraction new_RETREAT_action(int mindist, int maxdist, int mindistance_afterwards, string condition, int chance, int timecost, int manareq, int reach_min, int reach_max, bool teleport_particle_effect, int rech_need, int rech_startmin, int rech_startmax, string soundid, string atext_if_notempty)
    {
        monsteraction output = new monsteraction();


        output.type = "retreat";
        // The narrative is optional. Prefixing string.Empty makes a null argument an empty
        // actiontext instead of null.
        output.actiontext = string.Empty + atext_if_notempty;

        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.other_condition = condition;
        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.output_min = reach_min;
        output.output_max = reach_max;
        // The teleport flag is stored as its text form, "True" or "False", as the only output_type
        // entry.
        output.output_type.Add(string.Empty + teleport_particle_effect);
        output.output_id = mindistance_afterwards;

        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.mana_required = manareq;

        output.soundid = soundid;

        return output;
    }







    /// <summary>
    /// Builds a "buff all" action. It stores the same duration, label and effect list as the self
    /// buff, plus two extras: special_level_if_any in output_id, and added_debuff as
    /// output_type[0]. added_debuff is appended even when empty, so the list always has exactly one
    /// entry.
    /// </summary>
    monsteraction new_BUFFALL_action(int mindist, int maxdist, string condition, int manareq, int chance, int timecost, int duration_min, int duration_max, string buff_displayname, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative, string added_debuff, int special_level_if_any, params string[] effectlist)
    {
        monsteraction output = new monsteraction();

        output.type = "buff all";
        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.other_condition = condition;
        output.mana_required = manareq;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.target_condition_displaytext = buff_displayname;
        output.output_min = duration_min;
        output.output_max = duration_max;
        output.output_id = special_level_if_any;
        output.output_type.Add(added_debuff);
        output.damages = create_list(effectlist);


        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;



        output.soundid = soundid;
        output.actiontext = narrative;

        return output;
    }

    /// <summary>
    /// Builds a "jump" action with condition "none". Like retreat, it takes chance, timecost and
    /// manareq in that order. The reach range goes into output_min/output_max, and two flags are
    /// written as "True"/"False" text.
    /// </summary>
    monsteraction new_JUMP_action(int mindist, int maxdist, int chance, int timecost, int manareq, int reach_min, int reach_max, bool teleport_particle_effect, bool dust_effect, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative)
    {
        monsteraction output = new monsteraction();


        output.type = "jump";
        output.other_condition = "none";
        output.actiontext = string.Empty + narrative;

        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;


        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.output_min = reach_min;
        output.output_max = reach_max;
        // The order is fixed: element 0 is the teleport-effect flag and element 1 is the
        // dust-effect flag. Swapping these two Add calls would swap their meaning for any reader
        // that indexes the list.
        output.output_type.Add(string.Empty + teleport_particle_effect);
        output.output_type.Add(string.Empty + dust_effect);

        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.mana_required = manareq;

        output.soundid = soundid;

        return output;
    }

    /// <summary>
    /// Identical to the plain jump builder, including the two-entry flag layout in output_type. The
    /// only difference is that other_condition is "adjacent" instead of "none".
    /// </summary>
    monsteraction new_JUMP_ADJACENT_action(int mindist, int maxdist, int chance, int timecost, int manareq, int reach_min, int reach_max, bool teleport_particle_effect, bool dust_effect, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative)
    {
        monsteraction output = new monsteraction();


        output.type = "jump";
        output.other_condition = "adjacent";
        output.actiontext = string.Empty + narrative;

        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;


        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.output_min = reach_min;
        output.output_max = reach_max;
        output.output_type.Add(string.Empty + teleport_particle_effect);
        output.output_type.Add(string.Empty + dust_effect);

        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.mana_required = manareq;

        output.soundid = soundid;

        return output;
    }






    /// <summary>
    /// Builds a "fly" action with condition "withplayer". It reuses the jump layout: reach in
    /// output_min/output_max and the teleport and dust flags as text at output_type[0] and [1].
    /// </summary>
    monsteraction new_FLY_WITH_PLAYER_action(int mindist, int maxdist, int chance, int timecost, int manareq, int reach_min, int reach_max, bool teleport_particle_effect, bool dust_effect, int rech_need, int rech_startmin, int rech_startmax, string soundid, string narrative)
    {
        monsteraction output = new monsteraction();


        output.type = "fly";
        output.other_condition = "withplayer";
        output.actiontext = string.Empty + narrative;

        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.recharge_needed = rech_need;
        output.recharge_start_at_fightcommence_min = rech_startmin;
        output.recharge_start_at_fightcommence_max = rech_startmax;

        output.output_min = reach_min;
        output.output_max = reach_max;
        output.output_type.Add(string.Empty + teleport_particle_effect);
        output.output_type.Add(string.Empty + dust_effect);

        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.mana_required = manareq;

        output.soundid = soundid;

        return output;
    }

    /// <summary>
    /// Builds a "move randomly" action with condition "placetomove". Mana and all three recharge
    /// values are fixed at 0 and the text is empty, so callers supply only the distance window,
    /// chance, time cost and sound.
    /// </summary>
    monsteraction new_MOVERANDOM_action(int mindist, int maxdist, int chance, int timecost, string soundid)
    {
        monsteraction output = new monsteraction();

        output.type = "move randomly";
        output.other_condition = "placetomove";
        output.mana_required = 0;
        output.recharge_needed = 0;
        output.recharge_start_at_fightcommence_min = 0;
        output.recharge_start_at_fightcommence_max = 0;
        output.actiontext = String.Empty;

        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.soundid = soundid;

        return output;
    }

    /// <summary>
    /// Same fixed zero costs, zero recharge and empty text as the random move builder, but with
    /// type "advance". The condition is also "placetomove".
    /// </summary>
    monsteraction new_ADVANCE_action(int mindist, int maxdist, int chance, int timecost, string soundid)
    {
        monsteraction output = new monsteraction();

        output.type = "advance";
        output.other_condition = "placetomove";
        output.mana_required = 0;
        output.recharge_needed = 0;
        output.recharge_start_at_fightcommence_min = 0;
        output.recharge_start_at_fightcommence_max = 0;
        output.actiontext = String.Empty;

        output.distance_to_any_enemy_min = mindist;
        output.distance_to_any_enemy_max = maxdist;
        output.chance_if_possible = chance;
        output.timecost_relevant_to_basespeed = timecost;
        output.soundid = soundid;

        return output;
    }




    /// <summary>
    /// Returns a new list holding two monsterdetail entries, each built from one (int, string,
    /// bool) triple, in argument order: the first triple then the second. The parameter names jump
    /// from k1 to k4, but only the order of the arguments decides the list order.
    /// </summary>
    public List<monsterdetail> define_2_attributes(int k1, string d1, bool str1, int k4, string d4, bool str4)
    {

        List<monsterdetail> output = new List<monsterdetail>();
        output.Add(new monsterdetail(k1, d1, str1));
        output.Add(new monsterdetail(k4, d4, str4));

        return output;
    }
    /// <summary>
    /// Returns a new list of three monsterdetail entries, one per (int, string, bool) triple, kept
    /// in argument order.
    /// </summary>
    public List<monsterdetail> define_3_attributes(int k1, string d1, bool str1, int k2, string d2, bool str2, int k3, string d3, bool str3)
    {
        List<monsterdetail> output = new List<monsterdetail>();
        output.Add(new monsterdetail(k1, d1, str1));
        output.Add(new monsterdetail(k2, d2, str2));
        output.Add(new monsterdetail(k3, d3, str3));

        return output;
    }
    /// <summary>
    /// Returns a new list of four monsterdetail entries in argument order. Callers needing another
    /// count must use a different helper or build the list directly.
    /// </summary>
    public List<monsterdetail> define_4_attributes(int k1, string d1, bool str1, int k2, string d2, bool str2, int k3, string d3, bool str3, int k4, string d4, bool str4)
    {

        List<monsterdetail> output = new List<monsterdetail>();
        output.Add(new monsterdetail(k1, d1, str1));
        output.Add(new monsterdetail(k2, d2, str2));
        output.Add(new monsterdetail(k3, d3, str3));
        output.Add(new monsterdetail(k4, d4, str4));

        return output;
    }








}
