/*
 * Represents one sort option with a name, descending and ascending labels and a callback. Both
 * flags are stored through the base class's Set. Assigning IsAscending through its property also
 * calls SelectAction with this model, while SetIsAscending can change the direction without the
 * callback.
 */
using System;
using PelneZa;

namespace LocalManagement.Models;

/// <summary>
/// 资源排序模型
/// </summary>
public class SortModel : NotifyBase
{
    private bool isSelected;
    private bool isAscending;

    public SortModel(int id, string? name, string txt1, string txt2, Action<SortModel> selectAction)
    {
        Id = id;
        Name = name;
        DescendingTxt = txt1;
        AscendingTxt = txt2;
        // selectAction must not be null, because the IsAscending setter calls it without a check.
        SelectAction = selectAction;
    }

    /// <summary>
    /// 资源Id
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// 资源Name
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// 降序文本
    /// </summary>
    public string DescendingTxt { get; set; }
    /// <summary>
    /// 升序文本
    /// </summary>
    public string AscendingTxt { get; set; }
    /// <summary>
    /// 选择时执行
    /// </summary>
    public Action<SortModel> SelectAction { get; set; }

    public bool IsSelected
    {
        get => isSelected;
        set => Set(ref isSelected, value);
    }

    /// <summary>
    /// 设置排序方向；isExecAction 为 false 时不执行 SelectAction
    /// </summary>
    public void SetIsAscending(bool value, bool isExecAction)
    {
        // Going through the public setter makes SelectAction fire.
        if (isExecAction)
        {
            IsAscending = value;
            return;
        }
        // Stores the value under the IsAscending name without running SelectAction.
        Set(ref isAscending, value, nameof(IsAscending));
    }

    public bool IsAscending
    {
        get => isAscending;
        set
        {
            Set(ref isAscending, value);
            // Runs on every assignment, even an unchanged value, since Set's result is not
            // checked.
            SelectAction(this);
        }
    }
}
