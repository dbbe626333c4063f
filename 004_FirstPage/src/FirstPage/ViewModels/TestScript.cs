/*
 * Object handed to page JavaScript; TestCallback stores the string it receives in the view model's
 * Ids for dragging.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.File;

namespace FirstPage.ViewModels
{
    public class TestScript
    {
        TestWebViewModel _vm;
        public TestWebViewModel vm { get => _vm; set { _vm = value; } }
        /// <summary>
        /// 给JS提供的回调
        /// </summary>
        public void TestCallback(string ddd)
        {
            vm.Ids = ddd;
        }
    }
}
