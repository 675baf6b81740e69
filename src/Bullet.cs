/*
 * Travels along direction at moveSpeed units per second and destroys itself on its first trigger
 * contact.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
  public Vector2 direction;
  public float moveSpeed = 5f;

  void Update()
  {
    gameObject.transform.Translate(direction * moveSpeed * Time.deltaTime);
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    Destroy(gameObject);
  }
}
