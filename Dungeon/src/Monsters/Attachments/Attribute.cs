/*
 * Item enchantment that raises or lowers one stat of its wearer by a fixed amount. Create picks a
 * random stat and an experience-weighted size (1 when there is no player), negated for bad items.
 * Equipping adds the amount to that stat's bonus and removing subtracts it, so each equip must be
 * paired with a removal on the same monster to leave the bonus as it was.
 */
using System;
using System.Runtime.Serialization;
namespace Dungeon.Monsters.Attachments
{
	[DataContract]
	public class Attribute : Attachment
	{
		public static Attribute Create(bool good, Item item)
		{
			int amount = (item.Level.World.Player != null) ? Util.RandomWeightedByExp(4, item.Level.World.Player.ExperienceLevel) : 1;
			return new Attribute
			{
				Attrib = Dungeon.Attribute.RandomAttribute(),
				Amount = (good ? amount : (-amount))
			};
		}
		[DataMember]
		public int Amount
		{
			get;
			set;
		}
		[DataMember]
		public EAttribute Attrib
		{
			get;
			set;
		}
		public override void OnEquiped(Monster monster)
		{
			// Wearing it is enough for the player to identify it.
			if (monster.IsPlayer)
			{
				base.Identified = true;
			}
			base.OnEquiped(monster);
			monster.Attributes.GetAttribute(this.Attrib).ModifyBonus(this.Amount);
		}
		public override void OnRemoved(Monster monster)
		{
			base.OnRemoved(monster);
			monster.Attributes.GetAttribute(this.Attrib).ModifyBonus(-this.Amount);
		}
		/// <summary>
		/// Example: Amount -2 gives "Greater ", 5 gives "Greatest ", and ±1 gives no prefix.
		/// </summary>
		private string AmountToPrefix()
		{
			Util.Assert(this.Amount != 0);
			int magnitude = Math.Abs(this.Amount);
			if (magnitude == 1)
			{
				return "";
			}
			if (magnitude != 2)
			{
				return "Greatest ";
			}
			return "Greater ";
		}
		/// <summary>
		/// Positive amounts use the stat's name and negative ones an opposite name, so -2 on Str
		/// reads "Greater Weakness". An amount of 0 takes the positive branch.
		/// </summary>
		private string AttributeToString()
		{
			if (this.Amount >= 0)
			{
				switch (this.Attrib)
				{
				case EAttribute.Str:
					return "Strength";
				case EAttribute.Dex:
					return "Dexterity";
				case EAttribute.Cha:
					return "Charisma";
				case EAttribute.Con:
					return "Constitution";
				case EAttribute.Int:
					return "Intelligence";
				case EAttribute.Wis:
					return "Wisdom";
				}
			}
			else
			{
				switch (this.Attrib)
				{
				case EAttribute.Str:
					return "Weakness";
				case EAttribute.Dex:
					return "Clumsiness";
				case EAttribute.Cha:
					return "Repulsion";
				case EAttribute.Con:
					return "Sickness";
				case EAttribute.Int:
					return "Stupidity";
				case EAttribute.Wis:
					return "Idiocy";
				}
			}
			// Reached only for an EAttribute value outside the six handled.
			throw new Exception("Unknown attribute type:" + this.Attrib.ToString());
		}
		public override string ToString()
		{
			return this.AmountToPrefix() + this.AttributeToString();
		}
		public override string Description
		{
			get
			{
				return string.Format("{0} {1}", new object[]
				{
					Strings.PlusMinus(this.Amount),
					this.AttributeToString()
				});
			}
		}
	}
}
