/*
 * Draws a row of star-shaped paths inside the template's StackPanel and lets the mouse choose a
 * rating. OnApplyTemplate looks up the two template parts and builds StarTotal paths from
 * PathData. After that, setting StarCount trims or appends paths through RefreshStarCount. While
 * the mouse moves, MouseShowStar maps the cursor X to a star index, stores it in SelectedStarCount
 * and paints the stars before it with MouseOverColor; a left click copies that index into
 * StarCount. Setting StarCount before the template is applied only stores the value, because
 * RefreshStarCount returns while the panel is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.ComponentModel.Design;
using System.Windows.Markup;

namespace PelneZa.Controls
{
    [TemplatePart(Name = "PART_BackgroundGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_NormalStarPanel", Type = typeof(StackPanel))]
    public partial class Stars : Control
    {

        /// <summary>
        /// Must hold path markup text, since each star casts it with as string before passing it to
        /// Geometry.Parse.
        /// </summary>
        public object PathData
        {
            get; 
            set;
        }
        public Brush NormalColor
        {
            get;
            set;
        }

        public Brush MouseOverColor
        {
            get;
            set;
        }

        public double PathWidth
        {
            get;
            set;
        }

        public double PathHeight
        {
            get;
            set;
        }

        public int PathThickness
        {
            get;
            set;
        }

        public Stretch Stretch
        {
            get;
            set;
        }

        public int StarTotal
        {
            get;
            set;
        }     

        /// <summary>
        /// Every assignment, even of an unchanged value, restyles the panel through
        /// RefreshStarCount.
        /// </summary>
        public int StarCount
        {
            get { return _starCount; }
            set {
                _starCount = value;
                RefreshStarCount(value);
            }
        }

        /// <summary>
        /// Holds the index last computed under the mouse; it becomes the shown count only on a
        /// click or a ShowStars call.
        /// </summary>
        public int SelectedStarCount
        {
            get;
            set;
        }

        public bool IsReadOnly { get;  set; }

        public int StarPadding { get; set; }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            if (IsReadOnly) return;
            Point point =e.GetPosition(this);
            // Positions past the right edge leave the stars as last painted.
            if (point.X > this.ActualWidth) return;//不改变颜色范围
            //确定是第几个star高亮
            var index = MouseShowStar(point.X);          
            SelectedStarCount = index;
            // Both loops also stop at the panel's child count. For example, with ActualWidth 100,
            // StarTotal 5 and StarPadding 0, X=45 gives index 2, so two stars are highlighted and
            // the other three are reset.
            for (int i = 0; i < index && i < _normalStarPanel.Children.Count; i++)
            {
                var path = _normalStarPanel.Children[i] as Path;
                path.ToolTip = index;
                path.StrokeThickness = PathThickness;
                // Falls back to NormalColor when no hover brush is set.
                path.Stroke = MouseOverColor ?? NormalColor;              
            }
            for (int i = index; i < StarTotal && i < _normalStarPanel.Children.Count; i++)
            {
                var path = _normalStarPanel.Children[i] as Path;
                path.StrokeThickness = PathThickness;
                path.Stroke = NormalColor;
            }
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            // Resets only the first StarCount stars to the normal stroke.
            for (int i = 0; i < StarCount; i++)
            {
                var path = _normalStarPanel.Children[i] as Path;
                path.StrokeThickness = PathThickness;
                path.Stroke = NormalColor;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            StarCount = SelectedStarCount;
        }

        /// <summary>
        /// 选择高亮的星星
        /// </summary>
        public int ShowStars(double value)
        {
            // Commits the hovered count just as a left click does, then returns it.
            StarCount = SelectedStarCount;
            return SelectedStarCount;
        }

        public override void OnApplyTemplate()
        {
            // Direct casts: a template part of another type throws InvalidCastException.
            _backgroundGrid = (Grid)GetTemplateChild("PART_BackgroundGrid");
            _normalStarPanel = (StackPanel)GetTemplateChild("PART_NormalStarPanel");
           CreateStarPath();
        }

       #region 根据星星个数刷新添加修改星星
        public void RefreshStarCount(int count)
        {
            if (_normalStarPanel == null) return;
            // Raising StarTotal keeps MouseShowStar's per-star width based on a total that covers
            // every drawn star.
            if (count > StarTotal)
                StarTotal = count;
            // Removes stars from the end until no more than count remain.
            while (_normalStarPanel.Children.Count > count)
            { 
                 Path path = _normalStarPanel.Children[_normalStarPanel.Children.Count - 1] as Path;
                _normalStarPanel.Children.Remove(path);
            
            }
            // Nothing to show when count is zero; otherwise missing stars are added below.
            if (count == 0) return;
            for (int i = 0; i < count; i++)
            {
                // Stars that already exist are restyled; missing positions get new paths built
                // like those in CreateStarPath. For example, with count 3 and 5 children, the loop
                // above removes two and these lines restyle the remaining three.
                if(i < _normalStarPanel.Children.Count)
                {
                   var path = _normalStarPanel.Children[i] as Path;
                    path.Stroke = NormalColor;
                    path.StrokeThickness = PathThickness;                    
                }
                else
                {
                    var path = new Path {
                        StrokeThickness = PathThickness,
                        Data = System.Windows.Media.Geometry.Parse(PathData as string),
                        Stroke = NormalColor,
                        Width = PathWidth,
                        Height = PathHeight,
                        Stretch = Stretch,
                    };
                    _normalStarPanel.Children.Add(path);
                }
            }
          
        }

        #endregion
        //确定是鼠标第几个star高亮
        private int MouseShowStar(double cursorX)
        {
            // Splits the full width evenly among StarTotal stars, then truncates the quotient. For
            // example, ActualWidth 100, StarTotal 4 and StarPadding 5 give a width of 25, and X=60
            // gives 60/30 = 2.
            var  pathWidth = this.ActualWidth / StarTotal;
            return (int)(cursorX / (StarPadding + pathWidth));
        }

        #region  set star color path
        private void CreateStarPath()
        {
            // Each star parses PathData separately and is sized by PathWidth, PathHeight and
            // Stretch.
            for (int i = 0; i < StarTotal; i++)
            {
                var path = new Path {
                StrokeThickness = PathThickness,
                Data = System.Windows.Media.Geometry.Parse(PathData as string),
                Stroke = NormalColor,
                    Width = PathWidth,
                    Height = PathHeight,
                    Stretch = Stretch,
                };
                _normalStarPanel.Children.Add(path);
            }
        }
        private static void OnStarCountChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private static void OnStarTotalChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
    }
}
