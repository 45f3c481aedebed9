using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using static Dungeon.Achievements;
using Dungeon.Attacks;
using Dungeon.Items.Armor;

namespace Dungeon.Items.Scrolls
{
    [DataContract]
    public class EnchantWeapon : Scroll
    {
        protected override string KnownName { get { return "Enchant Weapon Scroll"; } }
        public EnchantWeapon(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

        protected override string ScrollDescription
        {
            get
            {
                return "Increases the enchantment of you wielded weapon.\r\n" +
                       "Blessed: Increases enchantment by 2\r\n" +
                       "Uncursed: Increases enchantment by 1\r\n" +
                       "Cursed: Descreases enchantment by 1";
            }
        }

        public override async Task OnReadAsync(Monster monster)
        {
            // The player must not be blind and must see the reader's coordinate; this flag gates
            // both the messages and identification.
            var monsterVisible = !Level.World.Player.IsBlind && Level.World.Player.CanSee(monster.Coord);

            // Only MainWeapon is read; no other held weapon is considered.
            var weapon = monster.MainWeapon;

            if (weapon == null)
            {
                if (monster.IsPlayer)
                {
                    if (BUC == BUC.Cursed) { monster.Attributes.Dexterity.Abuse(); }
                    else { monster.Attributes.Dexterity.Exercise(); }

                    Util.ShowMessage("Your hands twitch. [No weapon to enchant] [Dexterity {0}]", BUC == BUC.Cursed ? "abused" : "exercised");
                    this.ScrollInfo.Known = true;

                    return;
                }
                else { return; }
            }

            // Confusion overrides enchanting by BUC; only erode-proofing and erosion change in
            // this branch.
            if (monster.IsConfused)
            {
                if (BUC == BUC.Cursed)
                {
                    weapon.ErodeProof = false;
                    if (monsterVisible)
                    {
                        Util.ShowMessage(string.Format("{1} {0} is covered by a mottled purple glow. [loses {2}]", weapon.ItemName, Util.Your(monster), Item.GetErodeProofStringForMaterial(weapon.Material)));
                        weapon.ErodeProofIdentified = true;
                    }
                    else if (monster.IsPlayer)
                    {
                        Util.ShowMessage(string.Format("{0} weapon feels warm for a moment. [loses {1}]", Util.Your(monster), Item.GetErodeProofStringForMaterial(weapon.Material)));
                        weapon.ErodeProofIdentified = true;
                    }
                }
                else
                {
                    // Erosion is cleared before the protection is granted, so the repair message
                    // comes first and appears only when some erosion existed.
                    if (weapon.Erosion != Erosion.None)
                    {

                        weapon.Rust = Erosion.None;
                        weapon.Corrosion = Erosion.None;
                        weapon.Burning = Erosion.None;
                        weapon.Rotting = Erosion.None;

                        if (monsterVisible)
                        {
                            Util.ShowMessage(string.Format("{1} {0} looks as good as new! [repaired damage]", weapon.ItemName, Util.Your(monster)));
                        }
                        else if (monster.IsPlayer)
                        {
                            Util.ShowMessage(string.Format("{0} weapon feels as good as new! [repaired damage]", Util.Your(monster), weapon.GetErodeProofString()));
                        }
                    }

                    weapon.ErodeProof = true;
                    // The achievement completes on every non-cursed confused read by the player,
                    // whether or not the weapon was already protected.
                    if (monster.IsPlayer) { SpotlessWeapon.Complete(); }

                    if (monsterVisible)
                    {
                        Util.ShowMessage(string.Format("{1} {0} is covered by a shimmering golden shield! [gains {2}]", weapon.ItemName, Util.Your(monster), weapon.GetErodeProofString()));
                        // As in the cursed case, erode-proof status is identified only when the
                        // reader is visible or is the player.
                        weapon.ErodeProofIdentified = true;
                    }
                    else if (monster.IsPlayer)
                    {
                        Util.ShowMessage(string.Format("{1} weapon feels warm for a moment. [gains {2}]", weapon.ItemName, Util.Your(monster), weapon.GetErodeProofString()));
                        weapon.ErodeProofIdentified = true;
                    }
                }
            }
            else if (BUC != BUC.Cursed && weapon is Affects.IUpgradable)
            {
                // Note:  Datamine source does not seem to take erosion into account.  Blessed/Uncursed scroll on a particularly corroded weapon wouldn't do anything.
                Affects.UpgradeItem.UpgradeItemInInventory(weapon, monster);
            }
            else
            {
                int enchantment;
                string sparkleColor;

                // Blessed gives +2 and uncursed +1 with a blue sparkle; cursed gives -1 with a
                // black one.
                switch (BUC)
                {
                    case BUC.Blessed:
                        enchantment = 2; sparkleColor = "blue"; break;
                    case BUC.Uncursed:
                        enchantment = 1; sparkleColor = "blue"; break;
                    case BUC.Cursed:
                        enchantment = -1; sparkleColor = "black"; break;
                    default:
                        throw new NotSupportedException();
                }

                // Weapons above +4 resist by one step; on a +6 weapon a blessed scroll gives +1
                // and a cursed one -2.
                if (weapon.Enchantment > 4) enchantment--;

                if (monsterVisible)
                {
                    if (weapon.Enchantment > 4)
                    {
                        // This message builds the possessive name through GetYourItemName instead
                        // of Util.Your plus ItemName.
                        Util.ShowMessage(string.Format("{0} glows {1} faintly, resisting the scrolls power. [{2} enchantment]", weapon.GetYourItemName(monster), sparkleColor, Strings.PlusMinus(enchantment)));
                    }
                    else
                    {
                        Util.ShowMessage(string.Format("{2} {0} glows {1} for a moment. [{3} enchantment]", weapon.ItemName, sparkleColor, Util.Your(monster), Strings.PlusMinus(enchantment)));
                    }
                    
                    
                }
                else if (monster.IsPlayer)
                {
                    // A player reader whom the player can't see, for example while blind, gets a
                    // vibration message with the reduced amount.
                    Util.ShowMessage(string.Format("Your {0} vibrates for a moment. [{1} enchantment]", weapon.ItemName, Strings.PlusMinus(enchantment)));
                }

                // The added value is the one after the above +4 reduction, so an uncursed scroll
                // on a +5 weapon adds zero.
                weapon.AddEnchantment(enchantment);
            }

            // Any path that reaches here identifies the scroll for a visible or player reader,
            // including the confused and upgrade paths.
            if (monsterVisible || monster.IsPlayer) { this.ScrollInfo.Known = true;}
           
        }

       

    }
}
