/*
 * Defines an enemy that, when killed, usually sends in a fresh copy of itself, and that starts
 * with random orcish gear. Because each spawned copy is the same class, its death can spawn
 * another, so the chain ends only when a roll fails or no square is found.
 */
using Dungeon.Items;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
    [DataContract]
    public class KeystoneKop : Enemy
    {
        public KeystoneKop(MonsterInfo info, MonsterId id, Level level) : base(info, id, level) { }

        /// <summary>
        /// Base death handling runs first, then the respawn roll. Overall odds: 80% × 20% = 16% for
        /// a random square, and 80% × 80% × 50% = 32% each near the up or down stairs.
        /// </summary>
        protected override void DieInternal(string cause, Monster killedBy)
        {
            base.DieInternal(cause, killedBy);
            if (Util.PercentChance(80))
            {
                Square freeSquare = null;
                if (Util.PercentChance(20))
                {
                    freeSquare = Level.RandomCanMoveIntoSquare();
                }
                else
                {
                    Dungeon.Features.Stairs stairs;
                    if (Util.PercentChance(50))
                    {
                        stairs = Level.FindUpStairs();
                    }
                    else
                    {
                        stairs = Level.FindDownStairs();
                    }
                    // A level without the chosen stairs leaves freeSquare null, so no copy
                    // appears.
                    if (stairs != null)
                    {
                        freeSquare = Level.RandomClosestEmptySquare(stairs.Coord);
                    }
                }
                if (freeSquare != null)
                {
                    // NoGroups keeps the replacement a single monster.
                    Monster newMonster = CreateMonster(Constants.Monsters.KeystoneKop, Level);
                    newMonster.Create(freeSquare.Coord, Level, MonsterGenerationType.NoGroups);
                }
            }
        }

        /// <summary>
        /// Weapon odds: 25% scimitar, 25% orcish dagger, 50% none. The variable name covers both
        /// blades.
        /// </summary>
        protected override void GenerateInventory()
        {
            Item scimitar = null;
            if (Util.PercentChance(50))
            {
                if (Util.PercentChance(50))
                {
                    scimitar = Item.CreateItem(Constants.Items.Weapons.Scimitar, Level, Item.ItemGenerationType.RandomBUCEnchant);
                }
                else
                {
                    scimitar = Item.CreateItem(Constants.Items.Weapons.OrcishDagger, Level, Item.ItemGenerationType.RandomBUCEnchant);
                }
            }

            if (scimitar != null)
            {
                Items.AddItem(scimitar);
                Wield(scimitar, false);
            }

            if (Util.PercentChance(50))
            {
                var hat = (Equipment)Item.CreateItem(Constants.Items.Armor.Helm.OrcishHelm, Level, Item.ItemGenerationType.RandomBUCEnchant);
                Items.AddItem(hat);
                Equip(hat);
            }
            // Base inventory generation runs after this class's own items are added and equipped.
            base.GenerateInventory();
        }
    }
}
