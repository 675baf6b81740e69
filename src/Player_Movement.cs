/*
 * Moves the player's Rigidbody2D in FixedUpdate according to main.FORM, reading input through
 * main.inputScript. Origin form flies on both axes and square form only walks; both ease toward a
 * target velocity with SmoothDamp. Circle form sets its horizontal speed outright and jumps when
 * grounded with W held. The O_, S_ and C_ fields tune origin, square and circle form, and
 * Player_Main and Block copy the mass and gravity values when forms change. MoveToMinPath moves
 * the object in whichever of four directions reaches free space in the fewest steps.
 */
using UnityEngine;

public class Player_Movement : MonoBehaviour
{
  [SerializeField] Player_Main main;
  [Range(0f, 15f), SerializeField] internal float O_movementSmoothing = 0.2f;
  [Range(0f, 50f), SerializeField] internal float O_gravity = 1f;
  [Range(0f, 500), SerializeField] internal float O_moveSpeed = 7f;
  [Range(0f, 15f), SerializeField] internal float S_movementSmoothing = 0.2f;
  [Range(0f, 50f), SerializeField] internal float O_Mass;
  [Range(0f, 50f), SerializeField] internal float S_Mass = 50f;
  [Range(0f, 50f), SerializeField] internal float S_gravity = 30f;
  [Range(0f, 500), SerializeField] internal float S_moveSpeed = 10f;
  [Range(0f, 15f), SerializeField] internal float C_movementSmoothing = 0.2f;
  [Range(0f, 50f), SerializeField] internal float C_Mass = 20f;
  [Range(0f, 50f), SerializeField] internal float C_gravity = 10f;
  [Range(0f, 500), SerializeField] internal float C_moveSpeed = 15f;

  ParticleSystem ParticleSystem;
  internal int timeOnAir;
  internal int bounceReducer;
  internal float BounceForce;
  public float bounceVal = 10.0f;

  public float jumpForce;
  /// <summary>
  /// Target jump height for circle form, which Jump3 turns into a launch speed.
  /// </summary>
  [SerializeField] internal float jumpHeight = 10.0f;
  internal float jumpTimeCounter;
  [SerializeField] internal float jumpTime;
  internal bool isJumping;

  // Start is called before the first frame update
  void Start()
  {
    ParticleSystem = GetComponent<ParticleSystem>();
  }

  private void FixedUpdate()
  {
    move();
  }

  void move()
  {
    Vector3 targetVelocity = new Vector2(0, 0);
    switch (main.FORM)
    {
      default: { return; }

      case Player_Main.form.origin:
        {
          // The input is scaled by speed and by localScale on each axis: horizontal input 1,
          // O_moveSpeed 7 and scale 1 give a target x of 7.
          targetVelocity = new Vector2(main.inputScript.horizontalMove * O_moveSpeed, main.inputScript.verticalMove * O_moveSpeed) * main.transform.localScale;

          // main.velocity is the running SmoothDamp state; it is carried between steps and shared
          // by origin and square forms.
          main.Rigidbody2D.velocity = Vector3.SmoothDamp(main.Rigidbody2D.velocity, targetVelocity, ref main.velocity, O_movementSmoothing);
          break;
        }
      case Player_Main.form.square:
        {
          // Grounded squares use gravity scale 1 and airborne squares use S_gravity, so a falling
          // square picks up speed quickly.
          if (main.collisionScript.isOnGround()) { main.Rigidbody2D.gravityScale = 1f; }
          else { main.Rigidbody2D.gravityScale = S_gravity; }

          targetVelocity = new Vector2(main.inputScript.horizontalMove * S_moveSpeed, 0) * main.transform.localScale;

          main.Rigidbody2D.velocity = Vector3.SmoothDamp(main.Rigidbody2D.velocity, targetVelocity, ref main.velocity, S_movementSmoothing);
          break;
        }
      case Player_Main.form.circle:
        {
          // W_isPressed reads a held key, so holding W relaunches the circle whenever it is
          // grounded.
          if (main.collisionScript.isOnGround() && main.inputScript.W_isPressed)
          {
            Jump3(jumpHeight);
          }
          // Jump3 sets x to zero, and this line then restores the input speed, so only the y
          // component comes from the jump.
          main.Rigidbody2D.velocity = new Vector2(main.inputScript.horizontalMove * C_moveSpeed * main.transform.localScale.x, main.Rigidbody2D.velocity.y);
          break;
        }
    }
  }

