/*
 * Opens once every Switch found at Start reports on and closes again as soon as one turns off,
 * rechecking in Update. While it is open, a player who is touching the trigger and presses J in
 * origin form loads the next level.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
  public Switch[] switches;
  public Player_Main main;
  SpriteRenderer spriteRenderer;
  [SerializeField] Sprite Open, Closed;
  public bool isOpen;
  bool touchPlayer = false;
  BoxCollider2D collider_;
  // Start is called before the first frame update
  void Start()
  {
    // Switches are gathered only once, so switches created later never count.
    switches = FindObjectsOfType<Switch>();
    main = FindObjectOfType<Player_Main>();
    spriteRenderer = GetComponent<SpriteRenderer>();
    collider_ = GetComponent<BoxCollider2D>();
    spriteRenderer.sprite = Closed;
    isOpen = false;
  }

  // Update is called once per frame
  void Update()
  {
    if (IsAllSwitchOn())
    {
      OpenDoor();
      CheckDoor();
    }
    else
    {
      CloseDoor();
    }
    if (collider_.CompareTag("Player"))
    {
      Debug.Log("Door");
    }
  }

  /// <summary>
  /// With no switches the loop is skipped and the door counts as open.
  /// </summary>
  public bool IsAllSwitchOn()
  {
    foreach(Switch sw in switches)
    {
      if (!sw.isOn) { return false; }
    }
    return true;
  }

  void OpenDoor()
  {
    isOpen = true;
    spriteRenderer.sprite = Open;
  }
  void CloseDoor()
  {
    isOpen = false;
    spriteRenderer.sprite=Closed;
  }

  void CheckDoor()
  {
    // J_isPressed is true only on the frame the key goes down, so the player must press J while
    // already inside the trigger.
    if (touchPlayer && main.inputScript.J_isPressed && main.FORM == Player_Main.form.origin)
    {
      main.GoNextLevel();
    }
  }

  private void OnTriggerEnter2D(Collider2D col)
  {
    if (col.gameObject.CompareTag("Player"))
    {
      touchPlayer = true;
    }
  }
  private void OnTriggerExit2D(Collider2D col)
  {
    if (col.gameObject.CompareTag("Player"))
    {
      touchPlayer = false;
    }
  }
}
