/*
 * Defines scrolls, whose appearance and identification are shared per scroll type through the
 * world's UnknownDescriptionTable. Scroll resolves its random info on every access by passing its
 * concrete type and KnownName. It shows either the real name or "<description> scroll" depending
 * on that info's Known flag, and raises property change notifications when the flag changes, once
 * ItemName has been read. Amnesia, Fire and Light set Known when the reader is the player or is
 * visible to the player, so reading one scroll identifies every scroll of that class. Scrolls can
 * also be burned, except the Fire scroll.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using Dungeon.Affects;

namespace Dungeon.Items.Scrolls
{
    /// <summary>
    /// Scroll base class
    /// </summary>
    [DataContract]
    [KnownType(typeof(RemoveCurse))]
    [KnownType(typeof(DestroyArmor))]
    [KnownType(typeof(Identify))]
    [KnownType(typeof(Amnesia))]
    [KnownType(typeof(CreateMonster))]
    [KnownType(typeof(MagicMapping))]
    [KnownType(typeof(EnchantWeapon))]
    [KnownType(typeof(Light))]
    [KnownType(typeof(EnchantArmor))]
    [KnownType(typeof(Fire))]
    [KnownType(typeof(Teleport))]
    public abstract class Scroll : Item, Affects.IBurnable
    {
        /// <summary>
        /// Passed on every table lookup. The first lookup for the type stores it as the info's
        /// KnownName, so it must not be null.
        /// </summary>
        protected abstract string KnownName { get; }
        protected abstract string ScrollDescription { get; }

        public abstract Task OnReadAsync(Monster monster); 

        //Accessor for the scroll description info stored in the UnknownDescriptionTable
        protected RandomDescriptionInfo ScrollInfo { get { return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Scroll, this, KnownName); } }

        /// <summary>
        /// Returns the random appearance text, for example Crimson, whether or not the type has
        /// been identified.
        /// </summary>
        public override string ItemInfo {get{return ScrollInfo.Description;}}
        /// <summary>
        /// Reading ItemName is what subscribes this instance to the known-state event; until it has
        /// been read once, a change to Known sends no notifications for it. Example: an unknown
        /// type drawn as Crimson shows "Crimson scroll" and, once identified, "Fire Scroll".
        /// </summary>
        public override string ItemName { get { CheckAdviseKnownState(); return ScrollInfo.Known ? KnownName : UnknownName; } }
        public override string ItemIdentifiedName { get { return KnownName; } }
        protected string UnknownName { get { return string.Format("{0} scroll", ScrollInfo.Description); } }
        /// <summary>
        /// Every unidentified scroll costs 200 whatever its type; the real BaseCost applies only
        /// after Known is set.
        /// </summary>
        protected override int BaseCost { get { return ScrollInfo.Known ? Info.BaseCost : 200; } }
        public override InventoryCategory InventoryCategory { get { return InventoryCategory.Scroll; } }
        /// <summary>
        /// Keeps the handler from being added more than once per instance. It is not a data member,
        /// so a loaded scroll subscribes again on its first ItemName read.
        /// </summary>
        private bool _advisedToKnownState;
        void CheckAdviseKnownState()
        {
            if (!_advisedToKnownState)
            {
                _advisedToKnownState = true;
                ScrollInfo.KnownStateChanged += new Action(ScrollInfo_KnownStateChanged);
            }
        }

        /// <summary>
        /// Prepends the subclass's effect text only once the type is known; until then only the
        /// base text is shown.
        /// </summary>
        public override string ExtraDescription
        {
            get
            {
                return ScrollInfo.Known ? (ScrollDescription + "\n" + base.ExtraDescription) : base.ExtraDescription;
            }
        }

        /// <summary>
        /// Notifies every property whose text depends on Known: the name, the full name and the
        /// extra description.
        /// </summary>
        void ScrollInfo_KnownStateChanged()
        {
            NotifyPropertyChanged("ItemName");
            NotifyPropertyChanged("FullItemName");
            NotifyPropertyChanged("ExtraDescription");
        }

        /// <summary>
        /// The tile comes from the same random draw as the description, so an unidentified scroll's
        /// look and its name text always match.
        /// </summary>
        protected override ETile EnsureTile()
        {
            return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Scroll, this, KnownName).Tile;
        }

        public Scroll(ItemInfo info, ItemId id, Level level)
            :base(info, id, level)
        {
        }

        /// <summary>
        /// Marks the shared info as known, which identifies all scrolls of the same class, not just
        /// this one.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
            ScrollInfo.Known = true;
        }

        /// <summary>
        /// The message depends on whether the player carries this scroll or can see the square.
        /// OnBreak runs in either case, even when no message was shown.
        /// </summary>
        public void Burn(Square sq)
        {
            if (Level.World.Player.Items.Contains(this))
            {
                Util.ShowMessage(string.Format("Your {0} errupts in a burst of flames.", ItemName));
            }
            else if(Level.World.Player.CanSee(sq.Coord))
            {
                Util.ShowMessage(string.Format("The {0} errupts in a burst of flames.", ItemName));
            }

            OnBreak(sq);          
        }

        /// <summary>
        /// Compares this scroll's ItemInfo against the Fire scroll's; every other scroll reports
        /// true.
        /// </summary>
        public bool IsBurnable { get { return Info != Constants.Items.Scrolls.Fire; } }
    }

    [DataContract]
    public class Amnesia : Scroll
    {
        protected override string KnownName { get { return "Amnesia Scroll"; } }

        public Amnesia(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
        }
        
        protected override string ScrollDescription
        {
            get { return "Caution: you might forget where you are."; }
        }

        /// <summary>
        /// A player reader forgets the whole level, re-explores the immediate surroundings after
        /// forgetting, has Wisdom abused, and always identifies the type. A monster reader only
        /// produces a message, and identifies the type only if the player, not blind, can see it.
        /// </summary>
        public override async Task OnReadAsync(Monster monster) 
        {
            bool playerCanSee = true;

            playerCanSee = !Level.World.Player.IsBlind && Level.World.Player.CanSee(monster.Coord);            

            if (monster.IsPlayer)
            {
                // Forget level, unexplored the whole thing
                monster.Level.ForgetWholeLevel();

                Util.ShowMessage("You feel forgetful");
                if (monster.IsPlayer)
                    ((Player)monster).ExploreSurroundings();
                monster.Attributes.Wisdom.Abuse();
                ScrollInfo.Known = true;
            }
            else if (playerCanSee)
            {
                Util.ShowMessage(string.Format("{0} seems forgetful.", monster.Description));
                ScrollInfo.Known = true;
            }
        }
    }

    
    [DataContract]
    public class Fire : Scroll
    {
        protected override string KnownName { get { return "Fire Scroll"; } }

        public Fire(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
        }
        
        protected override string ScrollDescription
        {
            get { return "Deals fire damage in all surrounding squares.  Burns nearby webs.  Caution: May boil potions and burn scrolls/books.\r\nBlessed: 15-25 Damage \r\nUncursed: 10-15 Damage \r\nCursed: 5-10 Damage "; }
        }

        /// <summary>
        /// Identification is checked first, before confusion, so even a confused read by the player
        /// reveals the type.
        /// </summary>
        public override async Task OnReadAsync(Monster monster) 
        {
            if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord))
            {
                ScrollInfo.Known = true;
            }

            // A confused reader burns only itself: nothing happens if it is fire-resistant,
            // otherwise it takes a fixed 15 unblockable fire damage. There is no explosion and no
            // area damage.
            if (monster.IsConfused)
            {
                if (monster.IsResistantCheckWithEffect(Resistances.ERes.Fire))
                {
                    if (monster.IsPlayer)
                        if (monster.IsBlind)
                            Util.ShowMessage("You feel a pleasant warmth in your hands. [resistant to fire]");
                        else
                            Util.ShowMessage("Oh, look, what a pretty fire in your hands. [resistant to fire]");
                }
                else
                {
                    if (monster.IsPlayer)
                        Util.ShowMessage("The scroll catches fire and you burn your hands.");
                    monster.TakeDamage(new Damage(15, DamageType.Fire, AttackType.Unblockable, monster, null, ItemName, MagicResLevel.ForScroll()));
                }
            }
            else
            {
                if (Level.World.Player.CanSee(monster.Coord))
                    Util.ShowMessage("The scroll erupts in a tower of flame!");
                // SquareAffect receives only a Square, so the reader is kept in a field to be
                // credited as the damage source. It must be set before PerformOnSquares runs.
                reading_monster = monster;
                monster.Level.Explosion(monster.Square.Coord, ETile.Fire);

                Patterns.PerformOnSquares(monster.Square, Patterns.Pattern_Range1, SquareAffect);
            }
        }

        /// <summary>
        /// Applies the shared fire effect to the square, then damages any monster there according
        /// to BUC: Blessed 15 to 25, Uncursed 10 to 15, Cursed 5 to 10, each range passed to
        /// Util.RandomBetween.
        /// </summary>
        private void SquareAffect(Square sq)
        {
            Dungeon.Affects.Fire.SquareAffect(sq, MagicResLevel.ForScroll());
            if (sq.Monster != null)
            {
                switch (this.BUC)
                {
                    case BUC.Blessed:
                        sq.Monster.TakeDamage(new Damage(Util.RandomBetween(15, 25), DamageType.Fire, AttackType.MagicSpell, reading_monster, null, ItemName, MagicResLevel.ForScroll()));
                        break;
                    case BUC.Uncursed:
                        sq.Monster.TakeDamage(new Damage(Util.RandomBetween(10, 15), DamageType.Fire, AttackType.MagicSpell, reading_monster, null, ItemName, MagicResLevel.ForScroll()));
                        break;
                    case BUC.Cursed:
                        sq.Monster.TakeDamage(new Damage(Util.RandomBetween(5, 10), DamageType.Fire, AttackType.MagicSpell, reading_monster, null, ItemName, MagicResLevel.ForScroll()));
                        break;
                }
            }
        }
        /// <summary>
        /// Not a data member; it only holds a meaningful value during a non-confused OnReadAsync.
        /// </summary>
        Monster reading_monster = null;
    }

    [DataContract]
    public class Light : Scroll
    {
        protected override string KnownName { get { return "Light Scroll"; } }
        
        public Light(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
        }

        protected override string ScrollDescription
        {
            get { return "Permanently lights the surrounding area.\r\nBlessed: range 9\r\nUncursed: range 5\r\nCursed: Removes light - range 5"; }
        }

        /// <summary>
        /// A confused read becomes a shock burst around the reader. Otherwise BUC picks a radius-9
        /// light, a radius-5 light or radius-5 darkness. In either case the type becomes known
        /// afterwards if the player read it or can see the reader.
        /// </summary>
        public override async Task OnReadAsync(Monster monster) 
        {
            if (monster.IsConfused)
            {
                // Only the message depends on the player's sight; the explosion and the damage
                // happen regardless.
                if (!monster.Level.World.Player.IsBlind && monster.Level.World.Player.CanSee(monster.Coord))
                {
                    Util.ShowMessage("The scroll explodes in an electical burst of light.");
                }
                monster.Level.Explosion(monster.Coord, ETile.Lightning);
                Action<Square> AffectSquare = (Square sq) =>
                {
                    if (sq.Monster != null)
                    {
                        // Dice count by BUC is Blessed 6, Uncursed 4, Cursed 2, passed as the
                        // first argument of Util.XDX; a blessed scroll, for example, calls
                        // Util.XDX(6, 8).
                        int numDice = 4;
                        if (BUC == BUC.Blessed)
                            numDice += 2;
                        else if (BUC == BUC.Cursed)
                            numDice -= 2;

                        sq.Monster.TakeDamage(new Damage(Util.XDX(numDice, 8), DamageType.Shock, AttackType.Explosion, monster, null, "confused scroll of light", MagicResLevel.ForScroll()));
                    }
                };

                Patterns.PerformOnSquares(monster.Square, Patterns.CirclePatternFromRange(1), AffectSquare);
            }
            else
            {
                switch (BUC)
                {
                    case BUC.Blessed:
                        Dungeon.Affects.Light.Light9Radius(monster.Square);
                        break;
                    case BUC.Uncursed:
                        Dungeon.Affects.Light.Light5Radius(monster.Square);
                        break;
                    case BUC.Cursed:
                        Dungeon.Affects.Light.Dark5Radius(monster.Square);
                        break;
                }
            }

            // IsPlayer is tested first, so a blind player who reads the scroll still identifies
            // it.
            if (monster.IsPlayer || monster.Level.World.Player.CanSee(monster.Coord))
                this.ScrollInfo.Known = true;
        }
    }
}
