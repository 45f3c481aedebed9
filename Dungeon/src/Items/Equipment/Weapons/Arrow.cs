using System.Linq;
using System.Runtime.Serialization;
using Dungeon.Attacks;
using Dungeon.Items.Tools;

namespace Dungeon.Items.Equipment.Weapons
{
    [DataContract]
    public class Arrow : Weapon
    {
        public override string ExtraDescription => "Requires a bow to use.\r\n" + 
                                                   "Chance of breaking when used decreases with greater enchantment, increases when corroded or cursed.\r\n" + 
                                                   "\r\nBlessed: Decreased chance of breaking. Increased chance to hit undead.\r\n" + 
                                                   "Cursed: Increased chance of breaking.\r\n" + 
                                                   base.ExtraDescription;

        [DataMember] public ETile ShotTile { get; set; }

        protected override bool CanHaveAttachments => false;

        /// <summary>
        /// Returns the bow from a monster's inventory, preferring the best usage ranking and then the best enchantment.  Null if a bow isn't found.
        /// </summary>
        public Bow GetLauncherFromMonster(Monster monster)
        {
            Bow launcher = null;

            foreach (var bow in monster.Items.FlatList.OfType<Bow>())
            {

                // Ranking zero would win every comparison below, so every bow must have a ranking
                // set.
                Util.Assert(bow.UsageRanking != 0, "Bow without usage ranking set?");

                // Lower usage ranking wins; on a tie, higher enchantment minus erosion hit penalty
                // wins; a later bow never replaces an equal one.
                if (launcher == null) { launcher = bow; }
                else if ((bow.UsageRanking == launcher.UsageRanking) && ((bow.Enchantment - Attack.ErosionToRangeHitModifier(bow.Erosion)) > (launcher.Enchantment - Attack.ErosionToRangeHitModifier(launcher.Erosion)))) { launcher = bow; }
                else if (bow.UsageRanking < launcher.UsageRanking) { launcher = bow; }

            }

            return launcher;
        }




        /// <summary>
        /// Returns whether this ammo should be destroyed when fired.
        /// Percent varies based on enchantment, erosion, and completely random.
        /// </summary>
        /// <returns>True if the shot should be removed from inventory</returns>
        public bool ShouldDestroyOnFired()
        {
            // The break roll starts at enchantment, drops 1 to 3 for erosion, and gains 1 for
            // blessed or loses 1 for cursed.
            var numer = Enchantment; // Base Value
            switch (Erosion)
            {
                case Erosion.Eroded: numer--; break; // Eroded = -1 Break Roll
                case Erosion.VeryEroded: numer = numer - 2; break; // VeryEroded = -2 Break Roll
                case Erosion.ThoroughlyEroded: numer = numer - 3; break; // Thoroughly Eroded = -3 Break Roll
                case Erosion.None: break; // No negative modifier
            }
            switch (BUC)
            {
                case BUC.Blessed: numer++; break; // Blessed = +1 Break Roll
                case BUC.Cursed: numer--; break; // Cursed = -1 Break Roll
            }

            bool breaks = false;

            // A +2 blessed arrow scores 3 and breaks 10% of the time; an uncursed +0 scores 0 and
            // breaks 66% of the time.
            if (numer >= 3) { breaks = Util.PercentChance(10); }
            else if (numer >= 2) { breaks = Util.PercentChance(25); }
            else if (numer >= 1) { breaks = Util.PercentChance(33); }
            else if (numer >= 0) { breaks = Util.PercentChance(66); }
            else /*numer <= -1*/ { breaks = Util.PercentChance(75); }

            return breaks;
        }

        public override void OnGenerated()
        {
            base.OnGenerated();
            // A generated stack holds 3 to 15 arrows.
            Count = Util.RandomBetween(3, 15);
        }

        protected override int CalcMultiShot(Monster thrower)
        {
            var launcher = GetLauncherFromMonster(thrower);
            // Without a bow only one arrow is fired.
            if (launcher == null) { return 1; }
            return base.CalcMultiShot(thrower) + launcher.MultishotBonus(this);
        }

        public Arrow(ItemInfo info, ItemId id, Level level, ETile shotTile) : base(info, id, level)
        {
            this.ShotTile = shotTile;
        }
    }
}
