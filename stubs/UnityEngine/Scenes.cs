// Stand-in for the Unity engine: the scene manager, whose build order the host sets with a builder
// for each scene, and the application.
namespace UnityEngine.SceneManagement
{
  public record struct Scene(int buildIndex, string name);

  public static class SceneManager
  {
    // The build order: each scene's name and the host's code that builds it.
    public static List<(string name, Action build)> buildSettings = new();
    static Scene active;
    internal static int? pending;

    public static int sceneCountInBuildSettings => buildSettings.Count;
    public static Scene GetActiveScene() => active;
    public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    public static void LoadScene(string sceneName) => LoadScene(buildSettings.FindIndex(s => s.name == sceneName));

    // At the end of the frame, once the old scene's objects are gone.
    internal static void LoadPending()
    {
      if (pending is not int index) { return; }
      pending = null;
      active = new Scene(index, buildSettings[index].name);
      buildSettings[index].build();
      Engine.Wake();
    }
  }
}

namespace UnityEngine
{
  public static class Application
  {
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
  }
}
