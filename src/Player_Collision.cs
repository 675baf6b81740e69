/*
 * Handles bullet hits on the player and provides the physics probes other scripts query. Awake
 * sets up the starting circle collider. A bullet hit costs the player's life while occ is the
 * player itself, or costs the occupied block's life otherwise. CheckBlock takes over a nearby
 * block, and isOnGround and isOnRoof test the ground layer at the GroundCheck and RoofCheck
 * points.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player_Collision : MonoBehaviour
{
  [SerializeField] Player_Main main;

  internal CircleCollider2D circleCollider;
  internal BoxCollider2D boxCollider;
  [SerializeField] internal LayerMask whatIsGround;
  [SerializeField] internal Transform GroundCheck;
  [SerializeField] internal Transform RoofCheck;
  [SerializeField] internal float checkRadius = .3f;

  void Awake()
  {
    circleCollider = GetComponent<CircleCollider2D>();
    boxCollider = GetComponent<BoxCollider2D>();

    circleCollider.enabled = true;
    circleCollider.radius = 0.16f;
    boxCollider.enabled = false;
  }
  private void OnTriggerEnter2D(Collider2D col)
  {
    if (col.gameObject.CompareTag("bullet") && main.occ == gameObject)
    {
      main.life--;
      if (main.life <= 0)
      {
        // Reloading the active scene by name restarts the current level.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
      }
    }
    if (col.gameObject.CompareTag("bullet") && (main.occ.CompareTag("square") || main.occ.CompareTag("circle")))
    {
      Block occBlock = main.occ.GetComponent<Block>();

      // The occupied block is inactive, so its damage is counted in blockLife and copied back onto
      // it: blockLife 2 becomes 1, and correctSprite then shows sprite index 0.
      main.blockLife--;
      if (main.blockLife <= 0)
      {
        // Destroy takes effect only after this frame, so BackToNormal can still read occ.
        Destroy(main.occ);
        main.BackToNormal();
      }
      else
      {
        occBlock.life = main.blockLife;
        occBlock.correctSprite();
        main.spriteRenderer.sprite = occBlock.spriteRenderer.sprite;
      }
    }
  }

  public bool isOnGround()
  {
    switch (main.FORM)
    {
      case Player_Main.form.square:
        return Physics2D.OverlapBox(GroundCheck.position, new Vector2(1, .3f), 0.0f, whatIsGround);
      case Player_Main.form.circle:
        return Physics2D.OverlapCircle(GroundCheck.position, checkRadius, whatIsGround);
    }
    // Origin form matches neither case above, so it never counts as grounded.
    return false;
  }

  public bool isOnRoof()
  {
    return Physics2D.OverlapCircle(RoofCheck.position, checkRadius, whatIsGround);
  }

  internal void CheckBlock()
  {
    // The first square- or circle-tagged collider within checkRadius of the player is taken over.
    // Its life is read after main.BeSquare or main.BeCircle has deactivated it.
    Collider2D[] checkBlock = Physics2D.OverlapCircleAll(transform.position, checkRadius);
    for (int i = 0; i < checkBlock.Length; i++)
    {
      if (checkBlock[i].gameObject.tag == "square")
      {
        main.BeSquare(checkBlock[i].gameObject);
        gameObject.transform.position = checkBlock[i].transform.position; 
        Block block = checkBlock[i].GetComponent<Block>();
        main.blockLife = block.life;
        break;
      }
      else if (checkBlock[i].gameObject.tag == "circle")
      {
        main.BeCircle(checkBlock[i].gameObject);
        gameObject.transform.position = checkBlock[i].transform.position;
        Block block = checkBlock[i].GetComponent<Block>();
        main.blockLife = block.life;
        break;
      }
    }
  }
}
