/*
 * Item enchantment that changes the wearer's resistance to one damage element by a percentage.
 * Create picks one of five elements uniformly and a size of five times an experience-weighted roll
 * (5 when there is no player), negated for bad items; a roll of 3 gives 15, or -15 on a bad item.
 */
using Dungeon;
using System;
using System.Runtime.Serialization;
namespace Dungeon.Monsters.Attachments
{
	[DataContract]
	public class Resistence : Attachment, IResistenceBonus
	{
		public static Resistence Create(bool good, Item item)
		{
			Resistances.ERes resistance = Resistances.ERes.None;
			switch (Util.Random.Next(5))
			{
			case 0:
				resistance = Resistances.ERes.Fire;
				break;
			case 1:
				resistance = Resistances.ERes.Cold;
				break;
			case 2:
				resistance = Resistances.ERes.Shock;
				break;
			case 3:
				resistance = Resistances.ERes.Poison;
				break;
			case 4:
				resistance = Resistances.ERes.Magic;
				break;
			}
			int percentage = (item.Level.World.Player != null) ? (Util.RandomWeightedByExp(4, item.Level.World.Player.ExperienceLevel) * 5) : 5;
			return new Resistence
			{
				Resistance = resistance,
				Percentage = (good ? percentage : (-percentage))
			};
		}
		[DataMember]
		public int Percentage
		{
			get;
			set;
		}
		[DataMember]
		public Resistances.ERes Resistance
		{
			get;
			set;
		}
		/// <summary>
		/// Only the player identifies it by wearing it; the bonus itself is read through
		/// GetResistanceBonus and not applied here.
		/// </summary>
		public override void OnEquiped(Monster monster)
		{
			if (monster.IsPlayer)
			{
				base.Identified = true;
			}
			base.OnEquiped(monster);
		}
		/// <summary>
		/// Counts only for its own element; every other element gets 0.
		/// </summary>
		public int GetResistanceBonus(Resistances.ERes res)
		{
			if (res == this.Resistance)
			{
				return this.Percentage;
			}
			return 0;
		}
		public override string ToString()
		{
			return this.Resistance.ToString() + " Resistance";
		}
		public override string Description
		{
			get
			{
				return string.Format("{0} {1} Resistance", new object[]
				{
					Strings.PlusMinus(this.Percentage),
					this.Resistance.ToString()
				});
			}
		}
	}
}
