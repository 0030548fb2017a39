/*
 * Shows the logo for time seconds: creates a hidden DarkScreen, shows it during the final second,
 * then switches to the Loading scene with MainMenu as the target.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
    public GameObject darkScreenObj;
    public float time;

    private DarkScreen darkScreen;

    private float timer;

    void Start()
    {
        GameObject newObj = Instantiate(darkScreenObj, new Vector3(0, 0), Quaternion.identity) as GameObject;
        newObj.name = "DarkScreen";
        darkScreen = newObj.GetComponent<DarkScreen>();
        darkScreen.Hide();
    }

    void Update()
    {
        // With time set to 3, the screen is shown once timer passes 2.
        if (timer > (time - 1) && !darkScreen.IsShowing())
        {
            darkScreen.Show();
        }
        timer += Time.deltaTime;
        if (timer > time)
        {
            Loading.LoadingLevelName = "MainMenu";
            Application.LoadLevel("Loading");
        }
    }
}
