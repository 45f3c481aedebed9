/*
 * Item enchantment that adds a flat amount to hit rolls, positive for good items and negative for
 * bad ones; the size comes from an experience-weighted roll, or 1 when the world has no player
 * yet.
 */
using Dungeon;
using System.Runtime.Serialization;
namespace Dungeon.Monsters.Attachments
{
	[DataContract]
	public class Accuracy : Attachment, IHitBonus
	{
		public static Accuracy Create(bool good, Item item)
		{
			int amount = (item.Level.World.Player != null) ? Util.RandomWeightedByExp(4, item.Level.World.Player.ExperienceLevel) : 1;
			return new Accuracy
			{
				Amount = (good ? amount : (-amount))
			};
		}
		[DataMember]
		public int Amount
		{
			get;
			set;
		}
		/// <summary>
		/// Named by sign and size: ±1 and ±2 have their own names, and anything larger falls to the
		/// default branch, so 3 gives "Greatest Accuracy" and -4 "Greatest Imprecision".
		/// </summary>
		public override string ToString()
		{
			Util.Assert(this.Amount != 0);
			switch (this.Amount)
			{
			case 1:
				return "Accuracy";
			case 2:
				return "Greater Accuracy";
			case -1:
				return "Imprecision";
			case -2:
				return "Greater Imprecision";
			default:
				if (this.Amount <= 2)
				{
					return "Greatest Imprecision";
				}
				return "Greatest Accuracy";
			}
		}
		public override string Description
		{
			get
			{
				return string.Format("{0} Hit Bonus", new object[]
				{
					Strings.PlusMinus(this.Amount)
				});
			}
		}
		/// <summary>
		/// The same bonus for every attacker and target.
		/// </summary>
		public int HitBonus(Monster attacker, Monster target)
		{
			return this.Amount;
		}
	}
}
