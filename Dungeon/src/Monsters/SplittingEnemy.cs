/*
 * A monster that never regenerates and may split when struck with an iron weapon item. The split
 * happens before the damage is applied and spawns a copy from the same MonsterInfo on the closest
 * empty square.
 */
using Dungeon.Monsters.Attachments;
using System.Runtime.Serialization;
using System.Linq;

namespace Dungeon.Monsters
{
    [DataContract]
    public class SplittingEnemy : Enemy
    {
        public override bool CanRegenHealth {
            get { return false; }
        }

        public SplittingEnemy(MonsterInfo info, Monsters.MonsterId id, Level level)
            : base(info, id, level)
        {
        }

        public override void TakeDamage(Damage dmg)
        {
            if (this.Health.Max > 4 && Util.PercentChance(17) 
                && dmg.ItemWeapon != null && dmg.ItemWeapon.Material == Material.Iron) {
                this.Split();
            }
            base.TakeDamage(dmg);
        }

        public void Split()
        {
            // Add a creature with the same name in an adjacent, empty cell

            Square sq = Level.RandomClosestEmptySquare(Coord);
            if (sq != null) {
                var monster = Level.MonsterLookup.CreateMonster(Info, Level).GetMonster(Level);
                monster.Create(sq.Coord, Level, MonsterGenerationType.NoGroups);
                // The copy's Max drops by (original Max + 1) / 3; for example, Max 10 gives a drop
                // of 3. Its weapon damage is Util.RandomBetween(2, 6) plus any WeaponDamage the
                // original carries, so each generation adds to the last.
                monster.Health.IncreaseMax(-(Health.Max + 1) / 3);

                int dmg = Util.RandomBetween(2, 6);
                WeaponDamage prevDmg = MonsterAttachments.OfType<WeaponDamage>().FirstOrDefault();
                if (prevDmg != null) {
                    dmg += (prevDmg.Amount);
                }
                monster.MonsterAttachments.Add(new WeaponDamage() { Amount = dmg, DamageType = DamageType.Physical });
            }
        }
    }
}
