/*
 * Builds a render task card from a JSON payload. The constructor deserializes the payload, walks
 * the Task list inside its extra member and copies id, name and state from entries whose type is
 * Task, whose state is Running and whose code is TaskRunning. Other entries are skipped, so the
 * properties keep their defaults of 0 and null when nothing matches.
 */
using System;
using SyviLix.Enums;
using SyviLix.Helper;
using Newtonsoft.Json;

namespace SyviLix.ViewModels.Message.ContentModel
{
    public class RenderTaskCards : DynamicsCardsBase
    {
        private int _taskId;
        public int TaskId
        {
            get => _taskId;
            set => _taskId = value;
        }

        private string _taskName;
        public string TaskName
        {
            get => _taskName;
            set => _taskName = value;
        }

        private int _taskState;
        public int TaskState
        {
            get => _taskState;
            set => _taskState = value;
        }

        public RenderTaskCards(string extra)
        {
            var itemjobject = JsonConvert.DeserializeObject<TaskChatDeserializeModel>(extra);
            // Reading through dynamic lets the Task list, and each item's Type, State, Code,
            // TaskID and Name, be resolved by name at run time instead of through a typed model.
            var items = (itemjobject.extra as dynamic).Task;
            // Each matching item overwrites the previous values, so when several running tasks are
            // listed, the last one wins.
            foreach(var item in items)
            {
                switch((TaskMsgType)((int)item.Type))
                {
                    case TaskMsgType.Task:
                        switch((Enums.TaskState)(int)item.State)
                        {
                            case Enums.TaskState.Running:
                                switch((TaskStateCode)(int)item.Code)
                                {
                                    case TaskStateCode.TaskRunning:
                                        this.TaskId = item.TaskID;
                                        this.TaskName = HelperTools.Byte2String(item.Name);
                                        this.TaskState = item.State;
                                        break;
                                }
                                break;
                        }
                        break;
                }
            }
        }

        public void Action()
        {

        }
    }
}
