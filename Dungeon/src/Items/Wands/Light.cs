/*
 * Wand of light: zapping lights a radius-5 area, and snapping the wand wakes nearby monsters,
 * lights the break point, and blinds and hurts monsters around it.
 */
using System.Runtime.Serialization;
using Dungeon;

namespace Dungeon.Items.Wands
{
    [DataContract]
    public class Light : Wand
    {
        protected override bool IsRay { get { return false; } }
        /// <summary>
        /// Never read, because IsRay is false and Wand.OnZap only reads EffectTile on the ray path.
        /// </summary>
        protected override ETile EffectTile { get { throw new System.NotSupportedException(); } }
        protected override string KnownName { get { return "Wand of Light"; } }
        protected override string WandDescription { get { return "Lights an area of the dungeon (Radius 5)."; } }

        public Light(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
        }

        

        /// <summary>
        /// The area is centred on the zapping monster's square; the chosen square is not used.
        /// </summary>
        protected override void DoEffect(Monster monster, Square sq)
        {
            Affects.Light.Light5Radius(monster.Square);
        }

        protected override void OnSnapped(Square sq)
        {
            WandInfo.Known = true;

            // The noise message depends on whether the player can see the wand's own position.
            Affects.Awaken.LoudNoise(sq, Level.World.Player.CanSee(Coord) ? string.Format("The {0} explodes in a burst of light.!", ItemName) : "You hear a loud explosion");

            Affects.Light.Light5Radius(sq);

            Patterns.PerformOnSquares(sq, Patterns.Pattern_Range1, DoExplodingEffect);
        }

        void DoExplodingEffect(Square sq)
        {
            if (sq.Monster != null)
            {
                if (!sq.Monster.IsBlind)
                {
                    // Monsters that are already blind keep their current blindness; others are
                    // blinded for (Charges+1)d25 turns.
                    sq.Monster.Buffs.Blind.Activate(Util.XDX(Charges + 1, 25));
                }

                // Damage is one die with 4×Charges sides; for example, 3 charges roll a d12.
                sq.Monster.TakeDamage(new Damage(
                                Util.DX(4 * Charges),
                                DamageType.Magic,
                                AttackType.Explosion,
                                null, this,
                                "an exploding wand of light",
                                MagicResLevel.ForWand()));
            }
        }
    }
}
