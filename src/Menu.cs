/*
 * Hooks up two buttons at Start: one loads the scene one build index below the active scene, and
 * the other quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
  public Button back_to_Level1_buttom;
  public Button quitButton;

  // Start is called before the first frame update
  void Start()
  {
    back_to_Level1_buttom.onClick.AddListener(BackTo);
    quitButton.onClick.AddListener(Quit);
  }

  public void BackTo()
  {
    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
  }
  public void Quit()
  {
    Application.Quit();
  }

}
