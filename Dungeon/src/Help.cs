/*
 * Serves the game's in-app help as a graph of pages. The EHelpTopic indexer maps each topic id to
 * a freshly built HelpTopic that holds a title, body text and a list of linked topic ids. A help
 * screen can start at EHelpTopic.Home and resolve each Links entry through the same indexer, so
 * pages are made on demand rather than stored. Many pages link back to the page that links to
 * them, so the graph has cycles and a walker must not assume it is a tree. An id with no case in
 * the switch makes the getter throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dungeon
{
    /// <summary>
    /// Implements IDictionary&lt;EHelpTopic, HelpTopic&gt; so callers can index it like a map, yet
    /// it declares no fields and holds no entries. All help content lives in the indexer getter
    /// below.
    /// </summary>
    public class Help : IDictionary<EHelpTopic, HelpTopic>
    {
        public void Add(EHelpTopic key, HelpTopic value)
        {
            throw new NotImplementedException();
        }

        public bool ContainsKey(EHelpTopic key)
        {
            throw new NotImplementedException();
        }

        public ICollection<EHelpTopic> Keys
        {
            get { throw new NotImplementedException(); }
        }

        public bool Remove(EHelpTopic key)
        {
            throw new NotImplementedException();
        }

        public bool TryGetValue(EHelpTopic key, out HelpTopic value)
        {
            throw new NotImplementedException();
        }

        public ICollection<HelpTopic> Values
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The read path that turns a topic id into displayable content. Each call runs the switch
        /// again and returns a new HelpTopic with its own new Links list. A caller that edits the
        /// returned object or list changes nothing that later lookups see, and two lookups of the
        /// same key never return the same instance.
        /// </summary>
        public HelpTopic this[EHelpTopic key]
        {
            get
            {
                // There is one case per supported topic, and each returns at once, so cases never
                // fall through and their order does not change any result. A new EHelpTopic value
                // needs a matching case here; without one, the lookup leaves the switch and
                // reaches the throw at the end.
                switch (key)
                {
                    // The root of the help graph. Its eleven links name the top-level sections
                    // from Objective through About, and the list keeps them in exactly the order
                    // written. The body is three concatenated pieces joined with single \n breaks,
                    // the middle piece giving a blank line.
                    case EHelpTopic.Home:
                        return new HelpTopic()
                        {
                            Title = "Help",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Objective,
                                EHelpTopic.Classes,
                                EHelpTopic.Load_Save_Lives,
                                EHelpTopic.Commands,
                                EHelpTopic.Items,
                                EHelpTopic.Features,
                                EHelpTopic.Attributes,
                                EHelpTopic.StatusBar,
                                EHelpTopic.Enemy_Stats,
                                EHelpTopic.Buffs,
                                EHelpTopic.About,
                            },
                            Text =
"Dungeon of Solsavex is Rogue-like turn based dungeon crawler.  Every game is different, sometimes you will get lucky.  Other times -- not so much.\n" +
"\n" +
"More Help coming soon!"
                        };

                    // A hub for the command pages, with eleven links. None of those eleven pages
                    // lists Commands in its own Links, so moving back up from any of them depends
                    // on how the caller tracks where it came from. The text is one verbatim string
                    // with no line breaks.
                    case EHelpTopic.Commands:
                        return new HelpTopic()
                        {
                            Title = "Commands",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.MoveCommand,
                                EHelpTopic.LootCommand,
                                EHelpTopic.RestCommand,
                                EHelpTopic.StairsCommand,
                                EHelpTopic.Inventory,
                                EHelpTopic.WhatisCommand,
                                EHelpTopic.ThrowingItems,
                                EHelpTopic.FireCommand,
                                EHelpTopic.ZappingWands,
                                EHelpTopic.Eating,
                                EHelpTopic.Spells,
                            },
                            Text =
@"Simply tap on an adjacent square to move to that square.  Or tap on an adjacent monster to attack it.  Hit the loot command to pickup items on your current square."
                        };

                    // A leaf page reached from Home. Its empty Links list gives it no onward
                    // links, and its two sentences-groups are joined by a single \n.
                    case EHelpTopic.Objective:
                        return new HelpTopic()
                        {
                            Title = "Objective",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
"Lord Solsavex has been looting, pillaging and raping the honest people of Rend.  You have been tasked with entering Solsavex's dungeon to seek out Lord Solsavex, and destroy him.  You will find Lord Solsavex on the bottom level of the dungeon, but will have to use your wits and discover many things about the dungeon to get that far.\n" +
"Once you kill Lord Solsavex, you will need to escape back out of the dungeon."
                        };

                    // A leaf page reached from Home. In this verbatim @-string, each doubled quote
                    // pair around the word cheat is C# escaping and shows as one double quote on
                    // screen.
                    case EHelpTopic.Load_Save_Lives:
                        return new HelpTopic()
                        {
                            Title = "Load/Save/Lives",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"There are no lives in Dungeon of Solsavex.  When you die you die.  There is no save/load game in the normal sense.  The game will save your current progress automatically when you switch to another app, and you can resume that game when you return.  But you cannot ""cheat"" by saving and reloading the same game over and over again."
                        };

                    // A branch page linked from Home and from WhatisCommand. It points to
                    // WhatisCommand and to three detail pages, MoveSpeed, AttackTypes and
                    // MonsterMagicResistance, and each of those links straight back here. This
                    // forms small two-way cycles, for example Enemy_Stats to WhatisCommand and
                    // back again.
                    case EHelpTopic.Enemy_Stats:
                        return new HelpTopic()
                        {
                            Title = "Enemy Stats",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.WhatisCommand,
                                EHelpTopic.MoveSpeed,
                                EHelpTopic.AttackTypes,
                                EHelpTopic.MonsterMagicResistance,
                            },
                            Text =
@"Using the What Is comand you can gain valuable information about an enemy."
                        };

                    // A detail page whose only link returns to Enemy_Stats. Among these cases,
                    // Enemy_Stats is also the only page that links here. The 6-versus-12 speed
                    // comparison exists only as prose; no speed is computed in this code.
                    case EHelpTopic.MoveSpeed:
                        return new HelpTopic()
                        {
                            Title = "Move Speed",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Enemy_Stats,
                            },
                            Text =
@"Move speed determines how often a player/enemy will get to take a turn.  Normal move speed is 12.  If something has a move speed of 6, it will get to move half as often as someone with a move speed of 12.  Some items may modify move speeds."
                        };

                    // Another Enemy_Stats detail page, with a single back link. The dice notation
                    // and the worked dagger example live only in the text, so a change to how
                    // damage is rolled elsewhere is not reflected here automatically.
                    case EHelpTopic.AttackTypes:
                        return new HelpTopic()
                        {
                            Title = "Attack Types",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Enemy_Stats,
                            },
                            Text =
@"There are numerous attack types.  Attacks are generally described by a type and amount.  Usually the amount of damage done by an attack is described by a DX, which indicates the damage will be equal to the dice roll of a dice with X sides.  So an attack ""D6 damage"" will do 1-6 damage.  This may be further reduced by armor.  A weapon attack will cause damage equal to the amount of damage the weapon does in addition to the amount described in the attack.  D4 Weapon when the enemy has a dagger as a weapon will deal D4 (for the attack) + D3 (from the dagger) damage. "
                        };

                    // The title reads Magic Resistance although the id is MonsterMagicResistance;
                    // lookups go by the id only. The page is reached only from Enemy_Stats and
                    // links back to it.
                    case EHelpTopic.MonsterMagicResistance:
                        return new HelpTopic()
                        {
                            Title = "Magic Resistance",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Enemy_Stats,
                            },
                            Text =
@"Enemies have a magic resistance value.  This number determines the rough percentage of time that an enemy will resist a magical attack.  For magical damage resisting the attack will generally reduce the damage by half.  Resisting magic will also cause various magical affects to be countered."
                        };

                    // A leaf page linked from Commands. The body is a single verbatim string with
                    // no line breaks.
                    case EHelpTopic.MoveCommand:
                        return new HelpTopic()
                        {
                            Title = "Move Command",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"If you wish to move farther than one square double tap on a square and you will attempt to move to that square.  You will stop moving if something blocks you, or you see something to make you stop moving."
                        };

                    // A leaf page linked only from Commands. ThrowingItems, ZappingWands and
                    // Eating describe using items from the inventory, but none of them lists
                    // Inventory in its Links.
                    case EHelpTopic.Inventory:
                        return new HelpTopic()
                        {
                            Title = "Inventory",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"You can access your inventory to put on and take off armor, wield weapons, and use items."
                        };

                    // A leaf page linked from Commands. The 50-turn figure and the stop conditions
                    // exist only as text here, so a change to resting elsewhere has to be copied
                    // into this string by hand.
                    case EHelpTopic.RestCommand:
                        return new HelpTopic()
                        {
                            Title = "Rest Command",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Hitting rest will make you rest for 50 turns, allowing you to regain health.  You slowly regain health, even if you do not rest.  But it can be useful to slow down.  You will stop resting if your health is restored to full, a monster moves within your sight, or your status changes."
                        };

                    // A leaf page linked from Commands, with a one-sentence verbatim body.
                    case EHelpTopic.LootCommand:
                        return new HelpTopic()
                        {
                            Title = "Loot Command",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Picks up all the items in the current square, and places them in your inventory."
                        };

                    // Linked from both Commands and Stairs, so two routes lead to this one page.
                    // Its own Links list is empty. The title is the plural Stairs Commands, while
                    // the id is StairsCommand.
                    case EHelpTopic.StairsCommand:
                        return new HelpTopic()
                        {
                            Title = "Stairs Commands",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"The downstairs and upstairs commands move you to the previous and next level of the dungeon.  These only work when you are standing on the appropriate stairs."
                        };

                    // Linked from Commands and Enemy_Stats, and it links back to Enemy_Stats. A
                    // path from Commands to WhatisCommand to Enemy_Stats and back to WhatisCommand
                    // can therefore loop without end if a walker does not track visited ids.
                    case EHelpTopic.WhatisCommand:
                        return new HelpTopic()
                        {
                            Title = "What is command",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Enemy_Stats,
                            },
                            Text =
@"When you encounter a new monster, it can be useful to find out what it is before you engage it.  To use the what is command, tap on the command, then tap on a monster, or press and hold on a monster / item to get more information about it."
                        };

                    // Points on to FireCommand, which covers the shortcut for repeated throws. Its
                    // paragraphs are separated with \n, unlike the \r\n that Eating, Classes, the
                    // class pages and Blind use, so whatever renders Text should accept both
                    // line-ending forms.
                    case EHelpTopic.ThrowingItems:
                        return new HelpTopic()
                        {
                            Title = "Throwing items",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.FireCommand,
                            },
                            Text =
"Sometimes it is better to fight from afar.  You can throw items in 8 directions.  To throw an item, select the item in your inventory then select throw.  You will then need to select a direction by tapping on a square located adjacent to your location.\n" +
"\n" +
"Arrows will be fired instead of thrown if you have a bow."
                        };

                    // Reached from Commands, ThrowingItems and ZappingWands, and it is a leaf with
                    // no onward links. Of all the cases here, this page has the most incoming
                    // links that are not back links.
                    case EHelpTopic.FireCommand:
                        return new HelpTopic()
                        {
                            Title = "Fire Command",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"The fire command allows quick access to fire arrows, throw daggers, or zap wands.  To use the fire command, you have to first ready an item, which marks it to be used by the fire command.  For example, you can select a stack of daggers in your inventory then select ready.  Now when you use the fire command it will throw one of those daggers.  Selecting ready on an item stops any previous item from being ready."
                        };

                    // Linked from Commands and from Wands. Its one link leads to FireCommand,
                    // which describes zapping through the ready-and-fire shortcut.
                    case EHelpTopic.ZappingWands:
                        return new HelpTopic()
                        {
                            Title = "Zapping Wands",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.FireCommand,
                            },
                            Text =
@"During your adventures you are likely to come across a wand or two.  These powerful items have a limited number of changes.  To zap a wand, select the wand in your inventory then select zap.  You will then need to select a direction by tapping on a square located adjacent to your location.  You may also select yourself to zap the wand at yourself."
                        };

                    // A leaf page linked from Commands. The body is six concatenated pieces that
                    // use \r\n, and the two lone \r\n pieces produce blank lines between
                    // paragraphs.
                    case EHelpTopic.Eating:
                        return new HelpTopic()
                        {
                            Title = "Eating",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
"You are going to spend a lot of time in the dungeon.  Unfortunately, you were not able to pack much in the way of food for your adventure.  Picky eaters will likely not find enough food to survive, and you will likely have to eat some gross things.  But some caution is advised.\r\n" +
"You can either eat food from your intentory by selecting it, then selecting eat.  Or directly from the ground by selecting eat directly.\r\n" +
"\r\n" +
"You should only eat fresh corpses -- as rotten meat is generally bad news. (Undead corpses are always rotten as that meat has already been dead for too long)\r\n" +
"\r\n" +
"Food poisoning can be cured using a unicorn horn, potions of Extra/Full healing, or the Cure Illness spell."
                        };

                    // A leaf page linked only from Commands. SpellBooks, Intellect and Wisdom
                    // mention spells but do not link here, so this page is reachable only through
                    // Home, then Commands, then Spells.
                    case EHelpTopic.Spells:
                        return new HelpTopic()
                        {
                            Title = "Spells",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"You may discover ancient texts that will teach you various spells.  If you are wise and intelligent you should be able to learn the spells by reading these texts.  Depending on your class you may have difficulty successfully casting spells, especially if you are wearing lots of metal.  Higher level spells will require more experience and wisdom to cast.  It helps to practice the low level spells to become more skilled in a certain kind of spell to help you cast the higher level spells."
                        };

                    // A section hub from Home that lists seven item kinds. Of its targets, only
                    // Potions and Wands have onward links, to WaterPotions and ZappingWands. None
                    // of the seven lists Items in its own Links.
                    case EHelpTopic.Items:
                        return new HelpTopic()
                        {
                            Title = "Items",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Gold,
                                EHelpTopic.Weapons,
                                EHelpTopic.Armor,
                                EHelpTopic.Scrolls,
                                EHelpTopic.Potions,
                                EHelpTopic.SpellBooks,
                                EHelpTopic.Wands,
                            },
                            Text =
@""
                        };

                    // A leaf page under Items, with a single verbatim sentence pair.
                    case EHelpTopic.Gold:
                        return new HelpTopic()
                        {
                            Title = "Gold",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Gold is added to your total score when you die.  It is also used to purchase things from shops."
                        };

                    // A leaf page under Items. The -1 per erosion level rule is stated only in
                    // text; this code applies no weapon math.
                    case EHelpTopic.Weapons:
                        return new HelpTopic()
                        {
                            Title = "Weapons",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Weapons have two attack values.  One is used on larger monsters, the other on smaller monsters.  An attack of D4 Physical means that it will do damage equal to a single roll of a four sided dice.  The hit bonus increases the chance that you will hit with the weapon.  The current enchantment value of the weapon also increases the hit chance.  As you become more skilled at a weapon, you have a greater chance to hit with that weapon. Erosion causes the weapon to do less damage. (-1 per erosion level)."
                        };

                    // A leaf page under Items about armor as an item. It is separate from
                    // ArmorClass, which sits under StatusBar; neither page links to the other.
                    case EHelpTopic.Armor:
                        return new HelpTopic()
                        {
                            Title = "Armor",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Armor generally increases your armor class. The higher your armor class the less damage you take from physical attacks.  The base armor class of an item is how much armor it provides when it is enchanted to zero.  Each enchantment level provides an additional armor class point per exchantment level.  Erosion decreases the amount of protection provided."
                        };

                    // A leaf page under Items, with a single verbatim body and no links.
                    case EHelpTopic.Scrolls:
                        return new HelpTopic()
                        {
                            Title = "Scrolls",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Scrolls disappear when read, but can have powerful affects.  Reading unidentified scrolls can be dangerous.  Looking at the price of scrolls within a shop can help you guess unidentified scrolls.  Scrolls appearence are randomized each game, so you must rediscover which scroll is which.  Scrolls generally have different affects when blessed vs cursed."
                        };

                    // Links one level deeper to WaterPotions, the only route to that page among
                    // these cases. The fountain behaviour described here is repeated in the
                    // Fountain page's text, so both strings need the same edit if that behaviour
                    // changes.
                    case EHelpTopic.Potions:
                        return new HelpTopic()
                        {
                            Title = "Potions",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.WaterPotions,
                            },
                            Text =
@"Drinking unidentified potions can be dangerous -- uncursed and blessed potions are going to be less dangerous to test. If you have no use for a particular type of potion, try mixing it with other potions using the dip command.  Or you can drop a potion into a fountain to create water.  Blessed potions will become holy water, cursed potions unholy water when dropped into fountains."
                        };

                    // A leaf page reachable only through Potions. That places it three hops from
                    // the root: Home, then Items, then Potions, then WaterPotions.
                    case EHelpTopic.WaterPotions:
                        return new HelpTopic()
                        {
                            Title = "Water",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Water potions are fairly useless, but holy or unholy water can be used to bless and curse items by dipping items into them."
                        };

                    // A leaf page under Items. The displayed title is the single word SpellBooks,
                    // matching the id.
                    case EHelpTopic.SpellBooks:
                        return new HelpTopic()
                        {
                            Title = "SpellBooks",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Spellbooks teach you how to cast spells.  The more advanced the spell the harder it is to read the book.  In addition cursed spellbooks will always confuse you.  Your skill at reading books is based on your intelligence and your experience level."
                        };

                    // Links to ZappingWands, so that page can be reached from here as well as from
                    // Commands.
                    case EHelpTopic.Wands:
                        return new HelpTopic()
                        {
                            Title = "Wands",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.ZappingWands,
                            },
                            Text =
@"Wands have a limited number of charges.  You may not know how many unless you have identified the wand.  Snapping a wand will destroy the wand, and unleash the power of the wand all at once. (Usually not a good idea)"
                        };

                    // A hub from Home with six links, one per attribute page. None of those pages
                    // links back to Attributes.
                    case EHelpTopic.Attributes:
                        return new HelpTopic()
                        {
                            Title = "Attributes",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Strength,
                                EHelpTopic.Dexterity,
                                EHelpTopic.Constitution,
                                EHelpTopic.Intellect,
                                EHelpTopic.Wisdom,
                                EHelpTopic.Charisma,
                            },
                            Text =
@"Attributes affect various game mechanics.  Attributes may be increased through the use of various items in the game.  In addition, periodically the game will perform an excersice check.  At this time if you have excersised an atribute more than you have abused it, that attribute will be increased. You can find out the current value of your attributes by using the what is command on yourself."
                        };

                    // A leaf page under Attributes, with a single verbatim body.
                    case EHelpTopic.Strength:
                        return new HelpTopic()
                        {
                            Title = "Strength",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Strength primarily allows you to carry more before becoming burdened.  It also increases the damage you do in melee combat.  A very low or high strength can also affect melee chance to hit.  You can exercise strength by drinking a potion of full or extra healing.  Or by being stressed/strained from carrying too much."
                        };

                    // A leaf page under Attributes, with a single verbatim body.
                    case EHelpTopic.Dexterity:
                        return new HelpTopic()
                        {
                            Title = "Dexterity",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Dexterity increases your hit chance in both melee and ranged combat.  You can exercise dexterity by reading a scroll of enchant weapon with no weapon wielded, using throwing weapons, drinking a potion of speed, or by casting self haste.  Dexterity is abused by being strained or over stressed."
                        };

                    // A leaf page under Attributes, with a single verbatim body.
                    case EHelpTopic.Constitution:
                        return new HelpTopic()
                        {
                            Title = "Constitution",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Constitution increases your health regeneration rate, and how much additional health you gain when you level up.  It also allows you to carry more before becoming burdened. You exercise constituion simply by being not hungry."
                        };

                    // The id and title are both Intellect, while the text speaks of Intelligence.
                    // Only the id is used as the key.
                    case EHelpTopic.Intellect:
                        return new HelpTopic()
                        {
                            Title = "Intellect",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Intelligence increases your ability to learn spells from spellbooks, and to cast spells."
                        };

                    // A leaf page under Attributes. It covers power regeneration, which ties to
                    // the Power page titled Mana (MP), but there is no link between them.
                    case EHelpTopic.Wisdom:
                        return new HelpTopic()
                        {
                            Title = "Wisdom",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Wisdom increases your power regeneration rate.  You can exercise wisdom by successfuly casting spells."
                        };

                    // A leaf page under Attributes, with a one-sentence body.
                    case EHelpTopic.Charisma:
                        return new HelpTopic()
                        {
                            Title = "Charisma",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Charisma affects the amount that shopkeepers will charge you to buy items from shops."
                        };

                    // A hub from Home. Its text lists each status bar field on its own
                    // \n-separated line. Three of those fields, HP, MP and AC, have their own
                    // pages linked here in the same order. The T, DLvl and Exp lines have no pages
                    // of their own.
                    case EHelpTopic.StatusBar:
                        return new HelpTopic()
                        {
                            Title = "StatusBar",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Health,
                                EHelpTopic.Power,
                                EHelpTopic.ArmorClass,
                            },
                            Text =
"The status bar shows you various pieces of information about your current game state.\n" +
"T: Total number of turns the game has taken\n" +
"DLvl: Depth in the dungeon\n" +
"Exp: Experience level\n" +
"HP: Current and total health\n" +
"MP: Current and total mana\n" +
"AC: Armor class"
                        };

                    // The id is Health and the title is Health (HP), matching the HP line in
                    // StatusBar's text. It is a leaf reached only from StatusBar.
                    case EHelpTopic.Health:
                        return new HelpTopic()
                        {
                            Title = "Health (HP)",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"When your health hits zero, you die.  So you probably should try to keep your health up."
                        };

                    // The id is Power but the title shown is Mana (MP), matching the MP line in
                    // StatusBar's text. Code looking up mana help must use EHelpTopic.Power.
                    case EHelpTopic.Power:
                        return new HelpTopic()
                        {
                            Title = "Mana (MP)",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Mana is used to cast spells.  It is probably of limited use to a fighter.  But essential for a mage."
                        };

                    // A leaf page reached only from StatusBar. It is separate from the Armor item
                    // page under Items.
                    case EHelpTopic.ArmorClass:
                        return new HelpTopic()
                        {
                            Title = "ArmorClass (AC)",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"ArmorClass refers to how much protection from physical damage you have.  The higher the number the better."
                        };

                    // A hub from Home with five dungeon feature pages. Only Stairs continues
                    // onward, to StairsCommand, and none of the five links back here.
                    case EHelpTopic.Features:
                        return new HelpTopic()
                        {
                            Title = "Dungeon Features",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Fountain,
                                EHelpTopic.OrbColumn,
                                EHelpTopic.ShopMarker,
                                EHelpTopic.Web,
                                EHelpTopic.Stairs,
                            },
                            Text =
@""
                        };

                    // A leaf page under Features. Its potion-into-water text repeats the Potions
                    // page's text.
                    case EHelpTopic.Fountain:
                        return new HelpTopic()
                        {
                            Title = "Fountain",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Using the drink fountain command, you are able to drink from a fountain.  The fountain will have a random effect, some good, some bad.  Dropping potions into a fountain will turn them into water.  Blessed potions will become holy water, cursed potions unholy water."
                        };

                    // A leaf page under Features, with a one-sentence body.
                    case EHelpTopic.OrbColumn:
                        return new HelpTopic()
                        {
                            Title = "Orb Column",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Orb columns identify cursed and blessed items for you just by entering the same square as them."
                        };

                    // A leaf page under Features, with a single verbatim body.
                    case EHelpTopic.ShopMarker:
                        return new HelpTopic()
                        {
                            Title = "Shop Marker",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Shop markers are generated outside of shops.  They remain on the map even when you cnanot see the square anymore, which helps you find shops when you return to a previously explored level."
                        };

                    // A leaf page under Features, with a single verbatim body.
                    case EHelpTopic.Web:
                        return new HelpTopic()
                        {
                            Title = "Web",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
@"Webs are generated hidden.  If you step into one you have to force yourself out of it.  The amount of time it takes to escape a web depends on your strenght.  Just attempting to move out of the web will eventually get you out."
                        };

                    // Its single link leads to StairsCommand, which Commands also links to. This
                    // joins the Features and Commands branches of the graph.
                    case EHelpTopic.Stairs:
                        return new HelpTopic()
                        {
                            Title = "Stairs",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.StairsCommand,
                            },
                            Text =
@"Stairs lead to additional dungeon levels.  Generally levels will contain one stairs up and one down.  But some levels may contain additional stairs."
                        };

                    // A leaf page reached from Home. The body is plain concatenated text split
                    // with \n and has no onward links.
                    case EHelpTopic.About:
                        return new HelpTopic()
                        {
                            Title = "About",
                            Links = new List<EHelpTopic>()
                            {
                            },
                            Text =
"Dungeon of Solsavex was started mostly to give me a test bed for learning how to write UI in XAML.  It has taken on a bit of a life of its own since then, including a port to Android.  I hope you enjoy it.\n" +
"\n" +
"If you have any suggestions or bugs you wish to report, please email me at feedback@games.example.\n" +
"\n" +
"A special thanks to my wonderful wife Dana, who continues to play my game and offer feedback -- Dispite the fact that any time she lets me know of some way to exploit the game, I will ensure that the next version doesn't have that exploit\n" +
"\n" +
"Artwork by Jordan Reyes. [http://artist.example/]"
                        };


                    // A hub from Home with five class pages, and each class page links back here,
                    // so navigation between the list and a class works both ways. The class names
                    // in the text appear in the same order as the Links list: Fighter, Mage,
                    // Paladin, Priest, Ranger.
                    case EHelpTopic.Classes:
                        return new HelpTopic()
                        {
                            Title = "Player Classes",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Fighter,
                                EHelpTopic.Mage,
                                EHelpTopic.Paladin,
                                EHelpTopic.Priest,
                                EHelpTopic.Ranger,
                            },
                            Text =
"You may play as one of several classes.  Each class has its own strengths and weaknesses.\r\n" +
"Some classes require the paid version of the game to play.\r\n" +
"\r\n" +
"A basic description of the different classes:\r\n" +
"Fighter - Basic melee fighter\r\n" +
"Mage - Attack spell caster\r\n" +
"Paladin - Melee/Caster hybrid\r\n" +
"Priest - Holy Spell caster\r\n" +
"Ranger - Ranged fighter"
                        };

                    // A class page whose only link returns to Classes. The starting inventory and
                    // skills are descriptive text only, so changing what a new Fighter receives
                    // elsewhere does not update this list.
                    case EHelpTopic.Fighter:
                        return new HelpTopic()
                        {
                            Title = "Fighter",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Classes,
                            },
                            Text =
"The fighter is a basic melee fighter class.\r\n" +
"Fighters get good HP growth as they level, but are generally not able to make much use of spells.\r\n" +
"\r\n" +
"Starting Inventory:\r\n" +
"Mace\r\n" +
"Studded Leather Armor\r\n" +
"Food Ration\r\n" +
"\r\n" +
"Expertly skilled at: Axes, Short Swords, Maces and Hammers."
                        };

                    // A class page linking back to Classes. At thirteen concatenated pieces it has
                    // the longest body of the class pages, and, like the others, its item list is
                    // text only.
                    case EHelpTopic.Mage:
                        return new HelpTopic()
                        {
                            Title = "Mage",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Classes,
                            },
                            Text =
"The mage is a spell caster specializing in attack spells.  They get a reduced nutrition cost for casting spells.\r\n" +
"Mages get great MP growth as they level and have increased MP regeneration rates.\r\n" +
"\r\n" +
"Starting Inventory:\r\n" +
"QuarterStaff\r\n" +
"Cloak of Magic Resistance\r\n" +
"3 random potions\r\n" +
"3 random scrolls\r\n" +
"Spellbook of ForceBolt\r\n" +
"1 random spellbook\r\n" +
"2 random wands\r\n" +
"\r\n" +
"Expertly skilled at: Attack spells, Daggers and QuarterStaves."
                        };

                    // A class page linking back to Classes. Its body uses the same \r\n layout as
                    // the other class pages: a description, a blank line, the starting inventory,
                    // a blank line, then the skills.
                    case EHelpTopic.Paladin:
                        return new HelpTopic()
                        {
                            Title = "Paladin",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Classes,
                            },
                            Text =
"The paladin is a hybrid melee + spell caster.\r\n" +
"Paladins get a reduced penalty for spell casting when wearing metallic armor.\r\n" +
"\r\n" +
"Starting Inventory:\r\n" +
"Long Sword\r\n" +
"Chainmail\r\n" +
"Small Shield\r\n" +
"Leather Gloves\r\n" +
"20-40 Cherries\r\n" +
"\r\n" +
"Expertly skilled at: Long Swords"
                        };

                    // A class page linking back to Classes. Its single description line is
                    // followed by the shared inventory and skills layout.
                    case EHelpTopic.Priest:
                        return new HelpTopic()
                        {
                            Title = "Priest",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Classes,
                            },
                            Text =
"The priest can immediatelly identify if an item is blessed or cursed.\r\n" +
"\r\n" +
"Starting Inventory:\r\n" +
"Hammer\r\n" +
"Robe\r\n" +
"Small Shield\r\n" +
"2 random spellbooks\r\n" +
"4 holy water\r\n" +
"\r\n" +
"Expertly skilled at: Healing spells, Clerical Spells, Divination Spells, Clubs, Maces, Hammers and Quaterstaves"
                        };

                    // A class page linking back to Classes. The arrow and ration counts are
                    // written as ranges in prose; no quantities are produced by this code.
                    case EHelpTopic.Ranger:
                        return new HelpTopic()
                        {
                            Title = "Ranger",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Classes,
                            },
                            Text =
"The ranger specialized in using bow and arrows.\r\n" +
"Rangers get an extra hit bonus and are able to fire more arrows at a time than other classes.\r\n" +
"\r\n" +
"Starting Inventory:\r\n" +
"Dagger\r\n" +
"Cloak of Displacement\r\n" +
"Bow\r\n" +
"50-59 +2 arrows\r\n" +
"30-39 arrows\r\n" +
"3-6 food rations\r\n" +
"\r\n" +
"Expertly skilled at: Divination Spells, Daggers and Bows"
                        };

                    // A hub from Home for four status effects. Each of the four effect pages links
                    // back here, making a two-way cycle per effect.
                    case EHelpTopic.Buffs:
                        return new HelpTopic()
                        {
                            Title = "Buffs",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Blind,
                                EHelpTopic.Confused,
                                EHelpTopic.Paralyzed,
                                EHelpTopic.Sleeping,
                            },
                            Text =
@"Buffs are various states that can affect a player.  In some cases the buff will expire after a set number of turns.  Other times some action will be needed to remove the buff."
                        };

                    // An effect page whose only link returns to Buffs. Its two paragraphs are
                    // separated by \r\n breaks.
                    case EHelpTopic.Blind:
                        return new HelpTopic()
                        {
                            Title = "Blind",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Buffs,
                            },
                            Text =
"Blindness causes you to be unable to explore the map, or see the location of enemies.  Items within your current square are known (since you can still feel around).\r\n" +
"\r\n" +
"Enemies who are blinded will be unable to use ranged attacks on you, and if you are stealthy will not know your location from a distance."
                        };

                    // An effect page whose only link returns to Buffs, with a single verbatim
                    // body.
                    case EHelpTopic.Confused:
                        return new HelpTopic()
                        {
                            Title = "Confused",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Buffs,
                            },
                            Text =
@"When you are in a confused state you will sometimes move in a random direction different from the direction you intended.  You will also mispronounce the words when reading scrolls which may provide some interesting effects."
                        };

                    // An effect page whose only link returns to Buffs, with a one-sentence body.
                    case EHelpTopic.Paralyzed:
                        return new HelpTopic()
                        {
                            Title = "Paralyzed",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Buffs,
                            },
                            Text =
@"When you are in a paralyzed you are unable to take any actions until the buff wears off."
                        };

                    // The last case; like the other three effect pages, its only link is Buffs.
                    case EHelpTopic.Sleeping:
                        return new HelpTopic()
                        {
                            Title = "Sleeping",
                            Links = new List<EHelpTopic>()
                            {
                                EHelpTopic.Buffs,
                            },
                            Text =
@"When you are sleeping you are unable to take any actions until the buff wears off.  While asleep enemies gain a +2 hit bonus.  The buff maybe interupted by loud noises, or when attacked."
                        };
                }

                // Reached only for an EHelpTopic value that has no case above. The message appends
                // the key's enum name, or its number for a value the enum does not define; for
                // example, (EHelpTopic)999 gives Invalid Help topic: 999. It throws the base
                // Exception type, so a handler that catches only KeyNotFoundException will not
                // catch it.
                throw new Exception("Invalid Help topic: " + key);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public void Add(KeyValuePair<EHelpTopic, HelpTopic> item)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public bool Contains(KeyValuePair<EHelpTopic, HelpTopic> item)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(KeyValuePair<EHelpTopic, HelpTopic>[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public int Count
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsReadOnly
        {
            get { throw new NotImplementedException(); }
        }

        public bool Remove(KeyValuePair<EHelpTopic, HelpTopic> item)
        {
            throw new NotImplementedException();
        }

        public IEnumerator<KeyValuePair<EHelpTopic, HelpTopic>> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            throw new NotImplementedException();
        }
    }
}
