/*
 * Models a shopkeeper that starts friendly, tracks what the player owes and reacts to theft and
 * attack. PlayerCredit holds the balance and is negative while the player owes money: AddDebt
 * lowers it, PayDebt raises it and hands back any surplus, and UpdateIsBlockingPlayer turns debt
 * or unpaid goods into BlockingPlayer. CheckForTheft compares the player's place with the one seen
 * on the last call and sounds the alarm when the player leaves carrying unpaid goods. Damage, an
 * attack or a player's teleport make it hostile, and a hostile shopkeeper stops accepting payment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dungeon.Items;
using Dungeon.Monsters.AI;
using Dungeon.Monsters.Attachments;
using Dungeon.Attacks;
using Dungeon.Features;
using Dungeon.Platform;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
    [DataContract]
    public class ShopKeeper : Enemy
    {
        private static string[] _names = new string[] { "Orlen", "Brask", "Tivvel", "Maro", "Quenby", "Dastrin", "Hollek",
        "Pimsy", "Varro", "Ostrid", "Kelbun", "Fennick", "Grayle", "Ruddock", "Tamsel", "Jorvin", "Ebbet"};

        [DataMember]
        public string Name;

        [DataMember(EmitDefaultValue = false)]
        public bool WasAttacked;

        override public String Description {
            get { return String.Format("Shopkeeper {0}", Name); }
        }

        override public string ScoreLogDescription()
        {
            return "a shopkeeper";
        }

        /// <summary>
        /// HomeCoord is saved as a HomePos holding X and Y and rebuilt into a Coord on load.
        /// </summary>
        [DataMember(Name = "Home")]
        public HomePos SerializeHome {
            get {
                HomePos hp = new HomePos();
                hp.X = HomeCoord.X;
                hp.Y = HomeCoord.Y;
                return hp;
            }
            set {
                HomeCoord = new Coord(value.X, value.Y);
            }
        }

        public Coord HomeCoord { get; set; }

        public int PlayerCredit { get; private set; }

        [DataMember(Name = "PlayerCredit", EmitDefaultValue = false)]
        public int SerializePlayerCredit {
            get { return PlayerCredit; }
            set { PlayerCredit = value; }
        }

        public ShopKeeper(MonsterInfo info, MonsterId id, Level level)
            : base(info, id, level)
        {
            IsFriendly = true;
            // The name is picked at random here and saved as a data member, so it stays fixed
            // across loads.
            Name = _names[Util.Random.Next(_names.Length)];
            HomeCoord = Coord.Nil;
        }

        protected override MonsterAI CreateAI()
        {
            return new ShopkeeperAI(this);
        }

        public bool BlockingPlayer { get; set; }

        /// <summary>
        /// Null until the first CheckForTheft call. Null differs from both true and false, so that
        /// first call always records a value and acts as if the player had just changed place.
        /// </summary>
        private System.Nullable<bool> PlayerWasInShop = null;
        [DataMember(Name = "PlayerWasInShop", EmitDefaultValue = false)]
        public System.Nullable<bool> SerializePlayerWasInShop {
            get { return PlayerWasInShop; }
            set { PlayerWasInShop = value; }
        }

        public void CheckForTheft()
        {
            bool playerNowInShop = Level.World.Player.Square.IsShopOwner(this);
            if (playerNowInShop != PlayerWasInShop) {
                PlayerWasInShop = playerNowInShop;
                if (!playerNowInShop && PlayerHasAnyUnpaidItems()) {
                    SoundAlarm();
                }
            }
        }

        private void SoundAlarm()
        {
            Util.ShowMessage("An alarm sounds!");
            BecomeAngry(false);
            Achievements.BetterHaveAPlan.Complete();

            // Each pass spawns at most one KeystoneKop. With 45 percent it goes on a random square
            // it can enter; otherwise it goes near the up or down stairs, chosen evenly. A pass
            // spawns nothing if no square or no stairs are found.
            int count = Util.D4_x3() + 4;
            for (int i = count; i > 0; i--) {
                Square sq = null;

                if (Util.PercentChance(45)) {
                    sq = Level.RandomCanMoveIntoSquare();
                } else {
                    var stairs = Util.PercentChance(50) ? Level.FindUpStairs() : Level.FindDownStairs();
                    if (stairs != null) {
                        sq = Level.RandomClosestEmptySquare(stairs.Coord);
                    }
                }

                if (sq != null) {
                    Monster kop = Monster.CreateMonster(Constants.Monsters.KeystoneKop, Level);
                    kop.Create(sq.Coord, Level, Monster.MonsterGenerationType.NoGroups);
                }
            }
            Level.NewRandomMonster();
        }

        private bool PlayerHasAnyUnpaidItems()
        {
            // Only items unpaid to this shopkeeper with a nonzero buy cost count, so free goods
            // never set off the alarm or block the player.
            return Level.World.Player.Items.FlatList.Any(item => item.IsUnpaid && item.IsUnpaidOwner(this) &&
                item.GetBuyFromShopCost(this) != 0);
        }

        public void UpdateIsBlockingPlayer()
        {
            if (PlayerCredit < 0)
                BlockingPlayer = true;
            else if (PlayerHasAnyUnpaidItems())
                BlockingPlayer = true;
            else
                BlockingPlayer = false;
        }

        public bool AcceptingPayment {
            get { return IsFriendly; }
        }

        private void BecomeAngry(bool wasAttacked)
        {
            if (IsFriendly)
                Util.ShowMessage("{0} gets angry!", Name);
            IsFriendly = false;
            if (wasAttacked)
                WasAttacked = true;
        }

        protected override void OnTookDamage(Monster source)
        {
            base.OnTookDamage(source);
            BecomeAngry(true);
        }

        public void AddDebt(int debt)
        {
            PlayerCredit -= debt;
        }

        // returns any change owed
        public int PayDebt(int payment)
        {
            // Example: credit -30 and a payment of 50 give 20 change and credit 0; a payment of 10
            // leaves credit -20 and returns 0.
            PlayerCredit += payment;
            if (PlayerCredit > 0) {
                int change = PlayerCredit;
                PlayerCredit = 0;
                return change;
            }
            return 0;
        }

        public void PayUsageBill()
        {
            // Clears the balance, whether it was debt or credit.
            PlayerCredit = 0;
        }

        public override bool OnBeforeAttackedBy(Monster monster, IEnumerable<Attacks.Attack> hitAttacks)
        {
            BecomeAngry(true);
            return base.OnBeforeAttackedBy(monster, hitAttacks);
        }

        public override bool InterruptPlayerMoveWhenSeen {
            get { return !IsFriendly; }
        }

        protected override void GenerateInventory()
        {
            // Items build up with rand: above 0 a magic missile wand, above 1 also a healing
            // potion, above 2 extra healing, above 3 a second wand. Gold is always 1000 plus
            // Util.XDX(30, 100).
            int rand = Util.DX(4);
            Gold gold = (Gold)Item.CreateItem(Constants.Items.Gold, Level, Item.ItemGenerationType.UncursedZeroEnchant);
            gold.Count = 1000 + Util.XDX(30, 100);
            Items.AddItem(gold);

            if (rand > 0) {
                Items.AddItem(Item.CreateItem(Constants.Items.Wands.MagicMissile, Level, Item.ItemGenerationType.UncursedZeroEnchant));
            }
            if (rand > 1) {
                Items.AddItem(Item.CreateItem(Constants.Items.Potions.Healing, Level, Item.ItemGenerationType.UncursedZeroEnchant));
            }
            if (rand > 2) {
                Items.AddItem(Item.CreateItem(Constants.Items.Potions.ExtraHealing, Level, Item.ItemGenerationType.UncursedZeroEnchant));
            }
            if (rand > 3) {
                Items.AddItem(Item.CreateItem(Constants.Items.Wands.MagicMissile, Level, Item.ItemGenerationType.UncursedZeroEnchant));
            }
            base.GenerateInventory();
        }

        protected override void DieInternal(String cause, Monster killedBy)
        {
            // All items in player's inventory should no longer be unpaid since the shopkeeper is dead
            foreach (var item in Level.World.Player.Items.FlatList.ToArray()) {
                item.RemoveUnpaidIfOwner(this);
            }

            base.DieInternal(cause, killedBy);
        }

        public override void TargetedByTeleport(Monster causedBy)
        {
            // A teleport with no known cause is treated like one the player caused.
            if (causedBy == null || causedBy.IsPlayer) {
                BecomeAngry(true);
            }
        }
    }
}
