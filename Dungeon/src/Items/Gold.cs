/*
 * Gold is an inventory item with its BUC display suppressed and its pile size rolled at
 * generation.
 */
using System.Runtime.Serialization;

namespace Dungeon.Items
{
    [DataContract]
    public class Gold : Item
    {
        public override string ItemName
        {
            get { return "Gold"; }
        }
        public override InventoryCategory InventoryCategory
        {
            get { return InventoryCategory.Gold; }
        }
		public override string ExtraDescription { get { return "Use it to buy things"; } }

		protected override bool SuppressBUC { get { return true; } }
        public Gold(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

        public override void OnGenerated()
        {
            base.OnGenerated();
            // Count comes from Util.XDX with the level's depth as the first argument and 5 as the
            // second.
            this.Count = Util.XDX(this.Level.ID.Depth, 5);
        }
    }
}
