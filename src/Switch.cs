using UnityEngine;

public class Switch : MonoBehaviour
{
  SpriteRenderer spriteRenderer;
  [SerializeField] Sprite sprite_On, sprite_Off;
  public bool isOn;
  int pressing;
  Animator animator;
  // Start is called before the first frame update
  void Start()
  {
    spriteRenderer= GetComponent<SpriteRenderer>();
    spriteRenderer.sprite = sprite_Off;
    isOn = false;
    animator = GetComponentInChildren<Animator>();
  }

  // Update is called once per frame
  void Update()
  {
    if (isOn)
    {
      spriteRenderer.sprite = sprite_On;
      animator.SetBool("Down", true);
    }
    else
    {
      spriteRenderer.sprite = sprite_Off;
      animator.SetBool("Down", false);
    }
  }

  private void OnTriggerEnter2D(Collider2D col)
  {
    // A block, an occupied block or the origin player all press the switch.
    if (col.gameObject.CompareTag("square") || col.gameObject.CompareTag("circle") || col.gameObject.CompareTag("Player"))
    {
      pressing++;
      isOn = true;
    }
  }
  private void OnTriggerExit2D(Collider2D col)
  {
    if (col.gameObject.CompareTag("square") || col.gameObject.CompareTag("circle") || col.gameObject.CompareTag("Player"))
    {
      // The switch stays on while anything else still stands on it.
      isOn = --pressing > 0;
    }
  }

}
