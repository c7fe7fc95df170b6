/*
 * Keeps a main character plus a pool of reusable followers, and places active followers in a
 * triangular formation behind the main character. Create must run first. It puts the main
 * character at index 0 of the active list and fills a pool of disabled small characters.
 * AddCharacter and RemoveCharacter move characters between the pool and the active list, then
 * recompute every follower's formation target. Forces act on the main character only, while jumps
 * and relative moves reach followers as queued actions whose value grows with their formation row.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class CharacterGroup : Task
{
    #region PRIVATE FIELD

    /// <summary>
    /// Number of formation rows searched. Row i holds i+1 characters, so rows 0 to 5 cover
    /// character numbers 0 through 20, and higher numbers fall outside every row.
    /// </summary>
    private const int ORDER_NO_MAX = 6;

    /// <summary>
    /// Active members in formation order; Create puts the main character at index 0, and the
    /// follower loops start at 1.
    /// </summary>
    private List<Character> f_characters = new List<Character>();

    /// <summary>
    /// Pooled characters. Removed members are appended back here, and AddCharacter takes the first
    /// disabled entry.
    /// </summary>
    private List<Character> f_charactersPool = new List<Character>();

    /// <summary>
    /// Colliders of the main character and every pooled character, gathered once in Create and
    /// passed to each of them.
    /// </summary>
    private List<SphereCollider> f_colliders = new List<SphereCollider>();

    #endregion

    #region PUBLIC METHOD

    /// <summary>
    /// オーバーライド関数。
    /// </summary>
    public override void OnAwake()
    {
        base.OnAwake();

        // Starts with the mud flag cleared, so OnUpdate plays nothing until something sets it.
        Work.isOnMud = false;
    }


    /// <summary>
    /// オーバーライド関数。更新処理。
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();

        // The flag is cleared after each check, so the sound restarts only if something sets the
        // flag again before a later update. A sound already playing on channel Play2 is left
        // alone.
        if (Work.isOnMud) 
        {
            if (!soundPlayer.IsSePlaying(SoundPlayer.SeChannel.Play2))
            {
                soundPlayer.PlaySe("se_construction",0, false, SoundPlayer.SeChannel.Play2);
            }

            Work.isOnMud = false;
        }
    }


    /// <summary>
    /// キャラクターグループを生成する関数
    /// </summary>
    /// <param name="mainCharacterId">キャラクターID</param>
    public void Create(string mainCharacterId)
    {
        // The main character is added first so that it lands at index 0, which every other method
        // treats as the leader.
        f_characters.Add(AddTask("Character", "character", true) as Character);
        int characterType = Work.GetCharacterType(mainCharacterId);
        f_characters[0].Create(Character.TextureSize.Large, mainCharacterId, Work.GetCharacterLevel(characterType));
        f_colliders.Add(f_characters[0].GetCollider());

        // The pool holds eight more characters than CHARACTER_MAX. Each starts small with ID "000"
        // and level 1, has the main character as parent, and stays disabled until AddCharacter
        // reassigns it.
        for (int i = 0; i < ConstParams.CHARACTER_MAX + 8; i++)
        {
            f_charactersPool.Add(AddTask("Character", "character", true) as Character);
            f_charactersPool[i].Create(Character.TextureSize.Small, "000", 1);
            f_charactersPool[i].SetParentCharacter( f_characters[0]);
            f_charactersPool[i].Disable();
            f_colliders.Add(f_charactersPool[i].GetCollider());
        }

        // 先頭以外のキャラの地形との当たり判定をなくす
        foreach(Character character in f_characters)
        {
            // The collider list is complete only after the pool loop, so the ignore lists are set
            // here rather than as each character is created. Each character receives the whole
            // list, including its own collider.
            character.SetIgnoreCollisions(f_colliders);
        }

        // プールの当たり判定もなくす
        foreach (Character character in f_charactersPool)
        {
            character.SetIgnoreCollisions(f_colliders);
        }
    }

    /// <summary>
    /// キャラクターを新規追加する関数
    /// </summary>
    /// <param name="characterId">キャラID</param>
    /// <returns>キャラ</returns>
    public Character AddCharacter(string characterId)
    {
        // Returns null when the group already holds CHARACTER_MAX members or when no pooled
        // character is disabled. Otherwise the first disabled pool entry gets the new ID and is
        // enabled.
        if(f_characters.Count < ConstParams.CHARACTER_MAX)
        {
            foreach (Character character in f_charactersPool)
            {
                if (!character.IsEnabled())
                {
                    character.Change(characterId);
                    character.Enable();
                    // Removing from the pool inside the foreach works only because the method
                    // returns right after. Continuing the loop would make the enumerator throw
                    // InvalidOperationException.
                    f_charactersPool.Remove(character);
                    f_characters.Add(character);
                    UpdatePositionDestination();
                    return character;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// キャラを削除する関数
    /// </summary>
    /// <param name="character">キャラ</param>
    public void RemoveCharacter(Character character,bool disable = true)
    {
        // With disable false, the character keeps its current state but still goes back to the
        // pool. The formation is then recomputed for the remaining followers.
        if (disable)
        {
            character.Disable();
        }
        f_characters.Remove(character);
        f_charactersPool.Add(character);
        UpdatePositionDestination();
    }

    /// <summary>
    /// メインキャラ以外を全部削除
    /// </summary>
    public void RemoveCharacterAll()
    {
        int numCharacters = f_characters.Count;
        // Always reads index 1, because each removal shifts the next follower into that slot.
        // Count minus one passes leave only the main character; with 4 members that is 3 passes.
        for(int i = 1; i < numCharacters; i++)
        {
            Character character = f_characters[1];
            character.Disable();
            f_characters.Remove(character);
            f_charactersPool.Add(character);
        }
        UpdatePositionDestination();
    }

    /// <summary>
    /// 初期化関数
    /// </summary>
    public void InitPool()
    {
        // Resets and disables pooled characters only; members of the active list are untouched.
        foreach (Character character in f_charactersPool)
        {
            character.Init();
            character.Disable();
        }
    }

    /// <summary>
    /// キャラクターの目標座標を更新する関数
    /// </summary>
    private void UpdatePositionDestination()
    {
        // Starts at 1 so the main character keeps its own position. Each follower's target comes
        // from its index in the active list.
        for (int i = 1; i < f_characters.Count; i++)
        {
            Vector2 positionDestination = GetFormPosition(i);
            f_characters[i].SetPositionDestination(positionDestination.x, positionDestination.y);
        }
    }

    /// <summary>
    /// メインキャラの有効化
    /// </summary>
    public void AliveMainCharacter()
    {
        f_characters[0].Init();
        f_characters[0].Enable();
        f_characters[0].SetPose(Character.PoseType.Run);
        Vector3 pos = new Vector3(0.0f, 10.0f, 0.0f);
        RaycastHit hit;
        // Casts 100 units straight down from height 10 at the origin against layer mask 1, Unity's
        // Default layer only. The main character is placed 0.01 above the hit point, passing x, z,
        // then height. If nothing is hit, its position is left unchanged.
        if (Physics.Raycast(pos, Vector3.down, out hit, 100.0f, 1))
        {
            f_characters[0].SetPositionGlobal(hit.point.x,hit.point.z , hit.point.y + 0.01f);
        }
    }

    /// <summary>
    /// メインキャラの非表示
    /// </summary>
    public void HideMainCharacter()
    {
        f_characters[0].Hide();
    }

    /// <summary>
    /// キャラクタを取得する関数
    /// </summary>
    /// <param name="characterNo">キャラNo</param>
    /// <returns>キャラ</returns>
    public Character GetCharacter(int characterNo)
    {
        // Indexes the active list directly, so a number outside 0 to count minus one throws
        // ArgumentOutOfRangeException.
        return f_characters[characterNo];
    }
    
    /// <summary>
    /// キャラ数を取得する関数
    /// </summary>
    /// <returns>キャラ数</returns>
    public int GetNumCharacters()
    {
        return f_characters.Count;
    }


    /// <summary>
    /// フォーメーション配置のとき、キャラの番号からX座標を割り出す関数
    /// </summary>
    /// <param name="characterNo">キャラNo</param>
    /// <returns>座標</returns>
    private Vector2 GetFormPosition(int characterNo)
    {
        Vector2 position = new Vector2(0.0f, 0.0f);
        // 膨らみXのときの段数
        int orderNoX = 0;
        // 段の差分
        int diff = 1;
        // 各段のキャラ数
        int order = 0;
        // 段のキャラ数が何人に収まっているか
        int numCharaters = 0;
        // 各段一番左のキャラの番号
        int numCharaterOrigin = 0;
        // Row i spans numbers orderNoX-i to orderNoX, with orderNoX running 0, 2, 5, 9, 14, 20.
        // numCharaters is i for a full row, or the number of members after the row's first when
        // the row is short, and x is centred by it. Example with 4 members: number 1 gets (-0.5,
        // 1), number 2 gets (0.5, 1) and number 3 gets (0, 2). A number above 20 returns (0, 0).
        for (int i = 0; i < ORDER_NO_MAX; i++)
        {
            if (characterNo <= orderNoX)
            {
                numCharaterOrigin = orderNoX - (diff - 1);
                order = characterNo - numCharaterOrigin;
                numCharaters = (f_characters.Count - (numCharaterOrigin + 1)>i)? i: f_characters.Count - (numCharaterOrigin + 1);
                position.x = numCharaters * - 0.5f + order * 1.0f;
                position.y = i * 1.0f;
                break;
            }
            diff++;
            orderNoX += diff;
        }
        return position;
    }


    /// <summary>
    /// フォーメーション配置のとき、キャラの番号からこの段数を割り出す関数
    /// </summary>
    /// <param name="characterNo">キャラNo</param>
    /// <returns>何段目か</returns>
    private int GetFormOrderNo(int characterNo)
    {
        // Xが最大値のとき何段目にいるかを取得
        int orderNoX = 0;
        int diff = 1;
        // Uses the same row bounds as GetFormPosition and returns the row index: 0 for number 0, 1
        // for numbers 1 and 2, 2 for numbers 3 to 5. Numbers above 20 return -1.
        for (int i = 0; i < ORDER_NO_MAX; i++)
        {
            if (characterNo <= orderNoX)
            {
                return i;
            }
            diff++;
            orderNoX += diff;
        }
        // あり得ないパターン
        return -1;
    }


    /// <summary>
    /// ジャンプする
    /// </summary>
    public void Jump()
    {
        // Followers jump only when the main character's own jump starts. Each follower's action
        // value is its row times 3, so row 1 gets 3 and row 2 gets 6.
        bool isJump = f_characters[0].Jump();
        if(isJump)
        {
            for (int i = 1; i < f_characters.Count; i++)
            {
                // 先頭の列ずつ遅れてジャンプ
                f_characters[i].AddAction(Character.ActionType.Jump, GetFormOrderNo(i) * 3, 0, 0);
            }
        }
    }

    /// <summary>
    /// Xに力を加える
    /// </summary>
    /// <param name="x">力</param>
    public void AddForceToX(float x)
    {
        // Only the main character receives the force.
        f_characters[0].AddForceToX(x);
    }

    /// <summary>
    /// Zに力を加える
    /// </summary>
    /// <param name="power">力</param>
    public void AddForceToZ(float power)
    {
        f_characters[0].AddForceToZ(power);
    }

    /// <summary>
    /// Zに速度を加える
    /// </summary>
    /// <param name="speed">速度</param>
    public void SetVelocityToZ(float speed)
    {
        f_characters[0].SetVelocityToZ(speed);
    }


    /// <summary>
    /// 相対座標を設定する。
    /// </summary>
    /// <param name="x">座標X</param>
    /// <param name="z">座標Z</param>
    public void SetPositionRelative(float x, float z)
    {
        // The main character moves only while alive, but followers always get a Move action. Its
        // value is their row times 5, and its X is divided by 2.2, so x = 2.2 gives 1.0.
        if(f_characters[0].IsAlive())
        {
            f_characters[0].SetPositionRelative(x, z);
        }
        for (int i = 1; i < f_characters.Count; i++)
        {
            f_characters[i].AddAction(Character.ActionType.Move, GetFormOrderNo(i) * 5, x / 2.2f, 0);
        }
    }

    /// <summary>
    /// 座標を設定する。
    /// </summary>
    /// <param name="x">座標X</param>
    /// <param name="z">座標Z</param>
    public void SetPosition(float x, float z)
    {
        // Only the main character is placed; followers are not repositioned here.
        f_characters[0].SetPosition(x, z);
    }

    /// <summary>
    /// 透明度を設定する。
    /// </summary>
    /// <param name="alpha">透明度</param>
    public void SetAlpha(float alpha)
    {
        // Applies to active members only; pooled characters keep their alpha.
        for (int i = 0; i < f_characters.Count; i++)
        {
            f_characters[i].SetAlpha(alpha);
        }
    }
    #endregion
    #region INTERNAL METHOD
    public bool IsGameOver()
    {
        // The game is over exactly when the main character is no longer alive; followers are not
        // checked.
        if(!this.f_characters[0].IsAlive())
        {
            return true;
        }
        return false;
    }
    #endregion
}
