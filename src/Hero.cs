/*
 * Runs the player character on the grid level. Each frame it reads keys, walks one cell at a time
 * toward a target cell, and applies damage, passive bonuses and a fade-out. Input only sets the
 * target cell or the action cell. UpdateMove then asks Level for the next path vertex, calls Move,
 * animates moveTimer from 0 to 1, commits X/Y, and runs CheckPlace and Level.Step. The action
 * cell, set by Space, is what lets CheckPlace show the sell panel and lets Move attack an adjacent
 * monster instead of stepping. The static Instance points to the hero whose Awake ran last.
 */
using UnityEngine;

public class Hero : LevelObject
{
    public float moveSpeed = 1f;
    public bool isVeryFastMove = false;
	
    /// <summary>
    /// SetPosition overwrites these with the hero's own cell, so after placement the hero stands
    /// still until input or SetMoveTarget changes them.
    /// </summary>
    private int move_target_x = -1;
    private int move_target_y = -1;
    /// <summary>
    /// Cell where an action was last requested, compared by CheckActionPos; only SetActionPos
    /// changes it.
    /// </summary>
    private int action_x = -1;
    private int action_y = -1;
	
    private bool isMoving = false;
    /// <summary>
    /// Fraction of the current step, advanced by deltaTime*moveSpeed, so moveSpeed 1 gives one cell
    /// per second and 2 gives half a second.
    /// </summary>
    private float moveTimer = 0f;
    private float move_dx = 0f;
    private float move_dy = 0f;
    /// <summary>
    /// hide_timer at 0 means no fade; Hide starts it at 0.001 so the positive check in
    /// UpdateLevelObject picks it up.
    /// </summary>
    private float hide_time = 0.5f;
    /// <summary>
    /// Cooldown for HitWithDelay, lowered every frame by UpdateHit and allowed to go negative.
    /// </summary>
    private float hitDelay = 0f;
    public static Hero Instance = null;
    private float hide_timer = 0f;
    float amulet_immortal_timer = 0f;
    float amulet_immortal_time = 1f;

    float magic_bag_timer = 0f;
    float magic_bag_time = 1f;

