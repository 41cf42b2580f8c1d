// Stand-in for Behavior Designer (BehaviorDesigner.Runtime.Tasks): tasks, composites and task attributes.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    public abstract class Task
    {
        // Set by the tree in its Awake.
        public BehaviorTree Owner;
        protected internal GameObject gameObject;
        protected internal Transform transform;

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }

        public virtual void OnReset()
        {
        }

        protected Coroutine StartCoroutine(IEnumerator routine)
        {
            return Owner.StartCoroutine(routine);
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    public abstract class ParentTask : Task
    {
        public List<Task> Children = new List<Task>();
    }

    // Runs children in order: the first failure fails it, all succeeding succeeds.
    public class Sequence : ParentTask
    {
        int index;
        bool childRunning;

        public override void OnStart()
        {
            index = 0;
            childRunning = false;
        }

        /// <summary>
        /// This Sequence calls its children's OnStart, OnUpdate and OnEnd itself. Behavior
        /// Designer's composites instead report which child runs next and let the behaviour manager
        /// execute it.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            for (; index < Children.Count; index++)
            {
                Task c = Children[index];
                if (c == null)
                {
                    continue;
                }
                if (!childRunning)
                {
                    childRunning = true;
                    c.OnStart();
                }
                TaskStatus s = c.OnUpdate();
                if (s == TaskStatus.Running)
                {
                    return s;
                }
                childRunning = false;
                c.OnEnd();
                if (s == TaskStatus.Failure)
                {
                    return s;
                }
            }
            return TaskStatus.Success;
        }

        public override void OnEnd()
        {
            if (childRunning)
            {
                childRunning = false;
                Children[index].OnEnd();
            }
        }
    }

    // Ticks every running child: one failure fails it (ending the others), all succeeding succeeds.
    public class Parallel : ParentTask
    {
        TaskStatus[] states = new TaskStatus[0];

        public override void OnStart()
        {
            states = new TaskStatus[Children.Count];
            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i] != null)
                {
                    states[i] = TaskStatus.Running;
                    Children[i].OnStart();
                }
            }
        }

        /// <summary>
        /// Likewise, this Parallel ticks its children directly rather than through the behaviour
        /// manager.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            bool running = false;
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i] != TaskStatus.Running)
                {
                    continue;
                }
                TaskStatus s = Children[i].OnUpdate();
                if (s == TaskStatus.Running)
                {
                    running = true;
                    continue;
                }
                states[i] = s == TaskStatus.Failure ? s : TaskStatus.Success;
                Children[i].OnEnd();
                if (s == TaskStatus.Failure)
                {
                    EndRunning();
                    return s;
                }
            }
            return running ? TaskStatus.Running : TaskStatus.Success;
        }

        public override void OnEnd()
        {
            EndRunning();
        }

        void EndRunning()
        {
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i] == TaskStatus.Running)
                {
                    states[i] = TaskStatus.Inactive;
                    Children[i].OnEnd();
                }
            }
        }
    }

    // Base of the project's tree references; holds nothing they call.
    public class BehaviorReference : Action
    {
    }

    public class TaskCategoryAttribute : System.Attribute
    {
        public readonly string Category;

        public TaskCategoryAttribute(string category) { Category = category; }
    }

    public class TaskDescriptionAttribute : System.Attribute
    {
        public readonly string Description;

        public TaskDescriptionAttribute(string description) { Description = description; }
    }

    public class TaskIconAttribute : System.Attribute
    {
        public readonly string IconPath;

        public TaskIconAttribute(string iconPath) { IconPath = iconPath; }
    }
}
