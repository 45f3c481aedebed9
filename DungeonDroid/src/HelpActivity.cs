using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Dungeon;
using Dungeon.ViewModels;

namespace DungeonDroid
{
	/// <summary>
	/// The core's help topics, from Home. A link opens its topic in place, and Back returns to the
	/// previous topic before it closes the screen.
	/// </summary>
	[Activity(Label = "Help")]
	public class HelpActivity : DungeonActivity
	{
		Stack<EHelpTopic> _history = new Stack<EHelpTopic>();

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.Help);

			SetActionBarTheme();
			SetDungeonBackground();

			ShowTopic(EHelpTopic.Home);
		}

		void ShowTopic(EHelpTopic topic)
		{
			_history.Push(topic);
			var help = ViewModelLocator.HelpViewModel[topic];

			FindViewById<TextView>(Resource.Id.label).Text = help.Title;
			FindViewById<TextView>(Resource.Id.txtHelp).Text = help.Text;

			var links = FindViewById<ViewGroup>(Resource.Id.buttongroup);
			links.RemoveAllViews();
			foreach (var link in help.Links)
			{
				var button = new Button(this);
				button.Text = ViewModelLocator.HelpViewModel[link].Title;
				button.Click += (s, e) => ShowTopic(link);
				links.AddView(button);
			}
		}

		public override void OnBackPressed()
		{
			_history.Pop();
			if (_history.Count == 0)
				base.OnBackPressed();
			else
				ShowTopic(_history.Pop());
		}
	}
}
