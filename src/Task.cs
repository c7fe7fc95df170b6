/*
 * Task is a frame-driven base that owns child objects of five kinds, counts how long it and its
 * current phase have lived, and ends itself in stages. Each AddX method creates a new GameObject,
 * attaches the component named by a string and, when owned, parents it here and records it in that
 * kind's list. Exit then stores the exit code and calls Exit on everything recorded, so ending a
 * parent ends its whole owned tree. OnUpdate re-arms the two counters every frame, OnSuspend and
 * SetPhaseTime disarm them, and OnLateUpdate applies them. After Exit, the first OnLateUpdate
 * marks the task for destruction and clears f_updated, and the next one destroys the GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Task : Base {
	/// <summary>
	/// Holds owned tasks only; destroyed entries can stay here until the next Add or Remove call
	/// prunes them with the Unity null check.
	/// </summary>
	private List<Task> f_taskList = new List<Task>();
	private List<Sprite> f_spriteList = new List<Sprite>();
	private List<Model> f_modelList = new List<Model>();
	private List<MenuSprite> f_menuSpriteList = new List<MenuSprite>();
	private List<Text> f_textList = new List<Text>();
	/// <summary>
	/// f_phase starts at 0. f_phaseTime counts late updates since the last phase change, and
	/// f_aliveTime counts them since creation.
	/// </summary>
	private int f_phase;
	private int f_phaseTime;
	private int f_aliveTime;
	/// <summary>
	/// Armed from the start, so the first late update counts alive time even before any OnUpdate;
	/// phase time has no such head start.
	/// </summary>
	private bool f_aliveTimeUpdatable = true;
	private bool f_phaseTimeUpdatable;
	/// <summary>
	/// Exit sets f_exited, f_destroy follows on the next late update, and the GameObject is
	/// destroyed on the late update after that.
	/// </summary>
	private bool f_exited;
	private bool f_destroy;
	private int f_exitCode;

	/**
	 * 初期化
	 */
	private static bool f_systemInit = false;
	/// <summary>
	/// Because the flag is static, only the first Task to awake creates the system objects, and
	/// every later one skips this block.
	/// </summary>
	public override void OnAwake() {
		// システムの初期化(一度だけ)
		if (!f_systemInit) {
			// The flag is set before the system objects are created, so any of them running this
			// same OnAwake as it is added finds it set and does not create a second set.
			f_systemInit = true;
			// フレームレート設定
			Application.targetFrameRate = SystemWork.FPS;
			// タイムスケール設定
			Time.timeScale = 1.0f;
			// システムタスクの生成
			SystemWork.gameScreen = AddTask("GameScreen", "gameScreen", false) as GameScreen;
			// These are created with owned false, so they are neither parented here nor listed,
			// and exiting the task that made them does not end them.
			SystemWork.soundPlayer = AddTask("SoundPlayer", "soundPlayer", false) as SoundPlayer;
			SystemWork.touchPointer = AddSprite("TouchPointer", "touchPointer", false) as TouchPointer;
		}
	}
	public override void OnUpdate() {
		// Re-armed every frame. OnSuspend or SetPhaseTime called later in the frame clears them
		// again, so that frame's late update skips the increment.
		f_aliveTimeUpdatable = true;
		f_phaseTimeUpdatable = true;
	}
	public override void OnLateUpdate() {
		// 生存カウンタ更新
		if (f_aliveTimeUpdatable) {
			f_aliveTime++;
		}
		// 状態カウンタ更新
		if (f_phaseTimeUpdatable) {
			f_phaseTime++;
		}
		// オブジェクト削除
		if (f_destroy) {
			// On the second late update after Exit, the GameObject itself is destroyed.
			UnityEngine.Object.Destroy(gameObject);
		// 処理終了
		} else if (f_exited) {
			// The first late update after Exit only flags the destruction, so the object lives one
			// more frame and its counters still advance.
			f_destroy = true;
			f_updated = false;
		}
	}
	/**
	 * 中断中の処理
	 */
	public override void OnSuspend() {
		// 生存カウンタ中断
		f_aliveTimeUpdatable = false;
		// Both counters skip this frame's increment; the next OnUpdate re-arms them.
		f_phaseTimeUpdatable = false;
	}

	/**
	 * アプリケーション処理
	 */
	// オブジェクトタスクの生成(コンポーネント名称、呼び出し名称=コンポーネント名称)
	protected virtual Task AddTask(string componentName, string name = null, bool owned = true) {
		// A null name makes the object name equal the component name, e.g. AddTask("SoundPlayer")
		// creates an object named SoundPlayer, which is what GetTask and ExistsTask later search
		// for.
		if (name == null) name = componentName;
		// オブジェクト生成
		GameObject gameObject = new GameObject(name);
		if (gameObject != null) {
			// コンポーネントの生成
			Task task = gameObject.AddComponent(componentName) as Task;
			// The component is added by type name; if that type is not a Task, the cast yields
			// null and null is returned.
			if (task != null) {
				if (owned) {
					// タスク親子関係登録
					task.SetParent(base.gameObject);
					// タスクリストから死亡しているタスクを削除
					f_taskList.RemoveAll(delegate(Task e) {
						// Unity's == treats destroyed components as null, so this drops tasks
						// destroyed since the last call before the list grows.
						return (e == null);
					});
					// タスクリストに追加
					f_taskList.Add(task);
				}
				return task;
			}
		}
		return null;
	}
	// タスクの削除(名前指定)
	protected void RemoveTaskByName(string name) {
		// タスクリストから死亡しているタスクを削除
		f_taskList.RemoveAll(delegate(Task e) {
			return (e == null);
		});
		// タスクリストの中で指定した名前を持つタスクを終了
		foreach (Task e in f_taskList) {
			// Every task with this name is exited, not just the first. They stay listed and drop
			// out on a later prune once their GameObject is destroyed.
			if (e.GetName() == name) {
				e.Exit(-1);
			}
		}
	}
	// タスクの削除(全て)
	protected void RemoveAllTask() {
		// タスクリストから死亡しているタスクを削除
		f_taskList.RemoveAll(delegate(Task e) {
			return (e == null);
		});
		// タスクリストの中の全てのタスクを終了
		foreach (Task e in f_taskList) {
			// Exit(-1) recurses, so each child ends its own owned objects before this list is
			// cleared.
			e.Exit(-1);
		}
		// Clearing right away means this parent stops tracking the children, which finish their
		// two-step destruction on their own.
		f_taskList.Clear();
	}
	// タスクの存在確認
	protected static bool ExistsTask(string name) {
		// Searches the whole scene by name, not just this task's list, so any active object with
		// that name counts.
		return ExistsObject(name);
	}
	// タスクの検索
	protected static Task GetTask(string name) {
		// Returns null when no object has the name or the object found has no Task component.
		GameObject gameObject = GameObject.Find(name);
		if (gameObject != null) {
			Task task = gameObject.GetComponent<Task>();
			if (task != null) {
				return task;
			}
		}
		return null;
	}

	/**
	 * スプライト処理
	 */
	// スプライトタスクの生成(コンポーネント名称、呼び出し名称=コンポーネント名称)
	protected virtual Sprite AddSprite(string componentName, string name = null, bool owned = true) {
		// Follows AddTask step for step, with owned sprites recorded in f_spriteList.
		if (name == null) name = componentName;
		// オブジェクト生成
		GameObject gameObject = new GameObject(name);
		if (gameObject != null) {
			// コンポーネントの生成
			Sprite sprite = gameObject.AddComponent(componentName) as Sprite;
			if (sprite != null) {
				if (owned) {
					// タスク親子関係登録
					sprite.SetParent(base.gameObject);
					// タスクリストから死亡しているタスクを削除
					f_spriteList.RemoveAll(delegate(Sprite e) {
						return (e == null);
					});
					// タスクリストに追加
					f_spriteList.Add(sprite);
				}
				return sprite;
			}
		}
		return null;
	}
	// ゲームスプライトの削除(名前指定)
	protected void RemoveSpriteByName(string name) {
		// タスクリストから死亡しているタスクを削除
		f_spriteList.RemoveAll(delegate(Sprite e) {
			return (e == null);
		});
		// タスクリストの中で指定した名前を持つタスクを終了
		foreach (Sprite e in f_spriteList) {
			if (e.GetName() == name) {
				e.Exit();
			}
		}
	}
	// ゲームスプライト削除(全て)
	protected void RemoveAllSprite() {
		// スプライトリストから死亡しているスプライトを削除
		f_spriteList.RemoveAll(delegate(Sprite e) {
			return (e == null);
		});
		// スプライトリストの中の全てのスプライトを終了
		foreach (Sprite e in f_spriteList) {
			e.Exit();
		}
		f_spriteList.Clear();
	}
	// スプライトの存在確認
	protected static bool ExistsSprite(string name) {
		return ExistsObject(name);
	}
	// スプライトの検索
	protected static Sprite GetSprite(string name) {
		GameObject gameObject = GameObject.Find(name);
		if (gameObject != null) {
			Sprite sprite = gameObject.GetComponent<Sprite>();
			if (sprite != null) {
				return sprite;
			}
		}
		return null;
	}
	/**
	 * モデル処理
	 */
	// モデルタスクの生成(コンポーネント名称、呼び出し名称=コンポーネント名称)
	protected virtual Model AddModel(string componentName, string name = null, bool owned = true) {
		// Follows AddTask step for step, with owned models recorded in f_modelList.
		if (name == null) name = componentName;
		// オブジェクト生成
		GameObject gameObject = new GameObject(name);
		if (gameObject != null) {
			// コンポーネントの生成
			Model model = gameObject.AddComponent(componentName) as Model;
			if (model != null) {
				if (owned) {
					// タスク親子関係登録
					model.SetParent(base.gameObject);
					// タスクリストから死亡しているタスクを削除
					f_modelList.RemoveAll(delegate(Model e) {
						return (e == null);
					});
					// タスクリストに追加
					f_modelList.Add(model);
				}
				return model;
			}
		}
		return null;
	}
	// モデルの削除(名前指定)
	protected void RemoveModelByName(string name) {
		// タスクリストから死亡しているタスクを削除
		f_modelList.RemoveAll(delegate(Model e) {
			return (e == null);
		});
		// タスクリストの中で指定した名前を持つタスクを終了
		foreach (Model e in f_modelList) {
			if (e.GetName() == name) {
				e.Exit();
			}
		}
	}
	// モデル削除(全て)
	protected void RemoveAllModel() {
		// モデルリストから死亡しているモデルを削除
		f_modelList.RemoveAll(delegate(Model e) {
			return (e == null);
		});
		// モデルリストの中の全てのモデルを終了
		foreach (Model e in f_modelList) {
			e.Exit();
		}
		f_modelList.Clear();
	}
	// モデルの存在確認
	protected static bool ExistsModel(string name) {
		return ExistsObject(name);
	}
	// モデルの検索
	protected static Model GetModel(string name) {
		GameObject gameObject = GameObject.Find(name);
		if (gameObject != null) {
			Model model = gameObject.GetComponent<Model>();
			if (model != null) {
				return model;
			}
		}
		return null;
	}

	/**
	 * メニュースプライト処理
	 */
	// メニュースプライトタスクの生成(コンポーネント名称、呼び出し名称=コンポーネント名称)
	protected virtual MenuSprite AddMenuSprite(string componentName, string name = null, bool owned = true) {
		if (name == null) name = componentName;
		// オブジェクト生成
		GameObject gameObject = new GameObject(name);
		if (gameObject != null) {
			// コンポーネントの生成
			MenuSprite menuSprite = gameObject.AddComponent(componentName) as MenuSprite;
			if (menuSprite != null) {
				// タスク親子関係登録
				GameObject parent = GameObject.Find("Panel");
				menuSprite.SetParent(parent);
				// The scale is reset to 1 after reparenting, so the sprite takes the Panel's scale
				// unchanged.
				menuSprite.transform.localScale = new Vector3(1, 1, 1);

				// The menu sprite is listed even when owned is false, so RemoveAllMenuSprite ends
				// every menu sprite this task created.
				f_menuSpriteList.RemoveAll(delegate(MenuSprite e) {
					return (e == null);
				});
				f_menuSpriteList.Add(menuSprite);
				if (owned) {
					// タスク親子関係登録
					menuSprite.SetParent(parent);
					// タスクリストから死亡しているタスクを削除
					f_menuSpriteList.RemoveAll(delegate(MenuSprite e) {
						return (e == null);
					});
					// タスクリストに追加
					f_menuSpriteList.Add(menuSprite);
				}
				return menuSprite;
			}
		}
		return null;
	}
	// メニュースプライトの削除(名前指定)
	protected void RemoveMenuSpriteByName(string name) {
		// タスクリストから死亡しているタスクを削除
		f_menuSpriteList.RemoveAll(delegate(MenuSprite e) {
			return (e == null);
		});
		// タスクリストの中で指定した名前を持つタスクを終了
		foreach (MenuSprite e in f_menuSpriteList) {
			if (e.GetName() == name) {
				e.Exit();
			}
		}
	}
	// メニュースプライト削除(全て)
	protected void RemoveAllMenuSprite() {
		// スプライトリストから死亡しているスプライトを削除
		f_menuSpriteList.RemoveAll(delegate(MenuSprite e) {
			return (e == null);
		});
		// スプライトリストの中の全てのスプライトを終了
		foreach (MenuSprite e in f_menuSpriteList) {
			e.Exit();
		}
		f_menuSpriteList.Clear();
	}
	// メニュースプライトの存在確認
	protected static bool ExistsMenuSprite(string name) {
		return ExistsObject(name);
	}
	// メニュースプライトの検索
	protected static MenuSprite GetMenuSprite(string name) {
		GameObject gameObject = GameObject.Find(name);
		if (gameObject != null) {
			MenuSprite menuSprite = gameObject.GetComponent<MenuSprite>();
			if (menuSprite != null) {
				return menuSprite;
			}
		}
		return null;
	}
	/**
	 * 文字スプライト処理
	 */
	// テキストの生成(コンポーネント名称、呼び出し名称=コンポーネント名称)
	protected virtual Text AddText(string componentName, string name = null, bool owned = true) {
		// Follows AddTask step for step, with owned texts recorded in f_textList.
		if (name == null) name = componentName;
		// オブジェクト生成
		GameObject gameObject = new GameObject(name);
		if (gameObject != null) {
			// コンポーネントの生成
			Text text = gameObject.AddComponent(componentName) as Text;
			if (text != null) {
				if (owned) {
					// タスク親子関係登録
					text.SetParent(base.gameObject);
					// タスクリストから死亡しているタスクを削除
					f_textList.RemoveAll(delegate(Text e) {
						return (e == null);
					});
					// タスクリストに追加
					f_textList.Add(text);
				}
				return text;
			}
		}
		return null;
	}
	// テキスト削除(全て)
	protected void RemoveAllText() {
		// テキストリストから死亡しているテキストを削除
		f_textList.RemoveAll(delegate(Text e) {
			return (e == null);
		});
		// テキストリストの中の全てのテキストを終了
		foreach (Text e in f_textList) {
			e.Exit();
		}
		f_textList.Clear();
	}
	// テキスト削除(名前指定)
	protected void RemoveTextByName(string name) {
		// テキストリストから死亡しているテキストを削除
		f_textList.RemoveAll(delegate(Text e) {
			return (e == null);
		});
		// テキストリストの中で指定した名前を持つテキストを終了
		foreach (Text e in f_textList) {
			if (e.GetName() == name) {
				e.Exit();
			}
		}
	}
	// テキストの存在確認
	protected static bool ExistsText(string name) {
		return ExistsObject(name);
	}
	// テキストの検索
	protected static Text GetText(string name) {
		GameObject gameObject = GameObject.Find(name);
		if (gameObject != null) {
			Text text = gameObject.GetComponent<Text>();
			if (text != null) {
				return text;
			}
		}
		return null;
	}
	/**
	 * オブジェクト処理
	 */
	protected static bool ExistsObject(string name) {
		// True only for active objects, since GameObject.Find skips inactive ones.
		return (GameObject.Find(name) != null) ? true : false;
	}
	// 終了
	public void Exit(int exitCode = -1) {
		// The code is stored before anything ends, so GetExitCode returns it at once. A second
		// Exit overwrites it and runs the child removal again.
		SetExitCode(exitCode);
		f_exited = true;
		// Children end in this order: tasks, sprites, models, texts, menu sprites.
		RemoveAllTask();
		RemoveAllSprite();
		RemoveAllModel();
		RemoveAllText();
		RemoveAllMenuSprite();
	}
	// 終了中
	public bool IsExited() {
		return f_exited;
	}
	// 終了コード設定
	public void SetExitCode(int exitCode) {
		f_exitCode = exitCode;
	}
	// 終了コード取得
	public int GetExitCode() {
		return f_exitCode;
	}
	// 状態設定
	protected void SetPhase(int phase) {
		// Only a real change resets the timer. For example, with phase 1 and phaseTime 40, setting
		// 1 keeps 40, while setting 2 drops it to 0.
		if (f_phase != phase) {
			f_phase = phase;
			SetPhaseTime(0);
		}
	}
	// 状態取得
	protected int GetPhase() {
		return f_phase;
	}
	protected int phase {
		get { return GetPhase(); }
		set { SetPhase(value); }
	}
	// 状態起動時間設定
	protected void SetPhaseTime(int phaseTime) {
		f_phaseTime = phaseTime;
		// This also disarms this frame's increment. If SetPhase(2) runs after OnUpdate in frame N,
		// phaseTime stays 0 through that late update, reads 0 in frame N+1, and becomes 1 after
		// N+1's late update.
		f_phaseTimeUpdatable = false;
	}
	// 状態起動時間取得
	protected int GetPhaseTime() {
		return f_phaseTime;
	}
	protected int phaseTime {
		get { return GetPhaseTime(); }
	}
	// 生存時間取得
	protected int GetAliveTime() {
		return f_aliveTime;
	}
	protected int aliveTime {
		get { return GetAliveTime(); }
	}
	// 未使用データのアンロード
	protected static void UnloadUnunsedAssets() {
		// Unity performs the unload asynchronously, so this returns without waiting for it to
		// finish.
		Resources.UnloadUnusedAssets();
	}
}
