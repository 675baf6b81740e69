// One test a job of the game, played through the start's scenes and the stand-in's frame loop,
// with the faults that the jobs rest on grouped beside them. The engine's state is static, as
// Unity's is, so the tests run one at a time, in this one class.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.Object;

public class GameTests
{
  readonly Player_Main main;
  readonly Block circle;

  public GameTests()
  {
    // The frame that Start runs destroys every object left by an earlier test before it builds
    // Level1, so each test begins in a fresh scene. The frame count, and with it Time.time,
    // carries on across tests.
    Program.Start();
    // These fields point at the first scene's objects; after a reload they are destroyed and test
    // false.
    main = FindObjectOfType<Player_Main>();
    circle = FindObjectsOfType<Block>().Single(b => b.gameObject.name == "circle");
  }

  static void Play(params string[] lines)
  {
    // Play starts each line with an empty Hold, so a key given on two lines in a row, as in "j",
    // "j", is pressed down again in the first frame of the second line. A line Play can't read
    // fails the test instead of playing nothing.
    foreach (string line in lines) { Assert.True(Program.Play(line)); }
  }

  static string Scene => SceneManager.GetActiveScene().name;

  [Fact]
  public void Fly()
  {
    // Each frame is one fixed step of 0.02 s, so two frames are 0.04 s of play.
    Play("d w 2");
    Assert.InRange(main.Rigidbody2D.velocity.x, 0.1f, 6);
    Play("d w 20");
    Assert.True(main.transform.position.x > 1 && main.transform.position.y > 1);
    var particles = main.GetComponent<ParticleSystem>().velocityOverLifetime;
    Assert.Equal((-5f, -5f), (particles.x, particles.z));
  }

  [Fact]
  public void TakeABlock()
  {
    Play("d 40", "j");
    Assert.Equal(Player_Main.form.circle, main.FORM);
    Assert.Same(circle.gameObject, main.occ);
    Assert.False(circle.gameObject.activeSelf);
    Assert.Equal(circle.transform.position, main.transform.position);
    // Arts keeps the sprite for life n at index n - 1, so index 4 is "circle 5", the full life of
    // 5, and index 3 is "circle 4".
    Assert.Same(circle.circleSprites[4], main.spriteRenderer.sprite);
    Assert.Equal((20f, 10f, 0.5f), (main.Rigidbody2D.mass, main.Rigidbody2D.gravityScale, main.GetComponent<CircleCollider2D>().radius));
    Assert.Equal(5, main.blockLife);
  }

  [Fact]
  public void FlipTheShape()
  {
    // With no block taken, K leaves the player in its origin form.
    Play("k");
    Assert.Equal(Player_Main.form.origin, main.FORM);
    Play("d 40", "j", "k");
    Assert.Equal(Player_Main.form.square, main.FORM);
    Assert.Equal("square", main.occ.tag);
    Assert.True(main.GetComponent<BoxCollider2D>().enabled);
    Assert.False(main.GetComponent<CircleCollider2D>().enabled);
    Assert.Equal((50f, 30f), (main.Rigidbody2D.mass, main.Rigidbody2D.gravityScale));
    Play("k");
    Assert.Equal(Player_Main.form.circle, main.FORM);
  }

  [Fact]
  public void LetGo()
  {
    Play("d 40", "j", "k", "j");
    Assert.Equal(Player_Main.form.origin, main.FORM);
    Assert.Same(main.gameObject, main.occ);
    Assert.True(circle.gameObject.activeSelf);
    Assert.Equal(Block.form.square, circle.Form);
    Assert.Equal(50f, circle.GetComponent<Rigidbody2D>().mass);
    Assert.Equal(circle.transform.position + Vector3.up, main.transform.position);
    Assert.Equal("origin", main.spriteRenderer.sprite.name);
  }

  [Fact]
  public void Square()
  {
    // The square starts at (-0.7, 3), on the ledge that spans x from -4.2 to -0.2 at y 2.
    Play("w 40", "j", "a 30");
    Assert.Equal(Player_Main.form.square, main.FORM);
    Assert.True(main.transform.position.x < -4);
    Assert.Equal(1f, main.Rigidbody2D.gravityScale);
    Assert.Equal(Color.white, main.spriteRenderer.color);
    Play(". 3");
    Assert.Equal(30f, main.Rigidbody2D.gravityScale);
    Assert.Equal(Color.red, main.spriteRenderer.color);
  }

  [Fact]
  public void Circle()
  {
    Play("d 40", "j", "d 5");
    Assert.True(main.transform.position.x > 2.5f);
    Play("w 2");
    Assert.Equal(MathF.Sqrt(1962), main.GetComponent<Player_Movement>().jumpForce, 3);
    Assert.True(main.transform.position.y > 0.8f);
    // A vertical scale other than 1 scales the jump once; the speed is kept, not scaled each step.
    Play(". 60");
    main.transform.localScale = new(1, 0.5f, 1);
    Play("w 2");
    // Halved by the 0.5 scale, the jump speed then loses one step of gravity: 9.81 × the circle's
    // gravityScale of 10 × 0.02 = 1.962.
    Assert.Equal(MathF.Sqrt(1962) / 2 - 1.962f, main.Rigidbody2D.velocity.y, 3);
  }

