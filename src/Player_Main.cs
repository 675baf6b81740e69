/*
 * Holds the player's shared state: its form, the block it occupies (occ, which is the player
 * object itself in origin form), the remaining block life, and links to the input, collision and
 * movement components. Taking over a block hides the block and gives the player its sprite plus
 * that form's mass and gravity. BackToNormal puts the block back where the player stands and then
 * steps the player clear of it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player_Main : MonoBehaviour
{
  [SerializeField] internal Player_Input inputScript;
  [SerializeField] internal Player_Collision collisionScript;
  [SerializeField] internal Player_Movement moveScript;

  public int life;

  public enum form {origin, square, circle };
  public int blockLife = 5;
  public SpriteRenderer spriteRenderer;
  public Sprite OriginSprite;
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
  public Rigidbody2D Rigidbody2D;
#pragma warning restore CS0108 // Member hides inherited member; missing new keyword

  public form FORM;
  public GameObject occ;
  Animator animator;
  Turret turret;
  internal Vector3 velocity = Vector3.zero;
  ParticleSystem ps;


  private void Awake()
  {
    // Player_Input treats the player as being in origin form because occ starts out as the player
    // object itself.
    occ = gameObject;
    Rigidbody2D = GetComponent<Rigidbody2D>();
    animator = GetComponent<Animator>();
    ps = GetComponentInChildren<ParticleSystem>();
    spriteRenderer = GetComponent<SpriteRenderer>();

    Rigidbody2D.mass = moveScript.O_Mass;
    Rigidbody2D.gravityScale = moveScript.O_gravity;

    FORM = form.origin;

    turret = FindObjectOfType<Turret>();

  }

  // Update is called once per frame
  void Update()
  {
    Par_dir();

    // This is the same test Turret.OnTriggerEnter2D uses: with SpeedToDie 8, a square falling at
    // -9 turns red.
    if (Mathf.Abs(Rigidbody2D.velocity.y)>=turret.SpeedToDie && FORM == form.square)
    {
      spriteRenderer.color = Color.red;
    }
    else
    {
      spriteRenderer.color = Color.white;
    }

  }
  /// <summary>
  /// Particles drift against the input, so a horizontal input of 1 gives an x velocity of -5 in the
  /// emitter's local space.
  /// </summary>
  void Par_dir()
  {
    //get the particle system
    var velLifetime = ps.velocityOverLifetime;

    //enable the Velocity over Lifetime module
    velLifetime.enabled = true;

    //set the coordinate system to local
    velLifetime.space = ParticleSystemSimulationSpace.Local;

    //we can now start adding changes to the x, y, and z values
    velLifetime.x = inputScript.horizontalMove*-5;
    velLifetime.z = inputScript.verticalMove * -5;
  }

  public void BeSquare(GameObject square)
  {
    FORM = form.square;
    animator.enabled = false;
    ps.Pause();
    ps.Clear();
    occ = square;
    // The tag carries the form, because SwitchForm, Player_Input and Switch all compare occ's tag.
    occ.tag = "square";
    collisionScript.circleCollider.enabled=false;
    collisionScript.boxCollider.enabled = true;
    Block occScript = occ.GetComponent<Block>();
    occScript.Form = Block.form.square;
    // Setting the block's Form first makes correctSprite pick the square sprite for the block's
    // current life, which the player then displays.
    occScript.correctSprite();
    spriteRenderer.sprite = occScript.spriteRenderer.sprite;


    Rigidbody2D.mass = moveScript.S_Mass;
    Rigidbody2D.gravityScale = moveScript.S_gravity;

    occ.SetActive(false);
  }
  public void BeCircle(GameObject circle)
  {
    FORM = form.circle;
    animator.enabled = false;
    ps.Pause();
    ps.Clear();
    occ = circle;
    occ.tag = "circle";
    collisionScript.circleCollider.enabled = true;
    collisionScript.circleCollider.radius = 0.5f;
    Block occScript = occ.GetComponent<Block>();
    occScript.Form= Block.form.circle;
    occScript.correctSprite();
    spriteRenderer.sprite = occScript.spriteRenderer.sprite;

    collisionScript.boxCollider.enabled = false;

    Rigidbody2D.mass = moveScript.C_Mass;
    Rigidbody2D.gravityScale = moveScript.C_gravity;

    occ.SetActive(false);
  }
  public void SwitchForm()
  {
    if (occ.CompareTag("square"))
    {
      // The same block is passed back in, so K toggles its shape without changing which block is
      // held.
      BeCircle(occ);
    }
    else if (occ.CompareTag("circle"))
    {
      BeSquare(occ);
    }
  }

  public void BackToNormal()
  {
    FORM = form.origin;
    animator.enabled = true;
    ps.Play();
    Block occScript = occ.GetComponent<Block>();
    // The block's own BeSquare or BeCircle restores the collider and mass that match its tag
    // before the block reappears.
    if (occ.CompareTag("square"))
    {
      occScript.BeSquare();
    }
    else if (occ.CompareTag("circle"))
    {
      occScript.BeCircle();
    }

    occ.transform.position = gameObject.transform.position;
    // The block is active at the player's position before MoveToMinPath runs, so that search steps
    // out of the block. occ is reset last because the lines above still need the block.
    occ.SetActive(true);
    moveScript.MoveToMinPath();
    SetUpOriginParams();
    occ = gameObject;
  }

  void SetUpOriginParams()
  {
    spriteRenderer.sprite = OriginSprite;
    collisionScript.circleCollider.enabled = true;
    collisionScript.circleCollider.radius = 0.16f;
    collisionScript.boxCollider.enabled = false;
    Rigidbody2D.mass = moveScript.O_Mass;
    Rigidbody2D.gravityScale = moveScript.O_gravity;
  }

  public void GoNextLevel()
  {
    int nextLevel = SceneManager.GetActiveScene().buildIndex + 1;
    // With five scenes, at index 4 the next index of 5 fails this test and nothing loads.
    if (nextLevel < SceneManager.sceneCountInBuildSettings)
    {
      SceneManager.LoadScene(nextLevel);
    }
  }
}
