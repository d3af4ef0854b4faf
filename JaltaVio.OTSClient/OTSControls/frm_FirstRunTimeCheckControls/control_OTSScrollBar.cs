using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSControls.frm_FirstRunTimeCheckControls
{
    /// <summary>
    /// 自绘竖向滚动条，Value 为 0-100 的位置百分比
    /// </summary>
    public class control_OTSScrollBar : UserControl
    {
        private int _value = 0;
        private bool mouseOver = false;
        private bool mouseDown = false;
        private int downOffset = 0;

        public control_OTSScrollBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// 滚动事件(NewValue 为 0-100)
        /// </summary>
        public event ScrollEventHandler Scroll;

        /// <summary>
        /// 底色
        /// </summary>
        public Color BottomColor { get; set; } = Color.White;

        /// <summary>
        /// 滑块颜色
        /// </summary>
        public Color SliderColor { get; set; } = Color.Silver;

        /// <summary>
        /// 鼠标经过时滑块颜色
        /// </summary>
        public Color MouseOverSliderColor { get; set; } = Color.DarkGray;

        /// <summary>
        /// 鼠标按下时滑块颜色
        /// </summary>
        public Color MouseDownSliderColor { get; set; } = Color.Gray;

        /// <summary>
        /// 滑块高度
        /// </summary>
        public int SliderHeight { get; set; } = 100;

        /// <summary>
        /// 滑块宽度占控件宽度的比例
        /// </summary>
        public double SliderWidthPercent { get; set; } = 1;

        /// <summary>
        /// 滚轮一格移动的值
        /// </summary>
        public int SmallChange { get; set; } = 1;

        /// <summary>
        /// 当前位置(0-100)
        /// </summary>
        [DefaultValue(0)]
        public int Value
        {
            get { return _value; }
            set { _value = Math.Max(0, Math.Min(100, value)); Invalidate(); }
        }

        private Rectangle SliderRect()
        {
            int h = Math.Min(SliderHeight, Height);
            int w = (int)(Width * SliderWidthPercent);
            int top = (Height - h) * _value / 100;
            return new Rectangle((Width - w) / 2, top, w, h);
        }

        private void ChangeValue(int newValue, ScrollEventType type)
        {
            int old = _value;
            Value = newValue;
            Scroll?.Invoke(this, new ScrollEventArgs(type, old, _value, ScrollOrientation.VerticalScroll));
        }

        /// <summary>
        /// 外部控件的滚轮事件转给滚动条
        /// </summary>
        public void OnMouseWheel1(MouseEventArgs e)
        {
            ChangeValue(_value - Math.Sign(e.Delta) * SmallChange, e.Delta > 0 ? ScrollEventType.SmallDecrement : ScrollEventType.SmallIncrement);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            OnMouseWheel1(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BottomColor);
            Color c = mouseDown ? MouseDownSliderColor : (mouseOver ? MouseOverSliderColor : SliderColor);
            using (SolidBrush b = new SolidBrush(c))
            {
                e.Graphics.FillRectangle(b, SliderRect());
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            Rectangle r = SliderRect();
            mouseDown = true;
            downOffset = r.Contains(e.Location) ? e.Y - r.Top : r.Height / 2;
            OnMouseMove(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            mouseOver = true;
            if (mouseDown)
            {
                int range = Height - SliderRect().Height;
                if (range > 0)
                {
                    ChangeValue((e.Y - downOffset) * 100 / range, ScrollEventType.ThumbTrack);
                }
            }
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mouseDown = false;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouseOver = false;
            Invalidate();
        }
    }
}
