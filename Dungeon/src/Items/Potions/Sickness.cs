/*
 * Drinking deals unblockable poison damage scaled by curse state, lowers one randomly chosen
 * intrinsic attribute, and cures hallucination; only the player identifies the potion this way. As
 * a thrown vapor it deals small poison damage, may halve a non-player's maximum HP when magic
 * resistance fails, abuses Constitution, and is identified when seen.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]
	public class Sickness : Potion
	{
		protected override string KnownName { get { return "Potion of Sickness"; } }
		
		public Sickness(ItemInfo info, ItemId id, Level level)
			: base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "Decreases a random attribute.\r\nCures Hallucination\r\nBlessed: decreases HP by 1\r\nUncursed: decreases HP by 1-10\r\nCursed: decreases HP by 1-20\r\n\r\nWhen thrown deals damage up to half the targets HP.  May also reduce targets max health by half."; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			int hpDec = 0;
			switch (BUC) {
				case BUC.Blessed:
					hpDec = 1;
					break;
				case BUC.Uncursed:
					hpDec = Util.DX(10);
					break;
				case BUC.Cursed:
					hpDec = Util.DX(20);
					break;
				default:
					throw new System.NotSupportedException();
			}

			// Damage is applied before the attribute loss and the hallucination cure.
			monster.TakeDamage(new Damage(hpDec, DamageType.Poison_Attribute, AttackType.Unblockable, null, null, "a potion of sickness", MagicResLevel.ForPotion()));

			string msg = null;
			// Each of the six cases lowers a different attribute and hands DecreaseIntrinsic its
			// own message text.
			switch (Util.Random.Next(6)) {
				case 0:
					monster.Attributes.Strength.DecreaseIntrinsic("You feel weeker!");
					break;
				case 1:
					monster.Attributes.Dexterity.DecreaseIntrinsic("Your muscles won't obey you.");
					break;
				case 2:
					monster.Attributes.Constitution.DecreaseIntrinsic("You feel very sick.");
					break;
				case 3:
					monster.Attributes.Intelligence.DecreaseIntrinsic("Your brain is on fire.");
					break;
				case 4:
					monster.Attributes.Wisdom.DecreaseIntrinsic("Your judgement is impaired.");
					break;
				case 5:
					monster.Attributes.Charisma.DecreaseIntrinsic("You break out in hives.");
					break;
			}
			if (monster.IsPlayer && msg != null) {
				Util.ShowMessage(msg);
			}

			if (monster.IsHallucinating) {
				monster.Buffs.Hallucinating.Cure();
			}

			if (monster.IsPlayer) {
				PotionInfo.Known = true;
			}
		}

		public override void OnVapor(Monster monster)
		{
			// Integer division, then capped at 5: a player at 12 HP takes min(3, 5) = 3, a monster
			// at 30 HP takes min(15, 5) = 5.
			int d = System.Math.Min(monster.IsPlayer ? monster.Health.Current / 4 : monster.Health.Current / 2, 5);
			var damage = new Damage(d, DamageType.Poison_Strength, AttackType.Unblockable, null, this, "a potion of sickness", MagicResLevel.ForPotion());
			if (monster.IsPlayer) {
				monster.TakeDamage(damage);
			} else {
				monster.TakeDamage(damage);
				// Only monsters risk losing max HP, and only when the resistance check fails; e.g.
				// a max of 31 gives IncreaseMax(-15).
				if (!monster.CheckMagicResistance(MagicResLevel.ForPotion())) {
					monster.Health.IncreaseMax(-monster.Health.Max / 2);
				}
			}

			monster.Attributes.Constitution.Abuse();
			if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord)) {
				PotionInfo.Known = true;
			}
		}
	}
}
