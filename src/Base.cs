/*
 * Turns Unity's message methods into virtual On* hooks for subclasses and adds a shared pause
 * system. A static bit mask holds one bit per PauseGroup. Pause sets or clears a group's bit, and
 * in LateUpdate each object compares its own group's bit with its paused state. On a change it
 * sets f_updated, which gates OnUpdate from the next frame on, and calls OnPause once with the new
 * state. Properties give short access to the shared screen, sound, touch and database objects.
 */
using UnityEngine;

public class Base : MonoBehaviour
{
	protected bool f_paused = false;
    protected bool f_updated = true;
	/// <summary>
	/// Shared by all instances: bit n set means PauseGroup n is paused. For example, pausing User03
	/// sets bit 3, value 8, and System uses bit 31, the sign bit.
	/// </summary>
	protected static int pauseFlags = 0;
    public enum PauseGroup
    {
        Default,
        User01,
        User02,
        User03,
        User04,
        User05,
        User06,
        User07,
        User08,
        User09,
        User10,
        User11,
        User12,
        User13,
        User14,
        User15,
        User16,
        User17,
        User18,
        User19,
        User20,
        User21,
        User22,
        User23,
        User24,
        User25,
        User26,
        User27,
        User28,
        User29,
        User30,
        System = 31,
    }

    /// <summary>
    /// Defaults to Default, which is bit 0.
    /// </summary>
    protected PauseGroup f_pauseGroup;
    protected void Awake()
    {
        OnAwake();
    }
    public virtual void OnAwake()
    {
    }
    protected void Start()
    {
        OnStart();
    }
    public virtual void OnStart()
    {
    }
    protected void Update()
    {
        if (f_updated == true)
        {
            OnUpdate();
        }
    }
    public virtual void OnUpdate()
    {
    }
    protected void LateUpdate()
    {
        // Runs on the pause state from the last check, so the frame that raises a pause still gets
        // its OnLateUpdate, and OnUpdate stops from the next frame.
        if (f_paused == false)
        {
            OnLateUpdate();
        }

        if (CheckPause(f_pauseGroup))
        {
			if (f_paused == false)
			{
                f_updated = false;
				f_paused = true;
                OnPause(true);
			}
        }
        else
        {
			if (f_paused == true)
			{
                f_updated = true;
				f_paused = false;
                OnPause(false);
			}
        }
    }
    public virtual void OnLateUpdate()
    {
    }
    /////////////////////////////////////////////////////////
    //アプリケーションの状態
    public virtual void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            //バックグラウンドへ移行
            OnSuspend();
        }
        else
        {
            //フォアグラウンドに移行
            OnResume();
        }
    }
    //バックグラウンドへ移行
    public virtual void OnSuspend()
    {
    }
    //フォアグラウンドへ移行
    public virtual void OnResume()
    {
    }

    //アプリケーションの終了
    public virtual void OnApplicationQuit()
    {
    }
    public virtual void OnDestroy()
    {
    }
    protected void OnDisable()
    {
    }
    protected void OnEnable()
    {
    }

	/// <summary>
	/// Each access reads the shared instance again; nothing is cached here.
	/// </summary>
	protected GameScreen gameScreen
	{
		get
        {
			return(SystemWork.gameScreen);
		}
	}
	protected SoundPlayer soundPlayer
	{
		get
        {
			return(SystemWork.soundPlayer);
		}
	}
	protected TouchPointer touchPointer
	{
		get
		{
			return(SystemWork.touchPointer);
		}
	}
    protected SpriteStudioDatabase ssdb
    {
        get
        {
            return SpriteStudioDatabase.GetInstance();
        }
    }
    protected PrefabDatabase pdb
    {
        get
        {
            return PrefabDatabase.GetInstance();
        }
    }
	//--- pause flag ---
	protected static void Pause(PauseGroup pauseGroup, bool paused ) {
        // Values outside the enum range are ignored, and the & 31 keeps the shift between 0 and
        // 31.
        if ((pauseGroup < Base.PauseGroup.Default) || (pauseGroup > Base.PauseGroup.System))
        {
            return;
        }

		if ( paused) {
			pauseFlags |= 1 << ((int)pauseGroup & 31);
		} else {
			pauseFlags &= ~(1 << ((int)pauseGroup & 31));
		}
	}
	protected static bool CheckPause (PauseGroup pauseGroup) {
		// Reads the group's bit; each object in that group sees a change at its next LateUpdate.
		return ( (pauseFlags & (1 << (int)pauseGroup)) != 0 ) ? true : false;
	}

	public void SetPauseGroup(PauseGroup pauseGroup)
	{
		// Takes effect at the next LateUpdate check.
		f_pauseGroup = pauseGroup;
	}
	public PauseGroup GetPauseGroup()
	{
		return (f_pauseGroup);
	}
    public virtual void OnPause(bool paused)
    {
    }
	public bool IsPausing()
	{
		return (f_paused);
	}
    public void SetName(string name)
    {
        gameObject.name = name;
    }
    public string GetName()
    {
        return gameObject.name;
    }
    public void SetTag(string tag)
    {
        gameObject.tag = tag;
    }
    public string GetTag()
    {
        return gameObject.tag;
    }
    public GameObject GetGameObject()
    {
        return gameObject;
    }
    public void SetParent(GameObject go)
    {
        if (go == null)
        {
            transform.parent = null;
        }
        else
        {
            transform.parent = go.transform;
        }
    }
    public GameObject GetParent()
    {
        return (transform.parent.gameObject);
    }
}
