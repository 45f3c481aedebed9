/*
 * Water covers plain, holy and unholy water. It keeps its own private description entry instead of
 * one from the world's table, so its name depends only on whether its BUC is identified. Drinking
 * only prints a message and vapor has no effect. Dipping merges water stacks, or uses up the water
 * to wet, bless, curse or uncurse the dipped item.
 */
using Dungeon.Affects;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Items.Potions
{
    [DataContract]
    public class Water : Potion
    {
        /// <summary>
        /// This entry is created lazily and owned by this item, with Known starting false. It has
        /// no DataMember attribute, so it is not serialized and is rebuilt on first access after
        /// loading.
        /// </summary>
        private RandomDescriptionInfo _potionInfo = null;

        public override RandomDescriptionInfo PotionInfo
        {
            get
            {
                if (_potionInfo == null)
                {
                    _potionInfo = new RandomDescriptionInfo() { Description = "clear", Known = false, Tile = ETile.ClearPotion };
                }

                return _potionInfo;
            }
        }

        public override string ItemName
        {
            get 
            {
                // Water's name depends on BUC identification rather than on the Known flag that
                // other potions use.
                if (!BUCIdentified)
                {
                    return "Clear potion";
                }
                else
                {
                    return ItemIdentifiedName;
                }
            }
        }

        public override string ItemIdentifiedName
        {
            get
            {
                // Any BUC value outside Blessed and Cursed falls to the plain water name.
                switch(BUC)
                {
                    case Dungeon.BUC.Blessed:
                        return "Potion of Holy Water";

                    case Dungeon.BUC.Cursed:
                        return "Potion of Unholy Water";

                    case Dungeon.BUC.Uncursed:
                    default:
                        return "Potion of Water";
                }
            }
        }

        protected override bool SuppressBUCStringOnly
        {
            get { return true; }
        }

        protected override string KnownName
        {
            get { return "Potion of water"; }
        }

        protected override ETile EnsureTile()
        {
            return ETile.ClearPotion;
        }
        
        public Water(ItemInfo info, ItemId id, Level level)
            : base(info, id , level)
        { }

        public override string ExtraDescription
        {
            // Water with an identified BUC shows only its BUC text, without the base extra
            // description. For uncursed water that text is the empty string.
            get { return BUCIdentified ? PotionDescription : base.ExtraDescription; }
        }

        protected override string PotionDescription
        {
            get {
                switch(BUC)
                {
                    case Dungeon.BUC.Blessed:
                        return "Bless items by dipping them into this.";
                    case Dungeon.BUC.Cursed:
                        return "Curse items by dipping them into this.";
                    case Dungeon.BUC.Uncursed:
                    default:
                        return "";
                }
            }
        }

        public override async Task OnDrinkAsync(Monster monster)
        {
            if (monster.IsPlayer)
            {
                Util.ShowMessage("Tastes like water.");
            }           
        }

        public override void Dip(Monster monster, Item item)
        {
            //water to water combos other water
            if (item is Water)
            {
                // Merging two water stacks combines their BUC with NewBucFromItems and takes over
                // the other stack's count. The other stack is then removed and zeroed.
                BUC = NewBucFromItems(BUC, item.BUC);

                Count += item.Count;
                monster.RemoveItem(item);
                item.Count = 0;
                return;
            }

            //split off water into separate stack
            Water water = (Water)monster.DetachItem(this);
            // The detached water's count is zeroed here, so it is spent in every branch below,
            // even when the dipped item ends up unchanged.
            water.Count = 0;

            // Uncursed water only wets the item lightly. GetWet(false) is asserted to return the
            // same item.
            if(BUC == Dungeon.BUC.Uncursed)
            {
                Util.ShowMessage("Your {0} gets wet.", item.ItemName);
                var noop = item.GetWet(false);
                Util.Assert(noop == item);
                return;
            }
            else if(item.BUC == BUC)
            {
                // When the item's BUC already matches the water's, nothing changes, but the water
                // is still spent.
                return;
            }

            Util.ShowMessage("{0} {1}.", item.GetYourItemNameVerb(Level.World.Player, "glow"), BUC == Dungeon.BUC.Blessed ? "green" : "red");

            // An uncursed item takes the water's BUC and completes an achievement. An item of the
            // opposite BUC becomes uncursed instead, so holy water on a cursed item uncurses it.
            if(item.BUC == Dungeon.BUC.Uncursed)
            {
                if (BUC == Dungeon.BUC.Blessed)
                {
                    Achievements.HolyArts.Complete();
                }
                else
                {
                    Achievements.UnholyArts.Complete();
                }

                item.BUC = BUC;
            }
            else
            {
                item.BUC = Dungeon.BUC.Uncursed;
            }
        }

        public override void OnVapor(Monster monster)
        {
        }
    }
}
