/*
 * Shows one random child of images as the loading picture, then loads the scene named in static
 * LoadingLevelName, which callers set before switching to the "Loading" scene.
 */
using UnityEngine;
public class Loading : MonoBehaviour
{
    public GameObject images;
    static public string LoadingLevelName = string.Empty;

    // Use this for initialization
    void Start()
    {
        if (images && images.transform.childCount > 0)
        {
            for (int i = 0; i < images.transform.childCount; i++)
            {
                images.transform.GetChild(i).gameObject.SetActive(false);
            }
            // Random.Range with int bounds excludes the maximum, so with 3 children num is 0, 1 or
            // 2.
            int num = Random.Range(0, images.transform.childCount);
            images.transform.GetChild(num).gameObject.SetActive(true);
        }

        if (LoadingLevelName != string.Empty)
        {
            Application.LoadLevel(LoadingLevelName);
        }
    }

    float timer = 0;

    // Update is called once per frame
    void Update()
    {

    }

    static public void Load(string levelName)
    {
        LoadingLevelName = levelName;
        Application.LoadLevel("Loading");
    }
}
