/*
 * Pairs a Total count with a Tasks list; nothing ties Total to the list's length, and the list
 * starts null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CloudRenderWindows.Model
{
    public class NewTasks
    {
        private int _total;
        private List<Task3xInfo> _tasks;
        public int Total { get { return _total; } set { _total = value; } }
		public List<Task3xInfo> Tasks { get { return _tasks; } set { _tasks = value; } }
	}
}
