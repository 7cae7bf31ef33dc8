// Stands in for BehaviorDesigner's own tasks the trees use: its parent tasks (BehaviorDesigner.Runtime.Tasks:
// ParentTask, Composite, Decorator, Sequence, Selector, Inverter, ReturnSuccess), a tree asset's inner nodes, run as
// BehaviorDesigner's runtime runs them, each child started (OnStart), updated and ended (OnEnd) in turn within a tick;
// and its NavMeshAgent task (BehaviorDesigner.Runtime.Tasks.Unity.UnityNavMeshAgent.SetDestination).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class ParentTask : Task
    {
        protected List<Task> children = new List<Task>();
        public List<Task> Children { get { return children; } }
        public void AddChild(Task child, int index) { children.Insert(index, child); }

        // Runs a child one tick: started if it is not running, ended when it no longer runs.
        protected static TaskStatus Run(Task t)
        {
            if (!t.started) { t.started = true; t.OnStart(); }
            TaskStatus s = t.OnUpdate();
            if (s != TaskStatus.Running) { t.started = false; t.OnEnd(); }
            return s;
        }

        internal override Task Clone()
        {
            var p = (ParentTask)base.Clone();
            p.children = children.ConvertAll(c => c.Clone());
            return p;
        }
    }

    public abstract class Composite : ParentTask
    {
        protected int current;
        public override void OnStart() { current = 0; }

        // Runs the children in order from the one running, while each ends with the status that goes on.
        protected TaskStatus RunWhile(TaskStatus next)
        {
            for (; current < children.Count; current++)
            {
                TaskStatus s = Run(children[current]);
                if (s != next) return s;
            }
            return next;
        }
    }

    public abstract class Decorator : ParentTask { }

    // Succeeds when every child succeeds; fails with the first that fails.
    public class Sequence : Composite { public override TaskStatus OnUpdate() { return RunWhile(TaskStatus.Success); } }

    // Succeeds with the first child that succeeds; fails when every child fails.
    public class Selector : Composite { public override TaskStatus OnUpdate() { return RunWhile(TaskStatus.Failure); } }

    public class Inverter : Decorator
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus s = Run(children[0]);
            return s == TaskStatus.Success ? TaskStatus.Failure : s == TaskStatus.Failure ? TaskStatus.Success : s;
        }
    }

    public class ReturnSuccess : Decorator
    {
        public override TaskStatus OnUpdate() { return Run(children[0]) == TaskStatus.Running ? TaskStatus.Running : TaskStatus.Success; }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityNavMeshAgent
{
    public class SetDestination : Action
    {
        public SharedGameObject targetGameObject;
        public SharedVector3 destination;
        NavMeshAgent agent;

        public override void OnStart() { agent = (targetGameObject.Value != null ? targetGameObject.Value : gameObject).GetComponent<NavMeshAgent>(); }
        public override TaskStatus OnUpdate() { return agent.SetDestination(destination.Value) ? TaskStatus.Success : TaskStatus.Failure; }
    }
}
