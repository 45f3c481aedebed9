/*
 * Body armor that implements IUpgradable and always reports the green dragon scale info as what it
 * upgrades to.
 */
using Dungeon.Affects;
using System.Runtime.Serialization;

namespace Dungeon.Items.Armor
{
	[DataContract]
	public class DragonScales : Armor, IUpgradable
	{
		public DragonScales(ItemInfo info, ItemId id, Level level) : base(info, id, level)
		{
		}


		public ItemInfo UpgradesTo
		{
			get
			{
				return Constants.Items.Armor.BodyArmor.GreenDragonScale;
			}
		}
	}
}
