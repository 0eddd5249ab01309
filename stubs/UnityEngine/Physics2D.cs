// Stand-in for Unity's 2D physics queries: a ray cast over the box colliders' world bounds.
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector2 p)
        {
            var scale = transform.lossyScale;
            Vector2 centre = transform.position;
            return Mathf.Abs(p.x - centre.x) <= size.x * scale.x / 2 && Mathf.Abs(p.y - centre.y) <= size.y * scale.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the last-made live box collider under the point, or no hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = Object.FindObjectsOfType<BoxCollider2D>().LastOrDefault(c => c.Contains(origin));
            return new RaycastHit2D { collider = hit };
        }
    }
}
