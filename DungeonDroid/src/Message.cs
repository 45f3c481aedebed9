using System.Threading.Tasks;
using Android.App;
using DungeonDroid;

namespace DungeonUI
{
	/// <summary>
	/// A message box with an OK button on the current screen.
	/// </summary>
	public static class Message
	{
		/// <summary>
		/// The task ends when the user closes the message.
		/// </summary>
		public static Task ShowMessageAsync(string message)
		{
			var tcs = new TaskCompletionSource<bool>();
			new AlertDialog.Builder(App.CurrentContext)
				.SetMessage(message)
				.SetPositiveButton("OK", (s, e) => tcs.TrySetResult(true))
				.Show();
			return tcs.Task;
		}
	}
}
