/*
 * Makes a pickup-style gimmick that falls toward and then chases the main character, with a shadow
 * kept on the ground beneath it. On the first idle call it caches the character, finds the article
 * and shadow children of the model and widens the box collider by a factor taken from the
 * character's type params. Idle then waits until Work.spykitTime is positive and the model is
 * within 6 units of the character along z. At that point it lifts some ids and calls SetPhase(2).
 * _Play reads f_mainCharacter, so it depends on the first idle call having run.
 */
using UnityEngine;

public class GimmickLostArticle : Gimmick {
	private Character f_mainCharacter;
	private GameObject f_lostArticle;
	private GameObject f_shadow;

	protected override void _Idle()
	{
		//表示時初期化.
		if (phaseTime == 0) {
			// Cached once here and read by every _Play call.
			f_mainCharacter = Work.characterGroup.GetCharacter(0);

			//オブジェクト.
			//オブジェクトを取得.
			foreach(Transform child in f_models[0].GetModelObject().transform) {
				// If more than one child matches, the last one in transform order is kept.
				switch(child.gameObject.name) {
					case "gimmick_3010":
					case "gimmick_3011":
					case "gimmick_3012":
					case "gimmick_3013":
					case "gimmick_3014":
					case "gimmick_3020":
					case "gimmick_3021":
					case "gimmick_3022":
					case "gimmick_3023":
					case "gimmick_3024":
					case "gimmick_3030":
					case "gimmick_3031":
					case "gimmick_3032":
					case "gimmick_3033":
					case "gimmick_3034":
					case "gimmick_3040":
					case "gimmick_3041":
					case "gimmick_3042":
					case "gimmick_3043":
					case "gimmick_3044":
					case "gimmick_3100":
					case "gimmick_3101":
					case "gimmick_3102":
					case "gimmick_3200":
					case "gimmick_3210":
					case "gimmick_3220":
					case "gimmick_3230":
						f_lostArticle = child.gameObject;
						break;
					case "shadow":
						f_shadow = child.gameObject;
						break;
				}
			}

			if(f_shadow != null) {
				f_shadow.SetActive(true);
			}

			//コライダ.
			{
				CharacterTypeParams characterTypeParams = Work.characterGroup.GetCharacter(0).GetCharacterTypeParams();
				// Runs only once, so the scaling does not compound. Only x and y are scaled. For
				// example, a factor of 1.5 turns a 2 x 2 x 4 collider into 3 x 3 x 4.
				int treasureColliderRate = characterTypeParams.lostArticleSuctionRate;
				float rate = Work.PersentToRate(treasureColliderRate);
				Vector3 size = f_models[0].GetBoxCollider().size;
				f_models[0].SetBoxColliderSize(size.x*rate, size.y*rate, size.z);
			}
		}

		//スパイクの処理が終わったら落下.
		if(Work.spykitTime > 0) {
			// The z gap is absolute, so the trigger fires whether the model is ahead of the
			// character or behind it.
			if(Utility.Abs(f_models[0].GetGlobalPosition().z - f_mainCharacter.GetGlobalPosition().z) <= 6.0f) {
				// Ids ending in 1 raise the model by one unit and ids ending in 2 raise it by two.
				// Both move the article child to a local height of 40 and add 10 to the collider
				// height. Other ids go to phase 2 unchanged.
				switch(f_gimmickId) {
					case "3011":
					case "3021":
					case "3031":
					case "3041":
						f_lostArticle.transform.localPosition = new Vector3(0.0f, 40.0f, 0.0f);
						{
							Vector3 position = f_models[0].GetPosition();
							f_models[0].SetPosition(position.x, position.y+1.0f, position.z);
						}
						{
							Vector3 size = f_models[0].GetBoxCollider().size;
							f_models[0].SetBoxColliderSize(size.x, size.y+10.0f, size.z);
						}
						break;
					case "3012":
					case "3022":
					case "3032":
					case "3042":
						f_lostArticle.transform.localPosition = new Vector3(0.0f, 40.0f, 0.0f);
						{
							Vector3 position = f_models[0].GetPosition();
							f_models[0].SetPosition(position.x, position.y+2.0f, position.z);
						}
						{
							Vector3 size = f_models[0].GetBoxCollider().size;
							f_models[0].SetBoxColliderSize(size.x, size.y+10.0f, size.z);
						}
						break;
				}

				SetPhase(2);
			}
		}
	}

	protected override void _Play()
	{
		//プレイヤーとの距離とずれ幅から移動量を求める.
		Vector3 charPos = f_mainCharacter.GetGlobalPosition();
		Vector3 gimmickPos = f_models[0].GetGlobalPosition();
		// The target z is one unit past the character.
		float distance = Mathf.Max(Utility.Abs(gimmickPos.z - (charPos.z+1.0f)), 1.0f);
		// Steps per frame are the x and y gaps divided by the z gap, so both close at the same
		// rate z does. Example: 2 units sideways with 4 units to go gives 0.5 per frame. The z
		// gap is floored at one unit so a step never exceeds the remaining x or y gap.
		float xMoveRate = Utility.Abs(charPos.x - gimmickPos.x) / distance * (charPos.x > gimmickPos.x ? 1.0f : -1.0f);
		// The y target is 0.1 above the character.
		float yMoveRate = Utility.Abs(charPos.y+0.1f - gimmickPos.y) / distance * (charPos.y > gimmickPos.y ? 1.0f : -1.0f);
		// Unlike x and y, z moves a fixed 0.8 per call toward the character, whatever the
		// distance.
		float zMoveRate = 0.8f * (charPos.z > gimmickPos.z ? 1.0f : -1.0f);

		Vector3 pos = f_models[0].GetPosition();
		f_models[0].SetPosition(pos.x+xMoveRate, pos.y+yMoveRate, pos.z+zMoveRate);

		UpdateShadow();
	}

	protected override void _Kill()
	{
	}

	protected override bool CheckColliderEnabled()
	{
		bool ret = false;

		if (f_models[0] != null) {
			//指定した場所にいるかチェック.
			if (f_models[0].GetGlobalPosition().z >= -10.0f) {
				if (f_models[0].GetGlobalPosition().z <= 35.0f) {
					ret = true;
				}
			}
		}

		return ret;
	}

	private void UpdateShadow()
	{
		Vector3 position = f_models[0].GetGlobalPosition();
		float positionY = f_models[0].GetPosition().y;

		RaycastHit hit;
		// Casts up to 100 units straight down, only against layer mask 1, Unity's Default layer.
		// When nothing is hit, the shadow keeps its last placement.
		if(Physics.Raycast(position, Vector3.down, out hit, 100.0f, 1)) {
			if(f_shadow != null) {
				// The shadow sits 0.1 above the hit point to avoid sinking into the ground.
				position.y = hit.point.y + 0.1f;
				f_shadow.transform.position = position;
				// The scale shrinks as the local height grows. At y 0 it is 1.5 x 1.0; at y 2 it
				// is 1.2 x 0.8.
				f_shadow.transform.localScale = new Vector3(1.5f - positionY*0.15f, 1.0f - positionY*0.1f, 1.0f);
				Debug.DrawLine(position, hit.point, Color.red);
			}
		}
	}
}
