// A stand-in for the Android host: GestureDetector and ScaleGestureDetector, which turn touches into
// taps, confirmed single taps, double taps, long presses, scrolls, flings and pinches as Android's
// do, with their timeouts on the device clock.
using System;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.Views
{
    public class GestureDetector : Java.Lang.Object
    {
        readonly IOnGestureListener listener;
        readonly IOnDoubleTapListener doubleTap;
        readonly Handler handler = new();
        readonly Action showPress, longPress, tap;
        MotionEvent currentDown, previousUp;
        float lastX, lastY, downX, downY;
        readonly System.Collections.Generic.List<(long T, float X, float Y)> samples = new();
        bool stillDown, inLongPress, alwaysInTapRegion, alwaysInBiggerTapRegion, isDoubleTapping, deferConfirmSingleTap, tapPending;

        public GestureDetector(IOnGestureListener listener)
        {
            this.listener = listener;
            doubleTap = listener as IOnDoubleTapListener;
            showPress = () => listener.OnShowPress(currentDown);
            longPress = () => { Cancel(tap); deferConfirmSingleTap = false; inLongPress = true; listener.OnLongPress(currentDown); };
            tap = () => { tapPending = false; if (doubleTap == null) return; if (!stillDown) doubleTap.OnSingleTapConfirmed(currentDown); else deferConfirmSingleTap = true; };
        }

        void Cancel(Action a) { handler.RemoveCallbacks(a); if (a == tap) tapPending = false; }

        public bool OnTouchEvent(MotionEvent e)
        {
            bool handled = false;
            // As Android's, it follows the focus (mean) of the fingers that stay down.
            int lifting = e.ActionMasked == MotionEventActions.PointerUp ? e.ActionIndex : -1;
            var fingers = Enumerable.Range(0, e.PointerCount).Where(i => i != lifting).ToList();
            float x = fingers.Average(i => e.GetX(i)), y = fingers.Average(i => e.GetY(i));
            var a = e.ActionMasked;
            if (a == MotionEventActions.Down || a == MotionEventActions.PointerDown || a == MotionEventActions.PointerUp) samples.Clear();
            if (a != MotionEventActions.Up) samples.Add((e.EventTime, x, y));
            float slop = ViewConfiguration.Dp(8);
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    if (doubleTap != null)
                    {
                        bool hadTap = tapPending;
                        Cancel(tap);
                        if (currentDown != null && previousUp != null && hadTap && IsDoubleTap(currentDown, previousUp, e))
                        {
                            isDoubleTapping = true;
                            handled |= doubleTap.OnDoubleTap(currentDown);
                            handled |= doubleTap.OnDoubleTapEvent(e);
                        }
                        else { tapPending = true; handler.PostDelayed(tap, ViewConfiguration.DoubleTapTimeout); }
                    }
                    lastX = downX = x; lastY = downY = y;
                    currentDown = e;
                    alwaysInTapRegion = alwaysInBiggerTapRegion = stillDown = true;
                    inLongPress = deferConfirmSingleTap = false;
                    Cancel(longPress);
                    handler.PostDelayed(longPress, ViewConfiguration.TapTimeout + ViewConfiguration.LongPressTimeout);
                    handler.PostDelayed(showPress, ViewConfiguration.TapTimeout);
                    handled |= listener.OnDown(e);
                    break;

                case MotionEventActions.Move:
                    if (inLongPress || currentDown == null) break;
                    float scrollX = lastX - x, scrollY = lastY - y;
                    if (isDoubleTapping) handled |= doubleTap.OnDoubleTapEvent(e);
                    else if (alwaysInTapRegion)
                    {
                        float dx = x - downX, dy = y - downY, distance = dx * dx + dy * dy;
                        if (distance > slop * slop)
                        {
                            handled = listener.OnScroll(currentDown, e, scrollX, scrollY);
                            lastX = x; lastY = y;
                            alwaysInTapRegion = false;
                            Cancel(tap); Cancel(showPress); Cancel(longPress);
                        }
                        if (distance > slop * slop) alwaysInBiggerTapRegion = false;
                    }
                    else if (Math.Abs(scrollX) >= 1 || Math.Abs(scrollY) >= 1)
                    {
                        handled = listener.OnScroll(currentDown, e, scrollX, scrollY);
                        lastX = x; lastY = y;
                    }
                    break;

                case MotionEventActions.Up:
                    stillDown = false;
                    if (isDoubleTapping) handled |= doubleTap.OnDoubleTapEvent(e);
                    else if (inLongPress) { Cancel(tap); inLongPress = false; }
                    else if (alwaysInTapRegion)
                    {
                        handled = listener.OnSingleTapUp(e);
                        if (deferConfirmSingleTap) doubleTap?.OnSingleTapConfirmed(e);
                    }
                    else if (currentDown != null)
                    {
                        // Velocity over the last 100 ms of the movement, in px per second.
                        var (t0, x0, y0) = samples.First(p => p.T >= e.EventTime - 100 || p == samples.Last());
                        // Velocity here is the straight-line change from the first sample within
                        // the last 100 ms to the lifting point, with no upper bound. Android's
                        // detector takes it from a VelocityTracker fit over the samples and caps
                        // it at the maximum fling velocity, so a very fast swipe can report a
                        // larger velocity here than on a device.
                        float seconds = Math.Max(1, e.EventTime - t0) / 1000f, vx = (x - x0) / seconds, vy = (y - y0) / seconds, min = ViewConfiguration.Dp(50);
                        if (Math.Abs(vx) > min || Math.Abs(vy) > min) handled = listener.OnFling(currentDown, e, vx, vy);
                    }
                    previousUp = e;
                    isDoubleTapping = deferConfirmSingleTap = false;
                    Cancel(showPress); Cancel(longPress);
                    break;

                case MotionEventActions.PointerDown:
                case MotionEventActions.PointerUp:
                    lastX = downX = x; lastY = downY = y;
                    if (e.ActionMasked == MotionEventActions.PointerUp) break;
                    Cancel(showPress); Cancel(longPress); Cancel(tap);
                    isDoubleTapping = alwaysInTapRegion = alwaysInBiggerTapRegion = deferConfirmSingleTap = inLongPress = false;
                    break;

                case MotionEventActions.Cancel:
                    Cancel(showPress); Cancel(longPress); Cancel(tap);
                    stillDown = isDoubleTapping = inLongPress = deferConfirmSingleTap = false;
                    break;
            }
            return handled;
        }

        bool IsDoubleTap(MotionEvent firstDown, MotionEvent firstUp, MotionEvent secondDown)
        {
            if (!alwaysInBiggerTapRegion) return false;
            long dt = secondDown.EventTime - firstUp.EventTime;
            if (dt > ViewConfiguration.DoubleTapTimeout || dt < ViewConfiguration.DoubleTapMinTime) return false;
            float dx = firstDown.GetX() - secondDown.GetX(), dy = firstDown.GetY() - secondDown.GetY(), slop = ViewConfiguration.Dp(100);
            return dx * dx + dy * dy < slop * slop;
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener
        {
            bool OnDoubleTap(MotionEvent e);
            bool OnDoubleTapEvent(MotionEvent e);
            bool OnSingleTapConfirmed(MotionEvent e);
        }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        readonly IOnScaleGestureListener listener;
        float initialSpan, currSpan, prevSpan;
        bool inProgress;

        /// <summary>
        /// The context is ignored in this stub. Android's detector reads its span slop and its
        /// minimum span from it, while this stub uses a fixed slop of twice 8 dp and no minimum
        /// span.
        /// </summary>
        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { this.listener = listener; }
        public float FocusX { get; private set; }
        public float FocusY { get; private set; }
        public float ScaleFactor => prevSpan > 0 ? currSpan / prevSpan : 1f;

        /// <summary>As Android's: the span is twice the fingers' mean distance from their focus.</summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            var action = e.ActionMasked;
            bool streamComplete = action == MotionEventActions.Up || action == MotionEventActions.Cancel;
            if (action == MotionEventActions.Down || streamComplete)
            {
                if (inProgress) { listener.OnScaleEnd(this); inProgress = false; initialSpan = 0; }
                if (streamComplete) return true;
            }
            bool configChanged = action == MotionEventActions.Down || action == MotionEventActions.PointerUp || action == MotionEventActions.PointerDown;
            int skip = action == MotionEventActions.PointerUp ? e.ActionIndex : -1;
            var pointers = Enumerable.Range(0, e.PointerCount).Where(i => i != skip).ToList();
            FocusX = pointers.Average(i => e.GetX(i));
            FocusY = pointers.Average(i => e.GetY(i));
            float devX = pointers.Average(i => Math.Abs(e.GetX(i) - FocusX)), devY = pointers.Average(i => Math.Abs(e.GetY(i) - FocusY));
            float span = (float)Math.Sqrt(4 * devX * devX + 4 * devY * devY);
            bool wasInProgress = inProgress;
            if (inProgress && configChanged) { listener.OnScaleEnd(this); inProgress = false; initialSpan = span; }
            if (configChanged) initialSpan = prevSpan = currSpan = span;
            // Here a scale begins at any span above zero once the span has moved more than the
            // slop from the initial span. Android's detector also requires the span to reach its
            // minimum span, and it ends a running scale when the span drops below that minimum,
            // which this stub never does.
            if (!inProgress && span > 0 && (wasInProgress || Math.Abs(span - initialSpan) > 2 * ViewConfiguration.Dp(8)))
            {
                prevSpan = currSpan = span;
                inProgress = listener.OnScaleBegin(this);
            }
            if (action == MotionEventActions.Move)
            {
                currSpan = span;
                if (!inProgress || listener.OnScale(this)) prevSpan = currSpan;
            }
            return true;
        }

        public interface IOnScaleGestureListener
        {
            bool OnScale(ScaleGestureDetector detector);
            bool OnScaleBegin(ScaleGestureDetector detector);
            void OnScaleEnd(ScaleGestureDetector detector);
        }
    }
}
