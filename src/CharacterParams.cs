///////////////////////////////////////////////////////////////////////////////
/// キャラクターのパラメータクラス.<br>
/// character_params.txt のパラメータ.
///////////////////////////////////////////////////////////////////////////////
public class CharacterParams {

	// 保存ライブラリにデータを保存するときに使用
	public string				id;
	public string				name;
	/// <summary>
	/// Work groups characters by this value: GetCharacterTypeMax counts changes of type below 999
	/// in list order, and GetCharacterType reads it by id.
	/// </summary>
	public int			 		type;
	public float	 			size;
	public string[]				skillNames;
	public string				unlockConditions;
	public string				skillExplanation;

}
