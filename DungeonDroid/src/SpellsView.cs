/*
 * Shows the spells of a Spells collection in an inflated ListView, one row per spell. The adapter
 * reads the collection through the view and redraws whenever the collection raises
 * CollectionChanged. Tapping a row raises SpellChosen with that spell. A long press opens a
 * context menu whose items are routed back to the view, which either moves the spell to the top of
 * the list or readies it. Row handlers and the collection subscription hold weak references.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dungeon.Monsters.Spells;

namespace DungeonDroid
{
	public class SpellsView : FrameLayout,IMenuItemOnMenuItemClickListener
	{
		
		/// <summary>
		/// The item id is the row position set when the menu was built, and the group id picks the
		/// action: group 0 is "Move to top", group 1 is "Ready Spell". Returning true marks the
		/// click as handled.
		/// </summary>
		public bool OnMenuItemClick (IMenuItem item)
		{
			var spell = (Spell)Spells[item.ItemId];
			
			if (item.GroupId==0)
				spell.MoveToTopOfSpellListCommand.Execute (null);
			else
				spell.ReadySpellCommand.Execute (null);
			
			return true;
		}
		
		Spells m_spells;
		public Spells Spells {
			get {
				return m_spells;
				}
			set {
				m_spells = value;
				// A new adapter subscribes to this collection's CollectionChanged. A null value
				// makes that subscription throw. ListView already exists here because every
				// constructor runs Initialize.
				ListView.Adapter = new SpellsAdapter (this);
				}
			}

		
		/// <summary>
		/// The position comes from the tapped row's ViewHolder. Nothing is raised when no handler
		/// is attached.
		/// </summary>
		public void ChooseSpell(int position)
		{
			if (SpellChosen != null)
				SpellChosen ((Spell)Spells[position]);
			}

			public event Action<Spell> SpellChosen;
		
		ListView ListView;
		
		public SpellsView (Context context) : base (context)
		{
			Initialize();
		}
	
		public SpellsView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize();
		}
		
		public SpellsView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) {
			Initialize();
			}
			
	    /// <summary>
	    /// Inflates the SpellsView layout into this frame. That layout must contain a ListView with
	    /// id ListView.
	    /// </summary>
	    void Initialize() {
			
			
			var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
			inflater.Inflate(Resource.Layout.SpellsView, this);
			
			ListView = FindViewById<ListView>(Resource.Id.ListView);
			
		
	    	}
	}

	class SpellsAdapter : BaseAdapter<Spell> {

		SpellsView m_view;
		
		public SpellsAdapter(SpellsView view) {
			
			m_view = view;
			// Only a weak reference is captured, so the subscription does not keep the adapter
			// alive. Once it is collected, changes are ignored.
			var wkThis = new WeakReference (this);
			m_view.Spells.CollectionChanged += (sender, e) => {
				if (wkThis.IsAlive)
					((SpellsAdapter)wkThis.Target).NotifyDataSetChanged();
				};
		}
	
		public override int Count {
			get {
				return m_view.Spells.Count;
				}
			
		}
		
		public override Spell this[int index] {
			get {
				return (Spell) m_view.Spells[index];
				}
			}
		
				public override long GetItemId (int position)
				{
					return position;
				}
		
		
		public override bool AreAllItemsEnabled ()
		{
			return true;
		}

				public override View GetView (int position, View convertView, ViewGroup parent)
				{
					var spell = this[position];
					var inflater = (LayoutInflater)m_view.Context.GetSystemService(Context.LayoutInflaterService);
					ViewHolder vh = null;
					// Handlers are attached only when a row is first inflated. Recycled rows keep
					// them, so each handler reads the position from the ViewHolder in Tag instead
					// of capturing it.
					if (convertView==null) {
						convertView = inflater.Inflate (Resource.Layout.SpellView, null);
		                var wkThis = new WeakReference(m_view);
						convertView.Click += (sender, e) => {
							if  (	wkThis.IsAlive)
								((SpellsView)wkThis.Target).ChooseSpell ( ((ViewHolder)((View)sender).Tag).Position);
							};
							
						convertView.ContextMenuCreated += (sender, e) => {
							if (wkThis.IsAlive) {
								// Each item's id is the row position, and its listener is the
								// SpellsView.
								e.Menu.Add (0, ((ViewHolder)((View)sender).Tag).Position, 0, "Move to top").SetOnMenuItemClickListener ( 	(SpellsView) wkThis.Target);
								e.Menu.Add (1, ((ViewHolder)((View)sender).Tag).Position, 0, "Ready Spell").SetOnMenuItemClickListener ( (SpellsView) wkThis.Target);
								}
						};
						
							
						convertView.LongClickable=true;
						// The long press opens the context menu, which raises ContextMenuCreated
						// above.
						convertView.LongClick += (sender, e) => {
							if (wkThis.IsAlive) {
								((View)sender).ShowContextMenu();
							}
						};
						vh = new ViewHolder () { 	Name = convertView.FindViewById<ShadowTextView>(Resource.Id.Name), 
							Cost = convertView.FindViewById<ShadowTextView>(Resource.Id.Cost),
							Type = convertView.FindViewById<TextView>(Resource.Id.Type),
							Success= convertView.FindViewById<TextView>(Resource.Id.Success),
							Desc= convertView.FindViewById<TextView>(Resource.Id.Desc)};
						convertView.Tag = vh;
						}
					else
						vh = (ViewHolder)convertView.Tag;
					vh.Name.Text = spell.Name;
					
					// For example, a cost of 5 shows "5 MP" and a SuccessRate of 80 shows "80%
					// Success".
					vh.Cost.Text = String.Format ("{0} MP", spell.CastingCost);
					vh.Type.Text =  spell.SpellCategory.ToString();
					vh.Success.Text = String.Format("{0}% Success",spell.SuccessRate);
					vh.Desc.Text = spell.DetailedDescription;
		
					// Set on every bind so that a recycled row reports its current position.
					vh.Position = position;
					return convertView;
				}
		public override Java.Lang.Object GetItem (int position)
				{
					return base.GetItem (position);
				}

				public override bool HasStableIds {
					get {
						return true;
					}
				}

		/// <summary>
		/// Derives from Java.Lang.Object so it can be stored in View.Tag.
		/// </summary>
		class ViewHolder : Java.Lang.Object {
			public 	ShadowTextView Name, Cost;
			public TextView Type, Success;
			public TextView Desc;
			
			public int Position;
		}
	
			
			}
			
}
