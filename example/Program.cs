// The start: it does the Unity host's part for this game. It registers the build order, builds each
// scene in code with the serialized fields set, holds the keys typed on standard input, runs the
// frames and prints a line of what the screen would show.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.Object;

public static class Program
{
  const int Ground = 8, Turrets = 9;

  static void Main()
  {
    bool quit = false;
    Application.quitting += () => quit = true;
    Start();
    Console.WriteLine(Screen());
    for (string line; !quit && (line = Console.ReadLine()) != null;)
    {
      Console.WriteLine(Play(line) ? Screen() : $"can't read '{line}': give keys (w a s d j k up down left right, or .) and a frame count, or click Back / click Quit");
    }
  }

  /// <summary>
  /// Registers the build order, Level1 then Menu, and loads Level1.
  /// </summary>
  public static void Start()
  {
    SceneManager.buildSettings = new() { ("Level1", BuildLevel1), ("Menu", BuildMenu) };
    SceneManager.LoadScene(0);
    Engine.Frame();
  }

  /// <summary>
  /// Plays one typed line, a new press each: the keys held together for a count of frames (one if
  /// none is given), or a click on a button of the menu. False when the line can't be read.
  /// </summary>
  public static bool Play(string line)
  {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && words[0] == "click")
    {
      var button = FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
      if (button is null) { return false; }
      button.onClick.Invoke();
      Engine.Frame();
      return true;
    }
    var keys = new List<KeyCode>();
    int frames = 1;
    foreach (string word in words)
    {
      if (int.TryParse(word, out int count)) { frames = count; }
      else if (Enum.TryParse(word, true, out KeyCode key) || Enum.TryParse(word + "Arrow", true, out key)) { keys.Add(key); }
      else if (word != ".") { return false; }
    }
    Input.Hold();
    for (int i = 0; i < frames; i++)
    {
      Input.Hold(keys.ToArray());
      Engine.Frame();
    }
    return true;
  }

  public static string Screen()
  {
    string screen = $"{SceneManager.GetActiveScene().name}, frame {Engine.frames}";
    var main = FindObjectOfType<Player_Main>();
    if (!main) { return screen; }
    screen += $" | player {At(main.transform)} {main.FORM} life {main.life} blockLife {main.blockLife} {(main.spriteRenderer.color == Color.red ? "red" : "white")}";
    foreach (Block block in FindObjectsOfType<Block>())
    {
      screen += $" | {block.gameObject.name} block {At(block.transform)} {block.Form} life {block.life}";
    }
    screen += $" | switch {(FindObjectOfType<Switch>().isOn ? "on" : "off")}, door {(FindObjectOfType<Door>().isOpen ? "open" : "closed")}";
    return screen + $" | turret {(FindObjectOfType<Turret>() ? "up" : "gone")}, bullets {FindObjectsOfType<Bullet>().Length} | camera {At(FindObjectOfType<CameraObj>().transform)}";
  }

  static string At(Transform t) => $"({t.position.x:0.00}, {t.position.y:0.00})";

  static void BuildLevel1()
  {
    Physics2D.IgnoreLayerCollision(Turrets, Turrets);
    foreach (var (x, y, width, height) in new[] { (0f, -1f, 18f, 1f), (-2.2f, 2f, 4f, 1f), (-7f, 1f, 1f, 4f), (8f, 1f, 1f, 4f) })
    {
      Make("Ground", x, y, layer: Ground).AddComponent<BoxCollider2D>().size = new(width, height);
    }
    var plate = Make("Switch", 6.5f, -0.4f);
    plate.AddComponent<SpriteRenderer>();
    plate.AddComponent<Animator>();
    Trigger(plate.AddComponent<BoxCollider2D>()).size = new(2, 0.2f);
    Set(plate.AddComponent<Switch>(), ("sprite_On", Art("switch on")), ("sprite_Off", Art("switch off")));
    // The door comes before the player, so its Update reads the J of the frame before: a player who
    // lets go of a block in the door is moved out of it before the door sees that J.
    var door = Make("Door", 6.25f, 0);
    door.AddComponent<SpriteRenderer>();
    Trigger(door.AddComponent<BoxCollider2D>()).size = new(2.5f, 1);
    Set(door.AddComponent<Door>(), ("Open", Art("door open")), ("Closed", Art("door closed")));

    var bullet = Make("Bullet", 0, 0, "bullet", Turrets);
    Trigger(bullet.AddComponent<CircleCollider2D>()).radius = 0.1f;
    bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
    bullet.AddComponent<Bullet>();
    bullet.SetActive(false);
    var turret = Make("Turret", -5.5f, 0, layer: Turrets);
    Trigger(turret.AddComponent<CircleCollider2D>());
    Set(turret.AddComponent<Turret>(), ("SpeedToDie", 8f), ("waitToShoote", 3f), ("Bullet", bullet));

    MakeBlock("square", -0.7f, 3);
    MakeBlock("circle", 2, 0);

    var player = Make("Player", 0, 0, "Player", 2);
    player.AddComponent<SpriteRenderer>();
    player.AddComponent<Rigidbody2D>();
    player.AddComponent<CircleCollider2D>();
    player.AddComponent<BoxCollider2D>();
    player.AddComponent<Animator>();
    player.AddComponent<ParticleSystem>();
    var main = Set(player.AddComponent<Player_Main>(), ("life", 3), ("OriginSprite", Art("origin")));
    var groundCheck = Make("GroundCheck", 0, -0.5f).transform;
    var roofCheck = Make("RoofCheck", 0, 0.5f).transform;
    groundCheck.parent = roofCheck.parent = player.transform;
    Set(main,
      ("inputScript", Set(player.AddComponent<Player_Input>(), ("main", main))),
      ("collisionScript", Set(player.AddComponent<Player_Collision>(), ("main", main), ("whatIsGround", (LayerMask)(1 << Ground)), ("GroundCheck", groundCheck), ("RoofCheck", roofCheck))),
      ("moveScript", Set(player.AddComponent<Player_Movement>(), ("main", main), ("O_Mass", 1f))));

    Set(Make("Camera", 0, 0).AddComponent<CameraObj>(), ("radius", 3f), ("t", 0.1f));
  }

  static void BuildMenu()
  {
    var menu = new GameObject("Menu").AddComponent<Menu>();
    menu.back_to_Level1_buttom = new GameObject("Back").AddComponent<Button>();
    menu.quitButton = new GameObject("Quit").AddComponent<Button>();
  }

  static void MakeBlock(string shape, float x, float y)
  {
    var block = Make(shape, x, y, shape);
    block.AddComponent<SpriteRenderer>();
    block.AddComponent<Rigidbody2D>();
    block.AddComponent<BoxCollider2D>().enabled = shape == "square";
    block.AddComponent<CircleCollider2D>().enabled = shape == "circle";
    Set(block.AddComponent<Block>(), ("Form", Enum.Parse<Block.form>(shape)), ("squareSprites", Arts("square")), ("circleSprites", Arts("circle")));
  }

  static Sprite[] Arts(string shape) => Enumerable.Range(1, 5).Select(life => Art($"{shape} {life}")).ToArray();
  static Sprite Art(string name) => new() { name = name };

  static GameObject Make(string name, float x, float y, string tag = "Untagged", int layer = 0)
  {
    var made = new GameObject(name) { tag = tag, layer = layer };
    made.transform.position = new(x, y, 0);
    return made;
  }

  static T Trigger<T>(T collider) where T : Collider2D
  {
    collider.isTrigger = true;
    return collider;
  }

  // As Unity's serializer does, private fields included.
  static T Set<T>(T component, params (string field, object value)[] fields)
  {
    foreach (var (field, value) in fields)
    {
      typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }
    return component;
  }
}
