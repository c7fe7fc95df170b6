/*
 * Lion that chases the main character along x. _Idle caches the character and the hit_front,
 * hit_back and move children, hides both hit parts and starts play on the same update. Each play
 * update steps toward the character by game setting 7 without overshooting, mirrors the scale to
 * face right, and clamps x to the map limits. Kill hides the move part and shows both hit parts.
 */
using UnityEngine;

public class GimmickLion : Gimmick {
    
    public GimmickLion() {
    }

    // 待機
    override protected void _Idle() {
        // 主人公の取得
        f_mainCharacter = Work.characterGroup.GetCharacter(Character.Identify.Main);

        // 親コライダーの取得
        foreach(Transform t in f_models[MODEL_GIMMICK].GetModelObject().transform) {
            // hit_front and hit_back must exist, since both are deactivated right after the loop.
            switch(t.gameObject.name) {
            case "hit_front":
                f_frontObject = t.gameObject;
                break;

            case "hit_back":
                f_backObject = t.gameObject;
                break;

            case "move":
                f_moveObject = t.gameObject;
                break;
            }
        }
        f_frontObject.SetActiveRecursively(false);
        f_backObject.SetActiveRecursively(false);

        SetPhase(PHASE_PLAY);
    }

    // プレイ
    override protected void _Play() {

        // 主人公の座標取得
        Vector3 mainPosition = f_mainCharacter.GetGlobalPosition();

        // ライオンの座標取得
        Vector3 lionPosition = f_models[MODEL_GIMMICK].GetGlobalPosition();

        // Equal x means no move and no change of facing.
        if(mainPosition.x != lionPosition.x) {
            // For example, with speed 5, lion x 0 and character x 3, the step 5 would pass 3, so
            // it is cut to 3 and the lion lands on the character's x.
            float moveX = Work.gameSettingParamList[7] * ((mainPosition.x > lionPosition.x) ? 1F : - 1F);

            if(mainPosition.x > lionPosition.x) {
                SetDirection(Direction.Right);

                // 左右反転したいのでスケールを反転
                f_models[MODEL_GIMMICK].GetTransform().localScale = new Vector3(-1, 1, 1);

                // 主人公のX座標をオーバーして移動するなら、移動量を補正する
                if(mainPosition.x < lionPosition.x + moveX) {
                    moveX = mainPosition.x - lionPosition.x;
                }
            } else if(mainPosition.x < lionPosition.x) {
                SetDirection(Direction.Left);

                // Scale (1,1,1) is the left-facing pose; the right branch mirrors it with -1.
                f_models[MODEL_GIMMICK].GetTransform().localScale = new Vector3(1, 1, 1);

                // 主人公のX座標をオーバーして移動するなら、移動量を補正する
                if(mainPosition.x > lionPosition.x + moveX) {
                    // Mirror of the right-side cap: a step past the character is cut to the exact
                    // gap.
                    moveX = mainPosition.x - lionPosition.x;
                }
            }

            // 移動
            Vector3 position = f_models[MODEL_GIMMICK].GetPosition();
            position.x += moveX;

            // 移動制限
            if(position.x > ConstParams.MAP_LIMIT_RIGHT) {
                // The position is clamped to ConstParams.MAP_LIMIT_LEFT and MAP_LIMIT_RIGHT after
                // the step.
                position.x = ConstParams.MAP_LIMIT_RIGHT;
            } else if(position.x < ConstParams.MAP_LIMIT_LEFT) {
                position.x = ConstParams.MAP_LIMIT_LEFT;
            }

            f_models[MODEL_GIMMICK].SetPosition(position.x, position.y, position.z);
        }

    }

    // 死亡
    override protected void _Kill() {
        // Runs while phaseTime is 0: the moving art is swapped for both hit parts.
        if(phaseTime == 0) {
            f_moveObject.SetActiveRecursively(false);
            f_frontObject.SetActiveRecursively(true);
            f_backObject.SetActiveRecursively(true);
        }

    }

    Character f_mainCharacter;

    GameObject f_moveObject;
    GameObject f_frontObject;
    GameObject f_backObject;
}
