using System;
using System.Windows.Input;

namespace Dungeon.Model
{
	/// <summary>
	/// Comando com nome.
	/// Pode ser utilizado de forma direta ou estendido.
	/// </summary>
	public class NamedCommand : BaseNotifyPropertyChanged
	{
		private ICommand _command;
		private string _name;

		
		/// <summary>
		/// Comando operacional associado a este Named Command.
		/// </summary>
		public ICommand Command 
		{
			get { return _command; }
			set
			{ 
				// Desconectar evento de mudança no comando;
				if (_command != null)
				{
					// The old command is unhooked first, so a replaced command no longer keeps
					// this object alive or raises IsEnabled updates for it.
					_command.CanExecuteChanged -= _command_CanExecuteChanged;
				}

				_command = value; 

				// Conectar evento de mudança de avalaição de execução do comando;
				if (_command != null)
				{
					_command.CanExecuteChanged += _command_CanExecuteChanged;
				}
				
				// Notificar props alteradas.
				NotifyPropertyChanged("Command");
				// IsEnabled is computed from Command, so it must be announced again whenever the
				// command is replaced or cleared.
				NotifyPropertyChanged("IsEnabled");
				
			}
		}

		// Notificar a alteração de avaliação de execução do comando;
		private void _command_CanExecuteChanged(object sender, EventArgs e)
		{
			// Passes the command's CanExecuteChanged on as an IsEnabled change for bindings.
			NotifyPropertyChanged("IsEnabled");
		}


		/// <summary>
		/// Nome do comando. Poderá ser utilizado como descrição do comando.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set 
			{ 
				_name= value; 
				NotifyPropertyChanged("Name");
			}
		}


		#region Read-Only properties

		/// <summary>
		/// Propriedade read-only que avisa se o comando é executável.
		/// </summary>
		public bool IsEnabled { get { return (Command != null && Command.CanExecute(null)); } }

		#endregion Read-Only properties

		public NamedCommand()
		{
		}


	}
}
