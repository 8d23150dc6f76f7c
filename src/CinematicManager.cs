/*
 * Plays an opening cutscene on a timer and then loads the "Main" scene. Cinematic holds the black
 * screen and cutscene animators still while the camera moves, releases them after initialDelay,
 * then after stopDelay freezes the camera, triggers the screen's "end" state and starts
 * EndCinematic, the same coroutine the Return key restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CinematicManager : MonoBehaviour
{
    public Animator blackScreenAnim;
    public float screenSpeed;
    public float screenEndSpeed;

    public Animator cameraAnim;
    public float cameraSpeed;

    public float stopDelay;
    public float initialDelay;

    public Animator cinematicAnim;

    private void Start()
    {
        StartCoroutine("Cinematic");
    }

    private void Update()
    {
        // Return skips ahead: "Main" loads 2 s after the last press, even if the timed sequence is
        // still running, and only once.
        if (Input.GetKeyUp(KeyCode.Return))
        {
            StopCoroutine("EndCinematic");
            StartCoroutine("EndCinematic");
        }
    }
    IEnumerator Cinematic()
    {
        blackScreenAnim.speed = 0f;
        cameraAnim.speed = cameraSpeed;
        cinematicAnim.speed = 0f;

        yield return new WaitForSeconds(initialDelay);

        cinematicAnim.speed = 1f;
        blackScreenAnim.speed = screenSpeed;

        yield return new WaitForSeconds(stopDelay);

        cameraAnim.speed = 0f;
        
        blackScreenAnim.speed = screenEndSpeed;
        blackScreenAnim.SetTrigger("end");

        // Stopping first means a load already pending from a Return press is replaced, so only one
        // 2 s countdown runs.
        StopCoroutine("EndCinematic");
        StartCoroutine("EndCinematic");
    }

    IEnumerator EndCinematic()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadSceneAsync("Main");
    }

}
