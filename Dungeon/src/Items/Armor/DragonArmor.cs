/*
 * Armor whose zero-enchantment uncursed generation runs GenerateUncursed and then always adds two
 * positive random attachments.
 */
using Dungeon.Monsters.Attachments;
using System.Runtime.Serialization;

namespace Dungeon.Items.Armor
{
	[DataContract]
	public class DragonArmor : Armor
	{
		public DragonArmor(ItemInfo info, ItemId id, Level level) : base(info, id, level)
		{
		}


		protected override void GenerateZeroUncursed(ItemGenerationType type)
		{
			base.GenerateUncursed(type);
			this.AddAttachment(Attachment.RandomAttachment(true, this));
			this.AddAttachment(Attachment.RandomAttachment(true, this));
		}
	}
}
