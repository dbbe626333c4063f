/*
 * Runs a timed loop that repeatedly awaits a thread-pool step logging the elapsed seconds and
 * CurrentValue, until Duration seconds have passed. It then clears IsAnimationing and calls the
 * completion hook. Either constructor can be used, because the stopwatch is created on first use.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;

namespace PelneZa.Controls
{
    /// <summary>
    /// 属性动画 
    /// </summary>
    public class AnimationTest<T>
    {
        /// <summary>
        /// 设置初始化动作的UI
        /// </summary>
        public UIElement ControlElement { get; set; }
        /// <summary>
        /// 设置初始值
        /// </summary>
        public T BeginValue { get; set; }
        /// <summary>
        /// 设置结束值
        /// </summary>
        public T TagValue { get; set; }
        /// <summary>
        /// 获取当前值
        /// </summary>
        public T CurrentValue { get; set; }
        /// <summary>
        /// 动画是否正在进行
        /// </summary>
        public bool IsAnimationing { get; set; }
        /// <summary>
        /// 动画时间
        /// </summary>
        public double Duration { get; set; }
        private Stopwatch _timer;
        /// <summary>
        /// Creates the stopwatch lazily, so RunAnimation can restart it even after the
        /// parameterless constructor, which sets nothing.
        /// </summary>
        private Stopwatch Timer
        {
            get 
            {
                if (_timer == null)
                    _timer = new Stopwatch();
                return _timer; 
            }
            set { _timer = value; }
        }
        /// <summary>
        /// 从第一个值到后面值
        /// </summary>
        public bool IsInitAnimation { get; set; }
        /// <summary>
        /// 动画过程作用计算的algorism
        /// </summary>
        public Action<T> AnimationingAction { private get; set; }
        /// <summary>
        /// 动画类
        /// </summary>
        /// <param name="ui">作用的UI</param>
        /// <param name="begin">初始值</param>
        /// <param name="tag">结束值</param>
        /// <param name="dr">动画时间</param>
        /// <param name="ac">作用的algorism</param>

        public AnimationTest(UIElement ui, T begin, T tag, double dr, Action<T> ac)
        {
            ControlElement = ui;
            BeginValue = begin;
            TagValue = tag;
            Duration = dr;
            CurrentValue = BeginValue;
            IsInitAnimation = true;
            IsAnimationing = false;
            AnimationingAction = ac;
        }

        /// <summary>
        /// 动画类
        /// </summary>
        public AnimationTest()
        {
        }
        /// <summary>
        /// 开始
        /// </summary>
        /// <returns></returns>
        public Task StartAnimation()
        {
            // Returns the running task, so a caller who awaits it resumes only after the loop ends
            // and FinishAnimation has run.
            return RunAnimation();
        }


        /// <summary>
        /// 动画处理方法1
        /// </summary>
        /// <returns></returns>
        private async Task RunAnimation()
        {
            IsAnimationing = true;
            // Restart resets elapsed time to zero, so each call to StartAnimation measures from
            // its own start.
            Timer.Restart();
            while (true)
            {
                double time = Timer.Elapsed.TotalSeconds;
                // Percent of Duration elapsed: with Duration 2 and 1.5 s elapsed, h is 75. If
                // Duration is 0, 0/0 gives NaN and the loop continues, and any later positive time
                // gives infinity, which breaks.
                double h = (time / Duration) * 100;
                // The step is awaited before the check, so at least one step runs and the tested
                // progress predates it.
                await AnimationStep();
                if (h >= 100)
                {
                    break;
                }
            }
            Timer.Stop();
            FinishAnimation();
        }

        /// <summary>
        /// Computes b + (a/c)*(d-e); with a=1, b=10, c=2, d=30, e=10 it returns 10 + 0.5*20 = 20.
        /// </summary>
        public double test1(double a, double b, double c, double d, double e)
        {
            return b + (a / c) * (d - e);
        }

        private Task AnimationStep()
        {
            // Runs on the thread pool, so the log call happens off the caller's thread.
            return Task.Run(() =>
            {
                Task.Delay(10);

                GlobalInfo.Log.Debug($"[]{Timer.Elapsed.TotalSeconds}: {CurrentValue}");
                
            });
            
        }

        private void FinishAnimation()
        {
            // Clears the flag before the completion hook, so the hook sees the animation as
            // stopped.
            IsAnimationing = false;
            OnAnimationCompleted();
        }

        private void OnAnimationCompleted()
        {
        }
    }
}
