/*
 * Shows the player's spells from the current world. When a spell is chosen, the activity closes
 * itself and runs that spell's cast command afterwards through the platform dispatcher.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace DungeonDroid
{
    [Activity(Label = "Spells", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation)]
    public class SpellActivity : DungeonActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetDungeonBackground();

            SetContentView(Resource.Layout.Spells);

            SpellsView spells = FindViewById<SpellsView>(Resource.Id.SpellsView);
            spells.Spells = App.CurrentWorld.Player.Spells;
            spells.SpellChosen += OnSpellChosen;
        }

        private void OnSpellChosen(Dungeon.Monsters.Spells.Spell spell)
        {
            Finish();

            // The cast is queued rather than run inside the chosen-spell handler, after Finish has
            // been requested.
            Dungeon.Platform.Platform.Instance.BeginInvoke( () =>
                {
                    spell.CastCommand.Execute(null);
                });
        }

        protected override void OnStart()
        {
            base.OnStart();

            SetActionBarTheme();
        }

        protected override void OnDestroy()
        {
            SpellsView spells = FindViewById<SpellsView>(Resource.Id.SpellsView);
            // Removes the handler added in OnCreate before the base teardown.
            spells.SpellChosen -= OnSpellChosen;

            base.OnDestroy();
        }
    }
}
