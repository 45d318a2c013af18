/*
 * Quits the application; the call has no effect when running in the editor.
 */
using UnityEngine;

public class QuitOnClick : MonoBehaviour {
    public void Quit()
    {
        Application.Quit();
    }
}
