/*
 * Renders a dungeon level as a scrollable, pinch-zoomable grid of tile, item and monster views and
 * turns touches into game commands. SetWorld registers weak handlers for the world's level loads,
 * and each load unhooks the old level's events, hooks the current level's, clears and rebuilds the
 * views, then centers on the player. Views sit in four stacked frames inside one inner frame sized
 * to the whole level. Transient text and sprite effects go into the top frame and are tracked
 * until their animation ends. Touches feed a scale detector and a gesture detector; drags and
 * flings move the inner frame's scroll position, pinches change its scale, and taps are mapped to
 * squares. World and LevelViewModel are null until SetWorld runs, so it must come before any level
 * event or tap.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Dungeon;
using Dungeon.Platform;
using Dungeon.ViewModels;
using Point = Android.Graphics.Point;
using Log = Android.Util.Log;

namespace DungeonDroid
{
/// <summary>
/// Implements the gesture, double-tap, scale and animator-update listener interfaces itself, so the
/// detectors and the scroll animator created in Initialize call back into this instance.
/// </summary>
public class LevelGrid : FrameLayout, GestureDetector.IOnGestureListener, ValueAnimator.IAnimatorUpdateListener, ScaleGestureDetector.IOnScaleGestureListener, GestureDetector.IOnDoubleTapListener
{
    /// <summary>
    /// Maps each running overlay animation to the view it moves, so OverlayAnimation_AnimationEnd
    /// can find that view and take it out of m_overlaysframe. An entry exists from the start of the
    /// animation until the posted removal runs.
    /// </summary>
    private Dictionary<Animation,View> m_currentAnimations = new Dictionary<Animation,View>();
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so an item has to be removed from this map before
    /// its view is added again.
    /// </summary>
    private Dictionary<Item, ItemView> ItemsInCanvas = new Dictionary<Item, ItemView>();
    /// <summary>
    /// Holds only squares that have views; CurrentLevel_ExploreEvent checks it before adding so
    /// that exploring a square twice does not throw.
    /// </summary>
    private Dictionary<Square, FrameLayout> SquaresInCanvas = new Dictionary<Square, FrameLayout>();
    /// <summary>
    /// Each monster here also has monster_Died subscribed to its Died event;
    /// RemoveMonsterFromCanvas undoes both together.
    /// </summary>
    private Dictionary<Monster, MonsterView> MonstersInCanvas = new Dictionary<Monster, MonsterView>();

    /// <summary>
    /// Pixel sizes that Initialize derives from the dp constants below. They are static, so every
    /// instance shares them, and each new LevelGrid recomputes them from its own display metrics.
    /// </summary>
    public static int TileSizeDP { get; private set; }
    public static int MonsterSizeDP { get; private set; }
    public static int MonsterOffsetDP { get; private set; }

    /// <summary>
    /// Sizes in density-independent pixels; at a display density of 2.0, TileSize 75 becomes a
    /// TileSizeDP of 150 pixels.
    /// </summary>
    const int TileSize = 75;
    const int MonsterSize = 85;
    const int MonsterOffset = 5;

    /// <summary>
    /// Starting scale that SingleAnimation uses for sprites when AnimationOptions.Bigger is set.
    /// </summary>
    const float SCALE_BIGGER = 1.5f;

    /// <summary>
    /// The inner frame is the view that is scrolled and scaled. The four frames below are its
    /// children, added in order, so items draw over squares, monsters over items and overlays over
    /// everything.
    /// </summary>
    FrameLayout m_innerframe;
    FrameLayout m_squaresframe;
    FrameLayout m_itemsframe;
    FrameLayout m_monstersframe;
    FrameLayout m_overlaysframe;

    World World;
    LevelViewModel LevelViewModel;

    /// <summary>
    /// Weak registrations let the World raise events without keeping this view alive.
    /// </summary>
    WeakEventHandler m_afterLevelLoad;
    WeakEventHandler m_beforeLevelLoad;
    /// <summary>
    /// The level whose events are currently subscribed, or null when none is; Unhook relies on it
    /// to detach from the same level that Hook attached to.
    /// </summary>
    Level _levelCurrentlyHooked;
    WeakEventHandler _itemsCollectionChangedHandler;
    WeakEventHandler _monsterCollectionChangedHandler;

    GestureDetector m_gestureDetector;
    ScaleGestureDetector m_scaleGestureDetector;
    DateTime m_timeDownstart;
    FPoint m_ptDown;
    FPoint m_ptOriginalDown;
    float m_pinchDistance;
    /// <summary>
    /// The Scroller only computes fling positions; m_scrollAnimator ticks once per frame through
    /// OnAnimationUpdate, which applies those positions to the inner frame.
    /// </summary>
    Scroller m_scroller;
    ValueAnimator m_scrollAnimator;

    /// <summary>
    /// Throws until SetWorld has created LevelViewModel.
    /// </summary>
    public Level CurrentLevel { get { return LevelViewModel.CurrentLevel; } }

    /// <summary>
    /// Creates the view model, subscribes weakly to the world's before-load and after-load events,
    /// and then schedules one AfterLoadLevelAsync so that the level already loaded is shown without
    /// waiting for the next load.
    /// </summary>
    public void SetWorld(World world)
    {
        LevelViewModel = new LevelViewModel(world);

        World = world;

        // The handler lambda receives the grid as its `me` argument instead of capturing `this`,
        // so the registration holds no strong reference to the view.
        m_beforeLevelLoad = WeakEventHandler<World.BeforeLoadLevelEventArgs>.Register<World, LevelGrid>(world,
            (s, eh) => s.BeforeLoadLevel += eh,
            (s, eh) => s.BeforeLoadLevel -= eh,
            this, (me, sender, args) =>
        {
            me.BeforeLoadLevelAsync(sender, args);
        });
        m_afterLevelLoad = WeakEventHandler<World.EventAsyncArgs>.Register<World, LevelGrid>(world,
            (s, eh) => s.AfterLoadLevel += eh,
            (s, eh) => s.AfterLoadLevel -= eh,
            this, (me, sender, args) =>
        {
            me.AfterLoadLevelAsync(sender, args);
        });

        // Posted through BeginInvoke rather than called directly, so the first build runs after
        // SetWorld has returned.
        Platform.Instance.BeginInvoke(() => AfterLoadLevelAsync(this, new World.EventAsyncArgs()));
    }

    /// <summary>
    /// Nothing is done before a level loads; all rebuilding happens in AfterLoadLevelAsync.
    /// </summary>
    void BeforeLoadLevelAsync(object sender, World.BeforeLoadLevelEventArgs args)
    {
    }

    /// <summary>
    /// Turns a damage event into floating red text centered on the tile; a hit of 12 shows "- 12".
    /// </summary>
    void CurrentLevel_DamageTaken(Coord pos, int dmg)
    {
        createAnimation(pos, "- " + dmg.ToString(), Color.Red, false);
    }

    void CurrentLevel_OverlaidMessage(Coord pos, string str)
    {
        // Shows the level's message as brown floating text at pos, using the normal size and the
        // two-second duration.
        createAnimation(pos, str, Color.Brown, false);
    }

    void CurrentLevel_Missed(Coord pos)
    {
        // Shows "Miss" in green at the normal size and duration.
        createAnimation(pos, "Miss", Color.Green, false);
    }

    void CurrentLevel_Resisted(Coord pos, Dungeon.Resistances.ERes res)
    {
        // The resistance kind is not used; each resist shows the same orange "Resist" text.
        createAnimation(pos, "Resist", Color.Orange, false);
    }

    void CurrentLevel_Immune(Coord pos)
    {
        createAnimation(pos, "Immune", Color.Orange, false);
    }

    /// <summary>
    /// Flies the thrown item's sprite from the source tile to the target tile in 0.75 s, spinning
    /// once every 0.3 s when the throw is marked as spinning.
    /// </summary>
    void CurrentLevel_ItemThrown(object sender, Level.ItemThrownEventArgs args)
    {
        AnimationOptions options = new AnimationOptions();
        if (args.Spinning)
        {
            options.SpinSpeed = TimeSpan.FromSeconds(0.3);
        }
        TimeSpan duration = TimeSpan.FromSeconds(0.75);
        SingleAnimation(args.CoordFrom, args.CoordTo, args.Tile, duration, options);
        // Adds a delay of 0.75 − 0.3 = 0.45 s to the event's task list, which ends before the
        // sprite has finished its flight.
        args.Tasks.Add(Task.Delay(duration - TimeSpan.FromSeconds(0.3)));
    }

    /// <summary>
    /// A gas spore explosion is one sprite that stays on its tile, grows to three times its size
    /// and starts fading after 0.5 s. Any other explosion sends one sprite from the center tile
    /// toward each neighbour listed in Util.AllDirections.
    /// </summary>
    void CurrentLevel_ExplosionEvent(Coord pos, ETile tile)
    {
        if (tile == ETile.GasSporeExposion)
        {
            SingleAnimation(pos, pos, tile, TimeSpan.FromSeconds(1.8), new AnimationOptions { ScaleUpTo = 3f, OpacityDelay = TimeSpan.FromSeconds(0.5) });
            return;
        }
        foreach (Direction dir in Util.AllDirections)
        {
            SingleAnimation(pos, pos.GetCoordInDir(dir), tile, TimeSpan.FromSeconds(1.8), new AnimationOptions());
        }
    }

    /// <summary>
    /// Animates a beam as one segment per consecutive pair of coordinates, so n coordinates give n
    /// − 1 sprites.
    /// </summary>
    void CurrentLevel_BeamEvent(List<CoordDirPair> posdirs, ETile tile)
    {
        for (int i = 0; i < posdirs.Count; i++)
        {
            // The last coordinate has no successor, so it serves only as the end of the previous
            // segment.
            if (i + 1 < posdirs.Count)
            {
                // Each segment starts 0.2 s after the one before it; with four coordinates the
                // three segments begin at 0, 0.2 and 0.4 s, so the beam appears to travel.
                TimeSpan delay = TimeSpan.FromSeconds(0.2 * i);
                // Bigger makes each sprite start at 1.5× and shrink to 0.7× while it moves and
                // fades.
                SingleAnimation(posdirs[i].Coord, posdirs[i + 1].Coord, tile, TimeSpan.FromSeconds(1.2), new AnimationOptions { TranslateDelay = delay, OpacityDelay = delay, ScaleDelay = delay, ScaleUpTo = 0.7f, Bigger = true });
            }
        }
    }

    void CurrentLevel_Healed(Coord pos, int heal)
    {
        // Passes true for fBold, so the text is drawn at size 48 and lasts 4 seconds instead of 36
        // and 2.
        createAnimation(pos, "+" + heal.ToString(), Color.Green, true);
    }

    void CurrentLevel_PickupItemEvent(Coord pos, Item item)
    {
        // Shows the picked-up item's full name in blue at the spot where it was picked up.
        createAnimation(pos, item.FullItemName, Color.Blue, false);
    }

    void CurrentLevel_LeveledUp(Coord pos)
    {
        // Shown bold, like healing, so it uses the larger and longer text.
        createAnimation(pos, "Level Up", Color.Blue, true);
    }

    /// <summary>
    /// Adds a view only for a square that has none yet; adding an existing key to SquaresInCanvas
    /// would throw.
    /// </summary>
    void CurrentLevel_ExploreEvent(Square sq)
    {
        Util.Assert(sq.Tile != ETile.Empty, "Adding empty tile to current level?");
        if (!SquaresInCanvas.ContainsKey(sq))
        {
            AddSquareToCanvas(sq);
        }
    }

    /// <summary>
    /// Builds two TextViews with the same padded text: a white one in the background typeface, with
    /// the colored one in the foreground typeface laid over it on the same baseline. The pair is
    /// centered on the tile, then fades out while it drifts a short random distance.
    /// </summary>
    void createAnimation(Coord pos, string str, Color color, bool fBold = false)
    {
        RelativeLayout layout = new RelativeLayout(Context);
        layout.SetLayerType(LayerType.Hardware, null);
        str = "  " + str + "  ";

        TextView bgText = new TextView(Context);
        bgText.TextSize = fBold ? 48 : 36;
        bgText.Text = str;
        bgText.SetTextColor(Color.White);
        bgText.Typeface = FontUtils.GetGiantHeadBg(Context);
        // The foreground's AlignBaseline rule refers to this id, so it must be set before fgParams
        // is built.
        bgText.Id = 1001;
        RelativeLayout.LayoutParams bgParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        layout.AddView(bgText, bgParams);

        TextView fgText = new TextView(Context);
        fgText.TextSize = fBold ? 48 : 36;
        fgText.Text = str;
        fgText.SetTextColor(color);
        fgText.Typeface = FontUtils.GetGiantHeadFg(Context);
        RelativeLayout.LayoutParams fgParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        fgParams.AddRule(LayoutRules.AlignBaseline, bgText.Id);
        layout.AddView(fgText, fgParams);

        Point pt = new Point();
        // Bold text lasts 4000 ms and normal text 2000 ms; both the fade and the drift use this
        // length.
        long duration = fBold ? 4000 : 2000;
        // Center of the tile in the inner frame's unscaled pixels: tile (3,2) with TileSizeDP 150
        // gives (525, 375).
        pt.X = XOffsetFromPos(pos) + TileSizeDP / 2;
        pt.Y = YOffsetFromPos(pos) + TileSizeDP / 2;
        try
        {
            // Measuring with unspecified specs yields the text's natural size. Half of it is
            // subtracted so the text is centered on the tile. If measuring throws, the exception
            // is swallowed and the text's top-left corner stays at the tile center.
            layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layout.Measure(MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            pt.X -= layout.MeasuredWidth / 2;
            pt.Y -= layout.MeasuredHeight / 2;
        }
        catch (Exception)
        {
        }

        AlphaAnimation fade = new AlphaAnimation(1f, 0f);
        fade.Interpolator = new AccelerateInterpolator();
        fade.Duration = duration;

        // The view itself sits at the overlay's top-left corner, so this translation alone places
        // it. Random.Next(20) − 10 jitters the start by −10 to +9 px, and Random.Next(50) − 25
        // jitters the end by −25 to +24 px.
        TranslateAnimation move = new TranslateAnimation(Util.Random.Next(20) - 10 + pt.X, Util.Random.Next(50) - 25 + pt.X, Util.Random.Next(20) - 10 + pt.Y, Util.Random.Next(50) - 25 + pt.Y);
        move.Interpolator = new DecelerateInterpolator();
        move.Duration = duration;

        // Passing false lets each child animation keep its own interpolator: accelerating for the
        // fade and decelerating for the move.
        AnimationSet set = new AnimationSet(false);
        set.AddAnimation(fade);
        set.AddAnimation(move);
        set.AnimationEnd += OverlayAnimation_AnimationEnd;

        MarginLayoutParams param = new MarginLayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        m_overlaysframe.AddView(layout, param);
        // Registered before StartAnimation so the end callback can always find the view.
        m_currentAnimations.Add(set, layout);
        layout.StartAnimation(set);
    }

    /// <summary>
    /// Left edge of the tile in the inner frame's unscaled pixel space: X 4 with TileSizeDP 150
    /// gives 600.
    /// </summary>
    int XOffsetFromPos(Coord pos)
    {
        return TileSizeDP * pos.X;
    }

    int YOffsetFromPos(Coord pos)
    {
        return TileSizeDP * pos.Y;
    }

    /// <summary>
    /// Shows one tile sprite at posFrom, rotated to face posTo, and animates its fade, its movement
    /// and, when options ask for them, a scale and a spin. It is cleaned up through the same end
    /// handler as the text overlays.
    /// </summary>
    void SingleAnimation(Coord posFrom, Coord posTo, ETile tile, TimeSpan timeDuration, AnimationOptions options = default(AnimationOptions))
    {
        float angle;
        AnimationSet set = new AnimationSet(false);
        // With identical coordinates there is no direction to face, so the sprite is not rotated.
        if (posFrom == posTo)
        {
            angle = 0f;
        }
        else
        {
            angle = (float) Util.AngleBetweenCoord(posFrom, posTo);
        }

        ImageView image = new ImageView(Context);
        image.SetImageResource(TileUtils.DrawableIdFromTile(tile));
        image.Rotation = angle;
        // RandomScale draws each axis on its own from [0.6, 1), since NextDouble is below 1, so a
        // splash can come out stretched. Otherwise the scale is 1.5 when Bigger is set and 1 when
        // it is not.
        image.ScaleX = options.RandomScale ? (float) Math.Max(0.6, Util.Random.NextDouble()) : options.Bigger ? SCALE_BIGGER : 1f;
        image.ScaleY = options.RandomScale ? (float) Math.Max(0.6, Util.Random.NextDouble()) : options.Bigger ? SCALE_BIGGER : 1f;
        image.SetLayerType(LayerType.Hardware, null);

        AlphaAnimation fade = new AlphaAnimation(1f, 0f);
        fade.Interpolator = new AccelerateInterpolator();
        fade.Duration = (long) timeDuration.TotalMilliseconds;
        // StartOffset keeps the sprite fully opaque for the delay; the gas spore explosion uses
        // this for its first 0.5 s.
        fade.StartOffset = (long) options.OpacityDelay.TotalMilliseconds;
        set.AddAnimation(fade);

        // ScaleUpTo is 0 in a default AnimationOptions, which here means no scale animation at
        // all. The scale starts at the same size the image was given above.
        if (options.ScaleUpTo != 0f)
        {
            ScaleAnimation scale = new ScaleAnimation(options.Bigger ? SCALE_BIGGER : 1f, options.ScaleUpTo, options.Bigger ? SCALE_BIGGER : 1f, options.ScaleUpTo, 0.5f, 0.5f);
            scale.Duration = (long) timeDuration.TotalMilliseconds;
            scale.StartOffset = (long) options.ScaleDelay.TotalMilliseconds;
            set.AddAnimation(scale);
        }

        // RepeatCount is the number of whole spins after the first that fit in the duration: 0.75
        // s / 0.3 s = 2.5, truncated to 2. The turn is −360°, so the sprite spins
        // counter-clockwise about its own center.
        if (options.SpinSpeed.Milliseconds != 0)
        {
            RotateAnimation spin = new RotateAnimation(0f, -360f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
            spin.RepeatMode = RepeatMode.Restart;
            spin.RepeatCount = (int) (timeDuration.TotalMilliseconds / options.SpinSpeed.TotalMilliseconds);
            spin.Duration = (long) options.SpinSpeed.TotalMilliseconds;
            set.AddAnimation(spin);
        }

        // RandomOffsetFactor scatters the sprite by a fraction of a tile; the blood splashes use
        // 0.25 to 0.4.
        float fromX = XOffsetFromPos(posFrom) + (float) Util.RandomPlusMinusDouble(TileSizeDP * options.RandomOffsetFactor);
        float toX = XOffsetFromPos(posTo) + (float) Util.RandomPlusMinusDouble(TileSizeDP * options.RandomOffsetFactor);
        // When the sprite stays on one tile, the end point copies the jittered start, so it holds
        // still instead of sliding between two random offsets.
        if (posFrom.Equals(posTo))
        {
            toX = fromX;
        }
        float fromY = YOffsetFromPos(posFrom) + (float) Util.RandomPlusMinusDouble(TileSizeDP * options.RandomOffsetFactor);
        float toY = YOffsetFromPos(posTo) + (float) Util.RandomPlusMinusDouble(TileSizeDP * options.RandomOffsetFactor);
        if (posFrom.Equals(posTo))
        {
            toY = fromY;
        }
        // RTL negates both x values, which mirrors the horizontal path.
        if (options.RTL)
        {
            fromX = -fromX;
            toX = -toX;
        }

        TranslateAnimation move = new TranslateAnimation(fromX, toX, fromY, toY);
        move.Interpolator = new DecelerateInterpolator();
        move.Duration = (long) timeDuration.TotalMilliseconds;
        move.StartOffset = (long) options.TranslateDelay.TotalMilliseconds;
        set.AddAnimation(move);
        set.AnimationEnd += OverlayAnimation_AnimationEnd;

        // The image is one tile in size and pinned to the top-left, so the translation alone
        // decides where it appears.
        FrameLayout.LayoutParams param = new FrameLayout.LayoutParams(TileSizeDP, TileSizeDP, GravityFlags.Left);
        // Initializing with the view size and the parent's size gives the set the sizes it needs
        // to resolve self-relative values, such as the spin's pivot at the sprite center.
        set.Initialize(TileSizeDP, TileSizeDP, m_overlaysframe.Width, m_overlaysframe.Height);
        m_overlaysframe.AddView(image, param);
        m_currentAnimations.Add(set, image);
        image.StartAnimation(set);
    }

    /// <summary>
    /// Detaches itself from the animation that ended, then posts the view's removal and the map
    /// cleanup instead of changing the view tree inside the callback of that view's own animation.
    /// </summary>
    void OverlayAnimation_AnimationEnd(object sender, Animation.AnimationEndEventArgs e)
    {
        Animation anim = e.Animation;
        anim.AnimationEnd -= OverlayAnimation_AnimationEnd;
        Platform.Instance.BeginInvoke(() =>
        {
            m_overlaysframe.RemoveView(m_currentAnimations[anim]);
            m_currentAnimations.Remove(anim);
        });
    }

    /// <summary>
    /// Detaches every handler that HookCurrentLevelEvents attached, including the global
    /// high-contrast handler. It then clears the field, which the assertion in Hook requires.
    /// </summary>
    void UnhookCurrentLevelEvents()
    {
        if (_levelCurrentlyHooked != null)
        {
            _levelCurrentlyHooked.DamageTaken -= CurrentLevel_DamageTaken;
            _levelCurrentlyHooked.OverlaidString -= CurrentLevel_OverlaidMessage;
            _levelCurrentlyHooked.Missed -= CurrentLevel_Missed;
            _levelCurrentlyHooked.Healed -= CurrentLevel_Healed;
            _levelCurrentlyHooked.Resisted -= CurrentLevel_Resisted;
            _levelCurrentlyHooked.Immune -= CurrentLevel_Immune;
            _levelCurrentlyHooked.PickupItemEvent -= CurrentLevel_PickupItemEvent;
            _levelCurrentlyHooked.LeveledUp -= CurrentLevel_LeveledUp;
            _levelCurrentlyHooked.ExploreEvent -= CurrentLevel_ExploreEvent;
            _levelCurrentlyHooked.CenterOnEvent -= Level_CenterOnEvent;
            _levelCurrentlyHooked.State.NewPlayersTurn -= State_NewPlayersTurn;
            _levelCurrentlyHooked.ExplosionEvent -= CurrentLevel_ExplosionEvent;
            _levelCurrentlyHooked.ItemThrown -= CurrentLevel_ItemThrown;
            _levelCurrentlyHooked.BeamEvent -= CurrentLevel_BeamEvent;
            GlobalSettings.HighContrastChanged -= GlobalSettings_HighContrastChanged;
            _levelCurrentlyHooked = null;
        }
    }

    /// <summary>
    /// Must follow UnhookCurrentLevelEvents, as the assertion checks. If CurrentLevel is null,
    /// nothing is hooked and the field stays null.
    /// </summary>
    void HookCurrentLevelEvents()
    {
        Util.Assert(_levelCurrentlyHooked == null);
        _levelCurrentlyHooked = CurrentLevel;
        if (_levelCurrentlyHooked != null)
        {
            _levelCurrentlyHooked.DamageTaken += CurrentLevel_DamageTaken;
            _levelCurrentlyHooked.OverlaidString += CurrentLevel_OverlaidMessage;
            _levelCurrentlyHooked.Missed += CurrentLevel_Missed;
            _levelCurrentlyHooked.Healed += CurrentLevel_Healed;
            _levelCurrentlyHooked.Resisted += CurrentLevel_Resisted;
            _levelCurrentlyHooked.Immune += CurrentLevel_Immune;
            _levelCurrentlyHooked.PickupItemEvent += CurrentLevel_PickupItemEvent;
            _levelCurrentlyHooked.LeveledUp += CurrentLevel_LeveledUp;
            _levelCurrentlyHooked.ExploreEvent += CurrentLevel_ExploreEvent;
            _levelCurrentlyHooked.CenterOnEvent += Level_CenterOnEvent;
            _levelCurrentlyHooked.State.NewPlayersTurn += State_NewPlayersTurn;
            _levelCurrentlyHooked.ExplosionEvent += CurrentLevel_ExplosionEvent;
            _levelCurrentlyHooked.ItemThrown += CurrentLevel_ItemThrown;
            _levelCurrentlyHooked.BeamEvent += CurrentLevel_BeamEvent;
            GlobalSettings.HighContrastChanged += GlobalSettings_HighContrastChanged;
        }
    }

    /// <summary>
    /// The order matters. Events move to the new level before its views are rebuilt. ClearUI
    /// deregisters the old collection listeners so the assertions in Add*Listener hold during Load.
    /// Centering is posted so it runs after the rebuild.
    /// </summary>
    void AfterLoadLevelAsync(object sender, World.EventAsyncArgs args)
    {
        UnhookCurrentLevelEvents();
        HookCurrentLevelEvents();
        ClearUI();
        Load();
        Platform.Instance.BeginInvoke(CenterOnPlayer);
    }

    public void CenterOnPlayer()
    {
        // A missing player or a nil coordinate leaves the scroll position unchanged.
        if (World.Player != null && !World.Player.Coord.IsNil())
        {
            CenterOnPos(World.Player.Coord);
        }
    }

    /// <summary>
    /// Each collection listener is deregistered before its views are cleared.
    /// </summary>
    void ClearUI()
    {
        ClearSquares();
        ClearItemsListener();
        ClearItems();
        ClearMonstersListener();
        ClearMonsters();
    }

    /// <summary>
    /// Adds views only for explored squares, then for every item and every monster. The collection
    /// listeners are attached only after this initial pass, so each existing item and monster gets
    /// exactly one view.
    /// </summary>
    void Load()
    {
        foreach (Square sq in CurrentLevel.Squares)
        {
            if (sq.IsExplored)
            {
                Util.Assert(sq.Tile != ETile.Empty);
                AddSquareToCanvas(sq);
            }
        }
        foreach (Item item in CurrentLevel.ItemsOnSquares.FlatList)
        {
            AddItemToCanvas(item);
        }
        AddItemsListener();
        foreach (Monster monster in CurrentLevel.MonsterLookup.ObservableCurrentLevel)
        {
            AddMonsterToCanvas(monster);
        }
        AddMonstersListener();
    }

    /// <summary>
    /// Deregistering detaches from the level's collection. Nulling the field lets
    /// AddItemsListener's assertion pass on the next load.
    /// </summary>
    void ClearItemsListener()
    {
        if (_itemsCollectionChangedHandler != null)
        {
            _itemsCollectionChangedHandler.Deregister();
        }
        _itemsCollectionChangedHandler = null;
    }

    /// <summary>
    /// A weak registration, so the level's item list does not keep this view alive.
    /// </summary>
    void AddItemsListener()
    {
        Util.Assert(_itemsCollectionChangedHandler == null);
        INotifyCollectionChanged collection = CurrentLevel.ItemsOnSquares.FlatList;
        _itemsCollectionChangedHandler = CollectionWeakEventHandler.Register<INotifyCollectionChanged, LevelGrid>(collection,
            (s, eh) => s.CollectionChanged += eh,
            (s, eh) => s.CollectionChanged -= eh,
            this, (me, sender, args) =>
        {
            me.Items_CollectionChanged(sender, args);
        });
    }

    /// <summary>
    /// Keeps ItemsInCanvas in step with the level's item list. A Reset clears every item view, then
    /// adds NewItems if the event carries any. A Move changes no membership, so nothing happens.
    /// </summary>
    void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                foreach (Item item in e.NewItems)
                {
                    AddItemToCanvas(item);
                }
                break;
            case NotifyCollectionChangedAction.Remove:
                foreach (Item item in e.OldItems)
                {
                    RemoveItemFromCanvas(item);
                }
                break;
            case NotifyCollectionChangedAction.Replace:
                foreach (Item item in e.OldItems)
                {
                    RemoveItemFromCanvas(item);
                }
                foreach (Item item in e.NewItems)
                {
                    AddItemToCanvas(item);
                }
                break;
            case NotifyCollectionChangedAction.Reset:
                ClearItems();
                if (e.NewItems != null)
                {
                    foreach (Item item in e.NewItems)
                    {
                        AddItemToCanvas(item);
                    }
                }
                break;
            case NotifyCollectionChangedAction.Move:
                break;
        }
    }

    /// <summary>
    /// The ItemView gets its item before it joins the frame. Adding an item that already has a view
    /// throws at Dictionary.Add.
    /// </summary>
    void AddItemToCanvas(Item item)
    {
        ItemView view = new ItemView(Context);
        view.Item = item;
        m_itemsframe.AddView(view);
        ItemsInCanvas.Add(item, view);
    }

    /// <summary>
    /// Throws KeyNotFoundException when the item has no view. Item is cleared before the view
    /// leaves the frame, so the view lets go of the item.
    /// </summary>
    void RemoveItemFromCanvas(Item item)
    {
        ItemView view = ItemsInCanvas[item];
        view.Item = null;
        ItemsInCanvas.Remove(item);
        m_itemsframe.RemoveView(view);
    }

    /// <summary>
    /// Iterates over a copy of the keys, because RemoveItemFromCanvas deletes from the dictionary,
    /// which would break a live enumerator.
    /// </summary>
    void ClearItems()
    {
        foreach (Item item in ItemsInCanvas.Keys.ToList())
        {
            RemoveItemFromCanvas(item);
        }
    }

    /// <summary>
    /// The GridSquareController goes into the frame's Tag so that ClearSquares and the
    /// high-contrast handler can reach it from the frame alone.
    /// </summary>
    void AddSquareToCanvas(Square sq)
    {
        FrameLayout frame = new FrameLayout(Context);
        GridSquareController ctl = new GridSquareController(frame);
        frame.Tag = ctl;
        ctl.Square = sq;
        m_squaresframe.AddView(frame);
        SquaresInCanvas.Add(sq, frame);
    }

    /// <summary>
    /// Iterates over the dictionary directly because nothing is removed from it until Clear runs
    /// after the loop.
    /// </summary>
    void ClearSquares()
    {
        foreach (FrameLayout frame in SquaresInCanvas.Values)
        {
            ((GridSquareController) frame.Tag).Square = null;
            m_squaresframe.RemoveView(frame);
        }
        SquaresInCanvas.Clear();
    }

    void ClearMonstersListener()
    {
        if (_monsterCollectionChangedHandler != null)
        {
            _monsterCollectionChangedHandler.Deregister();
        }
        _monsterCollectionChangedHandler = null;
    }

    /// <summary>
    /// Mirrors AddItemsListener for the level's observable monster list; the assertion requires
    /// ClearMonstersListener to have run first.
    /// </summary>
    void AddMonstersListener()
    {
        Util.Assert(_monsterCollectionChangedHandler == null);
        INotifyCollectionChanged collection = CurrentLevel.MonsterLookup.ObservableCurrentLevel;
        _monsterCollectionChangedHandler = CollectionWeakEventHandler.Register<INotifyCollectionChanged, LevelGrid>(collection,
            (s, eh) => s.CollectionChanged += eh,
            (s, eh) => s.CollectionChanged -= eh,
            this, (me, sender, args) =>
        {
            me.Monsters_CollectionChanged(sender, args);
        });
    }

    /// <summary>
    /// Same handling as Items_CollectionChanged, using monster views; Reset clears them all and
    /// re-adds any NewItems.
    /// </summary>
    void Monsters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                foreach (Monster monster in e.NewItems)
                {
                    AddMonsterToCanvas(monster);
                }
                break;
            case NotifyCollectionChangedAction.Remove:
                foreach (Monster monster in e.OldItems)
                {
                    RemoveMonsterFromCanvas(monster);
                }
                break;
            case NotifyCollectionChangedAction.Replace:
                foreach (Monster monster in e.OldItems)
                {
                    RemoveMonsterFromCanvas(monster);
                }
                foreach (Monster monster in e.NewItems)
                {
                    AddMonsterToCanvas(monster);
                }
                break;
            case NotifyCollectionChangedAction.Reset:
                ClearMonsters();
                if (e.NewItems != null)
                {
                    foreach (Monster monster in e.NewItems)
                    {
                        AddMonsterToCanvas(monster);
                    }
                }
                break;
            case NotifyCollectionChangedAction.Move:
                break;
        }
    }

    /// <summary>
    /// Subscribes to Died so a death draws blood; RemoveMonsterFromCanvas unsubscribes, so each
    /// monster on the canvas has exactly one subscription.
    /// </summary>
    void AddMonsterToCanvas(Monster monster)
    {
        MonsterView view = new MonsterView(Context);
        view.Monster = monster;
        monster.Died += monster_Died;
        m_monstersframe.AddView(view);
        MonstersInCanvas.Add(monster, view);
    }

    /// <summary>
    /// The number of blood splashes follows the size value: 1 or less gives one splash, 3 gives
    /// three, and 4 or more gives four. The extra splashes are randomly scaled and scattered wider.
    /// </summary>
    void monster_Died(Monster monster)
    {
        SingleAnimation(monster.Coord, monster.Coord, ETile.Blood, TimeSpan.FromSeconds(1.3), new AnimationOptions { RandomOffsetFactor = 0.25f, RandomScale = false });
        if ((int) monster.Info.Size > 1)
        {
            SingleAnimation(monster.Coord, monster.Coord, ETile.Blood, TimeSpan.FromSeconds(1.3), new AnimationOptions { RandomOffsetFactor = 0.35f, RandomScale = true });
        }
        if ((int) monster.Info.Size > 2)
        {
            SingleAnimation(monster.Coord, monster.Coord, ETile.Blood, TimeSpan.FromSeconds(1.3), new AnimationOptions { RandomOffsetFactor = 0.35f, RandomScale = true });
        }
        if ((int) monster.Info.Size > 3)
        {
            SingleAnimation(monster.Coord, monster.Coord, ETile.Blood, TimeSpan.FromSeconds(1.3), new AnimationOptions { RandomOffsetFactor = 0.4f, RandomScale = true });
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException when the monster has no view. The view is detached and
    /// unsubscribed before its map entry is removed.
    /// </summary>
    void RemoveMonsterFromCanvas(Monster monster)
    {
        MonsterView view = MonstersInCanvas[monster];
        m_monstersframe.RemoveView(view);
        monster.Died -= monster_Died;
        view.Monster = null;
        MonstersInCanvas.Remove(monster);
    }

    /// <summary>
    /// Copies the keys first because removal changes the dictionary.
    /// </summary>
    void ClearMonsters()
    {
        foreach (Monster monster in MonstersInCanvas.Keys.ToList())
        {
            RemoveMonsterFromCanvas(monster);
        }
    }

    void Level_CenterOnEvent(Coord pos)
    {
        CenterOnPos(pos);
    }

    /// <summary>
    /// At the start of each player turn the view scrolls only if the player is near or beyond the
    /// edge of the viewport.
    /// </summary>
    void State_NewPlayersTurn()
    {
        EnsurePlayerVisible();
    }

    void EnsurePlayerVisible()
    {
        if (World.Player != null)
        {
            EnsureVisible(World.Player.Coord);
        }
    }

    /// <summary>
    /// Scrolls so the tile's center lands in the middle of the viewport. The viewport's size in
    /// inner-frame units is the measured size divided by the scale. For tile (10,5), TileSizeDP
    /// 150, a 1080×1920 view and scale 0.5: x = 1575 − 1080 = 495 and y = 825 − 1920 = −1095, which
    /// ClampScrollPos raises to 0.
    /// </summary>
    void CenterOnPos(Coord pos)
    {
        int x = XOffsetFromPos(pos);
        int y = YOffsetFromPos(pos);
        x += TileSizeDP / 2;
        y += TileSizeDP / 2;
        x -= (int) (MeasuredWidth / m_innerframe.ScaleX / 2f);
        y -= (int) (MeasuredHeight / m_innerframe.ScaleY / 2f);
        m_innerframe.ScrollTo(x, y);
        ClampScrollPos();
    }

    /// <summary>
    /// Tests a single pixel corner, the tile's top-left, against the visible area in unscaled
    /// inner-frame coordinates; points on the edge count as visible.
    /// </summary>
    bool PointVisibleInScrollViewport(Coord pos)
    {
        int x = XOffsetFromPos(pos);
        int y = YOffsetFromPos(pos);
        if (x < m_innerframe.ScrollX || y < m_innerframe.ScrollY || x > m_innerframe.ScrollX + MeasuredWidth / m_innerframe.ScaleX || y > m_innerframe.ScrollY + MeasuredHeight / m_innerframe.ScaleY)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A tile is fully visible when its top-left corner and the top-left corner of the next tile
    /// diagonally, which is its bottom-right corner, are both inside the viewport.
    /// </summary>
    bool PosVisibleInScrollViewport(Coord pos)
    {
        return PointVisibleInScrollViewport(pos) && PointVisibleInScrollViewport(new Coord(pos.X + 1, pos.Y + 1));
    }

    /// <summary>
    /// Requires a one-tile margin: the player's up-left and down-right neighbours must both be
    /// fully visible, or the view recenters on the player.
    /// </summary>
    void EnsureVisible(Coord pos)
    {
        if (!PosVisibleInScrollViewport(pos.GetCoordInDir(Direction.UpLeft)) || !PosVisibleInScrollViewport(pos.GetCoordInDir(Direction.DownRight)))
        {
            CenterOnPos(pos);
        }
    }

    /// <summary>
    /// All three constructors end in Initialize, so the layers and detectors exist whichever one
    /// the layout inflater calls.
    /// </summary>
    public LevelGrid(Context context) : base(context) { Initialize(); }
    public LevelGrid(Context context, IAttributeSet attrs) : base(context,attrs) { Initialize(); }
    public LevelGrid(Context context, IAttributeSet attrs, int defStyle) : base(context,attrs,defStyle) { Initialize(); }

    /// <summary>
    /// Fling velocities are divided by this, so a fling travels half as fast as the raw gesture.
    /// </summary>
    const int FLING_SCALE = 2;

    /// <summary>
    /// Converts the sizes to pixels and builds the inner frame and its four layers, each sized to
    /// the whole level. It then creates the detectors and the scroll machinery.
    /// </summary>
    void Initialize()
    {
        // ApplyDimension with Dip multiplies by the display density; the int cast truncates any
        // fraction.
        TileSizeDP = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, TileSize, Resources.DisplayMetrics);
        MonsterSizeDP = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, MonsterSize, Resources.DisplayMetrics);
        MonsterOffsetDP = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, MonsterOffset, Resources.DisplayMetrics);

        LayoutParams p = new FrameLayout.LayoutParams(TileSizeDP * Constants.LEVEL_X_SIZE, TileSizeDP * Constants.LEVEL_Y_SIZE, GravityFlags.Left);
        m_innerframe = new FrameLayout(Context);
        this.AddView(m_innerframe, p);

        m_squaresframe = new FrameLayout(Context);
        m_innerframe.AddView(m_squaresframe, p);

        m_itemsframe = new FrameLayout(Context);
        m_innerframe.AddView(m_itemsframe, p);

        m_monstersframe = new FrameLayout(Context);
        m_innerframe.AddView(m_monstersframe, p);

        m_overlaysframe = new FrameLayout(Context);
        m_innerframe.AddView(m_overlaysframe, p);

        m_gestureDetector = new GestureDetector(this);
        m_scaleGestureDetector = new ScaleGestureDetector(Context, this);
        // The final true enables the Scroller's flywheel behaviour, and the friction comes from
        // the platform's standard scroll friction.
        m_scroller = new Scroller(Context, null, true);
        m_scroller.SetFriction(ViewConfiguration.ScrollFriction);
        // The animator's value from 0 to 1 is not read; it serves only as a per-frame tick, with
        // its duration set for each fling.
        m_scrollAnimator = ValueAnimator.OfFloat(0, 1);
        m_scrollAnimator.AddUpdateListener(this);
    }

    /// <summary>
    /// Distance in pixels between pointers 0 and 1, so the event must have at least two pointers.
    /// </summary>
    float MotionEventDistance(MotionEvent e)
    {
        float x = e.GetX(0) - e.GetX(1);
        float y = e.GetY(0) - e.GetY(1);
        return (float) Math.Sqrt((x * x) + (y * y));
    }

    /// <summary>
    /// Midpoint of pointers 0 and 1; this also needs two pointers.
    /// </summary>
    FPoint MotionMidPoint(MotionEvent e)
    {
        float x = e.GetX(0) + e.GetX(1);
        float y = e.GetY(0) + e.GetY(1);
        FPoint pt = new FPoint();
        pt.X = x / 2;
        pt.Y = y / 2;
        return pt;
    }

    /// <summary>
    /// Converts a touch in view pixels to a square by undoing the scale, adding the scroll and
    /// dividing by the tile size. Touch (300, 600) at scale 0.5 with scroll (200, 100) gives (800,
    /// 1300), which is tile (5, 8) at 150 px per tile. A nil square comes back as null.
    /// </summary>
    Square PointToSquare(float x, float y)
    {
        x /= m_innerframe.ScaleX;
        y /= m_innerframe.ScaleY;
        x += m_innerframe.ScrollX;
        y += m_innerframe.ScrollY;

        Square sq = CurrentLevel.GetExistingSquare((int) (x / TileSizeDP), (int) (y / TileSizeDP));
        if (!sq.IsNil)
        {
            return sq;
        }
        return null;
    }

    public override bool OnTouchEvent(MotionEvent e)
    {
        // Both detectors get every event: both calls run before either result is checked, so the
        // gesture detector still sees events the scale detector handled.
        bool fScaleResult = m_scaleGestureDetector.OnTouchEvent(e);
        bool fGestureResult = m_gestureDetector.OnTouchEvent(e);

        if (fScaleResult)
            return true;
        return fGestureResult;
    }

    //GestureDetector.IOnGestureListener members
    public bool OnDown(MotionEvent e)
    {
        // A touch during a fling stops the fling and leaves m_touchdown unset, so that touch
        // cannot also act as a tap.
        if (!m_scroller.IsFinished)
        {
            m_scroller.ForceFinished(true);
        }
        else
        {
            m_touchdown = true;
        }
        // Returning true from OnDown lets the gesture detector go on reporting scrolls, flings and
        // taps for this touch.
        return true;
    }

    public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
    {
        // A fling shorter than 150 ms from touch-down, with both velocities under 250 px/s, counts
        // as a tap.
        long eventDuration = SystemClock.UptimeMillis() - e1.EventTime;
        if (eventDuration < 150 && Math.Abs(velocityX) < 250 && Math.Abs(velocityY) < 250)
        {
            OnSingleTapUp(e1);
            return true;
        }
        else
        {
            // Velocities are negated because a drag to the left moves the content's scroll
            // position to the right. The scroll range runs from 0 to the inner frame's size minus
            // the viewport's size in unscaled units.
            m_scroller.Fling(m_innerframe.ScrollX, m_innerframe.ScrollY, (int) (-velocityX / FLING_SCALE), (int) (-velocityY / FLING_SCALE), 0, (int) (m_innerframe.MeasuredWidth - MeasuredWidth / m_innerframe.ScaleX), 0, (int) (m_innerframe.MeasuredHeight - MeasuredHeight / m_innerframe.ScaleY));
            // The animator runs exactly as long as the scroller's fling, but OnAnimationUpdate
            // also cancels it early once the scroller finishes.
            m_scrollAnimator.SetDuration(m_scroller.Duration);
            m_scrollAnimator.Start();
            return true;
        }
    }

    public void OnLongPress(MotionEvent e)
    {
        // A long press on any known square runs the secondary far-square command, whatever its
        // distance from the player.
        Square sq = PointToSquare(e.GetX(), e.GetY());

        if (sq != null)
        {
            World.FarSquareSecondaryCommand.Execute(sq);
        }
    }

    public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
    {
        // The drag distance is added to the scroll position and then clamped to the level's
        // bounds.
        int x = (int) (m_innerframe.ScrollX + distanceX);
        int y = (int) (m_innerframe.ScrollY + distanceY);
        m_innerframe.ScrollTo(x, y);
        ClampScrollPos();

        // Once the finger has dragged, the touch can no longer count as a tap.
        m_touchdown = false;
        return true;
    }

    /// <summary>
    /// Upper bounds are applied first, then the lower bounds. When the viewport is larger than the
    /// content, the upper bound is negative and the scroll ends at 0. For content 3000 wide, a 1080
    /// view and scale 0.5, the maximum ScrollX is 3000 − 2160 = 840.
    /// </summary>
    void ClampScrollPos()
    {
        if (m_innerframe.ScrollX > m_innerframe.MeasuredWidth - MeasuredWidth / m_innerframe.ScaleX)
        {
            m_innerframe.ScrollX = (int) (m_innerframe.MeasuredWidth - MeasuredWidth / m_innerframe.ScaleX);
        }
        if (m_innerframe.ScrollY > m_innerframe.MeasuredHeight - MeasuredHeight / m_innerframe.ScaleY)
        {
            m_innerframe.ScrollY = (int) (m_innerframe.MeasuredHeight - MeasuredHeight / m_innerframe.ScaleY);
        }
        if (m_innerframe.ScrollX < 0)
        {
            m_innerframe.ScrollX = 0;
        }
        if (m_innerframe.ScrollY < 0)
        {
            m_innerframe.ScrollY = 0;
        }
    }

    public void OnShowPress(MotionEvent e)
    {
    }

    /// <summary>
    /// One reusable feedback marker. m_touchId counts the times it has been shown, so only the
    /// completion of the latest tap hides it.
    /// </summary>
    ImageView m_tapFeedback;
    int m_touchId = 0;

    /// <summary>
    /// Creates the marker on first use, moves it over the tile through its margins and shows it.
    /// The returned id is the incremented counter, so it is 1 or more.
    /// </summary>
    int DisplayTouchFeedback(Coord pos)
    {
        if (m_tapFeedback == null)
        {
            m_tapFeedback = new ImageView(Context);
            m_tapFeedback.SetImageResource(Resource.Drawable.status_drip2);
            m_overlaysframe.AddView(m_tapFeedback, new MarginLayoutParams(TileSizeDP, TileSizeDP));
            m_tapFeedback.SetMaxWidth(TileSizeDP);
            m_tapFeedback.SetMaxHeight(TileSizeDP);
        }
        MarginLayoutParams param = (MarginLayoutParams) m_tapFeedback.LayoutParameters;
        param.LeftMargin = XOffsetFromPos(pos);
        param.TopMargin = YOffsetFromPos(pos);
        m_tapFeedback.LayoutParameters = param;
        m_tapFeedback.Visibility = ViewStates.Visible;
        return ++m_touchId;
    }
    /// <summary>
    /// The marker is hidden only if no newer tap has shown it since, so an older command finishing
    /// later does not hide it.
    /// </summary>
    void CompleteTouchFeedback(int touchId)
    {
        if (m_touchId == touchId)
        {
            m_tapFeedback.Visibility = ViewStates.Invisible;
        }
    }

    bool m_touchdown;


    /// <summary>
    /// Taps on the player's own square or an adjacent one act at once, without waiting for
    /// double-tap detection. Clearing m_touchdown makes OnSingleTapConfirmed ignore the same touch.
    /// Taps on squares farther away return false and are left to OnSingleTapConfirmed or
    /// OnDoubleTap.
    /// </summary>
    public bool OnSingleTapUp(MotionEvent e)
    {
        if (!m_touchdown)
            return false;

        Square sq = PointToSquare(e.GetX(), e.GetY());

        // A tap reaching this line dereferences World.Player without a null check.
        if (sq != null && World.Player.Coord.DumbDistance(sq.Coord) <= 1)
        {
            int tid = DisplayTouchFeedback(sq.Coord);
            m_touchdown = false;
            Platform.Instance.BeginInvoke(() =>
            {
                World.SquareCommand.Execute(sq);
                CompleteTouchFeedback(tid);
            });
            return true;
        }

        return false;
    }

    /// <summary>
    /// A double tap on a square more than one step away runs the far-square command. Nearby squares
    /// are already handled by OnSingleTapUp.
    /// </summary>
    public bool OnDoubleTap(MotionEvent e)
    {
        Square sq = PointToSquare(e.GetX(), e.GetY());

        if (sq != null)
        {
            if (World.Player.Coord.DumbDistance(sq.Coord) > 1)
            {
                int tid = DisplayTouchFeedback(sq.Coord);
                m_touchdown = false;
                Platform.Instance.BeginInvoke(() =>
                {
                    World.FarSquareCommand.Execute(sq);
                    CompleteTouchFeedback(tid);
                });
                return true;
            }
        }

        return false;
    }

    public bool OnDoubleTapEvent(MotionEvent e)
    {
        return false;
    }

    /// <summary>
    /// Handles a confirmed single tap on a square more than one step away by running the ordinary
    /// square command. The feedback marker is shown only when SingleTapMove is on, and tid stays 0
    /// when it is not, so no completion runs.
    /// </summary>
    public bool OnSingleTapConfirmed(MotionEvent e)
    {
        if (!m_touchdown)
            return false;

        Square sq = PointToSquare(e.GetX(), e.GetY());

        if (sq != null)
        {
            if (World.Player.Coord.DumbDistance(sq.Coord) > 1)
            {
                int tid = 0;
                if (GlobalSettings.SingleTapMove)
                {
                    tid = DisplayTouchFeedback(sq.Coord);
                }
                m_touchdown = false;
                Platform.Instance.BeginInvoke(() =>
                {
                    World.SquareCommand.Execute(sq);
                    if (tid != 0)
                    {
                        CompleteTouchFeedback(tid);
                    }
                });
                return true;
            }
        }

        return false;
    }

    //ScaleGestureDetector.IOnScaleGestureListener members
    public bool OnScale(ScaleGestureDetector detector)
    {
        // Scroll correction that pulls the content toward the pinch focus, worked out from the old
        // scale. With focus x 400, factor 1.25 and scale 0.5: (400 − 500) / 0.5 = −200, so the
        // scroll moves by +200 while zooming in.
        float x = (detector.FocusX - detector.FocusX * detector.ScaleFactor) / m_innerframe.ScaleX;
        float y = (detector.FocusY - detector.FocusY * detector.ScaleFactor) / m_innerframe.ScaleY;
        // A pivot of 0 scales about the inner frame's top-left corner, which matches the scroll
        // arithmetic used throughout this class.
        m_innerframe.PivotX = 0;
        m_innerframe.PivotY = 0;
        m_innerframe.ScaleX *= detector.ScaleFactor;
        m_innerframe.ScaleY *= detector.ScaleFactor;
        // Zooming in stops at the unscaled size; ClampZoom applies the same cap again along with
        // the lower bound.
        if (m_innerframe.ScaleX > 1)
        {
            m_innerframe.ScaleX = 1;
        }
        if (m_innerframe.ScaleY > 1)
        {
            m_innerframe.ScaleY = 1;
        }
        m_innerframe.ScrollBy((int) -x, (int) -y);
        ClampScrollPos();
        ClampZoom();
        return true;
    }

    /// <summary>
    /// The lower bound is the smaller of the width and height ratios of view to level, so at full
    /// zoom-out the whole level fits. For a 1080×1920 view and a 6000×4500 level the ratios are
    /// 0.18 and 0.427, so the minimum scale is 0.18.
    /// </summary>
    void ClampZoom()
    {
        float minScale = 0;
        minScale = (float) MeasuredWidth / (float) m_innerframe.MeasuredWidth;
        if (minScale > (float) MeasuredHeight / (float) m_innerframe.MeasuredHeight)
        {
            minScale = (float) MeasuredHeight / (float) m_innerframe.MeasuredHeight;
        }
        if (m_innerframe.ScaleX < minScale)
        {
            m_innerframe.ScaleX = minScale;
        }
        if (m_innerframe.ScaleY < minScale)
        {
            m_innerframe.ScaleY = minScale;
        }
        if (m_innerframe.ScaleX > 1)
        {
            m_innerframe.ScaleX = 1;
        }
        if (m_innerframe.ScaleY > 1)
        {
            m_innerframe.ScaleY = 1;
        }
    }

    public bool OnScaleBegin(ScaleGestureDetector detector)
    {
        // Returning true is what allows the scale detector to deliver OnScale calls for this
        // gesture.
        return true;
    }

    public void OnScaleEnd(ScaleGestureDetector detector)
    {

    }

    //IAnimatorUpdateListener members

    public void OnAnimationUpdate(ValueAnimator animator)
    {
        // Each frame advances the scroller and applies its position. These positions stay inside
        // the bounds given to Fling, so no clamping is done. Once the scroller finishes, the
        // animator is cancelled so it stops ticking.
        if (!m_scroller.IsFinished)
        {
            m_scroller.ComputeScrollOffset();
            m_innerframe.ScrollTo(m_scroller.CurrX, m_scroller.CurrY);
        }
        else m_scrollAnimator.Cancel();

    }

    /// <summary>
    /// Has each square's controller redraw for the new contrast setting. Every child of
    /// m_squaresframe comes from AddSquareToCanvas, so the casts to FrameLayout and
    /// GridSquareController match.
    /// </summary>
    void GlobalSettings_HighContrastChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < m_squaresframe.ChildCount; ++i)
        {
            var child = (FrameLayout) m_squaresframe.GetChildAt(i);
            var ctl = (GridSquareController) child.Tag;
            {
                ctl.OnHighContrastChanged();
            }
        }
    }

    /// <summary>
    /// Settings for SingleAnimation. The default value of each field means the effect is off: zero
    /// delays, no scale animation when ScaleUpTo is 0, and no spin when SpinSpeed is zero.
    /// </summary>
    private struct AnimationOptions
    {
        /// <summary>
        /// Time for one full turn; SingleAnimation divides the total duration by it to get the
        /// repeat count.
        /// </summary>
        public TimeSpan SpinSpeed;
        public bool RandomScale;
        public float ScaleUpTo;
        /// <summary>
        /// Fraction of a tile used as the maximum random shift of the start and end points.
        /// </summary>
        public float RandomOffsetFactor;
        public TimeSpan OpacityDelay;
        public TimeSpan TranslateDelay;
        public TimeSpan ScaleDelay;
        public bool RTL;
        public bool Bigger;
    }
}
}
