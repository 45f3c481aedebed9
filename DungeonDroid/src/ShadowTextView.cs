/*
 * Draws text with a shadow by stacking two inflated TextViews, a white foreground and a black
 * background, that always hold the same string. Text is stored unpadded and copied to both views
 * as PaddedText. Bubbly mode surrounds that string with two spaces and uses the GiantHead fonts
 * instead of the Dungeon fonts. Text can also come from the ShadowText styleable attribute in XML.
 * When OnClick has subscribers, pressing swaps the two colours, and a release that is still
 * pressed raises OnClick later through the platform dispatcher.
 */
using System;
using System.Text;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace DungeonDroid
{
    public class ShadowTextView : FrameLayout
    {
        private bool _bubbly;
        public bool Bubbly
        {
            get
            {
                return _bubbly;
            }
            set
            {
                // Changing the mode re-pads the current text. Fonts are chosen only in Initialize.
                if (_bubbly == value)
                    return;

                _bubbly = value;

                UpdatePaddedText();
            }
        }

        private string _paddedText;
        private string PaddedText
        {
            get
            {
                return _paddedText;
            }
            set
            {
                if (_paddedText == value)
                    return;

                _paddedText = value;
                // The views exist only after Initialize. Padding set earlier, as by the bubbly
                // constructor, stays in the field until Initialize copies it over.
                if (m_txtBg != null)
                {
                    m_txtBg.Text = _paddedText;
                    m_txtFg.Text = _paddedText;
                }
            }
        }

        private string _text;
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text == value)
                    return;

                _text = value;

                UpdatePaddedText();
            }
        }

        private void UpdatePaddedText()
        {
            // For example, Text "Play" becomes "  Play  " in bubbly mode. While Text is still
            // null, the concatenation gives four spaces.
            if (Bubbly)
                PaddedText = "  " + Text + "  ";
            else
                PaddedText = Text;
        }

        private Android.Graphics.Color _fgColor;
        public Android.Graphics.Color FgColor
        {
            get
            {
                return _fgColor;
            }
            set
            {
                _fgColor = value;
                // Requires Initialize to have found the foreground view. Initialize sets the white
                // default itself.
                m_txtFg.SetTextColor(value);
            }
        }

        private Android.Graphics.Color _bgColor;
        public Android.Graphics.Color BgColor
        {
            get
            {
                return _bgColor;
            }
            set
            {
                _bgColor = value;
                m_txtBg.SetTextColor(value);
            }
        }

        public ShadowTextView(Context context, bool bubbly)
            : base(context)
        {
            // Bubbly must be set before Initialize so that the bubbly fonts are picked.
            Bubbly = bubbly;
            Initialize(null, 0);
        }

        public ShadowTextView(Context context)
            : base(context)
        {
            Initialize(null, 0);
        }

        public ShadowTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(attrs, 0);
        }

        public ShadowTextView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(attrs, defStyle);
        }

        TextView m_txtFg;
        TextView m_txtBg;

        private void Initialize(IAttributeSet attrs, int defStyle)
        {
            LayoutInflater inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            // Inflating with this as the root adds the layout's children directly into this
            // FrameLayout.
            inflater.Inflate(Resource.Layout.ShadowTextView, this);

            m_txtFg = FindViewById<TextView>(Resource.Id.txtShadowTopView);
            if (Bubbly)
            {
                m_txtFg.Typeface = FontUtils.GetGiantHeadFg(Context);
            }
            else
            {
                m_txtFg.Typeface = FontUtils.GetDungeonSolid(Context);
            }
            
            FgColor = Android.Graphics.Color.White;

            m_txtBg = FindViewById<TextView>(Resource.Id.txtShadowBottomView);

            if (Bubbly)
            {
                m_txtBg.Typeface = FontUtils.GetGiantHeadBg(Context);
            }
            else
            {
                m_txtBg.Typeface = FontUtils.GetDungeonShadow(Context);
            }
            
            BgColor = Android.Graphics.Color.Black;

            // Copies any padded text computed before the views existed.
            m_txtBg.Text = _paddedText;
            m_txtFg.Text = _paddedText;

            if (attrs != null)
            {
                // Assigning Text pads the attribute's text and pushes it to both views. The typed
                // array is recycled even if reading fails.
                TypedArray a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ShadowText, 0, defStyle);
                try
                {
                    Text = a.GetString(Resource.Styleable.ShadowText_text);
                }
                finally
                {
                    a.Recycle();
                }
            }
        }

        private bool _showPressed;
        private bool ShowPressed
        {
            get
            {
                return _showPressed;
            }
            set
            {
                if (_showPressed == value)
                    return;

                _showPressed = value;

                // Swaps the colours, so the default white on black becomes black on white while
                // pressed and flips back on release.
                Android.Graphics.Color temp = FgColor;
                FgColor = BgColor;
                BgColor = temp;
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Without subscribers the touch is not consumed, so the view does not act as a button.
            if (OnClick == null)
                return false;

            if (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.PointerDown)
            {
                ShowPressed = true;
                // Returning true on press makes the view receive the move and up events that
                // follow.
                return true;
            }

            if (e.Action == MotionEventActions.Move)
            {
                // Dragging outside the measured bounds drops the pressed state, so the later
                // release does not click.
                if (e.GetX() < 0 ||
                    e.GetX() > MeasuredWidth ||
                    e.GetY() < 0 ||
                    e.GetY() > MeasuredHeight)
                {
                    ShowPressed = false;
                }
            }

            if (e.Action == MotionEventActions.Cancel)
            {
                ShowPressed = false;
            }

            if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.PointerUp)
            {
                if (ShowPressed)
                {
                    ShowPressed = false;

                    // The click is queued through the platform's BeginInvoke rather than raised
                    // inside the touch handler.
                    if (OnClick != null)
                        Dungeon.Platform.Platform.Instance.BeginInvoke(OnClick);
                }
            }

            return base.OnTouchEvent(e);
        }

        public event Action OnClick;
    }
}