  void Jump()
  {
    jumpForce = Mathf.Sqrt(jumpHeight * -2f * (Physics2D.gravity.y * main.Rigidbody2D.gravityScale));
    
    if(main.collisionScript.isOnGround() && main.inputScript.W_isPressed)
    {
      isJumping = true;
      jumpTimeCounter = jumpTime;
      main.Rigidbody2D.velocity = Vector2.up * jumpForce * main.transform.localScale;
    }
    if (main.inputScript.W_isPressed && isJumping)
    {
      if(jumpTimeCounter > 0)
      {
        main.Rigidbody2D.velocity = Vector2.up * jumpForce*main.transform.localScale;
        jumpTimeCounter-= Time.deltaTime;
      }
      else
      {
        isJumping = false;
      }
    }
    if (main.inputScript.W_isUp){ isJumping = false; }
  }

  void Jump2()
  {
    if (main.collisionScript.isOnGround() && main.inputScript.W_isPressed)
    {
      jumpTimeCounter = jumpTime;
      main.Rigidbody2D.AddForce(new Vector2(0, 1) * jumpForce * main.transform.localScale, ForceMode2D.Force);
    }
    main.collisionScript.isOnRoof();
  }
  void Jump3(float height)
  {
    // Launch speed is sqrt(2gh) for the current gravity scale: height 10, gravity -9.81 and scale
    // 10 give about 44.3. This needs downward gravity and a non-negative height, otherwise the
    // square root is NaN.
    jumpForce = Mathf.Sqrt(height * -2f * (Physics2D.gravity.y * main.Rigidbody2D.gravityScale));
    main.Rigidbody2D.velocity = Vector2.up * jumpForce * main.transform.localScale;
  }

  void Bounce()
  {
    float upForce = 0;
    if (main.collisionScript.isOnGround() && timeOnAir > 5)
    {
      timeOnAir = 0;
      bounceReducer += 3;
      upForce = jumpHeight - bounceReducer;
      upForce = Mathf.Clamp(upForce, 0, jumpHeight / 2);
      if (main.Rigidbody2D.velocity.y == 0)
      {
        bounceReducer = 0;
        upForce = 0;
      }
      Jump3(upForce);
    }

    timeOnAir += 1;

  }

  /// <summary>
  /// Counts one-unit steps along vec until a circle of checkRadius overlaps no collider, then
  /// restores the start position; a spot that is already clear gives 0.
  /// </summary>
  int tryPath(Vector3 vec)
  {
    Vector3 startPosition = transform.position;
    int pathLength = 0;
    while (true)
    {
      if (Physics2D.OverlapCircleAll(transform.position, main.collisionScript.checkRadius).Length == 0) { break; }
      pathLength += 1;
      gameObject.transform.Translate(vec);
    }
    transform.position = startPosition;
    return pathLength;
  }

  public void MoveToMinPath()
  {
    Vector3 minPath = Vector3.zero;
    int up = tryPath(Vector3.up);
    int down = tryPath(Vector3.down);
    int left = tryPath(Vector3.left);
    int right = tryPath(Vector3.right);

    int min = Mathf.Min(up, down, left, right);

    // Ties prefer up, then down, left and right, so counts of 2, 3, 1 and 1 choose left.
    if (min == up) { minPath = Vector3.up; }
    else if (min == down) { minPath = Vector3.down; }
    else if (min == left) { minPath = Vector3.left; }
    else if (min == right) { minPath = Vector3.right; }

    // Repeats the winning stepping for real, which leaves the object at the first clear spot.
    while (true)
    {
      if (Physics2D.OverlapCircleAll(transform.position, main.collisionScript.checkRadius).Length == 0) { break; }
      gameObject.transform.Translate(minPath);
    }
  }

}
