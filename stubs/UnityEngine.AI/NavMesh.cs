// Stands in for Unity's navigation (UnityEngine.AI.NavMeshAgent): an agent walks its transform straight
// toward its destination at its speed, each frame, as if the whole world were one open navmesh.
using System.Collections.Generic;
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshAgent : Behaviour
    {
        static readonly HashSet<NavMeshAgent> moving = new HashSet<NavMeshAgent>();
        [System.NonSerialized] Vector3 dest;
        [System.NonSerialized] bool path, stopped;
        public float speed = 3.5f, radius = 0.5f;
        public bool updateRotation = true;
        public Vector3 velocity;
        /// <summary>
        /// Always false in this stub because no path is ever computed, whereas Unity reports true
        /// until a newly requested path is ready.
        /// </summary>
        public bool pathPending => false;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public Vector3 nextPosition => transform.position;
        public float remainingDistance => path ? Vector3.Distance(transform.position, dest) : 0;
        public Vector3 destination { get => path ? dest : transform.position; set => SetDestination(value); }
        public bool SetDestination(Vector3 target)
        {
            dest = target; path = true;
            if (moving.Add(this)) { EngineLoop.OnFrame -= Tick; EngineLoop.OnFrame += Tick; }
            return true;
        }
        public void Stop(bool stopUpdates) { stopped = true; velocity = Vector3.zero; }

        static void Tick()
        {
            moving.RemoveWhere(a => !a || !a.path);
            foreach (var a in new List<NavMeshAgent>(moving)) a.Step();
        }
        void Step()
        {
            if (!enabled || !gameObject.activeInHierarchy || stopped) { velocity = Vector3.zero; return; }
            var to = dest - transform.position; float left = to.magnitude, step = Mathf.Min(speed * Time.deltaTime, left);
            if (left < 1e-4f) { velocity = Vector3.zero; path = false; return; }
            if (step <= 0) { velocity = Vector3.zero; return; }
            var dir = to / left;
            transform.position += dir * step;
            velocity = dir * speed;
            // The facing snaps to the walking direction within one frame here, whereas Unity turns
            // the agent gradually at its angular speed.
            if (updateRotation && (dir.x != 0 || dir.z != 0)) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
        }
    }
}
