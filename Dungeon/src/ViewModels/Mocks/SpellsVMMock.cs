/*
 * Design-time spell list for previewing the spells page. Three entries set only their names and
 * sometimes a description. Every other field keeps the constructor defaults.
 */
using System.Collections.ObjectModel;

namespace Dungeon.ViewModels.Mocks
{
    public class SpellsVMMock
    {
        public SpellsVMMock()
        {
            Spells = new ObservableCollection<Spell>();
            // An object initializer runs after the constructor, so this entry keeps the default
            // magic missile description and the 50 / 5 / "Enchantment" values.
            Spells.Add(new Spell { Name = "Magic Missile" });
            Spells.Add(new Spell { Name = "Cure Blindness", DetailedDescription = "Cures blindness." });
            Spells.Add(new Spell
            {
                Name = "A longer Spell Name",
                DetailedDescription = "Some long description that goes on and on and on. With lots of stuff that we can keep forgetting about."
            });
        }
        public ObservableCollection<Spell> Spells { get; set; }
    }

    public class Spell
    {
        public Spell()
        {
            Name = "Name";
            SuccessRate = 50;
            CastingCost = 5;
            DetailedDescription = "Shoots magic missile in a direction.\nDeals damage based on experience level.";
            SpellCategory = "Enchantment";
        }

        public string Name { get; set; }
        public int SuccessRate { get; set; }
        public int CastingCost { get; set; }
        public string DetailedDescription { get; set; }
        public string SpellCategory { get; set; }
    }
}
