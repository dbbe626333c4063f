/*
 * A feedback ticket card whose reply section is toggled through a CheckBox from the view.
 * ReplyCollapsed copies the box's checked state into Collapsed, which notifies the view.
 * Unchecking is refused unless State is Reply or Close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Newtonsoft.Json;
using SyviLix.Views;

namespace SyviLix.ViewModels.Message.ContentModel;

public class SuggestCard:PropertyChangedBase,ICard
{
    public int Id { get; set; }
    public DateTime Time { get; set; }
    public Feedback Feedback { get; set; }
    public CardState State { get; set; }
    public string Content { get; set; }
    public List<string> Thumbnails { get; set; }
    public List<string> Images { get; set; }
    public SuggestHelpful Helpful { get; set; }

    private bool _Evaluated;

    public bool Evaluated
    {
        get => _Evaluated;
        set
        {
            _Evaluated = value;
            NotifyOfPropertyChange();
        }
    }

    private bool _Collapsed;

    public bool Collapsed
    {
        get => _Collapsed;
        set
        {
            _Collapsed = value;
            NotifyOfPropertyChange();
        }
    }

    /// <summary>
    /// 回复展开
    /// </summary>
    public void ReplyCollapsed(CheckBox box)
    {
        if (box.IsChecked==false)
        {
            // Example: with State Reply, unchecking gives Collapsed false. With any other state,
            // the box is re-checked and Collapsed ends up true.
            if (State is not (CardState.Reply or CardState.Close))
            {
                box.IsChecked = true;
                //该状态下必须展开
            }
        }
        // A null IsChecked, as from a three-state box, counts as false.
        Collapsed = (box.IsChecked ?? false);
    }

    /// <summary>
    /// 有用计数
    /// </summary>
    public void HelpfulCheck()
    {
    }
}
