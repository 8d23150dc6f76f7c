using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Ends the menu when the credits entry is activated: the menu closes and the intro loads 2 s later.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public Animator menuAnim;

    IEnumerator EndMenu()
    {
        menuAnim.SetTrigger("close");
        yield return new WaitForSeconds(2f);
        SceneManager.LoadSceneAsync("Cinematic");
    }
}
