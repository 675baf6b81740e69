/*
 * Samples the keyboard each frame into fields that Player_Movement, Door and Player_Main read, and
 * dispatches actions. While a block is occupied, K switches its form and J releases it; in origin
 * form, J tries to take over a nearby block.
 */
using UnityEngine;

public class Player_Input : MonoBehaviour
{
  [SerializeField] Player_Main main;

  internal float horizontalMove, verticalMove;
  internal bool K_isPressed;
  internal bool J_isPressed;
  internal bool W_isPressed;
  internal bool W_isUp;

  // Start is called before the first frame update
  void Start()
  {
  }

  // Update is called once per frame
  void Update()
  {
    GetInput();
  }

  void GetInput()
  {
    horizontalMove = Input.GetAxisRaw("Horizontal");
    verticalMove = Input.GetAxisRaw("Vertical");
    W_isPressed = Input.GetKey(KeyCode.W);
    W_isUp = Input.GetKeyUp(KeyCode.W);
    // K and J use GetKeyDown, so they are true only on the frame the key goes down, while
    // W_isPressed stays true for as long as W is held.
    K_isPressed = Input.GetKeyDown(KeyCode.K);
    J_isPressed = Input.GetKeyDown(KeyCode.J);
    if (main.occ.CompareTag("square") || main.occ.CompareTag("circle"))
    {
      if (K_isPressed){ main.SwitchForm(); }
      if (J_isPressed){ main.BackToNormal(); }
    }
    else if (main.occ == gameObject)
    {
        if (J_isPressed) { main.collisionScript.CheckBlock(); }
    }
    }

  }
