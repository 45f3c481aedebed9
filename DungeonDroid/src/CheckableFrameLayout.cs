/*
 * A FrameLayout that can be checked and paints a state-aware drawable, read from its styled
 * attributes, behind its children. Setting Checked refreshes the drawable state:
 * OnCreateDrawableState adds the checked entry, DrawableStateChanged hands the new state to the
 * drawable and invalidates, and OnDraw paints it at the full view size.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Android.Runtime;

namespace DungeonDroid
{
	public class CheckableFrameLayout : FrameLayout, ICheckable
	{
		/// <summary>
		/// Null when built with only a Context, since that constructor reads no attributes;
		/// DrawableStateChanged and OnDraw check for it.
		/// </summary>
		private Drawable m_background = null;
		private bool m_IsChecked = false;

		private void SetStatefulBackground(Drawable d)
		{
			m_background = d;
			m_background.SetCallback(this);
			m_background.SetVisible(true, false);
			m_background.SetState(GetDrawableState());
			// ViewGroups skip OnDraw by default, so this call is what lets the background be
			// painted; SetCallback lets the drawable ask this view to redraw.
			SetWillNotDraw(false);
		}
			
		public CheckableFrameLayout(Context context)
			:base(context)
		{
			Initialize();
		}

		public CheckableFrameLayout(Context context, IAttributeSet attrs)
			:base(context, attrs)
		{
			Initialize();
			TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.CheckableFrameLayout);
			SetStatefulBackground(a.GetDrawable(0));
			a.Recycle();
		}

		public CheckableFrameLayout(Context context, IAttributeSet attrs, int defStyle)
			:base(context, attrs, defStyle)
		{
			Initialize();
			TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.CheckableFrameLayout, defStyle, 0);
			SetStatefulBackground(a.GetDrawable(0));
			a.Recycle();
		}

		private void Initialize()
		{
		}

		protected override int[] OnCreateDrawableState(int extraSpace) 
		{
			const int checkedStateSet = 16842912;

			// One spare slot is requested so that merging the checked value fits in the returned
			// array.
			int[] padState = base.OnCreateDrawableState(extraSpace + 1);

			if(Checked)
				MergeDrawableStates(padState, new int[]{checkedStateSet});

			return padState;
		}

		protected override void DrawableStateChanged()
		{
			base.DrawableStateChanged();
			if(m_background != null)
				m_background.SetState(GetDrawableState());
			Invalidate();
		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);
			if(m_background != null)
			{
				m_background.SetBounds(0, 0, Width, Height);
				m_background.Draw(canvas);
			}
		}

		public void Toggle()
		{
			Checked = !Checked;
		}

		public bool Checked
		{
			get { return m_IsChecked; }
			set
			{
				// Returning early on an unchanged value avoids a needless drawable-state refresh
				// and redraw.
				if(m_IsChecked == value)
					return;

				m_IsChecked = value;
				RefreshDrawableState();
			}
		}
	}
}
