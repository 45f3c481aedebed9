/*
 * Reading this scroll works on one random piece of armor the reader is wearing. A confused read
 * switches erode-proofing instead of enchanting: a cursed scroll removes it, and otherwise it is
 * granted and any erosion is repaired. Unconfused, a blessed or uncursed scroll on armor that
 * implements Affects.IUpgradable goes to the upgrade affect. Every other case changes enchantment
 * by an amount set by BUC, reduced by one when the armor is already above +4. Messages and
 * identification depend on whether the player can see the reader or is the reader.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dungeon.Items.Armor;

namespace Dungeon.Items.Scrolls
{
    [DataContract]
    public class EnchantArmor : Scroll
    {
        protected override string KnownName { get { return "Enchant Armor Scroll"; } }

        public EnchantArmor(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

        protected override string ScrollDescription
        {
            get
            {
                return "Increases the enchantment of a random peice of worn armor.\r\n" +
                    "Blessed: Increases enchantment by 2\r\n" +
                    "Uncursed: Increases enchantment by 1\r\n" +
                    "Cursed: Descreases enchantment by 1";
            }
        }

        public override async Task OnReadAsync(Monster monster)
        {
            bool monsterVisible = !Level.World.Player.IsBlind && Level.World.Player.CanSee(monster.Coord);

            // This is null when the reader wears no armor, which the next two branches handle
            // before anything else.
            Armor.Armor armor = Util.GetRandomWornArmor(monster);

            // A player reader with no armor has Strength and Constitution abused and learns the
            // scroll type; a monster reader returns at the next branch without identifying it.
            if (armor == null && monster.IsPlayer)
            {
                monster.Attributes.Strength.Abuse();
                monster.Attributes.Constitution.Abuse();
                Util.ShowMessage("Your skin glows then fades [No armor to enchant].");
                this.ScrollInfo.Known = true;
                return;
            }
            else if (armor == null)
            {
                return;
            }
            else if (monster.IsConfused)
            {
                // A cursed confused read strips erode-proofing, and the message names the lost
                // protection from the armor's material.
                if (BUC == BUC.Cursed)
                {
                    armor.ErodeProof = false;
                    if (monsterVisible)
                    {
                        // Erode-proof status is identified only when the player sees the reader or
                        // is the reader; otherwise it stays unidentified.
                        armor.ErodeProofIdentified = true;
                        Util.ShowMessage(string.Format("{1} {0} is covered by a mottled black glow! [loses {2}]", armor.ItemName, Util.Your(monster), Item.GetErodeProofStringForMaterial(armor.Material)));
                    }
                    else if (monster.IsPlayer)
                    {
                        armor.ErodeProofIdentified = true;
                        Util.ShowMessage(string.Format("{1} {0} feels warm for a moment. [loses {2}]", armor.ItemName, Util.Your(monster), Item.GetErodeProofStringForMaterial(armor.Material)));
                    }
                }
                else
                {
                    armor.ErodeProof = true;
                    if (monsterVisible)
                    {
                        armor.ErodeProofIdentified = true;
                        Util.ShowMessage(string.Format("{1} {0} is covered by a shimmering golden layer! [gains {2}]", armor.ItemName, Util.Your(monster), armor.GetErodeProofString()));
                    }
                    else if (monster.IsPlayer)
                    {
                        armor.ErodeProofIdentified = true;
                        Util.ShowMessage(string.Format("{1} {0} feels warm for a moment. [gains {2}]", armor.ItemName, Util.Your(monster), armor.GetErodeProofString()));
                    }

                    // Erosion is checked as a whole, then all four kinds (rust, corrosion,
                    // burning, rotting) are reset, so the repair message appears only when
                    // something was eroded.
                    if (armor.Erosion != Erosion.None)
                    {
                        armor.Rust = Erosion.None;
                        armor.Corrosion = Erosion.None;
                        armor.Burning = Erosion.None;
                        armor.Rotting = Erosion.None;

                        if (monsterVisible)
                        {
                            Util.ShowMessage(string.Format("Your {0} looks as good as new! [repaired damage]", armor.ItemName));
                        }
                        else if (monster.IsPlayer)
                        {
                            Util.ShowMessage(string.Format("Your {0} feels as good as new! [repaired damage]", armor.ItemName));
                        }

                    }
                }
            }
            else if (BUC != BUC.Cursed && armor is Affects.IUpgradable)
            {
                // Note:  Datamine source does not seem to take erosion into account.  Blessed/Uncursed scroll on particularly corroded armor wouldn't do anything.
                Affects.UpgradeItem.UpgradeItemInInventory(armor, monster);
            }
            else
            {
                // The enchantment path handles cursed scrolls, and blessed or uncursed scrolls on
                // armor that is not upgradable.
                int enchantment;
                string sparkleColor;

                switch (BUC)
                {
                    case BUC.Blessed:
                        enchantment = 2;
                        sparkleColor = "silver";
                        break;
                    case BUC.Uncursed:
                        enchantment = 1;
                        sparkleColor = "silver";
                        break;
                    case BUC.Cursed:
                        enchantment = -1;
                        sparkleColor = "black";
                        break;
                    default:
                        throw new NotSupportedException();
                }

                // Armor already above +4 resists by one step; on +5 armor a blessed scroll gives
                // +1, an uncursed one 0 and a cursed one -2.
                if (armor.Enchantment > 4) enchantment--;

                if (monsterVisible)
                {
                    // The same above +4 test picks the faint, resisting message, and the amount
                    // shown is the already reduced value.
                    if (armor.Enchantment > 4)
                    {
                        Util.ShowMessage(string.Format("{2} {0} glows {1} faintly, resisting the scrolls power. [{3} enchantment]", armor.ItemName, sparkleColor, Util.Your(monster),  Strings.PlusMinus(enchantment)));
                    }
                    else
                    {
                        Util.ShowMessage(string.Format("{2} {0} glows {1} for a moment. [{3} enchantment]", armor.ItemName, sparkleColor, Util.Your(monster), Strings.PlusMinus(enchantment)));
                    }
                    
                }
                else if (monster.IsPlayer)
                {
                    // A player reader whom the player can't see, for example while blind, gets
                    // only a vibration message with the reduced amount.
                    Util.ShowMessage(string.Format("{2} {0} vibrates for a moment. [{3} enchantment]", armor.ItemName, sparkleColor, Util.Your(monster), Strings.PlusMinus(enchantment)));
                }

                // The reduced amount is added after the message; on +5 armor an uncursed scroll
                // adds zero.
                armor.AddEnchantment(enchantment);
            }

            // Every branch except the two no-armor returns reaches this point, including the
            // confused and upgrade paths.
            if (monster.IsPlayer || monsterVisible) { this.ScrollInfo.Known = true; }
        }
    }
}
