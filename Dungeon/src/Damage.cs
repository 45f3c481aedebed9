/*
 * Defines dice expressions for hit bonuses and damage, the Damage record that carries one hit's
 * amount and source, and small value types that describe weapon damage and ranged attacks. Each
 * HitBonus or DmgFunc pairs a function that is evaluated on every call with a fixed text
 * description for display, and preset expressions are exposed as static fields. A Damage is built
 * once per hit: its constructor folds in weapon enchantment, and GetDamageAmount later halves
 * magical damage for a target that resists. DeathDesc supplies the killer text, preferring a
 * custom string over one derived from the source monster.
 */
using System;
using System.Linq;
using Dungeon.Items.Equipment.Weapons;

namespace Dungeon
{
    /// <summary>
    /// Func is called each time a bonus is needed, so dice presets give a fresh roll per call while
    /// Description stays fixed.
    /// </summary>
    public class HitBonus
    {
        public Func<int> Func;
        public string Description;

        public HitBonus(Func<int> func, string description)
        {
            this.Func = func;
            this.Description = description;
        }

        public override string ToString()
        {
            return this.Description;
        }

        /// <summary>
        /// Constant presets, whose description is the returned value.
        /// </summary>
        public static HitBonus C0 = new HitBonus(() => 0, "0");
        public static HitBonus C1 = new HitBonus(() => 1, "1");
        public static HitBonus C2 = new HitBonus(() => 2, "2");
        public static HitBonus C3 = new HitBonus(() => 3, "3");
        public static HitBonus C5 = new HitBonus(() => 5, "5");
        public static HitBonus C7 = new HitBonus(() => 7, "7");

        /// <summary>
        /// Dice presets roll through Util.DX; D3_plus2 adds 2 to a single d3 roll.
        /// </summary>
        public static HitBonus D3 = new HitBonus(() => Util.DX(3), "d3");
        public static HitBonus D3_plus2 = new HitBonus(() => Util.DX(3) + 2, "2 + d3");
        public static HitBonus D5 = new HitBonus(() => Util.DX(5), "d5");
    }

    /// <summary>
    /// Damage dice expression that WeaponDamageInfo stores; callers invoke Func once per hit to get
    /// the base roll.
    /// </summary>
    public struct DmgFunc
    {
        public Func<int> Func;
        public string Description;

        public DmgFunc(Func<int> func, string description)
        {
            this.Func = func;
            this.Description = description;
        }

        public override string ToString()
        {
            return this.Description;
        }

        public static DmgFunc Zero = new DmgFunc(() => 0, "0");
        public static DmgFunc One = new DmgFunc(() => 1, "1");
        public static DmgFunc Six = new DmgFunc(() => 6, "6");
        public static DmgFunc Seven = new DmgFunc(() => 7, "7");

        public static DmgFunc D2 = new DmgFunc(() => Util.DX(2), "d2");
        public static DmgFunc D3 = new DmgFunc(() => Util.DX(3), "d3");
        public static DmgFunc D4 = new DmgFunc(() => Util.DX(4), "d4");
        public static DmgFunc D5 = new DmgFunc(() => Util.DX(5), "d5");
        public static DmgFunc D6 = new DmgFunc(() => Util.DX(6), "d6");
        public static DmgFunc D7 = new DmgFunc(() => Util.DX(7), "d7");
        public static DmgFunc D8 = new DmgFunc(() => Util.DX(8), "d8");
        public static DmgFunc D10 = new DmgFunc(() => Util.DX(10), "d10");
        public static DmgFunc D12 = new DmgFunc(() => Util.DX(12), "d12");

        /// <summary>
        /// Util.XDX(count, sides) is used for several dice of one size, as the descriptions show;
        /// e.g. D3x2 is described as 2d3.
        /// </summary>
        public static DmgFunc D3x2 = new DmgFunc(() => Util.XDX(2, 3), "2d3");
        public static DmgFunc D3x3 = new DmgFunc(() => Util.XDX(3, 3), "3d3");

        public static DmgFunc D4x2 = new DmgFunc(() => Util.XDX(2, 4), "2d4");
        public static DmgFunc D4x3 = new DmgFunc(() => Util.XDX(3, 4), "3d4");
        public static DmgFunc D4x4 = new DmgFunc(() => Util.XDX(4, 4), "4d4");