  [Fact]
  public void TurretAndBullets()
  {
    var turret = FindObjectOfType<Turret>().transform;
    // 140 frames are 2.8 s, under the waitToShoote of 3 set in BuildLevel1; 20 more frames reach
    // 3.2 s.
    Play(". 140");
    Assert.Empty(FindObjectsOfType<Bullet>());
    Play(". 20");
    var bullet = Assert.Single(FindObjectsOfType<Bullet>());
    Vector2 aim = ((Vector2)(main.transform.position - turret.position)).normalized;
    // Only z is compared, since a turn about the forward axis leaves x and y at 0.
    Assert.Equal(Quaternion.AngleAxis(Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg, Vector3.forward).z, turret.rotation.z, 3);
    Assert.Equal((aim.x, aim.y), (bullet.direction.x, bullet.direction.y));
    var from = bullet.transform.position;
    Play(". 10");
    // Ten frames are 0.2 s, so a move of one unit of direction means a speed of 5 units a second.
    Assert.Equal(from.x + bullet.direction.x, bullet.transform.position.x, 4);
    Assert.Equal(from.y + bullet.direction.y, bullet.transform.position.y, 4);
    Play(". 60");
    Assert.Empty(FindObjectsOfType<Bullet>());
    // The bullet that hit the origin player took one of the 3 lives set in BuildLevel1.
    Assert.Equal(2, main.life);
  }

  [Fact]
  public void Crush()
  {
    Play("w 40", "j", "a 30", ". 30");
    Assert.False(FindObjectOfType<Turret>());
  }

  [Fact]
  public void Crush_OnlyBySquareFallingFast()
  {
    Play("w 40", "j", "k", "a 30", ". 30");
    Assert.True(FindObjectOfType<Turret>());
    // Start rebuilds Level1 in the middle of the test, so the player is found again: the main
    // field now holds the destroyed first player.
    Program.Start();
    Play("d 40", "j", "k", "a 50");
    Assert.True(FindObjectOfType<Player_Main>().transform.position.x < -5);
    Assert.True(FindObjectOfType<Turret>());
  }

  [Fact]
  public void Hits_OnTheOriginPlayer_Level1StartsAgainAtNone()
  {
    // 520 frames are 10.4 s. A reload destroys every object, so the old player tests false and the
    // new one starts with 3 lives.
    Play(". 520");
    Assert.False(main);
    Assert.Equal(3, FindObjectOfType<Player_Main>().life);
  }

  [Fact]
  public void Hits_InABlock_CostBlockLife_AndAtNoneThePlayerIsOrigin()
  {
    Play("d 40", "j", ". 200");
    Assert.Equal((4, 4), (main.blockLife, circle.life));
    Assert.Same(circle.circleSprites[3], main.spriteRenderer.sprite);
    Play(". 600");
    Assert.False(circle);
    Assert.Equal((Player_Main.form.origin, 3), (main.FORM, main.life));
  }

  [Fact]
  public void Hits_OnAFreeBlock_CostItsLife_AndItGoesAtNone()
  {
    Play("w 15", "d 20", ". 265");
    Assert.Equal(4, circle.life);
    Assert.Same(circle.circleSprites[3], circle.spriteRenderer.sprite);
    Play(". 600");
    Assert.False(circle);
    Assert.Equal(3, main.life);
  }

  [Fact]
  public void SwitchAndDoor()
  {
    var plate = FindObjectOfType<Switch>();
    var door = FindObjectOfType<Door>();
    Play("d 40", "j", "d 30");
    Assert.True(plate.isOn && door.isOpen);
    Assert.Equal("switch on", plate.GetComponent<SpriteRenderer>().sprite.name);
    Assert.True(plate.GetComponent<Animator>().GetBool("Down"));
    Assert.Equal("door open", door.GetComponent<SpriteRenderer>().sprite.name);
    // The Program's note on the door explains why letting go with J while in the door doesn't
    // leave the level; the second J, with nothing held, does.
    Play("j 2", "a 12", "s 30");
    Assert.Equal("Level1", Scene);
    Play("j 2");
    Assert.Equal("Menu", Scene);
  }

  [Fact]
  public void Door_JThatTakesABlockInTheDoorDoesNotLeave()
  {
    // The final J takes the block inside the door, and the player stays in Level1.
    Play("d 40", "j", "d 30", "j 2", "a 12", "s 30", "d 20", "j 2");
    Assert.Equal(Player_Main.form.circle, main.FORM);
    Assert.Equal("Level1", Scene);
  }

  [Fact]
  public void Switch_StaysOnWhileABlockStandsOnIt_AndTheDoorClosesWhenItLeaves()
  {
    var plate = FindObjectOfType<Switch>();
    Play("d 40", "j", "d 30", "j 2", "a 8", "s 30", "w 30");
    Assert.True(plate.isOn && FindObjectOfType<Door>().isOpen);
    Play("s 30", "d 20", "j", "a 20");
    Assert.False(plate.isOn || FindObjectOfType<Door>().isOpen);
    Assert.Equal("switch off", plate.GetComponent<SpriteRenderer>().sprite.name);
  }

  [Fact]
  public void Camera()
  {
    var camera = FindObjectOfType<CameraObj>().transform;
    Play("d 40");
    Assert.Equal(Vector3.zero, camera.position);
    Play("j", "d 30");
    float goal = main.transform.position.x - 3, gap = goal - camera.position.x;
    Assert.True(gap > 0.1f);
    Play(".");
    // One frame is expected to leave 90% of the gap, matching the t of 0.1 given to the camera in
    // BuildLevel1.
    Assert.Equal(gap * 0.9f, goal - camera.position.x, 4);
  }

  [Fact]
  public void Menu()
  {
    // LoadScene only queues the load. The "." frame carries it out, so the buttons exist for the
    // click.
    SceneManager.LoadScene("Menu");
    Play(".", "click Back");
    Assert.Equal("Level1", Scene);
    SceneManager.LoadScene("Menu");
    bool quit = false;
    // Main's own handler isn't registered in tests, so the test subscribes its own.
    Application.quitting += () => quit = true;
    Play(".", "click Quit");
    Assert.True(quit);
  }
}
