namespace Dungeon.Model
{
	/// <summary>
	/// Named Command que ainda possui um ícone.
	/// </summary>
	public class NameAndIconCommand : NamedCommand
	{

		private ETile _tile;

		private string _accelerator;

		public ETile Tile 
		{ 
			get { return _tile; } 
			set 
			{
				// An unchanged value returns early, so bindings get no notification for a change
				// that did not happen.
				if (_tile == value) return;
				_tile = value; 
				NotifyPropertyChanged("Tile"); 
			} 
		}


		/// <summary>
		/// Tecla de atalho do comando.
		/// </summary>
		public string Accelerator 
		{ 
			get { return _accelerator; } 
			set 
			{
				// Same guard as Tile.
				if (_accelerator == value) return;
				_accelerator = value; 
				NotifyPropertyChanged("Accelerator"); 
			} 
		}

		public NameAndIconCommand()
		{
		}

	}
}
