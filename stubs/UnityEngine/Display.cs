// Stand-in for the Unity engine: renderers, particles and UI buttons. Nothing is drawn; what the
// screen would show is kept as state.
using UnityEngine.Events;

namespace UnityEngine
{
  public class Sprite : Object { }

  public class SpriteRenderer : Component
  {
    public Sprite sprite;
    public Color color = Color.white;
  }

  public class Animator : Behaviour
  {
    readonly Dictionary<string, bool> bools = new();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
  }

  public enum ParticleSystemSimulationSpace { Local, World }

  public class ParticleSystem : Component
  {
    public bool isPlaying { get; private set; } = true;
    public VelocityOverLifetimeModule velocityOverLifetime { get; } = new();

    public void Play() => isPlaying = true;
    public void Pause() => isPlaying = false;
    // No particles are simulated, so there are none to clear.
    public void Clear() { }

    public class VelocityOverLifetimeModule
    {
      public bool enabled;
      public ParticleSystemSimulationSpace space;
      public float x, z;
    }
  }
}

namespace UnityEngine.Events
{
  public delegate void UnityAction();

  public class UnityEvent
  {
    UnityAction calls;
    public void AddListener(UnityAction call) => calls += call;
    public void Invoke() => calls?.Invoke();
  }
}

namespace UnityEngine.UI
{
  public class Button : MonoBehaviour
  {
    public UnityEvent onClick = new();
  }
}