        public static DmgFunc D4_plusD3 = new DmgFunc(() => Util.DX(4) + Util.DX(3), "d4 + d3");
        public static DmgFunc D4_plus1 = new DmgFunc(() => Util.DX(4) + 1, "d4 + 1");

        public static DmgFunc D5x2 = new DmgFunc(() => Util.XDX(2, 5), "2d5");

        public static DmgFunc D6x2 = new DmgFunc(() => Util.XDX(2, 6), "2d6");
        public static DmgFunc D6x3 = new DmgFunc(() => Util.XDX(3, 6), "3d6");
        public static DmgFunc D6x4 = new DmgFunc(() => Util.XDX(4, 6), "4d6");
        public static DmgFunc D6Plus1 = new DmgFunc(() => Util.DX(6) + 1, "d6 + 1");

        public static DmgFunc D8x2 = new DmgFunc(() => Util.XDX(2, 8), "2d8");
        public static DmgFunc D8x3 = new DmgFunc(() => Util.XDX(3, 8), "3d8");
        public static DmgFunc D8PlusD4 = new DmgFunc(() => Util.DX(8) + Util.DX(4), "d8 + d4");
        public static DmgFunc D8PlusD4x2 = new DmgFunc(() => Util.DX(8) + Util.XDX(2, 4), "d8 + 2d4");
        /// <summary>
        /// The description lists d6 before d4, but the sum is the same.
        /// </summary>
        public static DmgFunc D8PlusD4PlusD6 = new DmgFunc(() => Util.DX(8) + Util.DX(4) + Util.DX(6), "d8 + d6 + d4");

        /// <summary>
        /// Rolled as four separate dice, two d6 and two d4, instead of through XDX.
        /// </summary>
        public static DmgFunc D6x2PlusD4x2 = new DmgFunc(() => Util.DX(6) + Util.DX(4) + Util.DX(4) + Util.DX(6), "2d6 + 2d4");

        public static DmgFunc D10x2 = new DmgFunc(() => Util.XDX(2, 10), "2d10");
        public static DmgFunc D10PlusD8 = new DmgFunc(() => Util.DX(10) + Util.DX(8), "d10 + d8");

        public static DmgFunc D12x2 = new DmgFunc(() => Util.XDX(2, 12), "2d12");
        public static DmgFunc D12PlusD10 = new DmgFunc(() => Util.DX(12) + Util.DX(10), "d12 + d10");
    }

    /// <summary>
    /// One hit's damage with its type, attack type, source monster, weapon and magic resistance
    /// level, built once and handed to the target.
    /// </summary>
    public class Damage
    {
        /// <summary>
        /// Custom killer text; null means DeathDesc derives the text from MonsterSource.
        /// </summary>
        string _deathDesc;

        int DamageAmount { get; set; }
        public DamageType DamageType { get; private set; }
        public AttackType AttackType { get; private set; }
        public Monster MonsterSource { get; private set; }
        public Item ItemWeapon { get; private set; }
		MagicResLevel MagicResLevel { get; set; }

        /// <summary>
        /// A player source gives the platform's player name, a named monster gives its article form
        /// followed by the species name in parentheses, and any other monster gives only the
        /// article form.
        /// </summary>
        public static string MonsterKilledByDescription(Monster monster)
        {
            if (monster.IsPlayer)
                return Platform.Platform.Instance.GetName().Name;
            else if (monster.NamedMobInfo != null)
                return string.Format("{0} ({1})", monster.aMonster(), monster.Info.Name);
            return monster.aMonster();
        }

        public string DeathDesc
        {
            get
            {
                // Priority is the custom text first, then the source monster, then an assertion
                // and a fixed fallback string.
                if (_deathDesc != null)
                    return _deathDesc;
                if (MonsterSource != null)
                    return MonsterKilledByDescription(MonsterSource);
                Util.Assert(false, "Uncool death message");
                return "the dungeon.";
            }
            private set
            {
                _deathDesc = value;
            }
        }

        public bool CustomDeathDesc
        {
            get
            {
                // True only when the constructor received a non-null deathDesc.
                return _deathDesc != null;
            }
        }

