// Stand-in for UnityEngine's Rigidbody: its state only (no simulation runs here).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
    }
}
