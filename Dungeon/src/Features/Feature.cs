/*
 * Feature is the serializable base for fixed map features such as columns, fountains, traps,
 * stairs and webs, each tied to one coordinate on a level. Subclasses supply a description and a
 * world-map interest kind, and may override the hooks for monsters entering, leaving a square,
 * dropping items or offering commands. Only the tile and the packed position are data members, so
 * after loading a save PostSerializeFixup must restore the owning level. Square, OnExplored and
 * OnForgot all read Level and depend on that restore having happened. OrbColumn reveals the
 * blessed or cursed status of a visible monster's items when it steps onto the column.
 */
using System.Linq;

namespace Dungeon.Features
{
    [System.Runtime.Serialization.KnownType(typeof(OrbColumn))]
    [System.Runtime.Serialization.KnownType(typeof(Fountain))]
    [System.Runtime.Serialization.KnownType(typeof(Trap))]
    [System.Runtime.Serialization.KnownType(typeof(ShopMarker))]
    [System.Runtime.Serialization.KnownType(typeof(Stairs))]
    [System.Runtime.Serialization.KnownType(typeof(Web))]
    [System.Runtime.Serialization.DataContract]
    public abstract class Feature : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // The event field is null when no handler is attached, so raising it without this
            // check would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        ETile _tile;

        [System.Runtime.Serialization.DataMember]
        public ETile Tile 
        {
            get { return _tile; }
            set
            {
                _tile = value;
                // Raised on every assignment, even when the value does not change.
                NotifyPropertyChanged("Tile");
            }
        }

        [System.Runtime.Serialization.DataMember]
        public int SerializePos { get { return Coord.ToSerialize(Coord); } set { Coord = Coord.FromSerialize(value); } }

        public Coord Coord { get; set; }
        /// <summary>
        /// Not a data member, so a deserialized feature has no level until PostSerializeFixup sets
        /// one.
        /// </summary>
        protected Level Level { get; private set; }

        Square _square;
        public Square Square
        {
            get
            {
                // Looked up from the level on first read and then kept, so later reads return the
                // same square object.
                if (_square == null)
                {
                    _square = Level.GetExistingSquare(Coord);
                }
                return _square;
            }
        }

        /// <summary>
        /// A value of None means exploring or forgetting this feature leaves the world map
        /// untouched.
        /// </summary>
        protected abstract WorldMap.Interest Interest { get; }

        public Feature(ETile tile, Square sq, Level level)
        {
            Tile = tile;
            Coord = sq.Coord;
            Level = level;
        }

        /// <summary>
        /// Call after deserializing the level and before using Square, OnExplored or OnForgot,
        /// which all go through Level.
        /// </summary>
        public void PostSerializeFixup(Level level)
        {
            Level = level;
        }
        
        /// <summary>
        /// The default offers no extra commands; subclasses override to add their own.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerable<Model.NameAndIconCommand> GetContextualCommands()
        {
            return System.Linq.Enumerable.Empty<Model.NameAndIconCommand>();
        }

        public virtual void MonsterEntered()
        {

        }

        /// <summary>
        /// Counterpart of OnForgot; both skip features whose Interest is None.
        /// </summary>
        public void OnExplored()
        {
            if (Interest != WorldMap.Interest.None)
            {
                Level.World.WorldMap.RecordInterest(Level, Interest);
            }
        }

        /// <summary>
        /// Removes the interest OnExplored recorded.
        /// </summary>
        public void OnForgot()
        {
            if (Interest != WorldMap.Interest.None)
            {
                Level.World.WorldMap.RemoveInterest(Level, Interest);
            }
        }

        public abstract string Description { get; }
        
        /// <summary>
        /// The default returns true; subclasses may override to return false.
        /// </summary>
        public virtual bool AttemptMoveOutOf()
        {
            return true;
        }

        /// <summary>
        /// The default hands back the same item unchanged.
        /// </summary>
        public virtual Item ItemDropped(Item item, Monster dropper)
        {
            return item;
        }
    }

    [System.Runtime.Serialization.DataContract]
    public class OrbColumn : Feature
    {
        public OrbColumn(Square sq, Level level)
            : base(ETile.OrbColumn, sq, level)
        {
        }

        public override string Description
        { get { return "an orb column"; } }

        protected override WorldMap.Interest Interest
        { get { return WorldMap.Interest.Orb; } }

        public override void MonsterEntered()
        {
            // If the player cannot see the column, nothing is shown and no item is identified.
            if (!Level.World.Player.CanSee(Coord))
            {
                return;
            }

            var monster = Square.Monster;
            // Only items whose status is not yet known are listed, so the message never repeats
            // something the player already knows.
            var blesseds = monster.Items.FlatList.Where(a => !a.BUCIdentified && a.BUC == BUC.Blessed).ToArray();
            var cursedes = monster.Items.FlatList.Where(a => !a.BUCIdentified && a.BUC == BUC.Cursed).ToArray();

            if (blesseds.Length > 0 || cursedes.Length > 0)
            {
                var sb = new System.Text.StringBuilder();

                if (blesseds.Length > 0)
                {
                    // For example, one blessed and two cursed items give a green sentence with
                    // "glows", then a space, then a red sentence with "glow".
                    sb.Append(Strings.YourItems(monster, blesseds) + " " + (blesseds.Length == 1 ? "glows" : "glow") + " green. [Identified as Blessed]");
                    if(cursedes.Length>0)
                    {
                        sb.Append(" ");
                    }
                }

                if (cursedes.Length > 0)
                {
                    sb.Append(Strings.YourItems(monster, cursedes) + " " + (cursedes.Length == 1 ? "glows" : "glow") + " red. [Identified as Cursed]");
                }

                Util.ShowMessage(sb.ToString());
            }

            // Every item is identified here, including uncursed ones that the message does not
            // mention. The list is copied first so the loop does not walk the live item list.
            foreach (var item in monster.Items.FlatList.ToArray())
            {
                item.IdentifyBUC();
            }
        }
    }
}
