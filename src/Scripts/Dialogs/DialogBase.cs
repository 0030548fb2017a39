/*
 * Drives the scale-in and scale-out animation shared by all dialogs, and fades a backdrop behind
 * them. Show and Hide each start a 0.3 second timer. Every frame, Update advances that timer in
 * UpdateDialogBase and turns it into alpha, and UpdateShowHide then turns alpha into a scale.
 * Subclasses hook in through StartDialog, FinishShow, FinishHide and UpdateDialog, and
 * UpdateDialog runs only while no animation is in progress. When a hide finishes, the dialog and
 * its backdrop object are destroyed.
 */
using UnityEngine;

public class DialogBase : ButtonListener {

    protected bool show = false;
    protected bool hide = false;
    private float base_timer;
    private float base_time;

    private float delay = 0;

	// Use this for initialization
	void Start () 
    {
        // Starts at half size so the show animation grows from there.
        transform.localScale = Vector3.one * 0.5f;
        StartDialog();
	}

    protected virtual void StartDialog() {}
    
    public void ShowWithDelay(float delay_time)
    {
        delay = delay_time;
    }

    public virtual void Show()
    {
        base_timer = 0;
        base_time = 0.3f;

        show = true;
        hide = false;

        if (fade != null)
        {
            fade.fade.SetTargetAlpha(0.75f, 5);
            fade.mouse_lock.SetActive(true);
        }
    }

    public virtual void Hide()
    {
        base_timer = 0;
        base_time = 0.3f;

        show = false;
        hide = true;

        if (fade != null)
        {
            fade.fade.SetTargetAlpha(0, 5);
            fade.mouse_lock.SetActive(false);
        }
    }

    protected bool is_showing = false;
    protected float alpha = 0;

    protected virtual void FinishShow() { }
    protected virtual void FinishHide() { }

    protected virtual void UpdateDialog() { }

    private void UpdateDialogBase()
    {
        if (show)
        {
            base_timer += Time.deltaTime;
            // Alpha rises linearly over base_time, so 0.15 s into the 0.3 s show gives 0.5.
            alpha = base_timer / base_time;
            if (alpha >= 1)
            {
                alpha = 1;
                show = false;
                is_showing = true;
                FinishShow();
            }
        }
        else
        if (hide)
        {
            base_timer += Time.deltaTime;
            // Alpha falls from 1 toward 0, and the object is destroyed once it drops below zero.
            alpha = 1 - base_timer / base_time;
            if (alpha < 0)
            {
                alpha = 0;
                hide = false;
                is_showing = false;
                FinishHide();
                if (fade != null)
                {
                    Destroy(fade.gameObject);
                }
                Destroy(gameObject);
            }
        }
        else
        {
            // In the idle branch, a scale near zero is snapped back to full size. That means each
            // axis below about 0.18, since 3·s² < 0.1.
            if (transform.localScale.sqrMagnitude < 0.1f)
            {
                transform.localScale = Vector3.one;
            }
        }
    }

    protected virtual void UpdateShowHide()
    {
        if (show)
        {
            float scale = Easing.EaseOutBack(alpha, 0.5f, 0.5f, 1, 1);
            transform.localScale = Vector3.one * scale;
        }
        else
        if (hide)
        {
            float scale = Easing.EaseOutBack(alpha, 0.5f, 0.5f, 1, 1);
            transform.localScale = Vector3.one * scale;
        }
    }

    [HideInInspector]
    public FadeForDialog fade;

	// Update is called once per frame
	void Update () {

        // While a delay is pending nothing else runs, and the frame that takes it below zero calls
        // Show.
        if (delay > 0) {
            delay -= Time.deltaTime;
            if (delay < 0) {
                Show();
            }
            return;
        }

        UpdateDialogBase();

        // Subclass per-frame logic runs only when the dialog is fully shown or idle, never
        // mid-animation.
        if (IsNotShowAndNotHide())
        {
            UpdateDialog();
        }

        UpdateShowHide();
	}

    public bool IsShowing()
    {
        return is_showing;
    }

    protected void Close()
    {
        // Close is ignored during an animation, so it cannot interrupt a show or a hide in
        // progress.
        if (hide) return;
        if (show) return;
        DialogManager.Instance.HideDialog(this);
    }

    protected bool IsNotShowAndNotHide()
    {
        return !show && !hide;
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        if (btn_name == "btn_close")
        {
            Close();
        }
    }
}
