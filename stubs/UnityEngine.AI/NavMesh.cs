// Stand-in for Unity's AI navigation (NavMeshAgent, NavMeshObstacle): no mesh, agents go in a straight line.
namespace UnityEngine.AI
{
    /// <summary>
    /// Moves straight toward its destination at speed units a second unless stopped.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120;
        private Vector3 target;
        private bool hasTarget;

        public bool isStopped { get; set; }

        public Vector3 destination => hasTarget ? target : transform.position;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasTarget = true;
            return true;
        }

        private void Update()
        {
            if (hasTarget && !isStopped)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
    }
}
