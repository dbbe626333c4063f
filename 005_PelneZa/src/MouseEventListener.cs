/*
 * Turns the left-button press, move and release of one UIElement into three timed events. A press
 * starts an async timeline in DownHandler. A release before the first 510 ms raises ShortClick
 * through UpHandler. Holding past that point raises ShortClick at once; a release under 0.5 s
 * later then raises DoubleClick, and holding another 510 ms raises LongTouch instead. A move after
 * a press ends the timeline; downTime, upTime and moved are the state the handlers share.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace PelneZa
{
    public class MouseEventListener
    {
        public event MouseButtonEventHandler DoubleClick;
        public event MouseButtonEventHandler LongTouch;
        public event MouseButtonEventHandler ShortClick;

        DateTime downTime, upTime;
        Boolean moved;
        public MouseEventListener(UIElement ele)
        {
            ele.MouseLeftButtonDown += (s, e) => DownHandler(e);
            ele.MouseMove += (s, e) =>
            {
                if (moved) return;
                if (downTime != DateTime.MaxValue) moved = true;
            };
            ele.MouseLeftButtonUp += UpHandler;
        }

        async void DownHandler(MouseButtonEventArgs e)
        {
            // MinValue makes an early release measure a span of years, which UpHandler treats as
            // the 20-second case and turns into ShortClick.
            downTime = DateTime.MinValue;
            upTime = DateTime.Now;
            moved = false;
            long upTicks = upTime.Ticks;
            await Task.Delay(510);
            // upTime changes when the button is released or another press begins, so either one
            // ends this timeline.
            if (moved || upTicks != upTime.Ticks) return;

            downTime = DateTime.Now;
            if (ShortClick != null)
            {
                ShortClick(this, e);
            }

            await Task.Delay(510);
            if (moved || upTicks != upTime.Ticks) return;

            FireHandler(LongTouch, e);
            downTime = DateTime.MaxValue;
        }
        void UpHandler(object sender, MouseButtonEventArgs e)
        {
            if (moved || downTime == DateTime.MaxValue) return;//超过了长按
            upTime = DateTime.Now;
            //大于20秒
            TimeSpan ts = upTime - downTime;
            if (ts.TotalSeconds >= 20)
            {
                FireHandler(ShortClick, e);
                return;
            }
            //小于0.5秒
            ts = upTime - downTime;
            if (ts.TotalSeconds < 0.5)
            {
                FireHandler(DoubleClick, e);
                return;
            }
        }
        void FireHandler(MouseButtonEventHandler handler, MouseButtonEventArgs e)
        {
            if (handler != null) handler(this, e);
        }
    }
}
