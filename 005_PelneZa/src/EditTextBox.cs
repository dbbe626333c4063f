using System.Windows.Controls;

namespace PelneZa
{
    /// <summary>
    /// <see cref="EditableBox"/> 模板中的编辑框（PART_TB）
    /// </summary>
    public class EditTextBox : TextBox
    {
    }
}