    /// <summary>
    /// SetMoveTarget and Stop set this to 1, so the first finished step after a new order reaches 2
    /// and plays a sound, then every second step does.
    /// </summary>
    private int boots_step_counter = 0;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
    }

    public override void Init()
    {
        base.Init();
	        // Faces the hero into the level: scale x is 1 in the left column and -1 in the right
	        // column; other columns keep the prefab scale.
	        if(X == 0)
	        {
	        	transform.localScale = new Vector3(1, 1, 1);
	        }
	        else if(X == Level.Instance.width - 1)
	        {
	        	transform.localScale = new Vector3(-1, 1, 1);
	        }
    }

    protected override void UpdateLevelObject()
    {
        base.UpdateLevelObject();

        // Without a HUD, no input, movement, bonus or fade is processed this frame.
        if (!Hud.Instance)
        {
            return;
        }

        if (this != null)
        {
            // The else-if chain takes one arrow per frame and targets the neighbouring cell;
            // UpArrow lowers Y.
            if(UnityEngine.Input.GetKeyDown(KeyCode.RightArrow))
            {
                SetMoveTarget(X+1, Y);
            }
            else
            if(UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SetMoveTarget(X-1, Y);
            }
            else
            if(UnityEngine.Input.GetKeyDown(KeyCode.UpArrow))
            {
                SetMoveTarget(X, Y-1);
            }
            else
            if(UnityEngine.Input.GetKeyDown(KeyCode.DownArrow))
            {
                SetMoveTarget(X, Y+1);
            }

            if(UnityEngine.Input.GetKeyDown(KeyCode.Space))
            {
                // The action cell is set before CheckPlace so the Trader check there can match
                // this cell.
                SetActionPos(X, Y);
                CheckPlace();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha1) ||
                UnityEngine.Input.GetKeyDown(KeyCode.Alpha2) ||
                UnityEngine.Input.GetKeyDown(KeyCode.Alpha3))
            {
                InventoryItem item = null;

                // These checks are not chained, so if several digit keys go down in one frame the
                // highest pressed slot that exists wins; an empty slot leaves item null.
                if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha1) && Hud.Items.Count > 0)
                {
                    item = Hud.Items[0];
                }
                
                if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha2) && Hud.Items.Count > 1)
                {
                    item = Hud.Items[1];
                }
                
                if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha3) && Hud.Items.Count > 2)
                {
                    item = Hud.Items[2];
                }
                
                if(item)
                {
                    item.Use();
                }
            }
        }

        UpdateMove();
        UpdateHit();

        // Every amulet_immortal_time seconds (strictly more than 1) it clears poison and heals one
        // life, but only below MaxLife; the timer resets even at full life.
        if (Level.Instance.IsUseBonus("bonus_amulet_immortal"))
        {
            amulet_immortal_timer += Time.deltaTime;

            if (amulet_immortal_timer > amulet_immortal_time)
            {
                amulet_immortal_timer = 0f;

                if (Hud.Life < Hud.MaxLife)
                {
                    Hud.is_poisoned = false;
                    Hud.Instance.ChangeLife(1);
                }
            }
        }

        if (Level.Instance.IsUseBonus("bonus_magic_bag"))
        {
            magic_bag_timer += Time.deltaTime;

            if (magic_bag_timer >= magic_bag_time)
            {
                magic_bag_timer = 0f;

                // Adds one gold per second only while gold is below 3, so the bag alone never
                // lifts gold above 3.
                if (Hud.Gold < 3)
                {
                    Hud.Instance.ChangeGold(1);
                }
            }
        }

        if (hide_timer > 0f)
        {
            hide_timer += Time.deltaTime;
            // t clamps at 1, giving alpha 1 - t on sprite and shadow; after 0.25 s of the 0.5 s
            // fade alpha is about 0.5. The timer then returns to 0 and the hero stays transparent.
            float t = hide_timer / hide_time;
            
            if (t > 1f)
            {
                t = 1f;
            }
            
            Color c = sprite.color;
            c.a = 1f - t;
            sprite.color = c;
            
            c = shadow.color;
            c.a = 1f - t;
            shadow.color = c;
            
            if (t >= 1f)
            {
                hide_timer = 0f;
            }
        }
    }

    /// <summary>
    /// A shield takes the whole hit: one shield is used up and its HUD item removed with a sound;
    /// otherwise one life is lost.
    /// </summary>
    public void Hit()
    {
        if (Hud.Shield > 0)
        {
            Hud.Shield--;
            Hud.Instance.RemoveItemByName("Shield", true);
            Level.PlaySound("Kick");
        }
        else
        {
            Hud.Instance.ChangeLife(-1);
        }
    }

    /// <summary>
    /// Same as Hit, except that after losing a life, Life is raised back to 1 if it reached 0 or
    /// less.
    /// </summary>
    public void HitBat()
    {
        if (Hud.Shield > 0)
        {
            Hud.Shield--;
            Hud.Instance.RemoveItemByName("Shield", true);
            Level.PlaySound("Kick");
        }
        else
        {
            Hud.Instance.ChangeLife(-1);
           if (Hud.Life <= 0)
                Hud.Life = 1;
        }

    }

    /// <summary>
    /// Ignores shields and costs at most one life per second, because hitDelay is set to 1 and
    /// UpdateHit counts it down.
    /// </summary>
    public void HitWithDelay()
    {
        if (hitDelay <= 0f)
        {
            Hud.Instance.ChangeLife(-1);
            hitDelay = 1f;
        }
    }

    void UpdateHit()
    {
        hitDelay -= Time.deltaTime;
    }
	
	/// <summary>
	/// Calls Action on every object in the hero's cell except the one named Hero, Trader included.
	/// The sell panel is shown only if a Trader is here and this cell is the action cell. The level
	/// state is then saved.
	/// </summary>
	public override void CheckPlace()
	{
		base.CheckPlace();

        var list = Level.Instance.GetLevelObjects(X, Y);
	
        bool is_there_trader = false;
 
		foreach(LevelObject obj in list)
		{
            if (obj.name != "Hero")
            {
                obj.Action();
            }

            if (obj.name == "Trader")
            {
                if (CheckActionPos(X, Y))
                {
                    is_there_trader = true;
                }
            }
        }

        Hud.Instance.SetVisibleSellPanel(is_there_trader);

        Level.Instance.SaveState();
	}
	
    void UpdateMove()
    {
        if (isMoving)
        {
            moveTimer += Time.deltaTime*moveSpeed;
			
            // In very fast mode no in-between position is drawn: the hero stays put until the
            // timer reaches 1, then jumps a whole cell.
            if(isVeryFastMove && moveTimer < 1f)
            {
                return;
            }
			
            if (moveTimer > 1f)
            {
                moveTimer = 1f;
            }

            // Interpolates in map coordinates; with X 3, move_dx 1 and moveTimer 0.5, the hero is
            // drawn at map x 3.5.
            Vector2 pos = Level.Instance.GetWorldByMap(X + moveTimer * move_dx, Y + moveTimer * move_dy);
            transform.position = new Vector3(pos.x, pos.y, transform.position.z);
					
            if (moveTimer >= 1f)
            {
                int prev_x = X;
                int prev_y = Y;

                // move_dx and move_dy come from path vertex differences, so the casts drop
                // nothing.
                X += (int)move_dx;
                Y += (int)move_dy;
				
                moveTimer = 0f;
                isMoving = false;
				
                // X/Y are committed first, so CheckPlace acts on the objects in the new cell
                // before Level.Step runs.
                CheckPlace();
                Level.Instance.Step();


				boots_step_counter += 1;
				if(boots_step_counter >= 2)
				{
					Level.PlaySound("boots_step_" + UnityEngine.Random.Range(1, 3).ToString());
					boots_step_counter = 0;
				}

                // A Steps mark is left on the cell just left, turned 0 for +X, 180 for -X, -90 for
                // +Y and 90 for -Y.
                Vector3 new_step_pos = Level.Instance.GetWorldByMap(prev_x, prev_y);
                new_step_pos.z = Layers.Level_Floor;
                GameObject new_step = Level.Instance.CreateGameObject("Steps", new_step_pos);

                if (prev_y == Y)
                {
                    if (prev_x < X)
                    {
                        new_step.transform.Rotate(new Vector3(0, 0, 0));
                    }
                    else
                    {
                        new_step.transform.Rotate(new Vector3(0, 0, 180));
                    }
                }
                else
                {
                    if (prev_y < Y)
                    {
                        new_step.transform.Rotate(new Vector3(0, 0, -90));
                    }
                    else
                    {
                        new_step.transform.Rotate(new Vector3(0, 0, 90));
                    }
                }
            }
			
            if (move_dx > 0)
                transform.localScale = new Vector3(1, 1, 1);
            else if (move_dx < 0)
                transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            // When idle and away from the target, the next path vertex is requested again after
            // every step, so a new target takes effect once the current step ends; a null vertex
            // means the hero waits.
            if (X != move_target_x || Y != move_target_y)
            {
                Vertex vertex = Level.Instance.GetPath(X, Y, move_target_x, move_target_y);
							
                if (vertex != null)
                {
                    Move(vertex.x - X, vertex.y - Y);
                }
            }
        }
    }
	
    public void SetActionPos(int x, int y)
    {
        action_x = x;
        action_y = y;
    }

    public bool CheckActionPos(int x, int y)
    {
        return (x == action_x && y == action_y);
    }
	
    public void SetMoveTarget(int i, int j)
    {
        move_target_x = i;
        move_target_y = j;
		
		// Set to 1 so the first completed step toward the new target plays a boots sound.
		boots_step_counter = 1;
    }
	
    public void Stop()
    {
        // The target becomes the current cell, so UpdateMove will not path again; a step in
        // progress stops where it is without committing X/Y.
        move_target_x = X;
        move_target_y = Y;
		
		boots_step_counter = 1;
		
		isMoving = false;
    }
	
    /// <summary>
    /// Starts a step of dx, dy cells. Unless GlobalGame.is_hero_move_on_attack is set, a monster in
    /// the destination cell gets attacked instead: it must be within one cell, diagonals included,
    /// and its cell must be the action cell. Its Action is called, the step and target are
    /// cancelled, and the hero turns toward it.
    /// </summary>
    public void Move(float dx, float dy)
    {
        isMoving = true;
        moveTimer = 0f;
        move_dx = dx;
        move_dy = dy;

        if (!GlobalGame.is_hero_move_on_attack)
        {
            var list = Level.Instance.GetLevelObjects(X + (int)dx, Y + (int)dy);
            foreach (LevelObject obj in list)
            {
                if (obj.is_monster)
                {
                    if (Mathf.Abs(X - obj.X) <= 1 && Mathf.Abs(Y - obj.Y) <= 1)
                    {
                        // Reads the action cell through the static Instance, not through this
                        // object.
                        if (Instance.CheckActionPos(obj.X, obj.Y))
                        {
                            obj.Action();

                            SetMoveTarget(X, Y);
                            isMoving = false;
                            if (move_dx > 0)
                                transform.localScale = new Vector3(1, 1, 1);
                            else if (move_dx < 0)
                                transform.localScale = new Vector3(-1, 1, 1);

                            move_dx = 0;
                            move_dy = 0;

                            break;
                        }
                    }
                }
            }
        }

    }
	
    public bool IsMoving()
    {
        return isMoving;
    }
	
    public int GetMoveTargetI()
    {
        return move_target_x;
    }
	
    public int GetMoveTargetJ()
    {
        return move_target_y;
    }

    public void Play()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Restores full life, clears poison, redraws the HUD and reactivates the hero. An FxRespawn
    /// effect is attached as a child at local z -5.
    /// </summary>
    public void Respawn()
    {
        Hud.Life = Hud.MaxLife;
        Hud.is_poisoned = false;
        Hud.Instance.Draw();

        gameObject.SetActive(true);

        Vector3 pos = Vector3.zero;
        pos.z -= 5;
        GameObject fx = Level.Instance.CreateGameObject("FxRespawn", pos);

        if (fx)
        {
            fx.transform.SetParent(transform);
            fx.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// The pending target is cleared so the hero does not resume walking when it is shown again.
    /// </summary>
    public void Defeat()
    {
        gameObject.SetActive(false);
        move_target_x = X;
        move_target_y = Y;
    }

    public void Hide()
    {
        hide_timer = 0.001f;
    }

    /// <summary>
    /// Moving the target along with the hero stops UpdateMove from walking back toward an older
    /// target.
    /// </summary>
    public override void SetPosition(int _x, int _y)
    {
        base.SetPosition(_x, _y);
        
        SetMoveTarget(_x, _y);
    }

    /// <summary>
    /// Only when GlobalGame.is_steam is set, the camera closes 10% of its x/y gap to the hero each
    /// physics tick and keeps its own z; a gap of 100 units becomes 90.
    /// </summary>
    void FixedUpdate()
    {
        if (GlobalGame.is_steam)
        { 
            Vector3 camera_new_pos = MainCamera.Instance.transform.position;
            float camera_new_z = camera_new_pos.z;
            camera_new_pos = camera_new_pos + (transform.position - camera_new_pos) * 0.1f;
            camera_new_pos.z = camera_new_z;
            MainCamera.Instance.transform.position = camera_new_pos;
        }
    }
}
