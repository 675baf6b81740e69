// Stand-in for the Unity engine: 2D physics with axis-aligned boxes and circles. Gravity moves the
// bodies, a solid collider stops a body on the axis it would overlap on (no bounce, no pushing),
// trigger pairs get their enter and exit messages, and overlap queries see triggers too.
namespace UnityEngine
{
  public enum ForceMode2D { Force }

  public class Rigidbody2D : Component
  {
    public Vector2 velocity;
    public float mass = 1, gravityScale = 1;

    // A force over one step; Force is the only mode the game asks for.
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force * (Time.deltaTime / mass);
  }

  public class Collider2D : Behaviour
  {
    public bool isTrigger;
    internal virtual Vector2 HalfSize => new(0, 0);
    internal virtual float Rounding => 0;
  }

  public class BoxCollider2D : Collider2D
  {
    public Vector2 size = new(1, 1);
    internal override Vector2 HalfSize => size * 0.5f;
  }

  public class CircleCollider2D : Collider2D
  {
    public float radius = 0.5f;
    internal override float Rounding => radius;
  }

  public static class Physics2D
  {
    public const int DefaultRaycastLayers = ~(1 << 2);
    public static Vector2 gravity = new(0, -9.81f);
    static readonly HashSet<(int, int)> ignoredLayers = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void IgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Add(Layers(layer1, layer2));

    public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) =>
      Overlapping(point, size * 0.5f, 0, layerMask).FirstOrDefault();
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
      Overlapping(point, new(0, 0), radius, layerMask).FirstOrDefault();
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
      Overlapping(point, new(0, 0), radius, layerMask).ToArray();

    static (int, int) Layers(int a, int b) => (Math.Min(a, b), Math.Max(a, b));
    static bool Ignored(Collider2D a, Collider2D b) => ignoredLayers.Contains(Layers(a.gameObject.layer, b.gameObject.layer));
    static List<Collider2D> Colliders() =>
      Engine.LiveComponents.OfType<Collider2D>().Where(c => c.enabled).ToList();
    static IEnumerable<Collider2D> Overlapping(Vector2 point, Vector2 half, float radius, int layerMask) =>
      Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlaps(c, point, half, radius));

    // A box grown by a radius (a circle has no box, a box no radius) against another shape at `at`.
    // Shapes that only touch don't overlap.
    static bool Overlaps(Collider2D c, Vector2 at, Vector2 half, float radius)
    {
      Vector2 gap = (Vector2)c.transform.position - at, reach = c.HalfSize + half;
      float r = c.Rounding + radius, outX = Math.Abs(gap.x) - reach.x, outY = Math.Abs(gap.y) - reach.y;
      float x = Math.Max(outX, 0), y = Math.Max(outY, 0);
      return outX < 0 && outY < 0 || x * x + y * y < r * r;
    }

    internal static void Step()
    {
      var colliders = Colliders();
      foreach (var body in Engine.LiveComponents.OfType<Rigidbody2D>().ToList())
      {
        body.velocity += gravity * (body.gravityScale * Time.deltaTime);
        var solid = colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger).ToList();
        bool Blocked(Vector2 at) => solid.Any(s => colliders.Any(c =>
          !c.isTrigger && c.gameObject != body.gameObject && !Ignored(s, c) && Overlaps(c, at, s.HalfSize, s.Rounding)));
        Vector2 position = body.transform.position;
        for (int axis = 0; axis < 2; axis++)
        {
          Vector2 move = axis == 0 ? new(body.velocity.x * Time.deltaTime, 0) : new(0, body.velocity.y * Time.deltaTime);
          if (Blocked(position + move))
          {
            // It stops on this axis, as near to what it hits as a few halvings find.
            float free = 0, hit = 1;
            for (int i = 0; i < 12; i++)
            {
              float mid = (free + hit) / 2;
              if (Blocked(position + move * mid)) { hit = mid; } else { free = mid; }
            }
            move *= free;
            if (axis == 0) { body.velocity.x = 0; } else { body.velocity.y = 0; }
          }
          position += move;
        }
        body.transform.position = position;
      }

      var now = new HashSet<(Collider2D, Collider2D)>();
      for (int i = 0; i < colliders.Count; i++)
      {
        for (int j = i + 1; j < colliders.Count; j++)
        {
          Collider2D a = colliders[i], b = colliders[j];
          if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !Ignored(a, b) && Overlaps(a, b.transform.position, b.HalfSize, b.Rounding))
          {
            now.Add((a, b));
          }
        }
      }
      // A pair stops touching also when a collider is disabled, or its object hidden or destroyed.
      Tell(touching.Except(now), "OnTriggerExit2D");
      Tell(now.Except(touching), "OnTriggerEnter2D");
      touching = now;
    }

    static void Tell(IEnumerable<(Collider2D, Collider2D)> pairs, string message)
    {
      foreach (var (a, b) in pairs.ToList())
      {
        Engine.Send(a.gameObject, message, b);
        Engine.Send(b.gameObject, message, a);
      }
    }
  }
}
