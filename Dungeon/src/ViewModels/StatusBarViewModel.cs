/*
 * Feeds the status bar with the player, turn, level short name and active buffs. World property
 * changes are renamed to this view model's properties: "CurrentLevelID" becomes LevelID, while
 * "Turn" and "Player" pass through. The Buffs collection is filled from the currently active buffs
 * and then kept in step by the player's ActiveChanged events.
 */
using Dungeon.Buffs;
using Dungeon.Model;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Dungeon.ViewModels
{
    public class StatusBarViewModel : BaseNotifyPropertyChanged
    {
        private World World { get; set; }

        public StatusBarViewModel(World world)
        {
            World = world;
            Buffs = new ObservableCollection<Buff>();
            // The initial fill happens before the subscription below, so later changes are applied
            // on top of this snapshot.
            foreach (Buff b in World.Player.Buffs.ActiveBuffs())
            {
                Buffs.Add(b);
            }
            _wehActiveBuffChange = WeakEventHandler<Buffs.Buffs.BuffActiveChangedEventArgs>.Register(World.Player.Buffs,
                (s, eh) => s.ActiveChanged += eh,
                (s, eh) => s.ActiveChanged -= eh,
                this, (me, s, a) => me.ActiveBuffChanged(s, a));
            _wehWorldPropChange = WeakPropChangedEventHandler.Register(world, this, (me, s, args) => me.CurrentWorld_PropertyChanged(s, args));
        }
    
        private WeakEventHandler _wehWorldPropChange;
        private WeakEventHandler _wehActiveBuffChange;

        private void CurrentWorld_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("CurrentLevelID"))
                NotifyPropertyChanged("LevelID");
            if (e.PropertyName.Equals("Turn"))
                NotifyPropertyChanged("Turn");
            if (e.PropertyName.Equals("Player"))
                NotifyPropertyChanged("Player");
        }

        public Player Player
        {
            get
            {
                return World.Player;
            }
        }

        public string LevelID
        {
            get
            {
                // An empty string is shown while the world has no current level ID.
                if (World.CurrentLevelID == null)
                    return "";
                return World.CurrentLevelID.ShortName;
            }
        }

        public int Turn
        {
            get
            {
                return World.Turn;
            }
        }

        public ObservableCollection<Buff> Buffs { get; private set; }

        private void ActiveBuffChanged(object sender, Buffs.Buffs.BuffActiveChangedEventArgs args)
        {
            // Each event adds or removes one buff according to its IsActive state. Removing a buff
            // that is not listed leaves the collection unchanged.
            if (args.Buff.IsActive)
                Buffs.Add(args.Buff);
            else
                Buffs.Remove(args.Buff);
        }
    }
}
