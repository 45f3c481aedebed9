/*
 * Extra per-monster data that MonsterInfo can carry: an empty base that can raise property-change
 * notifications, and a player variant whose description comes from the help view model by topic
 * and whose premium flag notifies listeners only when its value changes.
 */
using Dungeon.Model;

namespace Dungeon
{

// base placeholder class. Overriden by other monsters.
public class ExtraMonsterInfo : BaseNotifyPropertyChanged
{
}

//----------------------------------------------------------------------------------
public class PlayerExtraInfo : ExtraMonsterInfo
{
	//----------------------------------------------------------------------------------
	public string Description
	{
		// Looked up on every read, so it returns whatever text the help topic holds at that
		// moment.
		get { return ViewModels.ViewModelLocator.HelpViewModel[HelpTopic].Text; }
	}

	//----------------------------------------------------------------------------------
	public EHelpTopic HelpTopic { get; private set; }

	//----------------------------------------------------------------------------------
	private bool _isPremiumNeeded = false;
	public bool IsPremiumNeeded
	{
		get { return _isPremiumNeeded; }
		set
		{
			// Returning early on an equal value means setting the same value twice raises no
			// change event.
			if (_isPremiumNeeded == value)
				return;

			_isPremiumNeeded = value;
			NotifyPropertyChanged("IsPremiumNeeded");
		}
	}

	public PlayerExtraInfo(EHelpTopic help)
	{
		IsPremiumNeeded = false;
		HelpTopic = help;
	}
}

}
