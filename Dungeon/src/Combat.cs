/*
 * Resolves weapon attacks between monsters: HitRoll decides whether an attack connects, and
 * HitWithThrownWeapon computes and applies the damage of a ranged hit. Both read the attacker's
 * attributes, the attachments on the attacker's equipment and the weapon's item flags, and both
 * stack flat integer modifiers from many sources. The damage path passes its total to a Damage
 * object and then to the target's TakeDamage, where weapon enchantment and magic resistance are
 * applied further. Neither method calls the other, and they share no state beyond the objects
 * passed in.
 */
using System;
using System.Linq;
using Dungeon.Monsters.Attachments;
using Dungeon.Items.Equipment.Weapons;
using Dungeon.Items.Tools;
using Dungeon.Attacks;

namespace Dungeon
{
    public class Combat
    {
        public static void HitWithThrownWeapon(Monster attacker, Monster target, Item weapon, bool fMelee)
        {
            // Dexterity is exercised on every call, before any roll, even when the damage ends up
            // at the minimum of 1.
            attacker.Attributes.Dexterity.Exercise();

            double multiplier = 1;

            WeaponDamageInfo wdi;
            Weapon w = weapon as Weapon;
            if (w != null)
            {
                // Weapons flagged as throwing items multiply the base roll by 1.5, and the int
                // cast below truncates, so a roll of 3 becomes 4 (4.5 truncated).
                if ((w.Info.Flags & ItemFlags.ThrowingItem) == ItemFlags.ThrowingItem)
                {
                    multiplier *= 1.5;
                }
                // Base dice come from the weapon's small or large damage entry, chosen by the
                // target's size category.
                wdi = target.IsSmall ? w.WeaponInfo.SmallDamageInfo : w.WeaponInfo.LargeDamageInfo;
            }
            else
            {
                // Items that are not Weapon instances deal Physical d2 with no multiplier.
                wdi = new WeaponDamageInfo(DamageType.Physical, DmgFunc.D2);
            }

            int damage = (int)(wdi.DmgFunc.Func() * multiplier);

            if (weapon != null)
            {
                // Erosion applies to any non-null item, Weapon or not.
                damage += MeleeWeapon.ErosionToDmgModifier(weapon.Erosion);
            }

            // Arrows take the launcher's bonus instead of the strength bonus, so an arrow with no
            // bow found on the attacker gets neither.
            Arrow arrow = weapon as Arrow;
            if (arrow != null)
            {
                Bow bow = arrow.GetLauncherFromMonster(attacker);
                if (bow != null)
                {
                    damage += bow.ExtraDamageBonus(arrow);
                }
            }
            else
            {
                damage += MeleeWeapon.StrengthToDmgModifier(attacker.Attributes.Strength.Current);
            }

            if (w != null)
            {
                damage += w.OnHit(attacker, target);
            }

            // IOnHit attachments on every equipped item add to the damage after the weapon's own
            // OnHit.
            foreach (Equipment e in attacker.Equipment)
            {
                foreach (IOnHit onhit in e.Attachments.OfType<IOnHit>())
                {
                    damage += onhit.OnHit(attacker, target);
                }
            }

            // The floor keeps negative modifiers such as erosion or low strength from giving zero
            // or negative damage; e.g. a d2 roll of 1 with a -2 modifier still deals 1.
            if (damage < 1)
            {
                damage = 1;
            }

            // This is captured before TakeDamage, so the achievement below fires only when this
            // hit turns a living target dead, not when an already dead target is hit.
            bool wasAlive = target.IsAlive;

			// Enchantment is not added here; the Damage constructor adds it for Weapon items.
			Damage damageInstance = new Damage(damage, wdi.DamageType, AttackType.RangedWeapon, attacker, weapon, null, MagicResLevel.ForWeapon());
            Platform.Platform.PlayRandomSound(ESoundSet.Hit, target.Coord, target.Level.World.Player);
			target.TakeDamage(damageInstance);

            if (wasAlive && !target.IsAlive && attacker != null && attacker.IsPlayer)
            {
                Achievements.RangedWarrior.Complete();
            }
        }

