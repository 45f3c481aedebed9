/*
 * Gives views static access to one shared Help view model, created on first use, and to the game
 * log held by Util.
 */
namespace Dungeon.ViewModels
{
    public class ViewModelLocator
    {
        private static Help _help;
        public static Help HelpViewModel
        {
            get
            {
                if (_help == null)
                    _help = new Help();
                return _help;
            }
        }

        public ViewModelLocator()
        {
        }

        public static Platform.CircularStringLog GameLog { get { return Util.GameLog; } }
    }
}
