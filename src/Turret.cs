/*
 * Turns to face the player each frame and, from a coroutine started in Start, spawns a Bullet
 * prefab every waitToShoote seconds along the current aim. It is destroyed when the player enters
 * its trigger in square form with a vertical speed of at least SpeedToDie, the same threshold
 * Player_Main uses for its red tint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Turret : MonoBehaviour
{
  Transform m_transform;
  float MinusDegree;
  public float waitToShoote = 5.0f;

  Vector2 direction;

  public float SpeedToDie;

  Transform target;

  public GameObject Bullet;

  // Start is called before the first frame update
  void Start()
  {
    m_transform = transform;
    target = FindObjectOfType<Player_Main>().gameObject.transform;
    StartCoroutine(Shoot());
  }


  void LookAtTarget()
  {
    // A player straight above the turret gives an Atan2 angle of 90 degrees before MinusDegree is
    // subtracted.
    direction = target.position - m_transform.position;
    // MinusDegree offsets the aim angle to match the sprite's facing.
    Quaternion rotation = Quaternion.AngleAxis(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - MinusDegree, Vector3.forward);
    m_transform.rotation = rotation;
  }

  // Update is called once per frame
  void Update()
  {
    LookAtTarget();
  }

  IEnumerator Shoot()
  {
    while (true)
    {
      // The wait comes first, so the first shot fires only after waitToShoote seconds have passed.
      yield return new WaitForSeconds(waitToShoote);
      
      Instantiate(Bullet, transform.position, Quaternion.identity).GetComponent<Bullet>().direction = direction.normalized;
    }
  }
  private void OnTriggerEnter2D(Collider2D collider)
  {
    if(collider.gameObject.CompareTag("Player"))
    {
      Player_Main player = collider.gameObject.GetComponent<Player_Main>();
      if (Mathf.Abs(player.Rigidbody2D.velocity.y) >= SpeedToDie && player.FORM == Player_Main.form.square)
      {
        Destroy(gameObject);
      }
    }
  }
}
