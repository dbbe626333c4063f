/*
 * Carries what a send action produced as routed-event data: plain text, image list, the rich
 * FlowDocument, the clicked button whose Tag names the operation, and the IDs being replied to.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace PelneZa.Controls
{
    public class SendContentEventArgs : RoutedEventArgs
    {
        public string TextContent { get; set; }
        public List<string> Images { get; set; }
        public FlowDocument Document { get; set; }
        /// <summary>
        /// 被点击的按钮（其 Tag 表示操作）
        /// </summary>
        public System.Windows.Controls.Button ClickButton { get; set; }
        /// <summary>
        /// 所回复内容的 ID
        /// </summary>
        public List<string> IDs { get; set; }
    }
}
