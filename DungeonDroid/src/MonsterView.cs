/*
 * Draws a monster as a FrameLayout that holds its tile image plus optional floating text halos,
 * and animates its game events. Assigning Monster swaps five event subscriptions from the old
 * monster to the new one, refreshes image and visibility, and places the view at the monster's
 * coord. Moves reposition by layout margins and may play a one-tile slide; attacks play a lunge
 * toward the defender, and struggles play a shake. Halo text views show "!" for a named mob, "Z"
 * while sleeping and "?" while stunned or confused. m_oldPos carries the previous coord between
 * moves for the slide and for facing.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using Dungeon;

namespace DungeonDroid {
	public class MonsterView : FrameLayout {
		private Monster m_monster = null;
		/// <summary>
		/// The order matters: old handlers come off before the field changes. Tile and visibility
		/// refresh with null handled. m_oldPos resets to Nil, so the first placement measures from
		/// no previous coord. Only after subscribing is the view moved to a non-Nil coord.
		/// </summary>
		public Monster Monster {
			get {
				return m_monster;
			}
			set {
				if (m_monster != null) {
					m_monster.PropertyChanged -= Monster_PropertyChanged;
					m_monster.Moved -= _Monster_Moved;
					m_monster.StruggleEffect -= _Monster_StruggleEffect;
					m_monster.Buffs.ActiveChanged -= Buffs_ActiveChanged;
					m_monster.BeforeAttack -= _Monster_BeforeAttack;
				}

				m_monster = value;
				OnViewTileChanged();
				OnIsVisibleToPlayerChanged();
				m_oldPos = Coord.Nil;

				if (m_monster != null) {
					m_monster.BeforeAttack += _Monster_BeforeAttack;
					m_monster.Buffs.ActiveChanged += Buffs_ActiveChanged;
					m_monster.StruggleEffect += _Monster_StruggleEffect;
					m_monster.Moved += _Monster_Moved;
					m_monster.PropertyChanged += Monster_PropertyChanged;
					if (!m_monster.Coord.IsNil()) {
						_Monster_Moved(m_monster.Coord);
					}
				}

				UpdateSleepingEffect();
				UpdateNamedMobEffect();
			}
		}

		private void Monster_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			switch (e.PropertyName) {
				case "IsVisibleToPlayer":
					OnIsVisibleToPlayerChanged();
					break;
				case "ViewTile":
					OnViewTileChanged();
					break;
			}
		}

		private void OnViewTileChanged() {
			if (m_monster != null) {
				m_img.SetImageResource(TileUtils.DrawableIdFromTile(m_monster.ViewTile));
			}
		}

		/// <summary>
		/// Visible only when a monster is set and the player can see it.
		/// </summary>
		private void OnIsVisibleToPlayerChanged() {
			Visibility = m_monster != null && m_monster.IsVisibleToPlayer ? ViewStates.Visible : ViewStates.Gone;
		}

		private void UpdateTile() {
			m_img.SetImageResource(TileUtils.DrawableIdFromTile(m_monster.ViewTile));
		}

		/// <summary>
		/// Facing is shown by turning the image 180 degrees around its Y axis. An unchanged value
		/// returns early.
		/// </summary>
		private bool _InvertFacing = false;
		public bool InvertFacing {
			get {
				return _InvertFacing;
			}
			set {
				if (_InvertFacing == value) {
					return;
				}
				_InvertFacing = value;

				m_img.RotationY = InvertFacing ? 180 : 0;
			}
		}

		private Coord m_oldPos = Coord.Nil;
		/// <summary>
		/// Margins shift the view up and left by MonsterOffsetDP from the tile corner. The slide
		/// plays only when animations are on, a player exists, the step is exactly one tile, and
		/// the player sees either tile. For example, a move from (4,5) to (5,5) starts the view 75
		/// pixels to the left and slides it to 0 over 150 ms, with InvertFacing false. A purely
		/// vertical step leaves facing unchanged.
		/// </summary>
		private void _Monster_Moved(Coord pos) {
			Util.Assert(!pos.IsNil());
			var lp = (FrameLayout.LayoutParams)LayoutParameters;
			lp.LeftMargin = pos.X * LevelGrid.TileSizeDP - LevelGrid.MonsterOffsetDP;
			lp.TopMargin = pos.Y * LevelGrid.TileSizeDP - LevelGrid.MonsterOffsetDP;
			LayoutParameters = lp;

			if (m_monster.Level.World.Player != null && GlobalSettings.EnableAnimations) {
				if (m_oldPos.DumbDistance(pos) == 1) {
					if (m_monster.Level.World.Player.CanSee(m_oldPos) || m_monster.Level.World.Player.CanSee(pos)) {
						var anim = new TranslateAnimation(
							(m_oldPos.X - pos.X) * 75,
							0,
							(m_oldPos.Y - pos.Y) * 75,
							0
							) {
							Interpolator = new LinearInterpolator(),
							Duration = 150,
						};
						var animSet = new AnimationSet(false);
						animSet.AddAnimation(anim);
						StartAnimation(animSet);
					}
				}
			}

			if (m_oldPos.X > pos.X) {
				InvertFacing = true;
			}
			if (m_oldPos.X < pos.X) {
				InvertFacing = false;
			}
			m_oldPos = pos;
		}

		/// <summary>
		/// Faces the defender, then plays a lunge that starts offset toward it by 45 pixels per x
		/// step and 75 per y step and returns to rest. A defender at x-1 gives xDiff -1, so
		/// InvertFacing is true and the start offset is -45.
		/// </summary>
		private void _Monster_BeforeAttack(Monster defender) {
			if (m_monster.Level.World.Player != null && GlobalSettings.EnableAnimations) {
				if (defender.Coord.DumbDistance(Monster.Coord) == 1) {
					if (m_monster.Level.World.Player.CanSee(Monster.Coord) || m_monster.Level.World.Player.CanSee(defender.Coord)) {
						int xDiff = defender.Coord.X - Monster.Coord.X;
						int yDiff = defender.Coord.Y - Monster.Coord.Y;
						if (xDiff < 0) {
							InvertFacing = true;
						}
						if (xDiff > 0) {
							InvertFacing = false;
						}
						var anim = new TranslateAnimation(
							xDiff * 45,
							0,
							yDiff * 75,
							0
							) {
							Interpolator = new LinearInterpolator(),
							Duration = 150,
						};
						var animSet = new AnimationSet(false);
						animSet.AddAnimation(anim);
						StartAnimation(animSet);
					}
				}
			}
		}

		/// <summary>
		/// Shakes horizontally between -10 and 10 pixels. CycleInterpolator(2) runs two full cycles
		/// over 350 ms, and only while the player can see the monster.
		/// </summary>
		private void _Monster_StruggleEffect(object sender, EventArgs e) {
			if (m_monster.Level.World.Player != null && GlobalSettings.EnableAnimations) {
				if (m_monster.Level.World.Player.CanSee(m_monster.Coord)) {
					var anim = new TranslateAnimation(
						-10,
						10,
						0,
						0
						) {
						Interpolator = new CycleInterpolator(2),
						Duration = 350,
					};
					var animSet = new AnimationSet(false);
					animSet.AddAnimation(anim);
					StartAnimation(animSet);
				}
			}
		}

		private ImageView m_img;

		public MonsterView(Context context) : base(context) {
			Initialize();
		}
		public MonsterView(Context context, IAttributeSet attrs) : base(context, attrs) {
			Initialize();
		}
		public MonsterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
			Initialize();
		}

		/// <summary>
		/// Both the frame and the image are MonsterSizeDP squares anchored top-left. _Monster_Moved
		/// later casts and edits the LayoutParameters set here.
		/// </summary>
		private void Initialize() {
			m_img = new ImageView(Context);
			SetLayerType(LayerType.Software, null);

			var lp = new FrameLayout.LayoutParams(LevelGrid.MonsterSizeDP, LevelGrid.MonsterSizeDP, GravityFlags.Left | GravityFlags.Top);
			LayoutParameters = lp;

			lp = new FrameLayout.LayoutParams(LevelGrid.MonsterSizeDP, LevelGrid.MonsterSizeDP, GravityFlags.Left | GravityFlags.Top);
			AddView(m_img, lp);
		}

		/// <summary>
		/// Combines three endlessly reversing animations: a rotation of plus or minus 10 degrees, a
		/// horizontal drift from 0.2 to 0.6 of MonsterSizeDP, and a small vertical bob. Each
		/// duration gets a random extra; the drift, for example, lasts 1700 to 2099 ms. Halos
		/// therefore move out of step with each other.
		/// </summary>
		private View CreateAnimatedHaloText(string text, Android.Graphics.Color color) {
			var rnd = new System.Random();
			var view = new ShadowTextView(Context, true) {
				Text = text,
				FgColor = color,
				BgColor = Color.White,
			};
			view.SetLayerType(LayerType.Software, null);

			var animSlide = new TranslateAnimation(
				LevelGrid.MonsterSizeDP * .2f, LevelGrid.MonsterSizeDP * .6f,
				0, 0
				) {
				Interpolator = new LinearInterpolator(),
				RepeatMode = RepeatMode.Reverse,
				RepeatCount = Animation.Infinite,
				Duration = 1700 + rnd.Next(400),
			};

			var animBob = new TranslateAnimation(
				0, 0,
				0, LevelGrid.MonsterSizeDP * .06f
				) {
				Interpolator = new LinearInterpolator(),
				RepeatMode = RepeatMode.Reverse,
				RepeatCount = Animation.Infinite,
				Duration = 550 + rnd.Next(200),
			};

			var animRotate = new RotateAnimation(
				-10,
				10
				) {
				Interpolator = new LinearInterpolator(),
				RepeatMode = RepeatMode.Reverse,
				RepeatCount = Animation.Infinite,
				Duration = 800 + rnd.Next(200),
			};

			var animSet = new AnimationSet(false);
			animSet.AddAnimation(animRotate);
			animSet.AddAnimation(animSlide);
			animSet.AddAnimation(animBob);

			view.StartAnimation(animSet);
			return view;
		}

		private View m_namedMobEffect = null;
		/// <summary>
		/// Adds the red "!" halo when the monster is named and no halo exists yet. Otherwise it
		/// removes any existing halo and stops its animation.
		/// </summary>
		private void UpdateNamedMobEffect() {
			if (m_monster != null && m_monster.NamedMobInfo != null && m_namedMobEffect == null) {
				m_namedMobEffect = CreateAnimatedHaloText("!", Android.Graphics.Color.Red);
				AddView(m_namedMobEffect);
			}
			else {
				if (m_namedMobEffect != null) {
					m_namedMobEffect.ClearAnimation();
					RemoveView(m_namedMobEffect);
					m_namedMobEffect = null;
				}
			}
		}

		/// <summary>
		/// Sleep drives the sleep halo. Stunned and Confused share one halo. All other buffs are
		/// ignored here.
		/// </summary>
		private void Buffs_ActiveChanged(object sender, Dungeon.Buffs.Buffs.BuffActiveChangedEventArgs args) {
			switch (args.EBuff) {
				case Dungeon.Buffs.Buffs.EBuff.Sleep:
					UpdateSleepingEffect();
					break;
				case Dungeon.Buffs.Buffs.EBuff.Stunned:
				case Dungeon.Buffs.Buffs.EBuff.Confused:
					UpdateStunnedEffect();
					break;
			}
		}

		private View m_sleepEffect = null;
		private void UpdateSleepingEffect() {
			if (m_monster != null && m_monster.IsSleeping && m_sleepEffect == null) {
				m_sleepEffect = CreateAnimatedHaloText("Z", Android.Graphics.Color.Green);
				AddView(m_sleepEffect);
			}
			else {
				if (m_sleepEffect != null) {
					m_sleepEffect.ClearAnimation();
					RemoveView(m_sleepEffect);
					m_sleepEffect = null;
				}
			}
		}

		private View m_stunnedEffect = null;
		private bool ShowStunnedEffect() {
			return m_monster != null && (m_monster.IsStunned || m_monster.IsConfused);
		}

		/// <summary>
		/// The halo is removed only once the monster is neither stunned nor confused. A call while
		/// the halo is shown and still applies leaves it in place.
		/// </summary>
		private void UpdateStunnedEffect() {
			if (ShowStunnedEffect() && m_stunnedEffect == null) {
				m_stunnedEffect = CreateAnimatedHaloText("?", Android.Graphics.Color.Aquamarine);
				AddView(m_stunnedEffect);
			}
			else {
				if (m_stunnedEffect != null && !ShowStunnedEffect()) {
					m_stunnedEffect.ClearAnimation();
					RemoveView(m_stunnedEffect);
					m_stunnedEffect = null;
				}
			}
		}
	}
}
