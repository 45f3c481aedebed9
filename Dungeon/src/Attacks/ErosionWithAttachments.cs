using System.Linq;

using Dungeon.Monsters.Attachments;


namespace Dungeon.Attacks
{
	/// <summary>
	/// Erosion followed by the attacker's on-hit attachments, which are applied as one physical
	/// melee hit.
	/// </summary>
	class ErosionWithAttachments : Erosion
	{

		#region - Constructors (1) -

		public ErosionWithAttachments(ErosionType type) : base(type)
		{
		}

		#endregion - Constructors -

		#region - Public Methods (1) -

		public override void Hit(Monster target)
		{
			// Call the base class first as it might kill a gas spore
			// and the attachements test requires it to be alive
			base.Hit(target);
			// Bonuses from every IOnHit attachment are summed, and only a positive total deals
			// damage.
			var damage = 0;
			foreach (var entry in Attacker.AllAttachments().OfType<IOnHit>())
			{
				damage += entry.OnHit(Attacker, target);
			}
			if (damage > 0)
			{
				target.TakeDamage(new Damage(damage, DamageType.Physical, AttackType.Melee, Attacker, null, null, MagicResLevel.ForWeapon()));
			}
		}

		#endregion - Methods (1) -
	}
}
