using System;
using System.Windows.Input;

namespace Dungeon.Model
{
	/// <summary>
	/// Implementação simples do comando, que pode ser
	/// utilizada diretamente ou através de derivação.
	/// </summary>
	public class DelgateCommand : ICommand
	{
		// Ação do comando
		private Action ExecuteMethod;


		// Método para avaliação se o comando é executável
		private Func<bool> CanExecuteMethod;


		// Função de avaliação se o comando é executável
		public bool CanExecute(object parameter)
		{
			// A null predicate makes the command always executable.
			if(CanExecuteMethod == null)
			{
				return true;
			}
			return CanExecuteMethod();
		}

		// Evento disparado quando a avaliação de se o comando é executável pode ter mudado
		public event EventHandler CanExecuteChanged;
		
		// Método para avisar externamente que a avaliação de se o comando é executável pode ter mudado
		public void RaiseCanExecuteChanged()
		{
			// Listeners learn of a change only when this method is called; nothing here raises the
			// event on its own.
			if(CanExecuteChanged != null)
			{
				CanExecuteChanged(this, EventArgs.Empty);
			}
		}

		// Método que executa a ação definida para o comando
		public void Execute(object parameter)
		{
			// CanExecute is checked again here, so a call made while the command is disabled does
			// nothing instead of running the action.
			if (!CanExecute(parameter))
			{
				return;
			}
			ExecuteMethod();
		}


		/// <summary>
		/// Construtor que recebe as ações.
		/// </summary>
		public DelgateCommand(Action executeMethod, Func<bool> canExecuteMethod = null)
		{
			ExecuteMethod = executeMethod;
			CanExecuteMethod = canExecuteMethod;
		}


		
	}
}
