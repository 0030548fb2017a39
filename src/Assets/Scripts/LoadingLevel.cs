/*
 * Waits one second, then, once Saver reports its data as loaded, picks the next scene from the
 * static scene_for_load and loads it.
 */
using UnityEngine;

public class LoadingLevel : MonoBehaviour
{
    static public string scene_for_load = string.Empty;
    static public int level_num = -1;

    [SerializeField]
    tk2dTextMesh txt_loading = null;
    bool loading = false;

    float delay = 1;

    // Use this for initialization
    void Start()
    {
        loading = false;
        Saver.Instance.Load();

        txt_loading.text = Langs.Instance.GetWord("loading");
    }

    void OnMouseDown()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }

        // The loading flag keeps Application.LoadLevel from being called again on later frames
        // while the scene changes.
        if (!loading)
        {
            if (Saver.Instance.is_loaded)
            {
                // A GlobalMap request goes to Comics instead while showed_comics is false; an
                // empty request defaults to GlobalMap.
                if (scene_for_load == "GlobalMap" && !Saver.Instance.vars.showed_comics)
                {
                    scene_for_load = "Comics";
                }
                else if (scene_for_load == string.Empty)
                {
                    scene_for_load = "GlobalMap";
                }

                // A GlobalMap request made while showed_first_level_without_global_map is false
                // plays level 0 instead, and sets that flag.
                if (scene_for_load == "GlobalMap" && !Saver.Instance.vars.showed_first_level_without_global_map)
                {
                    Level.play_level_num = 0;
                    scene_for_load = "Level";
                    Saver.Instance.vars.showed_first_level_without_global_map = true;
                }

                loading = true;
                Application.LoadLevel(scene_for_load);
            }
        }
    }
}
