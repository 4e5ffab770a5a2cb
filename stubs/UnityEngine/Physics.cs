// Stand-in for Unity's physics and event system: box colliders, Raycast (nearest hit, not the
// colliders it starts inside), trigger stay and exit; EventSystem, PointerEventData, ExecuteEvents
// and the pointer handler interfaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    /// <summary>An axis-aligned box: center and size scaled by the object's scale (rotation is not applied).</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Bounds WorldBounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }
        public bool Intersects(Bounds b) { return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z; }
    }

    public static class Physics
    {
        internal static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        static IEnumerable<Collider> Active() { return Object.FindObjectsOfType<Collider>().Where(c => c.enabled); }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            var d = direction.normalized;
            float best = float.PositiveInfinity;
            // Trigger colliders are left out of every cast here, while Unity's Raycast also hits
            // triggers by default (Physics.queriesHitTriggers); no overload here takes a layer
            // mask either.
            foreach (var c in Active().Where(c => !c.isTrigger))
            {
                var b = c.WorldBounds;
                // A ray does not detect a collider it starts inside.
                if (origin.x >= b.min.x && origin.x <= b.max.x && origin.y >= b.min.y && origin.y <= b.max.y && origin.z >= b.min.z && origin.z <= b.max.z) continue;
                if (!Slab(origin, d, b.min, b.max, out float t) || t > maxDistance || t >= best) continue;
                best = t;
                hit = new RaycastHit { point = origin + d * t, distance = t, collider = c };
            }
            return hit.collider != null;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tNear)
        {
            float t0 = 0, t1 = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f) { if (os[i] < mins[i] || os[i] > maxs[i]) { tNear = 0; return false; } continue; }
                float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
                t0 = Math.Max(t0, Math.Min(a, b)); t1 = Math.Min(t1, Math.Max(a, b));
            }
            tNear = t0;
            return t0 <= t1;
        }

        /// <summary>Each frame: OnTriggerEnter and OnTriggerStay for overlapping pairs with a trigger, OnTriggerExit for pairs that parted.</summary>
        internal static void Simulate()
        {
            var all = Active().ToList();
            var now = new HashSet<Tuple<Collider, Collider>>();
            // Pairs are taken with no Rigidbody check, while Unity sends trigger messages only
            // when at least one of the two colliders has a Rigidbody.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].WorldBounds.Intersects(all[j].WorldBounds))
                        now.Add(Tuple.Create(all[i], all[j]));
            foreach (var p in now)
            {
                var message = touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(p.Item1, message, p.Item2); Send(p.Item2, message, p.Item1);
                if (message == "OnTriggerEnter") { Send(p.Item1, "OnTriggerStay", p.Item2); Send(p.Item2, "OnTriggerStay", p.Item1); }
            }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (p.Item1 == null || p.Item2 == null) continue;
                Send(p.Item1, "OnTriggerExit", p.Item2); Send(p.Item2, "OnTriggerExit", p.Item1);
            }
            touching.Clear();
            touching.UnionWith(now);
        }
        static void Send(Collider to, string message, Collider other)
        {
            if (to == null) return;
            foreach (var b in to.gameObject.GetComponents<MonoBehaviour>()) if (b.isActiveAndEnabled) PlayerHost.Call(b, message, other);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }
        /// <summary>The UI graphics whose rect (screen pixels, from the RectTransform's world position and size) holds the point.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Only Graphic components are tested, in reverse FindObjectsOfType order, with the
            // rect taken from sizeDelta and pivot and rotation ignored; Unity instead asks the
            // scene's raycaster components, sorts hits by depth and builds the rect from the
            // anchors too, so results agree only for unrotated UI whose anchors meet.
            foreach (var g in FindObjectsOfType<UnityEngine.UI.Graphic>().Where(g => g.raycastTarget && g.transform is RectTransform).Reverse())
            {
                var rt = (RectTransform)g.transform;
                var p = rt.position; var s = rt.lossyScale;
                var r = new Rect(p.x - rt.sizeDelta.x * s.x * rt.pivot.x, p.y - rt.sizeDelta.y * s.y * rt.pivot.y, rt.sizeDelta.x * s.x, rt.sizeDelta.y * s.y);
                if (r.Contains(eventData.position)) raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        /// <summary>Runs the function on the first object up the hierarchy that has a handler; gives that object.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
                if (handlers.Count == 0) continue;
                foreach (var h in handlers) callbackFunction(h, eventData);
                return t.gameObject;
            }
            return null;
        }
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            // Unity gives false for a null or inactive target, skips disabled behaviours and logs
            // a handler's exception; this calls every handler found, lets exceptions through and
            // throws on a null target.
            var handlers = target.GetComponents<T>();
            foreach (var h in handlers) functor(h, eventData);
            return handlers.Length > 0;
        }
    }
}
