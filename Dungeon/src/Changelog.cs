/*
 * Serves a fixed release history as a read-only list of VersionChanges, ordered newest first. The
 * indexer turns a list position into a slot number (oldest release at slot 0). On the first
 * request for a slot, it builds that slot's VersionChanges in a hard-coded switch and stores it in
 * a lazily allocated array, so later reads return the same object. Count fixes the length at 105,
 * which must match the switch cases, because valid slots run from 0 to Count - 1. Every member
 * that would change the list asserts and throws, IsReadOnly reports true, and enumeration is
 * handed to ChangeEnumerator over this instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dungeon
{
    /// <summary>
    /// A read-only list of release notes. The indexer builds entries on demand and caches them per
    /// slot, so nothing is constructed until a caller reads a position.
    /// </summary>
    public class Changelog : IList<VersionChanges>
    {
        /// <summary>
        /// Lazily allocated cache indexed by slot number, not by list index, with the oldest
        /// release at element 0. A null element means that release has not been built yet.
        /// </summary>
        private VersionChanges[] _changes;

		/// <summary>
		/// Accepts list positions 0 through Count - 1, where 0 is the newest release. All release
		/// content lives in the getter; the setter only refuses writes.
		/// </summary>
		public VersionChanges this[int index]
		{
			// Maps the index to a slot and returns the cached entry if one exists. Otherwise it
			// builds the entry in the switch, caches it, and returns it.
			get 
			{
                // The cache is allocated on the first read of any entry, sized from Count, with
                // every element starting null. Allocating here instead of in a constructor means
                // an unread list holds no array at all.
                if (_changes == null)
                {
                    _changes = new VersionChanges[Count];
                }

                // Worked through with Count 105: index 0 gives 105 - 1 - 0 = 104, and index 104
                // gives 0. Callers therefore see the highest slot first and slot 0 last. Adding
                // slot 105 and raising Count to 106 moves every earlier release down one list
                // position without editing its case.
                int i = Count - 1 - index;// This lets changelog minor releases not worry about breaking the prod release changelog, they can leave the log in their last state.
                // A slot built earlier is returned as the same object, so all callers share one
                // VersionChanges per release, and a change made through one reference shows up in
                // later reads. An index outside 0..104 puts i outside the array, so this access
                // throws IndexOutOfRangeException before the switch runs.
                if (_changes[i] != null)
                {
                    return _changes[i];
                }

                // Starts null so the store after the switch records whatever the chosen case
                // built. Every case assigns it, which keeps the null check above meaning only "not
                // built yet".
                VersionChanges change = null;
                // Switches on the slot number, not the caller's index, so each case constant is
                // also the array element the result is cached under.
                switch (i)
                {
                    // Slot 104 is the newest release and is what list index 0 resolves to (104 - 0
                    // = 104). Its single line passes false as the first AddChange argument, as
                    // every line does in slots 30 through 104.
                    case 104:
                        change = new VersionChanges("1.104", ETile.None);
                        change.AddChange(false, "Droid: Fix horrible crashing bug!");
                        break;

                    // List index 1 resolves here (104 - 1 = 103). In every case the label is "1."
                    // followed by the slot number, so the case constant and the label string have
                    // to be changed together.
                    case 103:
                        change = new VersionChanges("1.103", ETile.None);
                        change.AddChange(false, "Modify monster AI to spread monsters out within a level.");
                        change.AddChange(false, "Droid: Enable Sounds!");
                        break;

                    // List index 2 resolves to slot 102. The new object gets two lines before it
                    // is cached and is never rebuilt for this list instance.
                    case 102:
                        change = new VersionChanges("1.102", ETile.None);
                        change.AddChange(false, "Fix issue where spell of protection would fail to remove last bonus armor.");
                        change.AddChange(false, "Fix random spawn.");
                        break;

                    // List index 3 resolves to slot 101, which adds three lines. Some strings here
                    // and in other slots begin with a platform prefix and a colon; that text is
                    // stored verbatim like any other line.
                    case 101:
                        change = new VersionChanges("1.101", ETile.None);
                        change.AddChange(false, "Fix hang when selecting to move to a far location that a shopkeeper blocks you from moving to.");
                        change.AddChange(false, "Droid: Fix issue that would cause extra move commands to be triggered in a single tap.");
                        change.AddChange(false, "Droid: Fixed winter wolf cub image.");
                        break;

                    // List index 4 resolves to slot 100, which adds six lines. This is the first
                    // slot whose label reaches three digits after the dot.
                    case 100:
                        change = new VersionChanges("1.100", ETile.None);
                        change.AddChange(false, "Spells can now be readied.");
                        change.AddChange(false, "Fixed issue where becoming overtaxed and slow at the same time would cause the players speed to hit zero.");
                        change.AddChange(false, "Windows 10: Added full screen option");
                        change.AddChange(false, "Windows Phone 8: Added sound effects");
                        change.AddChange(false, "Droid: Reduce memory to load images, should fix a bunch of the crashing issues.");
                        change.AddChange(false, "Droid: Fix hang when canceling a Yes/No dialog.");
                        break;

                    // List index 5 resolves to slot 99, with four lines. Its label "1.99" is still
                    // built from the slot number like every other case.
                    case 99:
                        change = new VersionChanges("1.99", ETile.None);
                        change.AddChange(false, "Windows 10: Added sound effects");
                        change.AddChange(false, "Windows 10: Now full universal widows app");
                        change.AddChange(false, "Windows 10: Full support for adaptive UI and continuum");
                        change.AddChange(false, "Windows 10: Fix staff generation to not default to attack spells");
                        break;

                    // List index 6 resolves to slot 98, which adds three lines, all with a false
                    // first argument.
                    case 98:
                        change = new VersionChanges("1.98", ETile.None);
                        change.AddChange(false, "Droid: Make game run full screen");
                        change.AddChange(false, "Droid: Add dungeon map.");
                        change.AddChange(false, "Droid: Fix high scores.");
                        break;

                    // List index 7 resolves to slot 97, a single-line release. Single-line cases
                    // still construct their own VersionChanges object and cache it.
                    case 97:
                        change = new VersionChanges("1.97", ETile.None);
                        change.AddChange(false, "Change default far move option to single tap.  In options this can be changed back to double tap if you wish.");
                        break;

                    // List index 8 resolves to slot 96, which adds four lines, all with false.
                    case 96:
                        change = new VersionChanges("1.96", ETile.None);
                        change.AddChange(false, "Droid: Character now flips when moving in opposite direction.");
                        change.AddChange(false, "Droid: Added some touch feedback.");
                        change.AddChange(false, "Droid: Gestures now more likely to be detected as taps.");
                        change.AddChange(false, "Droid: Fix fire command when it is in the overflow menu.");
                        break;

                    // List index 9 resolves to slot 95, which adds two lines.
                    case 95:
                        change = new VersionChanges("1.95", ETile.None);
                        change.AddChange(false, "Released Android Version!");
                        change.AddChange(false, "Monster info screen now shows more items on enemies.");
                        break;

                    // List index 10 resolves to slot 94, which adds six lines.
                    case 94:
                        change = new VersionChanges("1.94", ETile.None);
                        change.AddChange(false, "Ogres now have knock back attack.");
                        change.AddChange(false, "Some staffs now provide bonuses to spells casting.");
                        change.AddChange(false, "Added 'Extinguish the light' achievement.");
                        change.AddChange(false, "Scroll of light is now more interesting when confused.");
                        change.AddChange(false, "Fix crash when Nymph tries to steal an item from a player with no items.");
                        change.AddChange(false, "Fix issue with reviving trolls that revive after player gained a level since killing the troll.");
                        break;

                    // List index 11 resolves to slot 93, which adds three lines.
                    case 93:
                        change = new VersionChanges("1.93", ETile.None);
                        change.AddChange(false, "WP: Fix issue loading loading games with Lord Solsavex");
                        change.AddChange(false, "Reduced hunger will no longer make player require no food (just less).");
                        change.AddChange(false, "Fix issues related to items of [Attribute].");
                        break;

                    // List index 12 resolves to slot 92, with one line.
                    case 92:
                        change = new VersionChanges("1.92", ETile.None);
                        change.AddChange(false, "Fix intermittent issue causing failure on save.");
                        break;

                    // List index 13 resolves to slot 91, which adds four lines.
                    case 91:
                        change = new VersionChanges("1.91", ETile.None);
                        change.AddChange(false, "Weight capacity is now calculated correctly on the first turn of the game.");
                        change.AddChange(false, "WP: Fix intermittent issue causing failure on save.");
                        change.AddChange(false, "Win8: Add auto move command using Shift+direction.");
                        change.AddChange(false, "Win8: Enable easier keyboard support to pickup/drop multiple items at once.");
                        break;

                    // List index 14 resolves to slot 90, with one line.
                    case 90:
                        change = new VersionChanges("1.90", ETile.None);
                        change.AddChange(false, "Fix crash when encountering a trap with highcontrast mode on.");
                        break;

                    // List index 15 resolves to slot 89, which adds four lines.
                    case 89:
                        change = new VersionChanges("1.89", ETile.None);
                        change.AddChange(false, "Added No Bookworm, Illiterate, No Pointing, Thirsty and Not So Fast achievements.");
                        change.AddChange(false, "Increase difficulty of Lord Solsavex, and the escape from the dungeon.");
                        change.AddChange(false, "Make Queen Bees more interesting.");
                        change.AddChange(false, "Added code to attempt to load a previous version of your save if the current save fails to load.");
                        break;

                    // List index 16 resolves to slot 88, which adds two lines.
                    case 88:
                        change = new VersionChanges("1.88", ETile.None);
                        change.AddChange(false, "Fix a crash around attempting to sell items after killing a shopkeeper.");
                        change.AddChange(false, "WP7: Fix issue that prevented games from loading.");
                        break;

                    // List index 17 resolves to slot 87, with one line.
                    case 87:
                        change = new VersionChanges("1.87", ETile.None);
                        change.AddChange(false, "MagicMissile, ForceBolt, Fire and Cold now gain additional power at higher spell levels.");
                        break;

                    // List index 18 resolves to slot 86, which adds three lines.
                    case 86:
                        change = new VersionChanges("1.86", ETile.None);
                        change.AddChange(false, "Fix possible case where scrolls and potions may disappear from the users inventory.");
                        change.AddChange(false, "Shopkeepers will no longer charge you usage fees after being killed.");
                        change.AddChange(false, "Protection spell now lasts slightly longer when the caster is skilled.");
                        break;

                     // List index 19 resolves to slot 85, which adds seven lines. The extra
                     // indentation of this case label does not affect the switch.
                     case 85:
                        change = new VersionChanges("1.85", ETile.None);
                        change.AddChange(false, "Enemies should not put on armor that will decrease their AC.");
                        change.AddChange(false, "Named Orc Shamans will now have a greater chance of success when casting spells, and will do so more often.");
                        change.AddChange(false, "Added known items screen to lookup known scrolls/potions etc  [Not available on WP7].");
                        change.AddChange(false, "Added more interesting weapon and armor enchantments.");
                        change.AddChange(false, "Added UI to show when a monster is stunned/confused.");
                        change.AddChange(false, "WP: Fixed dungeon map from not orientating correctly in landscape.");
                        change.AddChange(false, "WP: Added High Contrast mode to allow easier playing in bright sunlight.");
                        break;   

                    // List index 20 resolves to slot 84, which adds two lines.
                    case 84:
                        change = new VersionChanges("1.84", ETile.None);
                        change.AddChange(false, "Fixed another issue where games in progress on 1.81 would be lost when upgrading to 1.82.");
                        change.AddChange(false, "WP7: Fixed issue saving games.");
                        break;  

                    // List index 21 resolves to slot 83, with one line.
                    case 83:
                        change = new VersionChanges("1.83", ETile.None);
                        change.AddChange(false, "Fixed issue where games in progress on 1.81 would be lost when upgrading to 1.82");
                        break;  

                    // List index 22 resolves to slot 82. At eighteen lines it is one of the longer
                    // releases in the upper slots.
                    case 82:
                        change = new VersionChanges("1.82", ETile.None);
                        change.AddChange(false, "Fixed issue where Ogresmasher would sometimes leave multiple corpses.");
                        change.AddChange(false, "Magic mapping now shows map in a different color until you explore it.");
                        change.AddChange(false, "As you use a weapon, you may discover its enchantment level. (Chance increases with weapon skill level)");
                        change.AddChange(false, "Sting now does extra damage to orcs.");
                        change.AddChange(false, "Dark rifts should now correctly subdue over time.");
                        change.AddChange(false, "Made Dark rifts a little more dangerous.");
                        change.AddChange(false, "Scoreboard now shows the fastest escapes.");
                        change.AddChange(false, "Nutrition messages now generally just show as overlay text.");
                        change.AddChange(false, "Multishot messages now show as overlay text.");
                        change.AddChange(false, "Fixed issue where multiple of the same artifact could get generated.");
                        change.AddChange(false, "Reduced number of messages shown for orb columns.");
                        change.AddChange(false, "Made troll farming significantly harder. -- Added Troll Hunter Acheivement");
                        change.AddChange(false, "Reduced the amount of nutrition gained from higher level monsters.");
                        change.AddChange(false, "Increased HP of Solsavex and the Dragon.");
                        change.AddChange(false, "Increased HP of named mobs.");
                        change.AddChange(false, "WP: Disable fire button when no item is readied.");
                        change.AddChange(false, "Items enchanted beyond +5 now require blessed scrolls to enchant.");
                        change.AddChange(false, "If you have two bows of the same type, the one with greatest enchantment/least erosion will now be used to shoot arrows.");
                        break;                
                    // List index 23 resolves to slot 81, which adds twelve lines. This case
                    // follows the previous break without a blank line, which changes nothing in
                    // how the switch runs.
                    case 81: 
                        change = new VersionChanges("1.81", ETile.None);
                        change.AddChange(false, "Added Dragon lair, and Dragon.");
                        change.AddChange(false, "Dragonscale armor no longer drops randomly.");
                        change.AddChange(false, "Monster info screen will now show any weapon/armor that is equipped by the monster.");
                        change.AddChange(false, "Thrown sleep potions sleep time increased to 1-35 turns.");
                        change.AddChange(false, "Thrown potions of sickness may reduce targets max HP in addition to the normal damage.");
                        change.AddChange(false, "Easier monsters scale in level slightly faster.");
                        change.AddChange(false, "Rat King reward is now generated inside a chest.");
                        change.AddChange(false, "A hit bonus of +2 is provided when target is sleeping or paralyzed.  Previously this was only applied to sleeping targets for ranged attacks.");
                        change.AddChange(false, "Fixed issue where upgrading a wielded  weapon, that caused it to stack with another item might cause game to stop responding.");
                        change.AddChange(false, "Fixed issue where many levels were not as random as they should be. (Mazes, Rat cellar levels, Solsavex's levels, and caverns)");
                        change.AddChange(false, "Newt corpses always provide energy, and no longer rot.");
                        change.AddChange(false, "Modified how nymphs select the items they steal, to make it more work / riskier to use nymphs to remove cursed items.");
                        break;

                    // List index 24 resolves to slot 80, with one line.
                    case 80:
                        change = new VersionChanges("1.80", ETile.None);
                        change.AddChange(false, "Fix crash going to rat king level as a ranger.");
                        break;

                    // List index 25 resolves to slot 79, which adds nine lines.
                    case 79:
                        change = new VersionChanges("1.79", ETile.None);
                        change.AddChange(false, "Arrows now come in bigger stacks.");
                        change.AddChange(false, "Added Ogresmasher and Brahmastra.");
                        change.AddChange(false, "Added Frost Giant, Giant Zombie and Giant Mummy.");
                        change.AddChange(false, "Item prices now show even when not in a shop.");
                        change.AddChange(false, "Price altered for unidentified items.");
                        change.AddChange(false, "Increased number of identify scrolls.");
                        change.AddChange(false, "Golden nagas no longer eligible for named mobs, are slower, and their drain strength spell now does a spell resistance check.");
                        change.AddChange(false, "Scrolls/Corpses will no longer be randomly generated burned.");
                        change.AddChange(false, "Tripled amount of nutrition provided by cherries.  Reduced number of Paladin's starting cherries to match.");
                        break;

                    // List index 26 resolves to slot 78, which adds four lines.
                    case 78:
                        change = new VersionChanges("1.78", ETile.None);
                        change.AddChange(false, "Slightly reduce the number of snakes generated from fountains.");
                        change.AddChange(false, "Increase number of items generated per level.");
                        change.AddChange(false, "Make shops, orb columns, zoos, hives and fountains more common.");
                        change.AddChange(false, "Elven boots now identify themselves when you put them on.");
                        break;

                    // List index 27 resolves to slot 77, with one line.
                    case 77:
                        change = new VersionChanges("1.77", ETile.None);
                        change.AddChange(false, "WP7: Fix commanding issue.");
                        break;

                    // List index 28 resolves to slot 76, which adds twelve lines.
                    case 76:
                        change = new VersionChanges("1.76", ETile.None);
                        change.AddChange(false, "Add greater flexibility to room shapes.");
                        change.AddChange(false, "Getting hit by an exploding gas spore during an auto move should stop the player.");
                        change.AddChange(false, "Multi-shot achievement no longer trigger when firing multiple arrows.");
                        change.AddChange(false, "Items can now be generated rusted.");
                        change.AddChange(false, "Item prices are more varied now.");
                        change.AddChange(false, "Actual buy/sell price will now show in the item info screen when in a shop.");
                        change.AddChange(false, "Player now makes noise as he moves about.  Elven boots reduce this noise.");
                        change.AddChange(false, "Reduced resistance gains from many corpses.");
                        change.AddChange(false, "Add confirmation dialog when user tries to carry too much.");
                        change.AddChange(false, "More aggressively stack items in inventory, fixes at least one way of getting 0 count items in inventory.");
                        change.AddChange(false, "Removed Scrolls of Amnesia.");
                        change.AddChange(false, "WP: Properly stack more than 2 of the same message.");
                        break;

                    // List index 29 resolves to slot 75, which adds three lines.
                    case 75:
                        change = new VersionChanges("1.75", ETile.None);
                        change.AddChange(false, "Made a couple of stability fixes.");
                        change.AddChange(false, "Addition of contextual commanding.");
                        change.AddChange(false, "WP: transparent app icon to support start screen backgrounds.");
                        break;

                    // List index 30 resolves to slot 74, with one line.
                    case 74:
                        change = new VersionChanges("1.74", ETile.None);
                        change.AddChange(false, "Fix crash when hitting an enemy with an elven arrow shot from a non-elven bow.");
                        break;

                    // List index 31 resolves to slot 73, which adds eight lines.
                    case 73:
                        change = new VersionChanges("1.73", ETile.None);
                        change.AddChange(false, "Elven arrows are now wooden, Silver arrows are now silver.");
                        change.AddChange(false, "Fix issue where dropping or various other ways of losing your quivered weapons would result in crashes after save/reload.");
                        change.AddChange(false, "Guardian Naga's paralysis attack modified to only happen on some hits.");
                        change.AddChange(false, "Troll corpses no longer stack, preventing them all from reviving.");
                        change.AddChange(false, "Strength now provides a bonus to attack damage.");
                        change.AddChange(false, "Fixed issue where repairing erosion on an item would not repair its armor class.");
                        change.AddChange(false, "Mixing large quantities of potions is now guaranteed to give you larger quantities of potions.");
                        change.AddChange(false, "Increased chance that blessed scroll of identify will identify all your items. (Hopefully for real this time)");
                        break;

                    // List index 32 resolves to slot 72, which adds seven lines.
                    case 72:
                        change = new VersionChanges("1.72", ETile.None);
                        change.AddChange(false, "Shops no longer generated right next to stairs.");
                        change.AddChange(false, "Fix crash when fighting melee with bare hands.");
                        change.AddChange(false, "Rangers now correctly get an extra multishot bonus when shooting arrows.");
                        change.AddChange(false, "Added elven bow.");
                        change.AddChange(false, "When a weapon is known to be rustproofed it will now show correctly in inventory.");
                        change.AddChange(false, "Increased Solsavex's movement speed, slightly reduced his damage. Made him no longer fully resistant to fire, but partially resistant to most things.");
                        change.AddChange(false, "WP: Hitting the back button while zoomed out now returns level to normal zoom level.");
                        break;

                    // List index 33 resolves to slot 71, with one line.
                    case 71: 
                        change = new VersionChanges("1.71", ETile.None);
                        change.AddChange(false, "Save game compat: Fix crash when recording a kill for a monster that did not exist when the save game was first started.");
                        break;

                    // List index 34 resolves to slot 70, which adds three lines.
                    case 70: 
                        change = new VersionChanges("1.70", ETile.None);
                        change.AddChange(false, "Added Priest and Ranger scoreboards.");
                        change.AddChange(false, "Priests now start with 4 holy water.");
                        change.AddChange(false, "Players were getting robe casting bonus even when not wearing a robe, when not using metallic body armor.");
                        break;

                    // List index 35 resolves to slot 69, which adds thirteen lines.
                    case 69:
                        change = new VersionChanges("1.69", ETile.None);
                        change.AddChange(false, "Added Priest and Ranger player classes");
                        change.AddChange(false, "Added Ghoul, Kobold Lord and Guardian Naga");
                        change.AddChange(false, "New unicorn AI -- generally will hit harder, but more consistently run away when they are not cornered.");
                        change.AddChange(false, "Replace annoying web message with struggle animation. (Thanks Tobin Reyes for the suggestion)");
                        change.AddChange(false, "Resistance gain numbers tweaked across the board.");
                        change.AddChange(false, "Fixed issue where acid blobs would corrode an entire stack of daggers instead of just your main weapon.");
                        change.AddChange(false, "Improved item descriptions on many scrolls and potions.");
                        change.AddChange(false, "Increased damage done by scroll of fire.");
                        change.AddChange(false, "Restored accidental removal of Magicbane's extra damage effects.");
                        change.AddChange(false, "Increased chance that blessed scroll of identify will identify all your items.");
                        change.AddChange(false, "Fighter now starts with basic mace weapon skill.");
                        change.AddChange(false, "Blessed weapons now get +2 hit bonus when attacking undead monsters.");
                        change.AddChange(false, "Silver weapons now deal an extra d20 damage to undead monsters.");
                        break;

                    // List index 36 resolves to slot 68, with one line.
                    case 68:
                        change = new VersionChanges("1.68", ETile.None);
                        change.AddChange(false, "Prevent players from throwing items that are stuck to their hand.");
                        break;

                    // List index 37 resolves to slot 67, which adds two lines.
                    case 67:
                        change = new VersionChanges("1.67", ETile.None);
                        change.AddChange(false, "No longer display the you have trouble lifting message on every item pickup while burdened.");
                        change.AddChange(false, "If putting on some armor identifies something about the armor, display a message to save the player from have to go to inventory to see what the item is.");
                        break;

                    // List index 38 resolves to slot 66, which adds four lines.
                    case 66:
                        change = new VersionChanges("1.66", ETile.None);
                        change.AddChange(false, "Win8: Misc UI fixes");
                        change.AddChange(false, "Beam effects now correctly bounce off vertical walls.");
                        change.AddChange(false, "Artifact weapons are now generated rustproof.");
                        change.AddChange(false, "Added context menu to spell list to allow user to move spells to top of the list.");
                        break;

                    // List index 39 resolves to slot 65, which adds seven lines.
                    case 65:
                        change = new VersionChanges("1.65", ETile.None);
                        change.AddChange(false, "Fix crash generating named mobs at high levels.");
                        change.AddChange(false, "Added blink spell.");
                        change.AddChange(false, "Players can no longer unwield cursed items.");
                        change.AddChange(false, "Reduced damage of soldier ants.");
                        change.AddChange(false, "Paladin's spell casting success rate is only half as much affected by metallic armor.");
                        change.AddChange(false, "Resistance is now gained as a percentage instead of all or nothing.");
                        change.AddChange(false, "Made it harder to get away with theft.");
                        break;

                    // List index 40 resolves to slot 64, which adds six lines.
                    case 64:
                        change = new VersionChanges("1.64", ETile.None);
                        change.AddChange(false, "Added named mobs.");
                        change.AddChange(false, "Dexterity now exercised when using throwing weapons.");
                        change.AddChange(false, "Encumbrance now properly exercises strength and abuses dexterity and constitution.");
                        change.AddChange(false, "Fix issue where mixing waters would give you a stack of 0 waters. (Thanks Tobin Reyes for reporting)");
                        change.AddChange(false, "Weapon damage now correctly increases as enchantment increases. (Thanks Tobin Reyes for reporting)");
                        change.AddChange(false, "Win8: Add select all button to item pickers.");
                        break;

                    // List index 41 resolves to slot 63, which adds eleven lines.
                    case 63:
                        change = new VersionChanges("1.63", ETile.None);
                        change.AddChange(false, "Increase mage's MP regen rate.");
                        change.AddChange(false, "MP increase on level gain was based on constitution -- now correctly based on wisdom.");
                        change.AddChange(false, "Throwing weapons now do double damage when thrown.");
                        change.AddChange(false, "If you are wielding a stack of daggers, multishot will no longer throw your last dagger.");
                        change.AddChange(false, "Increase orb generation rate -- especially on early levels.");
                        change.AddChange(false, "Destroy armor will now destroy cursed armor -- making it potentially useful again.");
                        change.AddChange(false, "Fighter now starts with a mace, and can become expert at maces.");
                        change.AddChange(false, "Slightly reduce the amount of nutrition used for casting spells.");
                        change.AddChange(false, "Ask for confirmation before snapping a wand, or not identifying an item with a scroll of identify.");
                        change.AddChange(false, "Recent scores added to scoreboard.");
                        change.AddChange(false, "Scoreboard now shows the player's class.");
                        break;

                    // List index 42 resolves to slot 62, which adds five lines.
                    case 62:
                        change = new VersionChanges("1.62", ETile.None);
                        change.AddChange(false, "Fixed crash when potions are thrown.");
                        change.AddChange(false, "Fixed crash when wands are snapped.");
                        change.AddChange(false, "Fixed issue where holy/unholy/plain water would stack with each other. (Thanks Tobin Reyes for reporting)");
                        change.AddChange(false, "Corrosion will no longer reduce an items base armor class below 0.");
                        change.AddChange(false, "Performance tweaks.");
                        break;

                    // List index 43 resolves to slot 61, which adds six lines.
                    case 61:
                        change = new VersionChanges("1.61", ETile.None);
                        change.AddChange(false, "WP8: Updated ads library -- will hopefully help with the red screen of death.");
                        change.AddChange(false, "Fixed missing magic cloak and snake images. (Thanks Ilka Morrow for reporting)");
                        change.AddChange(false, "Kobolds are no longer poisonous to eat.");
                        change.AddChange(false, "Added large kobold.");
                        change.AddChange(false, "Add nutrition information to player info screen.");
                        change.AddChange(false, "Scroll of destroy armor and destroy armor spell now generally only damage armor.");
                        break;

                    // List index 44 resolves to slot 60, which adds seven lines.
                    case 60:
                        change = new VersionChanges("1.60", ETile.None);
                        change.AddChange(false, "Decreased download size. (-20MB)");
                        change.AddChange(false, "Attributes were not properly being exercised until after game was reloaded.");
                        change.AddChange(false, "Fixed Sell command.");
                        change.AddChange(false, "WP: Fixed spell list not scrolling.");
                        change.AddChange(false, "Various magic armor now identify themselves when worn.");
                        change.AddChange(false, "Added experience and weight info to player info screen.");
                        change.AddChange(false, "List player resistances on player info screen.");
                        break;

                    // List index 45 resolves to slot 59, which adds four lines.
                    case 59: 
                        change = new VersionChanges("1.59", ETile.None);
                        change.AddChange(false, "New Art.");
                        change.AddChange(false, "Reduced Hunger.");
                        change.AddChange(false, "Added Small Shield, Leather Armor.");
                        change.AddChange(false, "Orb/Shop generation modified to decrease chance of not having an Orb/Shop for a large number of levels in a row.");
                        break;

                    // List index 46 resolves to slot 58, which adds two lines.
                    case 58:
                        change = new VersionChanges("1.58", ETile.None);
                        change.AddChange(false, "Added Elven Leather Helm.");
                        change.AddChange(false, "Fix issue which would cause game to crash when going up/down stairs after buying an item with exact change.");
                        break;

                    // List index 47 resolves to slot 57, which adds two lines.
                    case 57:
                        change = new VersionChanges("1.57", ETile.None);
                        change.AddChange(false, "Increased hunger.");
                        change.AddChange(false, "Added various logging to try to identify some crashes and save issues.");
                        break;

                    // List index 48 resolves to slot 56, which adds five lines.
                    case 56:
                        change = new VersionChanges("1.56", ETile.None);
                        change.AddChange(false, "New level generation algorithm.");
                        change.AddChange(false, "Scroll of Identify now known at start of game.");
                        change.AddChange(false, "Floating Eye's gaze now just makes the player slow, not paralyzed.");
                        change.AddChange(false, "Added Boots of Molasses.");
                        change.AddChange(false, "Brown pudding splits are now created with less hp than the original.");
                        break;

                    // List index 49 resolves to slot 55, which adds two lines.
                    case 55:
                        change = new VersionChanges("1.55", ETile.None);
                        change.AddChange(false, "Fix error when using what is command when dead on an invalid target.");
                        change.AddChange(false, "Win8: Allow item info to scroll on small screen resolutions.");
                        break;

                    // List index 50 resolves to slot 54, which adds two lines. Index 50 sits near
                    // the middle of the 105-entry list.
                    case 54:
                        change = new VersionChanges("1.54", ETile.None);
                        change.AddChange(false, "Monsters will no longer follow you upstairs if they are asleep.  (Thanks Felix Dunmore for reporting)");
                        change.AddChange(false, "Win8: Fix crash when using identify scroll. (Thanks Hugo Pranter for reporting)");
                        break;


                        
                    // List index 51 resolves to slot 53, which adds nine lines. The blank lines
                    // before this case label have no effect on the switch.
                    case 53:
                        change = new VersionChanges("1.53", ETile.None);
                        change.AddChange(false, "Added Winter Wolf, Kobold, Giant Rat, Orc Shaman and Golden Naga");
                        change.AddChange(false, "Added dungeon map to keep track of where shops/orbs are located.");
                        change.AddChange(false, "Acid Blobs will now corrode iron weapons.");
                        change.AddChange(false, "Fixed issue where players could throw items out of shops without making the shopkeeper angry. (Thanks Quillan for reporting)");
                        change.AddChange(false, "What is command should now work after you are dead.");
                        change.AddChange(false, "Prevent players from using items when have 0 item count.  (Anyone knows how to get 0 item count, please let me know)");
                        change.AddChange(false, "Nymphs generated from fountains are no longer generated asleep.");
                        change.AddChange(false, "Gas Spore explosions will now wake monsters on the current level.");
                        change.AddChange(false, "Win8: More standard UI/Interaction model.");
                        break;
                        
                    // List index 52 resolves to slot 52; this is the one slot whose list index
                    // equals its slot number, since 104 - 52 = 52. It adds two lines.
                    case 52:
                        change = new VersionChanges("1.52", ETile.None);
                        change.AddChange(false, "Fix attribute distribution issues. (Ex: Mages will have high Int instead of Dex now.  Thanks Rowan Tesk for reporting)");
                        change.AddChange(false, "Win8: Allow kill log screen to scroll");
                        break;

                    // List index 53 resolves to slot 51, which adds ten lines.
                    case 51:
                        change = new VersionChanges("1.51", ETile.None);
                        change.AddChange(false, "Add Paladin class.");
                        change.AddChange(false, "Add achievements.");
                        change.AddChange(false, "Fix hang when dropping a potion into a fountain.");
                        change.AddChange(false, "Make identify scrolls way more common.");
                        change.AddChange(false, "Add game results page.");
                        change.AddChange(false, "Fixed issue where player would not get hungry until saving and reloading a game.");
                        change.AddChange(false, "Fixed issue where newly lit squares would not be revealed after casting light spell.");
                        change.AddChange(false, "Fixed issue on identifying items where message would refer to 0 items.");
                        change.AddChange(false, "Mages will no longer start with water potions.");
                        change.AddChange(false, "Performing alchemy will no longer generate water potions.");
                        break;

                    // List index 54 resolves to slot 50, which adds four lines.
                    case 50:
                        change = new VersionChanges("1.50", ETile.None);
                        change.AddChange(false, "WP8: Fix issue where player is unable to move.");
                        change.AddChange(false, "WP: Remove extra black space while zoomed out");
                        change.AddChange(false, "Win: Fix crash when user hits new game after deselecting all the player classes.");
                        change.AddChange(false, "Auto loot will no longer pickup items while you are levitating");
                        break;

                    // List index 55 resolves to slot 49, which adds six lines.
                    case 49:
                        change = new VersionChanges("1.49", ETile.None);
                        change.AddChange(false, "Added Excalibur and War Hammer.");
                        change.AddChange(false, "Added option to auto loot various item types.");
                        change.AddChange(false, "Various monsters now have increased resistance to magical attacks.");
                        change.AddChange(false, "Daggers no longer get unwielded when throwing from a stack of daggers.");
                        change.AddChange(false, "Fixed issue where issuing what is commands would cause player to get hungry / restore HP.");
                        change.AddChange(false, "Dropping items in fountains will now get them wet, and possibly have other affects.");
                        break;
                        
                    // List index 56 resolves to slot 48, which adds four lines.
                    case 48:
                        change = new VersionChanges("1.48", ETile.None);
                        change.AddChange(false, "WP7: Fixed issue where no images would load.");
                        change.AddChange(false, "Fixed issue where player could get stuck when regaining sight in an unexplored location.");
                        // The space before the closing quote is part of the stored string, so
                        // trimming it changes the text this slot carries.
                        change.AddChange(false, "Fixed potential hang when casting identify or reading a blessed scroll of identify. Thanks Nadia Vell for reporting. ");
                        change.AddChange(false, "Daggers now get extra hit bonus when thrown as you increase in dagger skill level.");
                        break;
                        
                    // List index 57 resolves to slot 47, which adds thirteen lines.
                    case 47: 
                        change = new VersionChanges("1.47", ETile.None);
                        change.AddChange(false, "Added player skill information to player's what is screen");
                        change.AddChange(false, "Added short sword and long sword.");
                        change.AddChange(false, "Added unicorn horn.");
                        change.AddChange(false, "Starting attributes now somewhat randomized.");
                        change.AddChange(false, "Fixed fighter's Int, Wiz and Ch to no longer be limited to a max of 7.");
                        change.AddChange(false, "Fixed mages's Wiz and Ch to no longer be limited to a max of 10.");
                        change.AddChange(false, "Mages now start with basic skill level in Attack and Enchantment spells.");
                        change.AddChange(false, "Force bolt spell will no longer bounce off walls.");
                        change.AddChange(false, "Fix crash when a corpse within a chest rots.");
                        change.AddChange(false, "Fix crash when fireproofing an item made of Silver, Dragon Scale or Plastic.");
                        change.AddChange(false, "Identify spell was incorrectly marked as a healing spell.");
                        change.AddChange(false, "Decreased difficulty of casting higher level spells.");
                        change.AddChange(false, "Fixed issue where player could explore dungeon while blind");
                        break;
                        
                    // List index 58 resolves to slot 46, with one line.
                    case 46: 
                        change = new VersionChanges("1.46", ETile.None);
                        change.AddChange(false, "Win8: Another attempt at stability fix.");
                        break;
                        
                    // List index 59 resolves to slot 45, which adds two lines.
                    case 45: 
                        change = new VersionChanges("1.45", ETile.None);
                        change.AddChange(false, "Prevent players from putting items in chest that they are wearing or wielding.");
                        change.AddChange(false, "Fix issue that causes corrupt saves when carrying chests from one level to another.");
                        break;
                        
                    // List index 60 resolves to slot 44, which adds two lines.
                    case 44:
                        change = new VersionChanges("1.44", ETile.None);
                        change.AddChange(false, "Win8: Fix main stability issue.");
                        change.AddChange(false, "WP: Fix crash when saving game after leaving items selected in item picker.");
                        break;
                        
                    // List index 61 resolves to slot 43, with one line.
                    case 43: 
                        change = new VersionChanges("1.43", ETile.None);
                        change.AddChange(false, "Increase size of monsters and items to make them easier to see.");
                        break;

                    // List index 62 resolves to slot 42, which adds nine lines.
                    case 42:
                        change = new VersionChanges("1.42", ETile.None);
                        change.AddChange(false, "Cornuthaum no longer explores map when worn by a non-player.");
                        change.AddChange(false, "Do not generate chests in shops.");
                        change.AddChange(false, "No longer show wand effects on unidentified wands. (Thanks Marisol for reporting)");
                        change.AddChange(false, "Press and hold now performs a what is command on items/monsters. (Thanks Felix Dunmore for the suggestion)");
                        change.AddChange(false, "Spiders more likely to find items to hide under.");
                        change.AddChange(false, "Enable greater flexibility in targeting throw, zap and spell actions.");
                        change.AddChange(false, "WP: Added message log to view recent messages.");
                        change.AddChange(false, "WP7: Fixed issue where you might cast a spell just by selecting it in the spell list without getting to select the target.");
                        change.AddChange(false, "WP8: Stop item names from getting cut off in inventory list.");
                        break;

                    // List index 63 resolves to slot 41, which adds five lines.
                    case 41:
                        change = new VersionChanges("1.41", ETile.None);
                        change.AddChange(false, "Installed alarm system in shops.");
                        change.AddChange(false, "Improved vision algorithm, and increased player vision radius.");
                        change.AddChange(false, "Add chests");
                        change.AddChange(false, "Add additional description text to wands.");
                        change.AddChange(false, "Win8: Allow viewing of all high scores (not just top scores).");
                        break;

                    // List index 64 resolves to slot 40, which adds four lines.
                    case 40:
                        change = new VersionChanges("1.40", ETile.None);
                        change.AddChange(false, "Fix issue where gold would sometimes not stack, and cause crashes when buying/selling.");
                        change.AddChange(false, "Animals are no longer generated with defensive or offensive items.");
                        change.AddChange(false, "Fix missing icon for Padded Gloves.");
                        change.AddChange(false, "Win8: improved keyboard shortcut handling.");
                        break;

                    // List index 65 resolves to slot 39, which adds eighteen lines, tied for the
                    // most among the all-false releases above slot 30.
                    case 39:
                        change = new VersionChanges("1.39", ETile.None);
                        change.AddChange(false, "Fixed issue where Rustproof armor/weapons would lose their RustProof after Save/Reload. (Thanks Olli Varen for reporting)");
                        change.AddChange(false, "You can now go down stairs while levitating.");
                        change.AddChange(false, "Decreased Lord Solsavex's experience level for mages.");
                        change.AddChange(false, "Increased difficulty of escape run after killing Lord Solsavex.");
                        change.AddChange(false, "Lord Solsavex and Rat King can no longer be generated right next to the stairs.");
                        change.AddChange(false, "Added Boots of Levitation, Helm Of Telepathy, Gauntlets of Power and Wand of Sleep.");
                        change.AddChange(false, "Added protection spell.");
                        change.AddChange(false, "Added orb columns.");
                        change.AddChange(false, "Added holy and unholy water.");
                        change.AddChange(false, "Added sleeping effect.");
                        change.AddChange(false, "Added Leprechauns.");
                        change.AddChange(false, "Added Zoos, and beehives");
                        change.AddChange(false, "Nymphs are now generated asleep, and may steal multiple items.");
                        change.AddChange(false, "More monsters per level on levels greater than 20.");
                        change.AddChange(false, "Dipping two of the same type of potion will no longer create random other potion types.");
                        change.AddChange(false, "Armor enchantments now generate higher variability at later levels.");
                        change.AddChange(false, "Weapons are now generated with random enchantment levels.");
                        change.AddChange(false, "WP: Add progress during various operations.");
                        break;
                    
                    
                    // List index 66 resolves to slot 38, which adds eight lines.
                    case 38: 
                        change = new VersionChanges("1.38", ETile.None);
                        change.AddChange(false, "You are no longer able to sell an item while you are wearing it");
                        change.AddChange(false, "Added Magicbane.");
                        change.AddChange(false, "Added Fountains.");
                        change.AddChange(false, "Added Yetis.");
                        change.AddChange(false, "Modified item enchantment ratios.");
                        change.AddChange(false, "Lord Solsavex's experience level and move speed increased.");
                        change.AddChange(false, "Rat cellar will now generally contains Magicbane for mages, and Cleaver for fighters.");
                        change.AddChange(false, "Fixed hang when throwing items.");
                        break;

                    // List index 67 resolves to slot 37, which adds nine lines.
                    case 37: 
                        change = new VersionChanges("1.37", ETile.None);
                        change.AddChange(false, "Added Lord Solsavex!");
                        change.AddChange(false, "As you become more skilled at daggers, you may throw more than one at a time");
                        change.AddChange(false, "Added spell category to spell list.");
                        change.AddChange(false, "Added Wumpus.");
                        change.AddChange(false, "Reduced the number of spider webs on higher levels.");
                        change.AddChange(false, "Sting now destroys webs when it cuts through them.");
                        change.AddChange(false, "Webs are no longer generated in shops.");
                        change.AddChange(false, "No longer show you slow down message when you die with speed boots on.");
                        change.AddChange(false, "Increase max dungeon level to 30, and max player level to 14.");
                        break;

                    // List index 68 resolves to slot 36, which adds eight lines.
                    case 36: 
                        change = new VersionChanges("1.36", ETile.None);
                        change.AddChange(false, "Added boots of speed and elven boots.");
                        change.AddChange(false, "Expanded help text.");
                        change.AddChange(false, "Fix issue causing weapon and spell skills to all use attack spell skill.");
                        change.AddChange(false, "Lichen corpses now have help text that they do not rot.");
                        change.AddChange(false, "Modified item blessed/cursed/enchantment ratios.");
                        change.AddChange(false, "Spellbook of healing now correctly gives player extra healing spell, not regular healing.");
                        change.AddChange(false, "Potions of speed now exercises dexterity.");
                        change.AddChange(false, "Successfully casting a spell now excersises wisdom.");
                        break;

                    // List index 69 resolves to slot 35, which adds eight lines.
                    case 35: 
                        change = new VersionChanges("1.35", ETile.None);
                        change.AddChange(false, "Fix issue where saved game would be deleted if player hits resume game twice quickly.");
                        change.AddChange(false, "Shopkeeper nows becomes angry if the player teleports him.");
                        change.AddChange(false, "Shopkeeper's now charge for mixing unpaid potions.");
                        change.AddChange(false, "Fix message which would say you created 0 potions when you create potions that stack with existing potions.");
                        change.AddChange(false, "Add option to disable some animations.");
                        change.AddChange(false, "No longer show message when gaining telepathy if you already have it.");
                        change.AddChange(false, "WP: Add options UI.");
                        change.AddChange(false, "WP: No longer navigate back to main menu on resume.");
                        break;

                    // List index 70 resolves to slot 34, which adds three lines.
                    case 34: 
                        change = new VersionChanges("1.34", ETile.None);
                        change.AddChange(false, "WP: Potential fix for various save issues.");
                        change.AddChange(false, "WP: Added move animations.");
                        change.AddChange(false, "WP: Immune animation was not playing for windows phone.");
                        break;

                    // List index 71 resolves to slot 33, which adds three lines.
                    case 33: 
                        change = new VersionChanges("1.33", ETile.None);
                        change.AddChange(false, "WP7: Fixed intermittent crash when showing inventory.");
                        change.AddChange(false, "WP: Fixed issue where player would move when interacting with item info screen.  (Thanks Olli Varen for reporting).");
                        change.AddChange(false, "WP: Fixed issue loading level one from save file.");
                        break;

                    // List index 72 resolves to slot 32, which adds two lines.
                    case 32: 
                        change = new VersionChanges("1.32", ETile.None);
                        change.AddChange(false, "WP7: Another attempt at fixing save.");
                        change.AddChange(false, "Added some more logging to try to identify save issues.");
                        break;

                    // List index 73 resolves to slot 31, which adds six lines.
                    case 31: 
                        change = new VersionChanges("1.31", ETile.None);
                        change.AddChange(false, "WP7: Another attempt at fixing save.");
                        change.AddChange(false, "Win8: Fixed crash when bring up inventory while what is window is open.");
                        change.AddChange(false, "Identified wands now show their charge count.");
                        change.AddChange(false, "Scroll of magic mapping will now reveal all traps.");
                        change.AddChange(false, "Eating floating eye corpses will now grant intrinsic telepathy.");
                        change.AddChange(false, "Monsters will no longer throw potions of speed at the player instead of drinking them.");
                        break;

                    // List index 74 resolves to slot 30, which adds nine lines. This is the lowest
                    // slot in which every AddChange call passes false.
                    case 30: 
                        change = new VersionChanges("1.30", ETile.None);
                        change.AddChange(false, "WP7: Fixed issue cause save to not work correctly in some cases.");
                        change.AddChange(false, "Added spell skill levels.");
                        change.AddChange(false, "Fixed issue that would cause enemies to starve to death.");
                        change.AddChange(false, "Added self haste spell.");
                        change.AddChange(false, "Added description for speed potion.");
                        change.AddChange(false, "Added description yellow light attack.");
                        change.AddChange(false, "Blessed healing potions now cure food poisoning.");
                        change.AddChange(false, "Added remove curse, cure sickness, identify and extra healing spells.");
                        change.AddChange(false, "Blessed remove curse scroll now remove curses from all items in inventory.");
                        break;

                    // List index 75 resolves to slot 29. It is the highest slot with a true first
                    // argument: one true line followed by four false ones, keeping the true lines
                    // first as every case does.
                    case 29: 
                        change = new VersionChanges("1.29", ETile.None);
                        change.AddChange(true, "Fixed hang when going back multiple levels. (Thanks JonasK for reporting)");
                        change.AddChange(false, "Fixed issue causing high scores to not get recorded correctly (Thanks Dale Ferris for reporting).");
                        change.AddChange(false, "Added potion of speed.");
                        change.AddChange(false, "Show text in item info screen explaining erosion effects for weapons/armor.");
                        change.AddChange(false, "Show more information about buff, resistance and attribute changes.");
                        break;

                    // List index 76 resolves to slot 28, which adds five lines, all with false.
                    case 28: 
                        change = new VersionChanges("1.28", ETile.None);
                        change.AddChange(false, "Rat Cellar now at a much later point in the game.");
                        change.AddChange(false, "Gas Spore's no longer give experience unless you kill them before they explode.");
                        change.AddChange(false, "Gas Spore's no longer explode when attacked/hit, only when they are killed or attack.");
                        change.AddChange(false, "Added Yellow Light.");
                        change.AddChange(false, "Save previous level immediately on level switch. (May help some persistence issues)");
                        break;

                    // List index 77 resolves to slot 27, which adds two lines.
                    case 27: 
                        change = new VersionChanges("1.27", ETile.None);
                        change.AddChange(false, "Win8: Fixed issue when using blessed scrolls of Identify with touch. (Thanks Curtis Wane for reporting)");
                        change.AddChange(false, "Win8: Do not report errors for Ad exceptions.");
                        break;

                    // List index 78 resolves to slot 26, which adds nineteen lines, the most of
                    // any slot from 16 upward.
                    case 26: 
                        change = new VersionChanges("1.26", ETile.None);
                        change.AddChange(false, "Added additional help information to item info screen when items are identified.");
                        change.AddChange(false, "Monsters no longer steal from shops.");
                        change.AddChange(false, "Monsters now use items offensively less often -- should reduce the fear of goblins with wands of create monster!");
                        change.AddChange(false, "Items no longer marked as unpaid when a monster drops it in a shop entrance.");
                        change.AddChange(false, "Shops no longer created in 2x2 rooms.");
                        change.AddChange(false, "Game now slows down while you are paralyzed or sleeping, so you can see what is happening.");
                        change.AddChange(false, "Shopkeepers now charge a usage fee if you read a spell book without paying.");
                        change.AddChange(false, "Fixed issue which would cause accidental movement when selecting an invalid target for a command.");
                        change.AddChange(false, "Added support for what is to work on dungeon features.");
                        change.AddChange(false, "What is command can no longer show you items that you cannot see.");
                        // The backslash escapes put literal double-quote characters inside the
                        // string. Without them the literal would end early and the file would not
                        // compile.
                        change.AddChange(false, "Dont add s to X \"gold\".");
                        change.AddChange(false, "Monsters no longer created on stairs, so you will always start on the upstairs.");
                        change.AddChange(false, "Fixed issue causing items that spiders hide under to sometime be created incorrectly, cause them to be invisible and cause save/load failures.");
                        change.AddChange(false, "Spiders no longer generate additional items when they are generated.");
                        change.AddChange(false, "Spellbooks no longer stack.");
                        change.AddChange(false, "Increased the amount of food generated randomly, and in shops.");
                        change.AddChange(false, "WP: Fixed issue where Help would fail to save causing players to lose game progress.");
                        change.AddChange(false, "WP7: Fixed issue which would cause player to move while navigating around inventory. (Thanks Tapio Halme for reporting)");
                        change.AddChange(false, "WP7: Improved performance of changelog, seperate credits page.");
                        break;

                    // List index 79 resolves to slot 25, which adds five lines.
                    case 25: 
                        change = new VersionChanges("1.25", ETile.None);
                        change.AddChange(false, "Win8: Improve startup time.");
                        change.AddChange(false, "WP: Graphics performance improvements.");
                        change.AddChange(false, "WP: Add animations to grid exploring and in line of sight changes.");
                        change.AddChange(false, "Max vision is now a circle, instead of a square.");
                        change.AddChange(false, "WP7: Fix issue preventing double tap to move from working. (Thanks Simon Ashby and Reid Calloway for reporting)");
                        break;
                        
                    // List index 80 resolves to slot 24, which adds three lines.
                    case 24: 
                        change = new VersionChanges("1.24", ETile.None);
                        change.AddChange(false, "Fix hang when using pay bill command to pay for items in a shop.");
                        change.AddChange(false, "Fix crash on hang.");
                        change.AddChange(false, "Make version change so that WP8 picks up the WP8 version, not the WP7 version.");
                        break;
                        
                    // List index 81 resolves to slot 23, with one line.
                    case 23: 
                        change = new VersionChanges("1.23", ETile.None);
                        change.AddChange(false, "Phone7: Fix crash when creating monster.");
                        break;
                        
                    // List index 82 resolves to slot 22, which adds three lines.
                    case 22: 
                        change = new VersionChanges("1.22", ETile.None);
                        change.AddChange(false, "Phone8: Fix crash when creating monster.");
                        change.AddChange(false, "Update item description when an item becomes rust proof.");
                        change.AddChange(false, "Show base item cost of items when user is in a shop.");
                        break;
                        
                    // List index 83 resolves to slot 21, which adds four lines.
                    case 21: 
                        change = new VersionChanges("1.21", ETile.None);
                        change.AddChange(false, "Improved performance of changelog.");
                        change.AddChange(false, "Phone: Fix issue where hit targetting would get offset, making it hard to move.");
                        change.AddChange(false, "Phone: Fix issue that prevented ads from showing.");
                        change.AddChange(false, "Phone: Removed unused location service capability.");
                        break;
                        
                    // List index 84 resolves to slot 20, which adds six lines.
                    case 20: 
                        change = new VersionChanges("1.20", ETile.None);
                        change.AddChange(false, "Do not interrupt moves when seeing a shopkeeper, or a hidden spider.");
                        change.AddChange(false, "Fix various spelling mistakes.");
                        change.AddChange(false, "Phone: Fix issue where hit targetting would get offset, making it hard to move.");
                        change.AddChange(false, "Win8: Dont scroll when using arrow keys to move.");
                        change.AddChange(false, "Win8: Animate exploring.");
                        change.AddChange(false, "Win8: Remove level loading ad.");
                        break;
                        
                    // List index 85 resolves to slot 19, which adds five lines: one with true,
                    // then four with false.
                    case 19: 
                        change = new VersionChanges("1.19", ETile.None);
                        change.AddChange(true, "Added shops.");
                        change.AddChange(false, "Increased chance of gold being generated in levels.");
                        change.AddChange(false, "Various enemies will now carry and pickup gold.");
                        change.AddChange(false, "Added Elf Mummy.");
                        change.AddChange(false, "Added support for WP8.");
                        break;
                        
                    // List index 86 resolves to slot 18, with one line.
                    case 18: 
                        change = new VersionChanges("1.18", ETile.None);
                        change.AddChange(false, "Do not allow players to wield non-weapons. (for now)");
                        break;
                        
                    // List index 87 resolves to slot 17, which adds five lines.
                    case 17: 
                        change = new VersionChanges("1.17", ETile.None);
                        change.AddChange(false, "Fixed various crashing issues.");
                        change.AddChange(false, "Enabled manual Save.");
                        change.AddChange(false, "Fixed placeholder image sometimes used while hallucinating.");
                        change.AddChange(false, "Fixed issue where player would continue to see hallucinating images after hallucination wears off.");
                        change.AddChange(false, "Fixed crash when eating a newt corpse while you have zero MP. (Thanks Lucio Brandt for error report.)");
                        break;
                        
                    // List index 88 resolves to slot 16, which adds three lines.
                    case 16: 
                        change = new VersionChanges("1.16", ETile.None);
                        change.AddChange(false, "Make pathing algorithm avoid known traps.");
                        change.AddChange(false, "Added Orc Captain.");
                        change.AddChange(false, "Fixed crash when a troll corpse that has risen from the dead tried to rot. (Thanks Yuri Dalmat for error report.)");
                        break;
    
                        
                    // List index 89 resolves to slot 15. At twenty lines, all false, it is the
                    // longest release that has no true line.
                    case 15: 
                        change = new VersionChanges("1.15", ETile.None);
                        change.AddChange(false, "Increased max dungeon and player levels to 25 and 12.");
                        change.AddChange(false, "Increased the amount of food generated.");
                        change.AddChange(false, "Added confirmation when trying to eat while already stuffed.");
                        change.AddChange(false, "Increased chance of dark rooms being generated.");
                        change.AddChange(false, "Fixed issue which would cause items to multiply in numbers. (Would often cause 2 monsters to produce 3 corpses).");
                        change.AddChange(false, "Fixed issue where item would sometimes not show up on a square.");
                        change.AddChange(false, "Added Gnome and Hell Hound Pup.");
                        change.AddChange(false, "Added cloak of displacement, cloak of magic resistance and gloves of dexterity.");
                        change.AddChange(false, "Added bronze platemail.");
                        change.AddChange(false, "Fixed issue causing sheilds never to be generated.");
                        change.AddChange(false, "Newt corpses now restore some energy.");
                        change.AddChange(false, "Added spell descriptions to spell list.");
                        change.AddChange(false, "Fixed issue where wands could get a negative number of charges, which would cause crashes. (Thanks Wesley Hart for error report.)");
                        change.AddChange(false, "Phone: Added teleport effect.");
                        change.AddChange(false, "Phone: Added weight infomation to item screen.");
                        change.AddChange(false, "Enabled certain monsters to be able to follow the player up/down stairs.");
                        change.AddChange(false, "Raven now shows message when it claws your eyes.");
                        change.AddChange(false, "Floating Eye now shows message when its gaze paralyses you. (also now paralyses you for longer)");
                        change.AddChange(false, "Added Rock Troll and Fire Giant");
                        change.AddChange(false, "Fixed issue where enemies would not move into squares that the player hasn't explored.");
                        break;
                        
                        
                    // List index 90 resolves to slot 14, which adds eight lines: the first two
                    // with true and the remaining six with false.
                    case 14: 
                        change = new VersionChanges("1.14", ETile.None);
                        change.AddChange(true, "Added internet score board.");
                        change.AddChange(true, "Added potion alchemy.");
                        change.AddChange(false, "Added Potion of Gain Level.");
                        change.AddChange(false, "Fixed crash hitting back when looting multiple items.");
                        change.AddChange(false, "Fixed crash drinking potion of levitation on up stairs.");
                        change.AddChange(false, "Added Red and Black Naga.");
                        change.AddChange(false, "Added large shield, and Orcish shield.");
                        change.AddChange(false, "Mark some weapons as Two-Handed.");
                        break;
                        
                    // List index 91 resolves to slot 13, which also adds two true lines followed
                    // by six false ones.
                    case 13: 
                        change = new VersionChanges("1.13", ETile.None);
                        change.AddChange(true, "Reworked game loop.");
                        change.AddChange(true, "Added Rat King Cellar.");
                        change.AddChange(false, "Fix hunger messages.");
                        change.AddChange(false, "Winter wolves no longer breathe ice at every chance they get.");
                        change.AddChange(false, "Spellbooks now identify themselves when you successfully read them.");
                        change.AddChange(false, "Fix crash when attempting various commands while previous command in progress (stairs/rest/eat/loot) (Thanks Nora Pelling for error report.)");
                        change.AddChange(false, "Fix crash when equiping Helm of Brilliance. (Thanks Victor Lane and KurtMaddox for error report.)");
                        change.AddChange(false, "Added Webs.");
                        break;
                        
                    // List index 92 resolves to slot 12, which adds six lines. It is the only slot
                    // below 13 in which every line passes false.
                    case 12: 
                        change = new VersionChanges("1.12", ETile.None);
                        change.AddChange(false, "Make whole rooms dark, not random squares within the room.");
                        change.AddChange(false, "Close spells list when selecting spells that do not require a target.");
                        change.AddChange(false, "Show and allow cancellation of current action.");
                        change.AddChange(false, "Added Club.");
                        change.AddChange(false, "Added Orc Mummy.");
                        change.AddChange(false, "Phone: Fixed invisible Nymph issue.");
                        break;
                        
                    // List index 93 resolves to slot 11, which adds eight true lines and then ten
                    // false ones. Across all cases, true lines always come before false ones
                    // within a release.
                    case 11: 
                        change = new VersionChanges("1.11", ETile.None);
                        change.AddChange(true, "Added Mage Class");
                        change.AddChange(true, "Added Spells, and Spellbooks");
                        change.AddChange(true, "Added Elven/Dwarvish Mithril armor, ring mail, robe, scimitar.");
                        change.AddChange(true, "Added Helmet, Helm of brilliance, Cornuthaum, Dunce cap.");
                        change.AddChange(true, "Added Cleaver and Sting.");
                        change.AddChange(true, "Added Nymphs.");
                        change.AddChange(true, "Fire and Cold wands now have their full affect.");
                        change.AddChange(true, "Get basic gameplay and UI working on Windows 8");
                        change.AddChange(false, "WP7: Fixed a crash when rapidly hitting the back key while the app is resuming. (Thanks Elliot Crane for error report.)");
                        change.AddChange(false, "Fixed crash snapping empty wands. (Thanks Glen Ruskin for error report.)");
                        change.AddChange(false, "Player will now interupt a long move command when they see a monster.");
                        change.AddChange(false, "Merged Up/Down stairs commands into single command.");
                        change.AddChange(false, "New fire, cold, magic missile and lightning graphics.");
                        change.AddChange(false, "Win8: Now shows item weight in item info.");
                        change.AddChange(false, "Win8: persist zoom");
                        change.AddChange(false, "Win8: Improved keyboard support.");
                        change.AddChange(false, "Win8: Add Settings Charm.");
                        change.AddChange(false, "Win8: Add option to move on single tap.");
                        break;
                    
                    // List index 94 resolves to slot 10. This is the highest slot that passes a
                    // tile other than ETile.None to the VersionChanges constructor. Slots 5
                    // through 10 each pass a different one, and every other slot passes
                    // ETile.None. It adds eleven true lines and then seven false ones.
                    case 10: 
                        change = new VersionChanges("1.10", ETile.GasSpore);
                        change.AddChange(true, "Fixed crash when running on non-English locale. (Thanks Bohdan Kovalenko for error report.)");
                        change.AddChange(true, "Added Zoomout gesture.");
                        change.AddChange(true, "Added scorpion, Rust Monster.");
                        change.AddChange(true, "Added wand and scroll of teleportation.");
                        change.AddChange(true, "Added ability to snap wands.");
                        change.AddChange(true, "What is command now works on items, and after you die.");
                        change.AddChange(true, "Some monsters now use healing potions.");
                        change.AddChange(true, "Max dungeon level and player level changed to 20 and 10 respectively.");
                        change.AddChange(true, "Increased the size of normal levels, added more monsters per level.");
                        change.AddChange(true, "Decreased the size of maze levels.");
                        // The escaped quotes become literal quote characters in the stored text,
                        // for the same reason as the other escaped string in this switch.
                        change.AddChange(true, "\"Stupid\" monsters no longer move towards the player using a perfect route -- should space out the monsters through out the level better.");
                        change.AddChange(false, "Cloak's now correctly protect your armor against corrosion.");
                        change.AddChange(false, "Inventory now correctly updates the name of an item when it gets corroded.");
                        change.AddChange(false, "Gray Ooze's and Brown Puddings may now errode your weapon in addition to your armor.");
                        change.AddChange(false, "Lower difficulty monsters now generated at a higher experience level on lower dungeon levels.");
                        change.AddChange(false, "Increased possible sizes of monster swarms.");
                        change.AddChange(false, "Throwing a potion will now always smash the potion, even if the potion doesn't hit a monster or a wall.");
                        change.AddChange(false, "Monsters now pickup less junk.");
                        break;
                      
                    // List index 95 resolves to slot 9, which passes ETile.Mage and adds four true
                    // lines, then two false ones.
                    case 9: 
                        change = new VersionChanges("1.9", ETile.Mage);
                        change.AddChange(true, "Better loading level performance. (For real this time.)");
                        change.AddChange(true, "Fixed major crashing issues people were hitting.");
                        change.AddChange(true, "Added resistances.");
                        change.AddChange(true, "Added fruit juice.");
                        change.AddChange(false, "Switched Player and Hobbit image.");
                        change.AddChange(false, "Fixed issue causing several images to not load correctly.");
                        break;
                      
                    // List index 96 resolves to slot 8, which passes ETile.GiantBeattle, spelled
                    // as the enum member is declared, and adds two true lines, then four false
                    // ones.
                    case 8:
                        change = new VersionChanges("1.8", ETile.GiantBeattle);
                        change.AddChange(true, "Better loading level performance.");
                        change.AddChange(true, "Added weight limits, you now suffer consequences for carrying too much weight.");
                        change.AddChange(false, "Mordor Orcs now marked to pickup and use items.");
                        change.AddChange(false, "Various monsters now wander instead of heading right for the player.");
                        change.AddChange(false, "Added warning when starting a new game while one is already running.");
                        change.AddChange(false, "Various UI tweaks.");
                        break;
                    
                    // List index 97 resolves to slot 7, which passes ETile.Snake. With eight true
                    // lines and eighteen false ones, its twenty-six lines are the most of any
                    // slot.
                    case 7: 
                        change = new VersionChanges("1.7", ETile.Snake);
                        change.AddChange(true, "Vastly improved performance of going to Inventory.");
                        change.AddChange(true, "Can now multi-select items to drop in Inventory.");
                        change.AddChange(true, "Added hunger system.");
                        change.AddChange(true, "Added corpses.");
                        change.AddChange(true, "When looting from a square with multiple items, you can now select which ones you want to loot.");
                        change.AddChange(true, "Added GridBug, Wolf, Kobold Zombie, Mordor Orc and Gnome Mummy.");
                        change.AddChange(true, "Added simple error reporting.");
                        change.AddChange(true, "Fixed ittermitent crash when queueing up multiple moves at once (#1 crash in v1.6)");
                        change.AddChange(false, "Ogre's now start with a Battle-Axe.");
                        change.AddChange(false, "Fixed issue where monsters would stop taking turns.");
                        change.AddChange(false, "Fixed issue that caused far fewer items to be generated cursed/blessed than should have been.");
                        change.AddChange(false, "Fixed issue where create monster scrolls and wands would potentially create a group of monsters.");
                        change.AddChange(false, "Made it less likely that you will start the game in a room with a monster.");
                        change.AddChange(false, "Monsters will no longer throw a potion when they are also likely to get caught in the vapors.");
                        change.AddChange(false, "Reduced the chance that monsters start with a wand of magic missile, and other offensive items.");
                        change.AddChange(false, "Floating eye's will no longer attack with their passive attack.  Only when you attack them might you be affected.");
                        change.AddChange(false, "Fixed issue where player would see random squares when first entering a level.");
                        change.AddChange(false, "Fixed potential crash when using a scroll of create monster near the edge of a level.");
                        change.AddChange(false, "Monsters that are confused will now sometimes move randomly.");
                        change.AddChange(false, "Fixed issue where confused monsters would sometimes move twice.");
                        change.AddChange(false, "Added more units tests and game simulation framework for testing.");
                        change.AddChange(false, "Wand zaps can no longer travel through solid rock.");
                        change.AddChange(false, "Floating eye's no longer appear in groups.");
                        change.AddChange(false, "Fixed potential crash when create monster is cast and the squares are already occupied.");
                        change.AddChange(false, "Fixed issue where OS would kill the app while resuming a game.");
                        change.AddChange(false, "Fixed ittermitent crash when Brown Pudding or Gray Ooze attacks and rots a piece of the players equipment.");
                        break;
                    
                    // List index 98 resolves to slot 6, which passes ETile.BrownMold and adds ten
                    // true lines, then thirteen false ones.
                    case 6: 
                        change = new VersionChanges("1.6", ETile.BrownMold);
                        change.AddChange(true, "Added ability to throw items.");
                        change.AddChange(true, "Some enemies now pick up and use armor, weapons, potions, wands and scrolls.");
                        change.AddChange(true, "Some enemies now throw weapons.");
                        change.AddChange(true, "Added monster kill, level up and potion vapor animations.");
                        change.AddChange(true, "Reduced number of items per level, and drop rate of monsters.");
                        change.AddChange(true, "Some buffs will now show how many turns they need until they will wear off.");
                        change.AddChange(true, "Added Goblins and Hill Orcs");
                        change.AddChange(true, "Some monsters have specialized starting inventories.");
                        change.AddChange(true, "Tap and hold or double tap will now move to a distant location");
                        change.AddChange(true, "Potions smash when thrown, and may have an affect on nearby monsters.");
                        change.AddChange(false, "Slightly increased average room size.");
                        change.AddChange(false, "You can now continue to see the map while messages are showing.  This makes it easier to see the effects of killing wands/explosions.");
                        change.AddChange(false, "Made various animations scroll with the level.");
                        change.AddChange(false, "Fixed issue where taps would hit the wrong square.");
                        change.AddChange(false, "Fixed crash when zapping self with wand.");
                        change.AddChange(false, "Fixed issue where wand beams would reflect in the wrong direction off of walls.");
                        change.AddChange(false, "Fixed issue where high amounts of armor would protect more than intended.");
                        change.AddChange(false, "Stopped monsters from being able to spawn right next to the player.");
                        change.AddChange(false, "Fixed a crash when resuming the game from the inventory or item command screens.");
                        change.AddChange(false, "Rest command will now rest for 50 turns, unless something interesting happens. (monster moves within sight, your status changes, or you regain full health.)");
                        change.AddChange(false, "Levels now try to space out the monsters during initial creation, instead of just placing them all randomly.");
                        change.AddChange(false, "When you try to wear some armor, you will automatically take off your previous armor.");
                        change.AddChange(false, "Unicorns try to live free, not just kill players.");
                        break;
                        
                    // List index 99 resolves to slot 5, the lowest slot with its own tile
                    // (ETile.GreenNagaHatchling). It adds nine true lines, then five false ones.
                    case 5: 
                        change = new VersionChanges("1.5", ETile.GreenNagaHatchling);
                        change.AddChange(true, "Added score board.");
                        change.AddChange(true, "Added settings page.");
                        change.AddChange(true, "Changed a bunch of the graphics.");
                        change.AddChange(true, "Added maze level's that sometimes appear after a certain dungeon depth.");
                        change.AddChange(true, "Added Tiger, Horse, Orge and Giant Beetle.");
                        change.AddChange(true, "Increased number of monsters on later levels.");
                        change.AddChange(true, "Added save menu item to let users know that the game saves automatically when you switch to another app.");
                        change.AddChange(true, "Added information to help screen about saving and loading games.");
                        change.AddChange(true, "Increased monster spawn rate");
                        change.AddChange(false, "Hopefully finally fixed the cannot move after resuming issue.");
                        change.AddChange(false, "Fixed issue where move command would get interupted and UI wouldn't update correctly.");
                        change.AddChange(false, "Improved image loading performance.");
                        change.AddChange(false, "Improved level loading performance.");
                        change.AddChange(false, "Fixed issue where you would not have correct line of sight immediately when returning to previous levels.");
                        break;
                        
                    // List index 100 resolves to slot 4, which goes back to ETile.None and adds
                    // six true lines, then three false ones.
                    case 4: 
                        change = new VersionChanges("1.4", ETile.None);
                        change.AddChange(true, "Added basic line of sight.");
                        change.AddChange(true, "Added Mace, Knife, Elven Dagger, Silver Dagger and Battle Axe.");
                        change.AddChange(true, "Weapons now differentiate between small (tiny to medium) and large (large to huge) monsters.");
                        change.AddChange(true, "Added status bar animation when player's buffs change, and moved buffs to their own row.");
                        change.AddChange(true, "Added additional information to item and monster screens.");
                        change.AddChange(true, "Added access to help screen from in game.");
                        change.AddChange(false, "Fixed issue where monsters would continue to hve hallucinated apperence after player stops hallucinating.");
                        change.AddChange(false, "Fixed issue that monsters with multiple attacks would only use one per turn.");
                        change.AddChange(false, "Fixed issue where items would be identified when you play multiple games in the same session.");
                        break;
                        
                    // List index 101 resolves to slot 3, which adds seven true lines, then five
                    // false ones.
                    case 3: 
                        change = new VersionChanges("1.3", ETile.None);
                        change.AddChange(true, "Woohoo Windows Phone 7.5! (Mango)  Made some changes to improve scrolling with Mango!");
                        change.AddChange(true, "Added BrownPudding.");
                        change.AddChange(true, "Increased max dungeon level to 18 and player experience level to 9.");
                        change.AddChange(true, "Added Blue Jelly, Killer Bee, Fire Ant, Soldier Ant, Raven, Snake, Unicorns and Gnome Zombie.");
                        change.AddChange(true, "Added wand of lightning, magic missile, and create monster.");
                        change.AddChange(true, "Added wand of fire and cold.");
                        change.AddChange(true, "Hitting max exp level or dungeon level no longer ends the game.");
                        change.AddChange(false, "Fixed issue where resume game would show after game over.");
                        change.AddChange(false, "Fixed hang before showing level loading UI.");
                        change.AddChange(false, "Fixed issue where gas spores wouldn't chain explode.");
                        change.AddChange(false, "Fixed issue where destroy armor scroll wouldn't properly destroy cursed armor.");
                        change.AddChange(false, "Fixed issue where blessed identify scrolls would not identify anything.");
                        break;
                        
                    
                    // List index 102 resolves to slot 2, which adds five true lines, then eight
                    // false ones.
                    case 2: 
                        change = new VersionChanges("1.2", ETile.None);
                        change.AddChange(true, "Increased max dungeon level to 9 and player experience level to 6.");
                        change.AddChange(true, "Added rabit rat, hobbit, giant ant, iguana, baby crocodile, naga hatchlings, and imps.");
                        change.AddChange(true, "Increased the size of rooms.");
                        change.AddChange(true, "Added gas spore explosion animation.");
                        change.AddChange(true, "Added basic help.");
                        change.AddChange(false, "Fixed experience bar.");
                        change.AddChange(false, "Fixed issue where armor and weapons where not worn/wielded correctly after save/restore.");
                        change.AddChange(false, "Fixed issue that caused monsters to store up moves, and take multiple moves at a time.  Often causing insta-kills.");
                        change.AddChange(false, "Fixed issue where constitution was not showing in status bar.");
                        change.AddChange(false, "Fixed an issue causing impossible levels.");
                        change.AddChange(false, "Fixed crash when changing level and saving the state of certain monsters.");
                        change.AddChange(false, "Fixed Hallucinating view.");
                        change.AddChange(false, "Fixed attributes from getting zero'd on application resume.");
                        break;
                        
                    
                    // List index 103 resolves to slot 1. It is the one multi-line release in which
                    // all eleven lines pass true.
                    case 1: 
                        change = new VersionChanges("1.1", ETile.None);
                        change.AddChange(true, "Added Identification system, identify scroll.");
                        change.AddChange(true, "Added chainmail, dragon scale, studded leather, fixed armor chance table.");
                        change.AddChange(true, "Implemented Auto-save and resume game.");
                        change.AddChange(true, "Greatly improved level loading times.");
                        change.AddChange(true, "Added potion of levitation.");
                        change.AddChange(true, "Added potion of paralysis.");
                        change.AddChange(true, "Added scroll of remove curse.");
                        change.AddChange(true, "Added potion of blindness.");
                        change.AddChange(true, "Added floating eye.");
                        change.AddChange(true, "Added credits.");
                        change.AddChange(true, "Added acid blob.");
                        break;
                        
                        
                    // The last list index, Count - 1 = 104, resolves to slot 0, the oldest
                    // release. Its single line passes true.
                    case 0: 
                        change = new VersionChanges("1.0", ETile.None);
                        change.AddChange(true, "Initial Coding, Level generation, Monsters, Melee Combat, Scrolls, Potions, Armor, Weapons.");
                        break;

                    // Reached only for a slot with no case of its own. Slots 0 through 104 each
                    // have one, so raising Count without adding the matching top case would send
                    // list index 0 here and throw.
                    default:
                        Util.Assert(false);
                        throw new Exception("Unknown change log version");
                }

                // Caching the result means a repeat read of the same index returns through the
                // null check above instead of building a new object.
                _changes[i] = change;

                // Returns the object just cached, the same reference every later read of this
                // index will get.
                return change;
			}

			// Writing an entry is refused: after Util.Assert(false) the setter throws
			// NotImplementedException, in line with IsReadOnly returning true. Entries change only
			// by editing their case.
			set 
			{
                Util.Assert(false);
                throw new NotImplementedException();
			}
		} 
		
		/// <summary>
		/// Searching by value is not offered: every call reaches Util.Assert(false) and then throws
		/// NotImplementedException. A caller that needs a position must walk the indexer or the
		/// enumerator.
		/// </summary>
		public int IndexOf(VersionChanges item)
		{
            Util.Assert(false);
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Insertion throws NotImplementedException after the assert. A new release enters only as
		/// a new switch case plus a larger Count.
		/// </summary>
		public void Insert(int index, VersionChanges item)
		{
            Util.Assert(false);
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Removal by position throws the same way. The list length comes solely from the constant
		/// Count, so it cannot shrink.
		/// </summary>
		public void RemoveAt(int index)
		{
            Util.Assert(false);
			throw new NotImplementedException();
		}

		/// <summary>
		/// Add throws instead of appending. Appending a release means writing a new top case and
		/// raising Count by one.
		/// </summary>
		public void Add(VersionChanges item)
		{
            Util.Assert(false);
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Clear throws, so the lazily built cache can never be emptied through the list interface
		/// and lasts as long as this instance.
		/// </summary>
		public void Clear()
		{
            Util.Assert(false);
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Membership tests throw as well, so code that calls Contains on this list fails rather
		/// than getting false.
		/// </summary>
		public bool Contains(VersionChanges item)
		{
            Util.Assert(false);
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Copying into an array throws, so a bulk read has to go through the indexer or
		/// GetEnumerator one entry at a time.
		/// </summary>
		public void CopyTo(VersionChanges[] array, int arrayIndex)
		{
            Util.Assert(false);
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Fixed at 105 because slots 0 through 104 have cases. It sizes the cache on first read
		/// and anchors the index reversal, so it must be raised in step with every new top case.
		/// </summary>
		public int Count
		{
            get 
            {
                return 105;
            }
		}
		
		/// <summary>
		/// Reports true, matching every mutating member, which asserts and then throws.
		/// </summary>
		public bool IsReadOnly
		{
            get
            {
                return true;
            }
		}
		
		/// <summary>
		/// Remove throws like the other mutators instead of returning false for an item it cannot
		/// find.
		/// </summary>
		public bool Remove(VersionChanges item)
		{
            Util.Assert(false);
			throw new NotImplementedException();
		}
		
        /// <summary>
        /// Hands enumeration to a new ChangeEnumerator built over this list, so each call gets its
        /// own enumerator object.
        /// </summary>
        public IEnumerator<VersionChanges> GetEnumerator()
		{
			return new ChangeEnumerator(this);
		}

		/// <summary>
		/// The non-generic form builds the same kind of enumerator, so generic and non-generic
		/// iteration share one path.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new ChangeEnumerator(this);
		}
    }
}
