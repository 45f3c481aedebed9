using System.Runtime.Serialization;
namespace Dungeon.Items.Equipment.Weapons
{
	[DataContract]
	public class Magicbane : Weapon
	{
		public Magicbane(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

		/// <summary>Called when this equipment hits a target.</summary>
		/// <param name="attacker">The monster using this equipment.</param>
		/// <param name="target">The monster being targeted</param>
		public override int OnHit(Monster attacker, Monster target)
		{
			int bonus = 0;
			// The name is inverted: true means the target failed its resistance check, which earns
			// the larger bonuses.
			bool magicResist = !target.CheckMagicResistance(MagicResLevel.ForWeapon());
			if (magicResist)
				bonus += Util.DX(target.IsSmall ? 4 : 3);
			if (Util.PercentChance(40))
				bonus += Util.D4();
			// The stun chance stacks two rolls: 40% then 91% or 86%, about 36% or 34% overall.
			if (Util.PercentChance(40) && Util.PercentChance(magicResist ? 91 : 86))
			{
				bonus += Util.D4();
				target.Buffs.Stunned.Activate(Util.DX(10));
			}
			if (Util.PercentChance(magicResist ? 20 : 15))
			{
				bonus += Util.D4();
				// Escaping for 3 turns is the scare effect named in the description.
				target.Buffs.Escaping.Activate(3);
			}
			if (Util.PercentChance(magicResist ? 10 : 5))
				bonus += Util.D4();
			return bonus + base.OnHit(attacker, target);
		}

		/// <summary>Called when this equipment is wielded.</summary>
		/// <param name="monster">The monster using this equipment.</param>
		public override void OnWield(Monster monster)
		{
			base.OnWield(monster);
			// Wielding grants magic immunity as an intrinsic; unwielding removes it.
			monster.Buffs.MagicImmune.AddIntrinsic();
		}
		/// <summary>Called when this equipment is unwielded.</summary>
		/// <param name="monster">The monster using this equipment.</param>
		public override void OnUnwield(Monster monster)
		{
			base.OnUnwield(monster);
			monster.Buffs.MagicImmune.RemoveIntrinsic();
		}

		public override string ExtraDescription { get { return "Provides magic immunity.\nChance of bonus d4 damage and stunning enemy.\nChance of bonus d4 damage and scaring enemy.\nChance of bonus d4 damage.\n" + base.ExtraDescription;} }
	}
}