        public Damage(int damage, DamageType damagetype, AttackType attacktype, Monster source, Item weapon, string deathDesc, MagicResLevel magicResLevel)
        {
            this.DamageAmount = damage;
            this.DamageType = damagetype;
            this.AttackType = attacktype;
            this.MonsterSource = source;
            this.ItemWeapon = weapon;
            this.DeathDesc = deathDesc;
			this.MagicResLevel = magicResLevel;

            // Enchantment applies only to Weapon items and only when the damage is already
            // positive, with a floor of 1; e.g. 3 damage with -5 enchantment becomes 1, while 0
            // damage stays 0.
            if (this.ItemWeapon != null && this.ItemWeapon is Weapon && DamageAmount > 0)
            {
                DamageAmount += ItemWeapon.Enchantment;
                if (DamageAmount < 1)
                {
                    DamageAmount = 1;
                }
            }
        }

		/// <summary>
		/// Magical damage types are halved, rounding up, when the target passes its magic
		/// resistance check at this attack's level; e.g. 7 becomes 4. Types outside the switch,
		/// such as Physical, are never halved.
		/// </summary>
		public int GetDamageAmount(Monster monsterTakingDamage)
		{
			bool magical = false;
			switch (this.DamageType)
			{
				case DamageType.Acid: magical = true; break;
				case DamageType.Cold: magical = true; break;
				case DamageType.Fire: magical = true; break;
				case DamageType.Shock: magical = true; break;
				case DamageType.Poison_Strength: break;
				case DamageType.Poison_Constitution: break;
				case DamageType.Poison_Attribute: break;
				case DamageType.DrainLife: magical = true; break;
				case DamageType.Sticky: break;
				case DamageType.Lycanthropy: magical = true; break;
				case DamageType.Slowing: break;
				case DamageType.Teleport: break;
				case DamageType.Sliming: break;
				case DamageType.Disenchanting: magical = true; break;
				case DamageType.PowerDraining: magical = true; break;
				case DamageType.Magic: magical = true; break;
			}
			if (magical && monsterTakingDamage.CheckMagicResistance(this.MagicResLevel))
				return (this.DamageAmount + 1) / 2;
			return this.DamageAmount;
		}

        public static int GetReducedDamageFromArmorClass(int damage, int ac)
        {
            // Zero damage stays zero; above zero, armor class over 10 subtracts at least 1, but
            // the result never drops below 1.
            if (damage == 0)
                return 0;

            Util.Assert(damage > 0);

            if (ac <= 10)
                return damage;

            Random r = new Random();

            // Random.Next(ac - 11) yields 0 to ac-12, so the reduction is 1 to ac-11, and AC 11
            // always gives 1 since Next(0) returns 0; e.g. AC 15 draws 1 to 4, and 3 damage caps
            // that at 2.
            int reduction = Math.Min(damage - 1, r.Next(ac - 11) + 1);
            Util.Assert(damage - reduction > 0);

            return damage - reduction;
        }

        public static Resistances.ERes ResistanceFromDamageType(DamageType type)
        {
            // Only these five damage types map to a resistance; every other type returns None.
            switch (type)
            {
                case DamageType.Acid: return Resistances.ERes.Acid;
                case DamageType.Cold: return Resistances.ERes.Cold;
                case DamageType.Fire: return Resistances.ERes.Fire;
                case DamageType.Magic: return Resistances.ERes.Magic;
                case DamageType.Shock: return Resistances.ERes.Shock;
            }
            return Resistances.ERes.None;
        }
    }

    public struct WeaponDamageInfo
    {
        public DmgFunc DmgFunc { get; private set; }
        public DamageType DamageType { get; private set; }

        public WeaponDamageInfo(DamageType type, DmgFunc dmgFunc)
            : this()
        {
            this.DamageType = type;
            this.DmgFunc = dmgFunc;
        }

        /// <summary>
        /// Defaults the damage type to Physical.
        /// </summary>
        public WeaponDamageInfo(DmgFunc dmgFunc)
            : this(DamageType.Physical, dmgFunc)
        {
        }

        public override string ToString()
        {
            // Formats the dice description followed by the text that Attack.DamageTypeToString
            // gives for the type.
            return string.Format("{0} {1}", this.DmgFunc, Attacks.Attack.DamageTypeToString(DamageType));
        }
    }

    public struct RangedAttackExtraInfo
    {
        public ETile Tile;
        public int Range;
        public bool CanBounce;

        /// <summary>
        /// The parameters are ordered range, canBounce, tile, which differs from the field order.
        /// </summary>
        public RangedAttackExtraInfo(int range, bool canBounce, ETile tile)
        {
            this.Tile = tile;
            this.Range = range;
            this.CanBounce = canBounce;
        }
    }
}
