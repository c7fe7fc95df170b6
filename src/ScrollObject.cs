/*
 * Builds one scrolling map block: a base model with a ground, optional left and right walls, a
 * roof and an extra model parented to it, plus gimmicks placed on a grid of layout cells. Create
 * takes a ground id and a layout, loads the ground at once, positions the other parts and spawns
 * the gimmicks. OnUpdate, in the create phase, then loads each still-missing part, one per frame,
 * before switching to the active phase. Models come from Work.mapPool when it yields an object and
 * go back to it through ResetModel, on DeleteGimmickAll and on destroy; f_poolUsed and
 * f_createdModel record per slot which path was taken.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollObject : Task {

	/// <summary>
	/// Slot indexes into f_models, f_poolUsed and f_createdModel; MODEL_MAX sizes all three arrays,
	/// so a new slot needs a constant below MODEL_MAX and MODEL_MAX raised to match.
	/// </summary>
	const int MODEL_BASE = 0;
	const int MODEL_GROUND = 1;
	const int MODEL_LEFT = 2;
	const int MODEL_RIGHT = 3;
	const int MODEL_ROOF = 4;
	const int MODEL_OTHER = 5;
	const int MODEL_MAX = 6;

	/// <summary>
	/// Creation runs until every named part is loaded, then the block stays in the active phase,
	/// where _Active does nothing.
	/// </summary>
	const int PHASE_CREATE = 0;
	const int PHASE_ACTIVE = 1;

	protected Transform f_rootTransform;
	/// <summary>
	/// Also the height of the gimmick layout rectangle in Create and, through GetObjectSize, the
	/// spacing TranslateScroller leaves between consecutive blocks.
	/// </summary>
	private float f_objectSize = 7.6f; //床の高さ
	private Model[] f_models;
	private List< Gimmick > f_gimmickList;
	private List< GimmickParams.GimmickInfo > f_gimmickInfoList;
	private string f_groundId = string.Empty;
	private string f_gimmickLayoutId = string.Empty;
	private int f_entryGroup;
	/// <summary>
	/// Per slot, f_poolUsed is true when the model came from Work.mapPool and must be returned to
	/// it, and f_createdModel is true once CreateModel ran for the slot, whether the model was
	/// pooled or loaded by name.
	/// </summary>
	private bool[] f_poolUsed;
	private bool[] f_createdModel;
	/// <summary>
	/// Stays null until Create runs, which keeps _Create idle.
	/// </summary>
	private GroundParams f_groundParams;

	public ScrollObject()
	{
	}

	public override void OnAwake()
	{
		base.OnAwake();
		f_poolUsed = new bool[MODEL_MAX];
		f_createdModel = new bool[MODEL_MAX];
		f_models = new Model[MODEL_MAX];
		// Six Model children are added up front, one per slot, and filled later by CreateModel;
		// slot 0 is never given a model and serves as the parent of all the others.
		for(int i=0;i<MODEL_MAX;i++) f_models[i] = AddModel("Model","model",true);	//下地、左右、屋根、その他共用
		f_gimmickList = new List<Gimmick>();
		// The root is the base model, so Get/SetRootLocalPosition move the whole block, because
		// Create parents every part and gimmick to it.
		f_rootTransform = f_models[0].transform;
	}

	public override void OnStart()
	{
		base.OnStart();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		// ResetModel only acts on slots whose pool flag is still set, so this does nothing for
		// models DeleteGimmickAll already returned.
		for(int i=0;i<MODEL_MAX;i++) {
			ResetModel(i);
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		switch(GetPhase()) {
		case PHASE_CREATE:
			_Create();
			break;
		case PHASE_ACTIVE:
			_Active();
			break;
		}
	}

	/// <summary>
	/// Loads at most one part per call, in the order ground, left, right, roof, other, and returns
	/// right after it, spreading the loading over frames; a part with an empty name is skipped.
	/// Only when none is left does it switch to the active phase. The ground is normally already
	/// created by Create, so its flag makes this branch pass.
	/// </summary>
	private void _Create()
	{
		if(f_groundParams == null) return;
		if(f_groundParams.groundName != string.Empty) {
			if(!f_createdModel[MODEL_GROUND]) {
				CreateModel(MODEL_GROUND,f_groundParams.groundName);
				f_models[MODEL_GROUND].SetPosition(0.0f,0.0f,0.0f);
				f_models[MODEL_GROUND].SetRotation(0.0f,0.0f,0.0f);
				return;
			}
		}
		if(f_groundParams.leftWallName != string.Empty) {
			if(!f_createdModel[MODEL_LEFT]) {
				CreateModel(MODEL_LEFT,f_groundParams.leftWallName);
				// The model object sits at zero inside its slot, so the wall keeps the slot
				// position Create set, leftPoint on x.
				f_models[MODEL_LEFT].GetModelObject().transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				f_models[MODEL_LEFT].GetModelObject().transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
				return;
			}
		}
		if(f_groundParams.rightWallName != string.Empty) {
			if(!f_createdModel[MODEL_RIGHT]) {
				CreateModel(MODEL_RIGHT,f_groundParams.rightWallName);
				f_models[MODEL_RIGHT].GetModelObject().transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				f_models[MODEL_RIGHT].GetModelObject().transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
				return;
			}
		}
		if(f_groundParams.roofName != string.Empty) {
			if(!f_createdModel[MODEL_ROOF]) {
				CreateModel(MODEL_ROOF,f_groundParams.roofName);
				f_models[MODEL_ROOF].GetModelObject().transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				f_models[MODEL_ROOF].GetModelObject().transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
				return;
			}
		}
		if(f_groundParams.otherName != string.Empty) {
			if(!f_createdModel[MODEL_OTHER]) {
				Debug.Log("otherModel = "+f_groundParams.otherName);
				CreateModel(MODEL_OTHER,f_groundParams.otherName);
				f_models[MODEL_OTHER].GetModelObject().transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				f_models[MODEL_OTHER].GetModelObject().transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
				return;
			}
		}
		SetPhase(PHASE_ACTIVE);
	}

	private void _Active()
	{
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="entryGroup">Entry group.</param>
	public void Create(string groundId,GimmickLayoutInfo gimmickLayoutInfo,int entryGroup)
	{
		// Work.GetGroundParam must return parameters for this id, because their fields are read
		// right away.
		f_groundId = groundId;
		f_gimmickLayoutId = gimmickLayoutInfo.id;
		f_entryGroup = entryGroup;

		f_groundParams = Work.GetGroundParam(groundId);

		// The layout spans leftPoint to rightPoint on x and y 3.8 down to 3.8 - 7.6 = -3.8, so
		// rows are centred on zero height.
		Rect gimmickLayoutRect = new Rect( f_groundParams.leftPoint , 3.8f , f_groundParams.rightPoint-f_groundParams.leftPoint , f_objectSize );

		f_models[MODEL_BASE].SetPosition(0.0f,0.0f,0.0f);
		f_models[MODEL_BASE].SetRotation(0.0f,0.0f,0.0f);

		// The ground is loaded immediately, unlike the other parts, which _Create loads one per
		// frame later.
		CreateModel(MODEL_GROUND,f_groundParams.groundName);
		f_models[MODEL_GROUND].SetPosition(0f , 0f , 0f );
		f_models[MODEL_GROUND].SetRotation(0f,0f,0f);
		f_models[MODEL_GROUND].SetParent(f_models[MODEL_BASE].GetGameObject());

		// Walls, roof and the extra part only get a name, position and parent here when named;
		// _Create fills in their models afterwards, keeping these positions.
		if(f_groundParams.leftWallName != string.Empty) {
			f_models[MODEL_LEFT].name = "left";
			f_models[MODEL_LEFT].SetPosition( f_groundParams.leftPoint , 0f , 0f );
			f_models[MODEL_LEFT].SetRotation(0f,0f,0f);
			f_models[MODEL_LEFT].SetParent(f_models[MODEL_BASE].GetGameObject());
		}
		
		if(f_groundParams.rightWallName != string.Empty) {
			f_models[MODEL_RIGHT].name = "right";
			f_models[MODEL_RIGHT].SetPosition( f_groundParams.rightPoint , 0f , 0f );
			f_models[MODEL_RIGHT].SetRotation(0f,0f,0f);
			f_models[MODEL_RIGHT].SetParent(f_models[MODEL_BASE].GetGameObject());
		}

		if(f_groundParams.roofName != string.Empty) {
			f_models[MODEL_ROOF].name = "roof";
			f_models[MODEL_ROOF].SetPosition( 0f , 0f , 0f );
			f_models[MODEL_ROOF].SetRotation(0f,0f,0f);
			f_models[MODEL_ROOF].SetParent(f_models[MODEL_BASE].GetGameObject());
		}

		if(f_groundParams.otherName != string.Empty) {
			f_models[MODEL_OTHER].name = "other";
			// The extra part is the only one offset along z, by otherPoint.
			f_models[MODEL_OTHER].SetPosition( 0f , 0f , f_groundParams.otherPoint );
			f_models[MODEL_OTHER].SetRotation(0f,0f,0f);
			f_models[MODEL_OTHER].SetParent(f_models[MODEL_BASE].GetGameObject());
		}

		for(int iRow=0;iRow<ConstParams.GIMMICK_LAYOUT_ROW_MAX;iRow++){
			for(int iCell=0;iCell<ConstParams.GIMMICK_LAYOUT_CELL_MAX;iCell++){
				// Cells are stored row by row, index = iRow * GIMMICK_LAYOUT_CELL_MAX + iCell, and
				// the group array uses the same index; an empty id leaves the cell free.
				string gimmickId = gimmickLayoutInfo.cell[(iRow * ConstParams.GIMMICK_LAYOUT_CELL_MAX) + iCell];
				if(gimmickId != string.Empty){
					// Each gimmick sits at its cell centre. For example, with leftPoint -5,
					// rightPoint 5 and 5 cells a row, a cell is 2 wide and cell 1 lands at -5 + 1
					// + 2 = -2; rows step downward from y 3.8 by height / GIMMICK_LAYOUT_ROW_MAX,
					// starting half a row below.
					float gimmickPosX = gimmickLayoutRect.x + (((gimmickLayoutRect.width / ConstParams.GIMMICK_LAYOUT_CELL_MAX) / 2) + (gimmickLayoutRect.width / ConstParams.GIMMICK_LAYOUT_CELL_MAX) * iCell);
					float gimmickPosY = gimmickLayoutRect.y - ((gimmickLayoutRect.height / ConstParams.GIMMICK_LAYOUT_ROW_MAX) / 2) - ((gimmickLayoutRect.height / ConstParams.GIMMICK_LAYOUT_ROW_MAX) * iRow);
					Gimmick.Group group = gimmickLayoutInfo.group[(iRow * ConstParams.GIMMICK_LAYOUT_CELL_MAX) + iCell];
					Gimmick gimmick = null;
					// The id string is parsed as an integer here and again for gimmick.Create, so
					// a non-numeric id throws.
					GimmickParams.GimmickInfo gimmickInfo = Work.gimmickParams.GetGimmickInfo(int.Parse(gimmickId));

					// The info index picks which gimmick task type to add; any index not listed
					// gets the plain Gimmick task.
					switch(gimmickInfo.index) {
					case 1010:
					case 1011:
					case 1012:
					case 1013:
					case 1014:
						gimmick = AddTask("GimmickBoard","gimmickBoard",true) as GimmickBoard;
						break;
					case 1050:
					case 1051:
						gimmick = AddTask("GimmickBoardFloat","gimmickBoardFloat",true) as GimmickBoardFloat;
						break;
					case 1060:
					case 1061:
						gimmick = AddTask("GimmickCycle","gimmickCycle",true) as GimmickCycle;
						break;
					case 1070:
					case 1071:
					case 1072:
						gimmick = AddTask("GimmickBench","gimmickBench",true) as GimmickBench;
						break;
					case 1080:
					case 1081:
					case 1082:
					case 1083:
					case 1084:
					case 1085:
					case 1086:
					case 1087:
						gimmick = AddTask("GimmickUnderConstruction","gimmickUnderConstruction",true) as GimmickUnderConstruction;
						break;
					case 2000:
					case 2010:
						gimmick = AddTask("GimmickFishmonger","gimmickFishmonger",true) as GimmickFishmonger;
						break;
					case 2020:
						gimmick = AddTask("GimmickLion","gimmickLion",true) as GimmickLion;
						break;
					case 2030:
					case 2031:
					case 2032:
						gimmick = AddTask("GimmickCatBall","gimmickCatBall",true) as GimmickCatBall;
						break;
					case 3000:
					case 3010:
					case 3011:
					case 3012:
					case 3020:
					case 3021:
					case 3022:
					case 3030:
					case 3031:
					case 3032:
					case 3040:
					case 3041:
					case 3042:
					case 3100:
					case 3101:
					case 3102:
					case 3200:
					case 3210:
					case 3220:
					case 3230:
						gimmick = AddTask("GimmickLostArticle","gimmickLostArticle",true) as GimmickLostArticle;
						break;
					default:
						gimmick = AddTask("Gimmick","gimmick",true) as Gimmick;
						break;
					}

					// Parenting to the base model makes the gimmick move with the block; the
					// layout group is applied only to coin-type gimmicks.
					gimmick.SetGimmickId(gimmickId);
					gimmick.SetParent(f_models[MODEL_BASE].GetGameObject());
					gimmick.Create(int.Parse(gimmickId),gimmickPosX,gimmickPosY,iRow);
					gimmick.SetEntryGroup(entryGroup);
					if(IdManager.GetGimmickType(gimmickInfo.index) == IdManager.GimmickType.Coin){
						gimmick.SetGroup(group);
					}
					// Kept so DeleteGimmickAll can release each gimmick object.
					f_gimmickList.Add(gimmick);
				}
			}
		}
	}

	/// <summary>
	/// オブジェクト内にあるギミックを全て削除します
	/// </summary>
	public void DeleteGimmickAll()
	{
		// Releases the object of each gimmick added by Create, skipping null entries, then returns
		// the pooled models to Work.mapPool.
		int count = f_gimmickList.Count;
		for( int i=0,l=count;i<l;i++)
		{
			if(f_gimmickList[i] != null)
			{
				f_gimmickList[i].ReleaseGimmickObject();
			}
		}
		for(int i=0;i<MODEL_MAX;i++) {
			ResetModel(i);
		}
	}

	public Vector3 GetRootLocalPosition()
	{
		return f_rootTransform.localPosition;
	}
	
	public void SetRootLocalPosition(Vector3 position)
	{
		f_rootTransform.localPosition = position;
	}
	
	public Vector3 GetRootGlobalPosition()
	{
		return f_rootTransform.position;
	}

	/// <summary>
	/// ギミック配置高さ
	/// </summary>
	/// <returns>The object size.</returns>
	public float GetObjectSize()
	{
		return f_objectSize;
	}

	/// <summary>
	/// オブジェクトの角度を変更する
	/// </summary>
	/// <param name="addAngle">Add angle.</param>
	public float AddAngle(float addAngle)
	{
		// Subtracts addAngle from the x rotation of this component's own transform and wraps once
		// into the 0 to 360 range, so 10 minus 30 gives -20, stored as 340. Y and z rotation are
		// reset to zero, and the new angle is returned.
		float angle = transform.localRotation.eulerAngles.x - addAngle;
		
		if(angle > 360.0f){
			angle -= 360.0f;
		}
		
		if(angle < 0.0f){
			angle += 360.0f;
		}
		
		transform.localRotation = Quaternion.Euler(angle,0.0f,0.0f);
		
		return angle;
	}

	private void CreateModel(int index,string name)
	{
		// Left and right walls each share one pooled object fetched by a fixed key, and each
		// child's MeshFilter gets the mesh for the requested name from Work.leftWallMeshList or
		// Work.rightWallMeshList, the listed names mapping in order to indexes 0 to 14; a name not
		// listed leaves the meshes as they were. Other slots fetch the pool by their own name.
		if(Work.mapPool != null) {
			if(index == MODEL_LEFT || index == MODEL_RIGHT) {
				GameObject poolObject = Work.mapPool.GetObject(index == MODEL_LEFT ? "map_200000" : "map_300000");
				if(poolObject != null) {
					foreach(Transform child in poolObject.transform){
						MeshFilter filter = child.gameObject.GetComponent<MeshFilter>();
						switch(name) {
						case "map_200000":
							filter.sharedMesh = Work.leftWallMeshList[0];
							break;
						case "map_200001":
							filter.sharedMesh = Work.leftWallMeshList[1];
							break;
						case "map_200002":
							filter.sharedMesh = Work.leftWallMeshList[2];
							break;
						case "map_200003":
							filter.sharedMesh = Work.leftWallMeshList[3];
							break;
						case "map_200004":
							filter.sharedMesh = Work.leftWallMeshList[4];
							break;
						case "map_200005":
							filter.sharedMesh = Work.leftWallMeshList[5];
							break;
						case "map_200006":
							filter.sharedMesh = Work.leftWallMeshList[6];
							break;
						case "map_200007":
							filter.sharedMesh = Work.leftWallMeshList[7];
							break;
						case "map_200008":
							filter.sharedMesh = Work.leftWallMeshList[8];
							break;
						case "map_200009":
							filter.sharedMesh = Work.leftWallMeshList[9];
							break;
						case "map_200010":
							filter.sharedMesh = Work.leftWallMeshList[10];
							break;
						case "map_200080":
							filter.sharedMesh = Work.leftWallMeshList[11];
							break;
						case "map_200081":
							filter.sharedMesh = Work.leftWallMeshList[12];
							break;
						case "map_200082":
							filter.sharedMesh = Work.leftWallMeshList[13];
							break;
						case "map_200100":
							filter.sharedMesh = Work.leftWallMeshList[14];
							break;
						case "map_300000":
							filter.sharedMesh = Work.rightWallMeshList[0];
							break;
						case "map_300001":
							filter.sharedMesh = Work.rightWallMeshList[1];
							break;
						case "map_300002":
							filter.sharedMesh = Work.rightWallMeshList[2];
							break;
						case "map_300003":
							filter.sharedMesh = Work.rightWallMeshList[3];
							break;
						case "map_300004":
							filter.sharedMesh = Work.rightWallMeshList[4];
							break;
						case "map_300005":
							filter.sharedMesh = Work.rightWallMeshList[5];
							break;
						case "map_300006":
							filter.sharedMesh = Work.rightWallMeshList[6];
							break;
						case "map_300007":
							filter.sharedMesh = Work.rightWallMeshList[7];
							break;
						case "map_300008":
							filter.sharedMesh = Work.rightWallMeshList[8];
							break;
						case "map_300009":
							filter.sharedMesh = Work.rightWallMeshList[9];
							break;
						case "map_300010":
							filter.sharedMesh = Work.rightWallMeshList[10];
							break;
						case "map_300080":
							filter.sharedMesh = Work.rightWallMeshList[11];
							break;
						case "map_300081":
							filter.sharedMesh = Work.rightWallMeshList[12];
							break;
						case "map_300082":
							filter.sharedMesh = Work.rightWallMeshList[13];
							break;
						case "map_300100":
							filter.sharedMesh = Work.rightWallMeshList[14];
							break;
						}
					}
					f_models[index].SetModel(poolObject);
					f_poolUsed[index] = true;
					f_createdModel[index] = true;
					return;
				}
			} else {
				GameObject poolObject = Work.mapPool.GetObject(name);
				if(poolObject != null) {
					f_models[index].SetModel(poolObject);
					f_poolUsed[index] = true;
					f_createdModel[index] = true;
					return;
				}
			}
		}
		// Reached when there is no pool or it returned nothing; the model is loaded by name and
		// marked unpooled, so ResetModel will not hand it to the pool.
		f_models[index].SetModel(name,null);
		f_poolUsed[index] = false;
		f_createdModel[index] = true;
	}

	private void ResetModel(int index)
	{
		// Only pooled models go back to Work.mapPool, and clearing the flag stops a second call
		// from returning the same object again.
		if(f_poolUsed[index]) {
			if(Work.mapPool != null) {
				GameObject go = f_models[index].GetModelObject();
				if(go != null) {
					Work.mapPool.ResetObject(go);
				}
			}
			f_poolUsed[index] = false;
		}
	}
}
