/*
 * Shows an Android screen of stats for one Monster and keeps it current through weak
 * property-changed subscriptions. Assigning Monster drives everything: it drops the old monster
 * subscription, remembers the previous monster in a static weak reference, fills the image and the
 * monster-level rows, then assigns Health, Encumbrance, Nutrition, Attributes and Resistances,
 * whose setters re-subscribe and refresh their own rows. Change events are filtered by property
 * name and routed to the matching Update method. OnCreate takes the monster from App.ActivityParam
 * or from the remembered weak reference, and it must load the layout before assigning Monster
 * because every setter looks up views; OnDestroy assigns null to unsubscribe.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Graphics = Android.Graphics;
using Android.Widget;
using Android.Views;
using Dungeon;
using Dungeon.Monsters;

namespace DungeonDroid
{
    /// <summary>
    /// Listing Orientation and ScreenSize in ConfigurationChanges tells Android to deliver those
    /// changes to the running activity instead of destroying and recreating it.
    /// </summary>
    [Activity(Label = "Monster Info", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MonsterInfoActivity : DungeonActivity
    {
        /// <summary>
        /// Handle for the current monster's subscription; it is deregistered before each
        /// reassignment so only one monster subscription is live at a time.
        /// </summary>
        private WeakEventHandler _wehMonsterPropChanged;
        /// <summary>
        /// Static, so it is shared by every instance, and weak, so it does not keep a monster
        /// alive; it holds whichever non-null monster was replaced last, including the one cleared
        /// in OnDestroy, so a later OnCreate can recover it.
        /// </summary>
        private static WeakReference OldMonster;
        private Monster _monster;
        public Monster Monster
        {
            get { return _monster; }
            // Order matters here: unsubscribe first, record the outgoing monster, store the new
            // one, and only then refresh views that read Monster.
            set {
                if (_wehMonsterPropChanged != null)
                    _wehMonsterPropChanged.Deregister();
                // A null outgoing monster is not recorded, so assigning null twice keeps the last
                // real monster in OldMonster.
                if (_monster != null)
                    OldMonster = new WeakReference(_monster);

                _monster = value;

                // When the new value is null, the monster-level rows are left with their last
                // text; only the sub-object setters below run.
                if (Monster != null)
                {
                    var image = FindViewById<ImageView>(Resource.Id.GenericImage);
                    image.SetImageResource(TileUtils.DrawableIdFromTile(Monster.Tile));

                    // The callback receives the activity as its me argument instead of capturing
                    // this, and the add and remove lambdas tell the helper how to attach and
                    // detach the handler on PropertyChanged.
                    _wehMonsterPropChanged = WeakPropChangedEventHandler.Register<Monster, MonsterInfoActivity>(
                      Monster,
                      (s, eh) => s.PropertyChanged += eh,
                      (s, eh) => s.PropertyChanged -= eh,
                      this,
                      (me, sender, args) => me.Monster_PropertyChanged(sender, args));

                    // Initial fill of the monster-level rows; max HP, encumbrance, nutrition,
                    // attributes and resistances are filled by the setters assigned below.
                    UpdateDescription();
                    UpdateArmorClass();
                    UpdateMoveSpeed();
                    UpdateExperience();
                    UpdateKillXP();
                    UpdateSize();
                    UpdateMagicResistance();
                    UpdateSkills();
                }

                // Health and Resistances are assigned for every monster, while the three
                // player-only objects get null for non-players, and that null is what makes their
                // setters hide the rows.
                Health = (_monster == null) ? null : _monster.Health;
                // Player only
                Encumbrance = (_monster == null || !_monster.IsPlayer) ? null : _monster.Encumbrance;
                Nutrition = (_monster == null || !_monster.IsPlayer) ? null : _monster.Nutrition;
                Attributes = (_monster == null || !_monster.IsPlayer) ? null : _monster.Attributes;
                Resistances = (_monster == null) ? null : _monster.Resistances;
            }
        }

        private Encumbrance _encumbrance;
        private WeakEventHandler _wehEncumbrancePropChanged;
        /// <summary>
        /// The setter always calls UpdateEncumbrance, even with null, so switching to a non-player
        /// hides the encumbrance rows.
        /// </summary>
        private Encumbrance Encumbrance
        {
            get { return _encumbrance; }
            set
            {
                if (_wehEncumbrancePropChanged != null)
                    _wehEncumbrancePropChanged.Deregister();

                _encumbrance = value;

                if (_encumbrance != null)
                    _wehEncumbrancePropChanged = WeakPropChangedEventHandler.Register(Encumbrance, this, (me, sender, args) => me.Encumbrance_PropertyChanged(sender, args));
                UpdateEncumbrance();
            }
        }

        private Health _health;
        private WeakEventHandler _wehHealthPropChanged;
        /// <summary>
        /// UpdateMaxHP runs only for a non-null value because it dereferences Monster.Health
        /// without a check.
        /// </summary>
        private Health Health
        {
            get { return _health; }
            set
            {
                if (_wehHealthPropChanged != null)
                    _wehHealthPropChanged.Deregister();

                _health = value;

                if (_health != null)
                {
                    _wehHealthPropChanged = WeakPropChangedEventHandler.Register(Health, this, (me, sender, args) => me.Health_PropertyChanged(sender, args));
                    UpdateMaxHP();
                }
            }
        }

        private Resistances _resistances;
        /// <summary>
        /// No change subscription exists here, so the resistances text is refreshed only when this
        /// property is reassigned.
        /// </summary>
        private Resistances Resistances
        {
            get { return _resistances; }
            set
            {
                _resistances = value;
                UpdateResistances();
            }
        }

        private Nutrition _nutrition;
        private WeakEventHandler _wehNutritionPropChanged;
        private Nutrition Nutrition
        {
            get { return _nutrition; }
            set
            {
                if (_wehNutritionPropChanged != null)
                    _wehNutritionPropChanged.Deregister();

                _nutrition = value;

                if (_nutrition != null)
                {
                    _wehNutritionPropChanged = WeakPropChangedEventHandler.Register(Nutrition, this, (me, sender, args) => me.Nutrition_PropertyChanged(sender, args));
                }
                // Called on null too so the rows are hidden; it reads Nutrition.Points only when
                // Monster is a player, which is exactly when this value is non-null.
                UpdateNutrition();
            }
        }

        private Attributes _attributes;
        private WeakEventHandler _wehStrPropChanged;
        private WeakEventHandler _wehDexPropChanged;
        private WeakEventHandler _wehConPropChanged;
        private WeakEventHandler _wehIntPropChanged;
        private WeakEventHandler _wehWisPropChanged;
        private WeakEventHandler _wehChaPropChanged;
        /// <summary>
        /// Each of the six attribute objects raises its own events, so each needs its own handle;
        /// all six route to one handler.
        /// </summary>
        private Attributes Attributes
        {
            get { return _attributes; }
            set
            {
                if (_wehStrPropChanged != null)
                    _wehStrPropChanged.Deregister();
                if (_wehDexPropChanged != null)
                    _wehDexPropChanged.Deregister();
                if (_wehConPropChanged != null)
                    _wehConPropChanged.Deregister();
                if (_wehIntPropChanged != null)
                    _wehIntPropChanged.Deregister();
                if (_wehWisPropChanged != null)
                    _wehWisPropChanged.Deregister();
                if (_wehChaPropChanged != null)
                    _wehChaPropChanged.Deregister();

                _attributes = value;

                if (_attributes != null)
                {
                    _wehStrPropChanged = WeakPropChangedEventHandler.Register(Attributes.Strength, this, (me, sender, args) => me.Attribute_PropertyChanged(sender, args));
                    _wehDexPropChanged = WeakPropChangedEventHandler.Register(Attributes.Dexterity, this, (me, sender, args) => me.Attribute_PropertyChanged(sender, args));
                    _wehConPropChanged = WeakPropChangedEventHandler.Register(Attributes.Constitution, this, (me, sender, args) => me.Attribute_PropertyChanged(sender, args));
                    _wehIntPropChanged = WeakPropChangedEventHandler.Register(Attributes.Intelligence, this, (me, sender, args) => me.Attribute_PropertyChanged(sender, args));
                    _wehWisPropChanged = WeakPropChangedEventHandler.Register(Attributes.Wisdom, this, (me, sender, args) => me.Attribute_PropertyChanged(sender, args));
                    _wehChaPropChanged = WeakPropChangedEventHandler.Register(Attributes.Charisma, this, (me, sender, args) => me.Attribute_PropertyChanged(sender, args));
                }
                UpdateAttributes();
            }
        }

        /// <summary>
        /// Any attribute's Current change refreshes all six values, since the handler does not
        /// check which attribute sent it.
        /// </summary>
        private void Attribute_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "Current":
                    UpdateAttributes();
                    break;
            }
        }

        /// <summary>
        /// Names not listed are ignored; skills and size are absent from this switch, so they
        /// refresh only when Monster is assigned.
        /// </summary>
        private void Monster_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "Description":
                    UpdateDescription();
                    break;
                case "ArmorClass":
                    UpdateArmorClass();
                    break;
                case "MoveSpeed":
                    UpdateMoveSpeed();
                    break;
                // Both values feed the same "x / y" experience text, so either change redraws it.
                case "ExperiencePoints":
                case "NextLevelExp":
                    UpdateExperience();
                    break;
                case "ExperienceForKilling":
                    UpdateKillXP();
                    break;
                case "MagicResistance":
                    UpdateMagicResistance();
                    break;
            }
        }

        private void Health_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "Max":
                    UpdateMaxHP();
                    break;
            }
        }

        private void Encumbrance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "Weight":
                case "Capacity":
                    UpdateEncumbrance();
                    break;
            }
        }

        private void Nutrition_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "Points":
                    UpdateNutrition();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the skill list from scratch on each call; RemoveAllViews prevents duplicate
        /// rows when Monster is reassigned.
        /// </summary>
        private void UpdateSkills()
        {
            if (Monster == null)
                return;

            // Visibility is set before the player check so a non-player hides the section before
            // returning.
            var visibility = (Monster.IsPlayer ? ViewStates.Visible : ViewStates.Gone);

            View skillsTitle = FindViewById<View>(Resource.Id.SkillsTitle);
            ViewGroup skillList = FindViewById<ViewGroup>(Resource.Id.SkillList);

            skillsTitle.Visibility = visibility;
            skillList.Visibility = visibility;

            if (!Monster.IsPlayer)
                return;

            skillList.RemoveAllViews();

            // The cast holds because this line is reached only when IsPlayer is true.
            var player = (Player)Monster;
            // Skills whose Current is zero are skipped entirely, so they get no row.
            foreach (var skill in player.Skills.AllSkills().Where(a => a.Current != 0))
            {
                var view = LayoutInflater.Inflate(Resource.Layout.MonsterSkill, null);
                skillList.AddView(view);

                var nameView = view.FindViewById<TextView>(Resource.Id.Name);
                // Unmaxed names show progress within the current level: with LevelBase 100,
                // Current 130 and NextLevelUp 200 the text is "Name 30/100".
                if (skill.IsMax)
                    nameView.Text = skill.Name;
                else
                    nameView.Text = string.Format("{0} {1}/{2}", skill.Name, skill.Current - skill.LevelBase, skill.NextLevelUp - skill.LevelBase);

                var levelView = view.FindViewById<TextView>(Resource.Id.Level);
                var levelNextView = view.FindViewById<TextView>(Resource.Id.LevelNext);
                if (skill.IsMax)
                {
                    // Maxed skills show the level text from GetLevel plus a marker in orange,
                    // while others use SkillLevel in black.
                    levelView.Text = skill.GetLevel() + " (Maxed)";
                    levelView.SetTextColor(Graphics.Color.Orange);
                }
                else 
                {
                    levelView.Text = skill.SkillLevel.ToString(); 
                    levelView.SetTextColor(Graphics.Color.Black); 
                }

                // Invisible keeps the next-level column's space so rows stay aligned, unlike the
                // Gone used for the progress bar.
                if (skill.IsMax)
                    levelNextView.Visibility = ViewStates.Invisible;
                else
                {
                    levelNextView.Visibility = ViewStates.Visible;
                    levelNextView.Text = skill.NextSkillLevel.ToString();
                }

                var progressView = view.FindViewById<ProgressBar>(Resource.Id.Progress);
                // With the numbers above the bar gets Max 100 and Progress 30.
                if (!skill.IsMax)
                {
                    // The bar uses the same level-relative numbers as the name text.
                    progressView.Max = skill.NextLevelUp - skill.LevelBase;
                    progressView.Progress = skill.Current - skill.LevelBase;
                }
                else
                {
                    // The bar is removed from layout for maxed skills since there is no next level
                    // to measure.
                    progressView.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Visibility comes from Monster while values come from Attributes, so assigning null hides
        /// the rows without touching their text.
        /// </summary>
        private void UpdateAttributes()
        {
            var visibility = (Monster != null && Monster.IsPlayer ? ViewStates.Visible : ViewStates.Gone);

            FindViewById<View>(Resource.Id.AttributesTitle).Visibility = visibility;

            FindViewById<TextView>(Resource.Id.StrengthValue).Visibility = visibility;
            FindViewById<TextView>(Resource.Id.StrengthTitle).Visibility = visibility;

            FindViewById<TextView>(Resource.Id.DexterityValue).Visibility = visibility;
            FindViewById<TextView>(Resource.Id.DexterityTitle).Visibility = visibility;

            FindViewById<TextView>(Resource.Id.ConstitutionValue).Visibility = visibility;
            FindViewById<TextView>(Resource.Id.ConstitutionTitle).Visibility = visibility;

            FindViewById<TextView>(Resource.Id.IntelligenceValue).Visibility = visibility;
            FindViewById<TextView>(Resource.Id.IntelligenceTitle).Visibility = visibility;

            FindViewById<TextView>(Resource.Id.WisdomValue).Visibility = visibility;
            FindViewById<TextView>(Resource.Id.WisdomTitle).Visibility = visibility;

            FindViewById<TextView>(Resource.Id.CharismaValue).Visibility = visibility;
            FindViewById<TextView>(Resource.Id.CharismaTitle).Visibility = visibility;

            if (Attributes != null)
            {
                FindViewById<TextView>(Resource.Id.StrengthValue).Text = Attributes.Strength.Current.ToString();
                FindViewById<TextView>(Resource.Id.DexterityValue).Text = Attributes.Dexterity.Current.ToString();
                FindViewById<TextView>(Resource.Id.ConstitutionValue).Text = Attributes.Constitution.Current.ToString();
                FindViewById<TextView>(Resource.Id.IntelligenceValue).Text = Attributes.Intelligence.Current.ToString();
                FindViewById<TextView>(Resource.Id.WisdomValue).Text = Attributes.Wisdom.Current.ToString();
                FindViewById<TextView>(Resource.Id.CharismaValue).Text = Attributes.Charisma.Current.ToString();
            }
        }

        private void UpdateNutrition()
        {
            TextView nutritionView = FindViewById<TextView>(Resource.Id.Nutrition);
            TextView nutritionTitle = FindViewById<TextView>(Resource.Id.NutritionTitle);
            var visibility = (Monster != null && Monster.IsPlayer ? ViewStates.Visible : ViewStates.Gone);

            nutritionView.Visibility = visibility;
            nutritionTitle.Visibility = visibility;

            if (Monster != null && Monster.IsPlayer)
            {
                // The denominator is a fixed 1000, so 750 points reads "750 / 1000".
                nutritionView.Text = string.Format("{0} / 1000", Nutrition.Points);
            }
        }

        private void UpdateEncumbrance()
        {
            TextView encumbranceView = FindViewById<TextView>(Resource.Id.Encumbrance);
            TextView encumbranceTitle = FindViewById<TextView>(Resource.Id.EncumbranceTitle);
            var visibility = (Monster != null && Monster.IsPlayer ? ViewStates.Visible : ViewStates.Gone);

            encumbranceView.Visibility = visibility;
            encumbranceTitle.Visibility = visibility;

            if (Monster != null && Monster.IsPlayer)
            {
                // Reads the monster's own Encumbrance rather than the stored field, giving text
                // such as "45 / 100" for weight 45 and capacity 100.
                encumbranceView.Text = string.Format("{0} / {1}", Monster.Encumbrance.Weight, Monster.Encumbrance.Capacity);
            }      
        }

        /// <summary>
        /// Skips entirely when Monster is null, so rows keep their previous visibility.
        /// </summary>
        private void UpdateExperience()
        {
            if (Monster == null)
                return;
            TextView expView = FindViewById<TextView>(Resource.Id.Experience);
            TextView expTitle = FindViewById<TextView>(Resource.Id.ExperienceTitle);
            var visibility = (Monster.IsPlayer ? ViewStates.Visible : ViewStates.Gone);

            expView.Visibility = visibility;
            expTitle.Visibility = visibility;

            if (Monster.IsPlayer)
            {
                expView.Text = string.Format("{0} / {1}", Monster.ExperiencePoints, Monster.NextLevelExp);
            }
        }

        private void UpdateMagicResistance()
        {
            if (Monster == null)
                return;

            TextView resistanceView = FindViewById<TextView>(Resource.Id.MagicResistance);
            TextView resistanceTitle = FindViewById<TextView>(Resource.Id.MagicResistanceTitle);
            // Inverted from the player-only rows: magic resistance is shown only for non-players.
            var visibility = (Monster.IsPlayer ? ViewStates.Gone : ViewStates.Visible);

            resistanceView.Visibility = visibility;
            resistanceTitle.Visibility = visibility;

            // Text is set even when hidden, so it is ready if visibility changes.
            resistanceView.Text = Monster.MagicResistance.ToString();
        }

        private void UpdateSize()
        {
            if (Monster == null)
                return;

            TextView sizeView = FindViewById<TextView>(Resource.Id.Size);
            TextView sizeTitle = FindViewById<TextView>(Resource.Id.SizeTitle);
            // Size is likewise shown only for non-players and refreshed only from the Monster
            // setter.
            var visibility = (Monster.IsPlayer ? ViewStates.Gone : ViewStates.Visible);

            sizeView.Visibility = visibility;
            sizeTitle.Visibility = visibility;

            sizeView.Text = Monster.Info.Size.ToString();
        }

        private void UpdateKillXP()
        {
            if (Monster == null)
                return;

            TextView killXpView = FindViewById<TextView>(Resource.Id.KillXp);
            TextView killXpTitle = FindViewById<TextView>(Resource.Id.KillXpTitle);
            // Kill experience is shown only for non-players.
            var visibility = (Monster.IsPlayer ? ViewStates.Gone : ViewStates.Visible);

            killXpView.Visibility = visibility;
            killXpTitle.Visibility = visibility;

            killXpView.Text = Monster.ExperienceForKilling.ToString();
        }

        /// <summary>
        /// No null check; it is called only from the Monster setter's non-null branch and from
        /// monster change events.
        /// </summary>
        private void UpdateMoveSpeed()
        {
            TextView speedView = FindViewById<TextView>(Resource.Id.Speed);

            speedView.Text = Monster.MoveSpeed.ToString();
        }

        /// <summary>
        /// Same assumption as UpdateMoveSpeed: Monster must be non-null.
        /// </summary>
        private void UpdateArmorClass()
        {
            TextView ac = FindViewById<TextView>(Resource.Id.ArmorClass);

            ac.Text = Monster.ArmorClass.ToString();
        }

        private void UpdateDescription()
        {
            // The monster's description becomes the activity title.
            Title = Monster.Description;
        }

        /// <summary>
        /// Reads Monster.Health rather than the stored Health field; the two match because the
        /// Monster setter assigns one from the other.
        /// </summary>
        private void UpdateMaxHP()
        {
            TextView maxHP = FindViewById<TextView>(Resource.Id.MaxHP);

            maxHP.Text = Monster.Health.Max.ToString();
        }

        /// <summary>
        /// A null value leaves the previous resistances text in place.
        /// </summary>
        private void UpdateResistances()
        {
            if (Resistances == null)
                return;

            TextView resistances = FindViewById<TextView>(Resource.Id.Resistances);
            resistances.Text = Resistances.MonsterInfoScreenString;
        }

        /// <summary>
        /// The monster comes from App.ActivityParam when present, otherwise from OldMonster if that
        /// target is still alive; the assert fires when neither is available.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // On a fresh instance this starts null, since Monster has not been assigned yet.
            Monster m = Monster;
            if (App.ActivityParam != null)
            {
                m = (Monster)App.ActivityParam;
                // The parameter is cleared after being read so a later launch without one falls
                // back to OldMonster instead of reusing it.
                App.ActivityParam = null;
            }
            else if (OldMonster != null && OldMonster.IsAlive)
            {
                m = (Monster)OldMonster.Target;
            }
            Util.Assert((m != null), "MonsterInfo requires params, or existing Monster (screen rotate)");

            // The layout must be loaded before assigning Monster, because the setters call
            // FindViewById and would get null views otherwise.
            SetContentView(Resource.Layout.MonsterInfo);

            SetActionBarTheme();
            SetDungeonBackground();

            // Assigning here subscribes to the monster and its parts and fills every row.
            Monster = m;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Assigning null deregisters the monster, health, encumbrance, nutrition and attribute
            // handlers and records the monster in OldMonster.
            Monster = null;
        }
    }
}