        /// <summary>
        /// A player target uses a simple armor-class threshold roll, while any other target gets a
        /// sum of modifiers clamped to 1..20 and compared with Util.D20().
        /// </summary>
        public static bool HitRoll(Monster attacker, Monster target, Item weapon, bool fMelee)
        {
            if (target.IsPlayer)
            {
                int ac = target.ArmorClass;
                // Armor class above 10 is randomized to a value from 10 to ac-1, because
                // Random.Next(ac - 10) yields 0 to ac-11; e.g. AC 15 becomes 10 to 14.
                if (ac > 10)
                {
                    Random r = new Random();
                    ac = r.Next(ac - 10) + 10;
                }

                // The threshold drops by the attacker's experience level and is capped at 20; e.g.
                // AC 10 against a level 4 attacker needs a D20 result of 6 or more.
                int attackRoll = ac - attacker.ExperienceLevel;
                if (attackRoll > 20)
                    attackRoll = 20;

                return Util.D20() >= attackRoll;
            }

            // For non-player targets, every bonus and penalty below accumulates here before the
            // final clamp.
            int hitrollmod = 0;

            if (weapon != null)
            {
                // Enchantment counts for any item, but attachment and weapon-info hit bonuses
                // count only for Weapon instances.
                hitrollmod += weapon.Enchantment;

                Weapon w = weapon as Weapon;
                if (w != null)
                {
                    foreach (IHitBonus hitbonus in w.Attachments.OfType<IHitBonus>())
                    {
                        hitrollmod += hitbonus.HitBonus(attacker, target);
                    }

                    hitrollmod += w.WeaponInfo.HitBonus.Func();
                }
            }

            // Melee gets +1 plus a strength adjustment: -2 at strength 5 or below, -1 at 6-7, none
            // at 8-16, +1 at 17-18, +2 at 19 and +3 above.
            if (fMelee)
            {
                hitrollmod++; // melee bonus

                if (attacker.Attributes.Strength.Current <= 5)
                {
                    hitrollmod -= 2;
                }
                else if (attacker.Attributes.Strength.Current <= 7)
                {
                    hitrollmod--;
                }
                else if (attacker.Attributes.Strength.Current <= 16)
                {
                    // nothing;
                }
                else if (attacker.Attributes.Strength.Current <= 18)
                {
                    hitrollmod++;
                }
                else if (attacker.Attributes.Strength.Current <= 19)
                {
                    hitrollmod += 2;
                }
                else
                {
                    hitrollmod += 3;
                }
            }
            else
            {
                // Ranged attacks net +1 (the -1 and +2 together) minus the distance capped at 6;
                // e.g. a medium target 3 squares away gives -2 before the other modifiers.
                hitrollmod--;
                int distance = target.Coord.DumbDistance(attacker.Coord);

                hitrollmod += 2; // base for ranged
                hitrollmod -= Math.Min(distance, 6);

                // Target size gives tiny -2, small -1, medium 0, large +1 and huge +2; any other
                // size asserts and throws.
                switch (target.Info.Size)
                {
                    case MonsterSize.Tiny:
                        hitrollmod -= 2;
                        break;
                    case MonsterSize.Small:
                        hitrollmod -= 1;
                        break;
                    case MonsterSize.Medium:
                        break;
                    case MonsterSize.Large:
                        hitrollmod += 1;
                        break;
                    case MonsterSize.Huge:
                        hitrollmod += 2;
                        break;
                    default:
                        Util.Assert(false);
                        throw new NotImplementedException("Unknown HitBonus for Target Size");
                }

                if (weapon != null)
                {
                    if ((weapon.Info.Flags & ItemFlags.Ammo) == ItemFlags.Ammo)
                    {
                        // Ammo-flagged items are cast directly to Arrow, so any such item reaching
                        // here must be an Arrow or the cast throws.
                        Arrow arrow = (Arrow)weapon;
                        Bow bow = arrow.GetLauncherFromMonster(attacker);
                        // Ammo fired without a bow found on the attacker takes -4; with one, the
                        // bow's enchantment, extra bonus and erosion and the attacker's
                        // shot-weapon bonus apply instead.
                        if (bow == null)
                        {
                            hitrollmod -= 4;
                        }
                        else
                        {
                            hitrollmod += bow.Enchantment;
                            hitrollmod += bow.ExtraHitBonus();
                            hitrollmod += Attack.ErosionToRangeHitModifier(bow.Erosion);
                            hitrollmod += attacker.HitBonusForShotWeapons();
                        }
                    }

                    if ((weapon.Info.Flags & ItemFlags.ThrowingItem) == ItemFlags.ThrowingItem)
                    {
                        hitrollmod += 2;
                    }

                    // Items that are neither throwing items nor ammo take -2 when thrown.
                    if ((weapon.Info.Flags & (ItemFlags.ThrowingItem | ItemFlags.Ammo)) == 0)
                    {
                        hitrollmod -= 2;
                    }
                }
            }

            // Equipment attachments count for both melee and ranged attacks, on top of the
            // weapon's own attachments counted above.
            foreach (IHitBonus hitbonus in attacker.Equipment.SelectMany(e => e.Attachments).OfType<IHitBonus>())
            {
                hitrollmod += hitbonus.HitBonus(attacker, target);
            }

            if (target.IsIncapacitated)
            {
                hitrollmod += 2;
            }

            // Dexterity gives -3 at 3 or below, -2 at 4-5, -1 at 6-7, none at 8-14, then one more
            // point per dexterity from +1 at 15 to +11 at 25; above 25 it adds nothing.
            if (attacker.Attributes.Dexterity.Current <= 3)
            {
                hitrollmod -= 3;
            }
            else if (attacker.Attributes.Dexterity.Current <= 5)
            {
                hitrollmod -= 2;
            }
            else if (attacker.Attributes.Dexterity.Current <= 7)
            {
                hitrollmod -= 1;
            }
            else if (attacker.Attributes.Dexterity.Current <= 14)
            {
                // nothing;
            }
            else if (attacker.Attributes.Dexterity.Current <= 15)
            {
                hitrollmod += 1;
            }
            else if (attacker.Attributes.Dexterity.Current <= 16)
            {
                hitrollmod += 2;
            }
            else if (attacker.Attributes.Dexterity.Current <= 17)
            {
                hitrollmod += 3;
            }
            else if (attacker.Attributes.Dexterity.Current <= 18)
            {
                hitrollmod += 4;
            }
            else if (attacker.Attributes.Dexterity.Current <= 19)
            {
                hitrollmod += 5;
            }
            else if (attacker.Attributes.Dexterity.Current <= 20)
            {
                hitrollmod += 6;
            }
            else if (attacker.Attributes.Dexterity.Current <= 21)
            {
                hitrollmod += 7;
            }
            else if (attacker.Attributes.Dexterity.Current <= 22)
            {
                hitrollmod += 8;
            }
            else if (attacker.Attributes.Dexterity.Current <= 23)
            {
                hitrollmod += 9;
            }
            else if (attacker.Attributes.Dexterity.Current <= 24)
            {
                hitrollmod += 10;
            }
            else if (attacker.Attributes.Dexterity.Current <= 25)
            {
                hitrollmod += 11;
            }

            hitrollmod += attacker.ExperienceLevel;
            // Levels below 3 get an extra +1, so level 1 adds 2 and levels 2 and 3 both add 3.
            if (attacker.ExperienceLevel < 3)
            {
                hitrollmod += 1;
            }

            // A lower armor class helps the attacker: AC 4 adds 6, AC 12 subtracts 2.
            hitrollmod -= (target.ArmorClass - 10);

            if (attacker.IsPlayer)
            {
                hitrollmod += ((Player)attacker).Encumbrance.ToHitBonus;
            }

            if (attacker.IsPlayer && weapon != null && weapon is Weapon)
            {
                Weapon w = (Weapon)weapon;

                // Skill levels not listed here add nothing.
                switch (((Player)attacker).Skills.GetLevel(w.Skill))
                {
                    case Skill.ESkillLevel.Unskilled: hitrollmod -= 4; break;
                    case Skill.ESkillLevel.Skilled: hitrollmod += 2; break;
                    case Skill.ESkillLevel.Expert: hitrollmod += 3; break;
                }
            }

            // Stun helps only player attackers, while paralysis below helps any attacker.
            if (attacker.IsPlayer && target.IsStunned)
            {
                hitrollmod += 2;
            }

            if (target.IsParalysed)
            {
                hitrollmod += 4;
            }

            if (weapon != null && weapon.BUC == BUC.Blessed && target.IsUndead)
            {
                hitrollmod += 2;
            }

            // The total is clamped to 1..20, and the comparison is strictly greater, unlike the >=
            // used for player targets.
            if (hitrollmod > 20)
            {
                hitrollmod = 20;
            }

            if (hitrollmod < 1)
            {
                hitrollmod = 1;
            }

            return hitrollmod > Util.D20();
        }
    }
}
