using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.Interfaces;

namespace LocalManagement.Controls
{
    /// <summary>
    /// 节点的重命名框：出现时填入当前名称并获得焦点，回车或失去焦点时把新名称交给节点的 EndRename（只执行一次）
    /// </summary>
    public class RenameTextBox : TextBox
    {
        public RenameTextBox()
        {
            IsVisibleChanged += (s, e) =>
            {
                if (!(bool)e.NewValue || !(DataContext is IRenameNode node))
                    return;
                Text = node.Name;
                Focus();
                SelectAll();
            };
            LostFocus += (s, e) => EndRename();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                EndRename();
                return;
            }
            base.OnKeyDown(e);
        }

        private void EndRename()
        {
            if (!(DataContext is IRenameNode node) || !node.IsRename)
                return;
            node.IsRename = false;
            node.EndRename?.Invoke(Text);
        }
    }
}
