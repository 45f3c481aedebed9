/*
 * Exposes the process-wide GlobalSettings values to the settings page as bindable properties. Each
 * boolean property reads and writes the static GlobalSettings directly, with no copy in the view
 * model, and raises its own change notification after writing. Name instead goes through the
 * platform's IName object. It subscribes to that object's NameChanged event on the first read, so
 * changes made elsewhere also reach bindings.
 */
using Dungeon.Model;
using Dungeon.Platform;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Dungeon.ViewModels
{
    public class GlobalSettingsViewModel : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// True while a debugger is attached or when GlobalSettings.DiagnosticMode is on, so the
        /// extra settings list stays hidden in normal play.
        /// </summary>
        public bool GlobalSettingsVisibility => Debugger.IsAttached || GlobalSettings.DiagnosticMode;

        /// <summary>
        /// Dictionary.ValueCollection is a live view over GlobalSettings.Settings, so settings
        /// added to or removed from that dictionary later show up here without a new read.
        /// </summary>
        public Dictionary<string, ISetting>.ValueCollection Settings => GlobalSettings.Settings.Values;

        public bool SingleTapMove
        {
            get
            {
                return GlobalSettings.SingleTapMove;
            }
            set
            {
                // The write goes to the static setting first, so a binding refreshed by the
                // notification below reads the new value back through the getter.
                GlobalSettings.SingleTapMove = value;
                NotifyPropertyChanged("SingleTapMove");
            }
        }

        public bool EnableAnimations
        {
            get
            {
                return GlobalSettings.EnableAnimations;
            }
            set
            {
                GlobalSettings.EnableAnimations = value;
                NotifyPropertyChanged("EnableAnimations");
            }
        }

        public bool EnableSounds
        {
            get
            {
                return GlobalSettings.EnableSounds;
            }
            set
            {
                GlobalSettings.EnableSounds = value;
                NotifyPropertyChanged("EnableSounds");
            }
        }

        public bool AutoLootGold
        {
            get
            {
                return GlobalSettings.AutoLootGold;
            }
            set
            {
                GlobalSettings.AutoLootGold = value;
                NotifyPropertyChanged("AutoLootGold");
            }
        }

        public bool AutoLootScroll
        {
            get
            {
                return GlobalSettings.AutoLootScroll;
            }
            set
            {
                GlobalSettings.AutoLootScroll = value;
                NotifyPropertyChanged("AutoLootScroll");
            }
        }

        public bool AutoLootPotion
        {
            get
            {
                return GlobalSettings.AutoLootPotion;
            }
            set
            {
                GlobalSettings.AutoLootPotion = value;
                NotifyPropertyChanged("AutoLootPotion");
            }
        }

        public bool AutoLootBook
        {
            get
            {
                return GlobalSettings.AutoLootBook;
            }
            set
            {
                GlobalSettings.AutoLootBook = value;
                NotifyPropertyChanged("AutoLootBook");
            }
        }

        public bool AutoLootWand
        {
            get
            {
                return GlobalSettings.AutoLootWand;
            }
            set
            {
                GlobalSettings.AutoLootWand = value;
                NotifyPropertyChanged("AutoLootWand");
            }
        }

        /// <summary>
        /// The view model property is AutoLootArrow but the stored setting is AutoLootArrows; the
        /// notification uses the view model name because that is what bindings watch.
        /// </summary>
        public bool AutoLootArrow
        {
            get
            {
                return GlobalSettings.AutoLootArrows;
            }
            set
            {
                GlobalSettings.AutoLootArrows = value;
                NotifyPropertyChanged("AutoLootArrow");
            }
        }

        public bool HighContrast
        {
            get
            {
                return GlobalSettings.HighContrast;
            }
            set
            {
                GlobalSettings.HighContrast = value;
                NotifyPropertyChanged("HighContrast");
            }
        }

        /// <summary>
        /// Holds the single NameChanged subscription; it stays null until Name is first read.
        /// </summary>
        private WeakEventHandler _wehNameChanged;
        public string Name
        {
            get
            {
                IName name = Platform.Platform.Instance.GetName();
                // Registration happens once, against the IName returned on that first read. The
                // handler lambda reaches the view model through its `me` argument rather than
                // capturing `this`.
                if (_wehNameChanged == null)
                    _wehNameChanged = WeakEventHandler.Register(name,
                        (obj, eh) => obj.NameChanged += eh,
                        (obj, eh) => obj.NameChanged -= eh,
                        this,
                        (me, sender, args) => me.name_NameChanged(sender, args));
                return name.Name;
            }
            // The setter raises no notification itself. Bindings see the new name only when the
            // IName object raises NameChanged, which the getter must already have subscribed to.
            set
            {
                IName name = Platform.Platform.Instance.GetName();
                name.UpdateName(value);
            }
        }

        void name_NameChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("Name");
        }
    }
}
