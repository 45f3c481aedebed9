/*
 * Gives each kind of unidentified item a randomly drawn appearance, a tile plus a description,
 * that stays fixed for its item type. The constructor fills one pool of candidate appearances per
 * RandomGroup through AddDescription. The first GetDescriptionInfo call for an item type then
 * draws one entry from that group's pool, removes it and caches the result under the type name, so
 * two types in the same group never share an appearance. Identification state lives on the cached
 * infos, and GetAllKnownDescriptions reports the ones already known. The outer dictionary is
 * exposed for data contract serialization, so pools and assignments are both part of the
 * serialized state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dungeon;

namespace Dungeon.Items
{
    /// <summary>
    /// Stores random descriptions for scrolls, potions, etc.
    /// </summary>

    [DataContract]
    public class UnknownDescriptionTable
    {
        /// <summary>
        /// Maps each group to its pool and its assignments. It starts null, is created on demand by
        /// the Table property, and can be replaced as a whole through SerializeTable.
        /// </summary>
        Dictionary<RandomGroup, RandomDescriptionTable> _table = null;

        /// <summary>
        /// Each value names an independent pool, so draws in one group never use up entries of
        /// another; a Scroll and a Potion can both end up described as Crimson.
        /// </summary>
        public enum RandomGroup
        {
            Scroll,
            Potion,
            Wand,
            Hat,
            Book,
            Helm,
            Cloak,
            Glove,
            Boot
        }

        /// <summary>
        /// Fills the pools in call order, which only sets the index space for the later random
        /// draw. Scroll gets 16 entries, Potion 21, Wand 16, Book 21, Hat 2, Helm 3, Cloak 3, Glove
        /// 3 and Boot 4. A group can serve at most as many distinct item types as it has entries,
        /// because each draw removes one. Only Tile and Description of these entries are read
        /// later; Known is set afresh on the info created by the draw.
        /// </summary>
        public UnknownDescriptionTable()
        {

            // Scrolls

            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.BlueVioletScroll, Description = "Blue Violet", Known = false });
            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.RosyBrownScroll, Description = "Rosy Brown", Known = false });

            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.DeepPinkScroll, Description = "Deep Pink", Known = false });

            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.LimeGreenScroll, Description = "Lime Green", Known = false });

            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.CrimsonScroll, Description = "Crimson", Known = false });

            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.DeepSkyBlueScroll, Description = "Deep Sky Blue", Known = false });

            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.GrayScroll, Description = "Gray", Known = false });

            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.MidnightBlueScroll, Description = "Midnight Blue", Known = false });

            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.YellowScroll, Description = "Yellow", Known = false });
            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.OrangeScroll, Description = "Orange", Known = false });
            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.DarkGreenScroll, Description = "Dark Green", Known = false });
            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.RolledScroll, Description = "Rolled", Known = false });
            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.Scroll, Description = "Tan", Known = false });
            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.CyanScroll, Description = "Cyan", Known = false });
            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.PurpleScroll, Description = "Purple", Known = false });
            AddDescription(RandomGroup.Scroll, new RandomDescriptionInfo() { Tile = ETile.RedScroll, Description = "Red", Known = false });

            // Potions

            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.BlueVioletPotion, Description = "Blue Violet", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.RosyBrownPotion, Description = "Rosy Brown", Known = false });

            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.DeepPinkPotion, Description = "Deep Pink", Known = false });

            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.LimeGreenPotion, Description = "Skulled", Known = false });

            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.CrimsonPotion, Description = "Crimson", Known = false });

            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.DeepSkyBluePotion, Description = "Sky Blue", Known = false });

            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.GrayPotion, Description = "Deep Green", Known = false });

            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.MidnightBluePotion, Description = "Midnight Blue", Known = false });

            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.BrownPotion, Description = "Pyramidal", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.DarkOrangePotion, Description = "Dark Orange", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.FuchsiaPotion, Description = "Fuchsia", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.LightGreenPotion, Description = "Light Green", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.LightPinkPotion, Description = "Lime Green", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.YellowPotion, Description = "Yellow", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.GreenPotion, Description = "Green", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.PucePotion, Description = "Puce", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.LightOrangePotion, Description = "Light Orange", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.HornedPotion, Description = "Horned", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.StarPotion, Description = "Star", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.RedPotion, Description = "Red", Known = false });
            AddDescription(RandomGroup.Potion, new RandomDescriptionInfo() { Tile = ETile.AliceBluePotion, Description = "Spider", Known = false });

            // Wands

            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.BlueWand, Description = "Blue", Known = false });
            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.GrayWand, Description = "Star", Known = false });

            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.LimeGreenWand, Description = "Pointy", Known = false });

            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.PinkWand, Description = "Pink", Known = false });

            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.RedWand, Description = "Red", Known = false });

            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.SkyBlueWand, Description = "Sky Blue", Known = false });

            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.YellowWand, Description = "Yellow", Known = false });

            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.SilverWand, Description = "Heart", Known = false });
            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.TourmalineWand, Description = "Tourmaline", Known = false });
            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.WoodenWand, Description = "Wooden", Known = false });
            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.EyeWand, Description = "Eyed", Known = false });
            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.JaggedWand, Description = "Jagged", Known = false });
            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.ButterflyWand, Description = "Butterfly", Known = false });
            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.OrbWand, Description = "Orb", Known = false });
            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.BoneWand, Description = "Bone", Known = false });
            AddDescription(RandomGroup.Wand, new RandomDescriptionInfo() { Tile = ETile.BurstWand, Description = "Burst", Known = false });

            // Hat

            AddDescription(RandomGroup.Hat, new RandomDescriptionInfo() { Tile = ETile.FeltHat, Description = "Conical Hat", Known = false });
            AddDescription(RandomGroup.Hat, new RandomDescriptionInfo() { Tile = ETile.ConicalHat, Description = "Conical Hat", Known = false });

            // Books

            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book1, Description = "Gemmed", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book2, Description = "Dusty", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book3, Description = "Blue", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book4, Description = "Embellished", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book5, Description = "Cracked", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book6, Description = "Pink", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book7, Description = "Clasped", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book8, Description = "Green", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book9, Description = "Old", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book10, Description = "Warm", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book11, Description = "Chilly", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book12, Description = "Belted", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book13, Description = "Sun", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book14, Description = "Vined", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book15, Description = "Eyed", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book16, Description = "Dragon", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book17, Description = "Snake", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book18, Description = "Gilded", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book19, Description = "Pentagram", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book20, Description = "Locked", Known = false });
            AddDescription(RandomGroup.Book, new RandomDescriptionInfo() { Tile = ETile.Book21, Description = "Bat", Known = false });

            // Helm
            AddDescription(RandomGroup.Helm, new RandomDescriptionInfo() { Tile = ETile.PlumedHelm, Description = "Visored Helmet", Known = false });
            AddDescription(RandomGroup.Helm, new RandomDescriptionInfo() { Tile = ETile.BlackHelm, Description = "Black Helmet", Known = false });
            AddDescription(RandomGroup.Helm, new RandomDescriptionInfo() { Tile = ETile.GreekHelm, Description = "Greek Helm", Known = false });

            // Cloak
            AddDescription(RandomGroup.Cloak, new RandomDescriptionInfo() { Tile = ETile.RedCloak, Description = "Silky Cloak", Known = false });
            AddDescription(RandomGroup.Cloak, new RandomDescriptionInfo() { Tile = ETile.YellowCloak, Description = "Spiky Cloak", Known = false });
            AddDescription(RandomGroup.Cloak, new RandomDescriptionInfo() { Tile = ETile.MagicCloak, Description = "Shimmering Cloak", Known = false });

            // Gloves
            AddDescription(RandomGroup.Glove, new RandomDescriptionInfo() { Tile = ETile.MagicGloves2, Description = "Blue Gloves", Known = false });
            AddDescription(RandomGroup.Glove, new RandomDescriptionInfo() { Tile = ETile.MagicGloves1, Description = "Pink Gloves", Known = false });
            AddDescription(RandomGroup.Glove, new RandomDescriptionInfo() { Tile = ETile.MagicGloves, Description = "Scaled Gloves", Known = false });

            // Boot
            AddDescription(RandomGroup.Boot, new RandomDescriptionInfo() { Tile = ETile.Boots1, Description = "Pointed Boots", Known = false });
            AddDescription(RandomGroup.Boot, new RandomDescriptionInfo() { Tile = ETile.Boots2, Description = "Shimmering Boots", Known = false });
            AddDescription(RandomGroup.Boot, new RandomDescriptionInfo() { Tile = ETile.Boots3, Description = "Embroidered Boots", Known = false });
            AddDescription(RandomGroup.Boot, new RandomDescriptionInfo() { Tile = ETile.Boots4, Description = "Buckled Boots", Known = false });
            
        }

        /// <summary>
        /// Serialized under the member name Table. The data contract serializer does not run
        /// constructors, so on load this setter supplies the whole dictionary, pools and
        /// assignments alike, in place of freshly built pools.
        /// </summary>
        [DataMember(Name = "Table")]
        public Dictionary<RandomGroup, RandomDescriptionTable> SerializeTable
        {
            get { return _table; }
            set { _table = value; }
        }

        /// <summary>
        /// Creates the dictionary lazily so that AddDescription works during construction, while
        /// _table is still null, and so that an instance loaded without a Table member still has an
        /// empty dictionary to use.
        /// </summary>
        protected Dictionary<RandomGroup, RandomDescriptionTable> Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new Dictionary<RandomGroup, RandomDescriptionTable>();
                }
                return _table;
            }
        }

        /// <summary>
        /// Appends a candidate appearance to the group's pool and creates the group's
        /// RandomDescriptionTable on first use. Duplicates are not detected: adding the same
        /// description twice makes it twice as likely to be drawn and lets two item types show it.
        /// </summary>
        public void AddDescription(RandomGroup group, RandomDescriptionInfo info)
        {
            RandomDescriptionTable table;
            if (!Table.TryGetValue(group, out table))
            {
                table = new RandomDescriptionTable();
                Table.Add(group, table);
            }

            table.AvailiableDescriptions.Add(info);
        }

        /// <summary>
        /// Keys the lookup by the runtime type name of item. Every instance of the same concrete
        /// class, such as every Fire scroll, therefore resolves to the same cached entry.
        /// </summary>
        public RandomDescriptionInfo GetDescriptionInfo(RandomGroup group, Item item, string knownDescription)
        {
            return GetDescriptionInfo(group, item.GetType().Name, knownDescription);
        }

        public RandomDescriptionInfo GetDescriptionInfo(RandomGroup group, string itemtype, string knownDescription)
        {
            // The dictionary indexer throws KeyNotFoundException for a group that never received
            // an AddDescription call; the constructor gives every group at least one entry.
            return Table[group].GetDescriptionInfo(itemtype, knownDescription);
        }

        /// <summary>
        /// Returns the known appearances grouped by RandomGroup. The first loop copies each group
        /// key onto its stored infos, because the GroupBy at the end keys on that field and the
        /// infos carry no group before this.
        /// </summary>
        public IEnumerable<IGrouping<RandomGroup, RandomDescriptionInfo>> GetAllKnownDescriptions()
        {
            foreach (RandomGroup group in Table.Keys)
            {
                foreach (var kvp in Table[group].Table)
                {
                    RandomDescriptionInfo info = kvp.Value;
                    info.RandomGroup = group;
                }
            }

            // The query is deferred, so Known is read when the caller enumerates the result, not
            // when this method returns. Appearances never drawn stay in AvailiableDescriptions
            // rather than Table and are skipped. Groups with no known entries are absent from the
            // result rather than present and empty.
            return Table.Values.SelectMany((RandomDescriptionTable a) => { return a.Table.Values.Where((RandomDescriptionInfo info) => { return info.Known; }); }).GroupBy(a=>a.RandomGroup);
        }
    }


    /// <summary>
    /// Holds one group's state. Table maps item type names to their assigned info, and
    /// AvailiableDescriptions holds the appearances not yet handed out. An appearance leaves the
    /// list in the same call that stores its copy in Table, so it is never offered twice.
    /// </summary>
    [DataContract]
    public class RandomDescriptionTable
    {
        [DataMember]
        public Dictionary<string, RandomDescriptionInfo> Table;

        [DataMember]
        public List<RandomDescriptionInfo> AvailiableDescriptions;

        /// <summary>
        /// Both collections start empty with a capacity hint of 10. The hint only avoids early
        /// resizing and does not limit how many entries they can hold.
        /// </summary>
        public RandomDescriptionTable()
        {
            Table = new Dictionary<string, RandomDescriptionInfo>(10);
            AvailiableDescriptions = new List<RandomDescriptionInfo>(10);
        }

        /// <summary>
        /// Returns the cached info for itemtype, or draws a new one. On a hit, knownName fills
        /// KnownName only if it was never set, so the first non-null name wins, later differing
        /// names are ignored, and null is accepted.
        /// </summary>
        public RandomDescriptionInfo GetDescriptionInfo(string itemtype, string knownName)
        {
            RandomDescriptionInfo info;
            if (Table.TryGetValue(itemtype, out info))
            {
                if (info.KnownName == null)
                    info.KnownName = knownName;
                return info;
            }
            


            // A first lookup has to supply the identified name, because no earlier call could have
            // stored it.
            Util.Assert(knownName != null, "KnwonName must be non-null if the RandomDescriptionInfo hasn't been created yet");
            
            info = new RandomDescriptionInfo();
            // Picks an index among the remaining entries, so the pool must not be empty at this
            // point. Example: if the first scroll type rolls 4 out of 16, it gets Crimson; that
            // entry is removed, and the next scroll type draws from the remaining 15.
            int roll = Util.Random.Next(AvailiableDescriptions.Count);
            // Copies Tile and Description into a new info instead of storing the pool entry
            // itself, so the cached info starts with Known false and its own KnownName whatever
            // the pool entry holds.
            info.Tile = AvailiableDescriptions[roll].Tile;
            info.Description = AvailiableDescriptions[roll].Description;
            info.Known = false;
            info.KnownName = knownName;
            // Removing by index only after copying keeps roll valid for the reads above. Removing
            // first would shift the list and read the wrong entry.
            AvailiableDescriptions.RemoveAt(roll);
            Table.Add(itemtype, info);
            return info;
        }
    }
}
