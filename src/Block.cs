/*
 * A damageable block that can be square or circle. Start and the BeSquare/BeCircle methods take
 * its mass from the player's Player_Movement values, and correctSprite picks the sprite for its
 * current form and life. Each bullet that enters its trigger costs one life, and the block is
 * destroyed at zero.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
  public int life = 5;
  public Player_Main main;
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
  public SpriteRenderer spriteRenderer;
#pragma warning restore CS0108 // Member hides inherited member; missing new keyword

  public Sprite[] circleSprites;
  public Sprite[] squareSprites;

  BoxCollider2D boxCollider;
  CircleCollider2D circleCollider;
  Rigidbody2D rBody;

  public enum form { square, circle };
  public form Form;

  void Start()
  {
    main = FindObjectOfType<Player_Main>();
    spriteRenderer = GetComponent<SpriteRenderer>();
    boxCollider = GetComponent<BoxCollider2D>();
    circleCollider = GetComponent<CircleCollider2D>();
    rBody = GetComponent<Rigidbody2D>();

    if (Form == form.square) { rBody.mass = main.moveScript.S_Mass; }
    else if(Form == form.circle){ rBody.mass = main.moveScript.C_Mass; }

    correctSprite();
  }

  public void correctSprite()
  {
    // life indexes the sprite arrays starting from one, so life 5 shows squareSprites[4]; each
    // array therefore needs at least as many entries as the starting life.
    if (Form == form.square) { spriteRenderer.sprite = squareSprites[life - 1]; }
    else if (Form == form.circle){ spriteRenderer.sprite = circleSprites[life-1]; }
  }

  void Update()
  {
    
  }

  private void OnTriggerEnter2D(Collider2D col)
  {
    if (col.gameObject.CompareTag("bullet"))
    {
      TakeDamage();
    }
  }

  public void TakeDamage()
  {
    life--;
    // The block is destroyed at zero before any redraw, which keeps correctSprite from reading
    // index -1.
    if (life <= 0)
    {
      Destroy(gameObject);
    }
    else
    {
      correctSprite();
    }
  }
  public void BeSquare()
  {
    Form = form.square;
    boxCollider.enabled = true;
    circleCollider.enabled = false;
    rBody.mass = main.moveScript.S_Mass;
    correctSprite();
  }
  public void BeCircle()
  {
    Form = form.circle;
    boxCollider.enabled = false;
    circleCollider.enabled = true;
    rBody.mass = main.moveScript.C_Mass;
    correctSprite();
  }

}
