/*
 * Yes/no dialog whose prompt and action are chosen by the static type and value fields, which
 * callers must set before it starts. Yes runs the matching action and closes, while No or close
 * only closes.
 */
using UnityEngine;

public class DialogConfirmation : DialogBase {

    public static string type = string.Empty;
    public static string value = string.Empty;

    [SerializeField]
    private tk2dTextMesh txt_desc;

	// Use this for initialization
	void Start () {
        // type doubles as the translation key for the prompt.
        txt_desc.text = Langs.Instance.GetWord(type);
	}

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name)
        {
            case "btn_yes":
                Confirmed();
                Close();
                break;

            case "btn_no":
            case "btn_close":
                Close();
                break;
        }
    }

    private void Confirmed()
    {
        switch (type)
        {
            case "conf_delete_saves":
                Saver.Instance.vars.Clear();
                SceneManager.Instance.LoadScene("Logo");
                break;

            case "conf_restart":
                if (Level.Instance) {
                    Level.Instance.ConfRestart();
                }
                break;

            case "conf_sell_item":
                // value holds the bag item id. One unit is removed, and the hero dialog is
                // refreshed if it is open.
                Saver.Instance.vars.ChangeBagItem(value, -1);
                if (DialogHero.Instance) {
                    DialogHero.Instance.UpdateSlots();
                }
                break;
        }
    }
}
