// Stand-in for Behavior Designer (BehaviorDesigner.Runtime): the component that runs a task tree.
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        public Task RootTask;
        public bool RestartWhenComplete;

        readonly Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();
        Task boundRoot;
        bool rootStarted;
        TaskStatus status = TaskStatus.Inactive;

        // Running while the root runs, then the root's Success or Failure.
        public TaskStatus ExecutionStatus
        {
            get { return status; }
        }

        public void SetVariable(string name, SharedVariable item)
        {
            variables[name] = item;
        }

        public SharedVariable GetVariable(string name)
        {
            SharedVariable v;
            return name != null && variables.TryGetValue(name, out v) ? v : null;
        }

        void Awake()
        {
            Bind();
        }

        // Binds every task to this tree, fills null shared variables, then calls OnAwake.
        void Bind()
        {
            boundRoot = RootTask;
            rootStarted = false;
            status = TaskStatus.Inactive;
            var all = new List<Task>();
            Collect(RootTask, all);
            foreach (Task t in all)
            {
                t.Owner = this;
                t.gameObject = gameObject;
                t.transform = transform;
                FillShared(t);
            }
            foreach (Task t in all)
            {
                t.OnAwake();
            }
        }

        static void Collect(Task t, List<Task> all)
        {
            if (t == null)
            {
                return;
            }
            all.Add(t);
            var parent = t as ParentTask;
            if (parent != null && parent.Children != null)
            {
                foreach (Task c in parent.Children)
                {
                    Collect(c, all);
                }
            }
        }

        static void FillShared(Task t)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (System.Type type = t.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(flags))
                {
                    if (typeof(SharedVariable).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(t) == null)
                    {
                        f.SetValue(t, System.Activator.CreateInstance(f.FieldType));
                    }
                }
            }
        }

        /// <summary>
        /// This tree ticks its own root from Update, whereas in Behavior Designer a separate
        /// BehaviorManager component ticks the trees.
        /// </summary>
        void Update()
        {
            if (RootTask != boundRoot)
            {
                Bind();
            }
            if (RootTask == null)
            {
                return;
            }
            if (status != TaskStatus.Running)
            {
                if (rootStarted && !RestartWhenComplete)
                {
                    return;
                }
                rootStarted = true;
                status = TaskStatus.Running;
                RootTask.OnStart();
            }
            TaskStatus s = RootTask.OnUpdate();
            if (s != TaskStatus.Running)
            {
                status = s == TaskStatus.Failure ? TaskStatus.Failure : TaskStatus.Success;
                RootTask.OnEnd();
            }
        }
    }
}
