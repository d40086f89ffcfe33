/*
 * Starts loading the "Level" scene asynchronously one second after the first physics step, and a
 * flag stops the coroutine from starting twice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Launcher : MonoBehaviour
{
    private bool _hasStarted;

    private void FixedUpdate()
    {
        if (!_hasStarted)
        {
            _hasStarted = true;
            StartCoroutine(LoadLevelAsync());
        }
    }

    private IEnumerator LoadLevelAsync()
    {
        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync("Level");
    }
}
