/*
 * Base for observable model objects: subclasses call NotifyPropertyChanged with a property name to
 * raise PropertyChanged.
 */
using System.ComponentModel;

namespace Dungeon.Model
{
public class BaseNotifyPropertyChanged : INotifyPropertyChanged
{
	//----------------------------------------------------------------------------------
	public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

	//----------------------------------------------------------------------------------
	public void NotifyPropertyChanged(string propertyName)
	{
		// The event is null while nobody is subscribed, and invoking it then would throw.
		if (PropertyChanged != null)
		{
			PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}

}
