/*
 * Reading this scroll picks one random piece of armor the reader is wearing. Unless the reader is
 * confused, it then damages armor on the reader's square. A confused read instead switches
 * erode-proofing on or off for the picked piece. With no armor, a player reader has Strength and
 * Constitution abused and learns the scroll, while a monster reader gets nothing. A cursed scroll
 * read on cursed armor leaves the armor alone and stuns the reader.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dungeon.Attacks;
using Dungeon.Items.Armor;

namespace Dungeon.Items.Scrolls
{
    [DataContract]
    public class DestroyArmor : Scroll
    {
        protected override string KnownName { get { return "Destroy Armor Scroll"; } }

        public DestroyArmor(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

        protected override string ScrollDescription
        {
            get
            {
                return "Damages a random piece of worn armor.  May destroy the armor if it is already very damaged. \r\nBlessed/Uncursed: Will destroy cursed armor. (if that armor is selected)";
            }
        }

        public override async Task OnReadAsync(Monster monster)
        {
            // Visible means the player is not blind and can see the reader's coordinate; this one
            // flag drives both the messages and identification.
            bool monsterVisible = !Level.World.Player.IsBlind && Level.World.Player.CanSee(monster.Coord);

            Armor.Armor armor = Util.GetRandomWornArmor(monster);

            if (armor == null && monster.IsPlayer)
            {
                monster.Attributes.Strength.Abuse();
                monster.Attributes.Constitution.Abuse();
                this.ScrollInfo.Known = true;
                Util.ShowMessage("Your skin itches. [No armor to destroy]");
                return;
            }
            else if (armor == null)
            {
                // A monster reader with no armor does nothing and does not identify the scroll.
                return;
            }
            else if (monster.IsConfused)
            {
                // On a confused read, a cursed scroll adds erode-proofing to the picked armor and
                // a blessed or uncursed one removes it.
                if (BUC == BUC.Cursed)
                {
                    armor.ErodeProof = true;
                    if (monsterVisible)
                    {
                        Util.ShowMessage("{1} {0} glows purple for a moment. [gains {2}]", armor.ItemName, Util.Your(monster), armor.GetErodeProofString());
                    }
                    else if (monster.IsPlayer)
                    {
                        Util.ShowMessage("Your {0} vibrates for a moment. [gains {1}]", armor.ItemName, armor.GetErodeProofString());
                    }
                }
                else
                {
                    armor.ErodeProof = false;
                    if (monsterVisible)
                    {
                        Util.ShowMessage("{1} {0} glows purple for a moment. [loses {2}]", armor.ItemName, Util.Your(monster), armor.GetErodeProofString());
                    }
                    else if (monster.IsPlayer)
                    {
                        Util.ShowMessage("Your {0} vibrates for a moment. [loses {1}]", armor.ItemName, armor.GetErodeProofString());
                    }
                }


                // Erode-proof status becomes known only to a player reader or a player who can see
                // the reader; the scroll type itself is not identified on the confused path.
                if (monster.IsPlayer || World.CurrentWorld.Player.CanSee(monster.Coord))
                {
                    armor.ErodeProofIdentified = true;
                }
            }
            else
            {
                // The armor resists only when both the scroll and the picked armor are cursed; the
                // reader is then stunned for a duration from Util.RandomBetween(10, 19).
                if ((BUC == BUC.Cursed) && (armor.BUC == BUC.Cursed))
                {
                    monster.Buffs.Stunned.Activate(Util.RandomBetween(10, 19));
                    if (monster.IsPlayer || monsterVisible)
                    {
                        Util.ShowMessage("{1} {0} vibrates. [armor resisted damage]", armor.ItemName, Util.Your(monster));
                    }
                }
                else
                {
                    // The picked armor is not passed on; DamageArmor receives only the reader's
                    // square.
                    Affects.DamageArmor.DoAffect(monster.Square);
                }

                if (monster.IsPlayer || monsterVisible) { this.ScrollInfo.Known = true; }
            }
        }
    }
}
