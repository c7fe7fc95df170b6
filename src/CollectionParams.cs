///////////////////////////////////////////////////////////////////////////////
/// コレクションのパラメータクラス.<br>
/// collection_params.txt のパラメータ.
///////////////////////////////////////////////////////////////////////////////
public class CollectionParams {

	public string				id;
	public string				name;
	public int			 		type;
	public int				 	rarity;
	public string				explanatory;
	/// <summary>
	/// Work.GetCollectionList filters on tabNo, and Work.GetCollectionCharacterID returns the id of
	/// the first record matching both tabNo and collectionNo, or null.
	/// </summary>
	public int				 	tabNo;
	public int				 	collectionNo;
	public float				probability;
	public int			 		limitStartMonth;
	public int			 		limitStartDay;
	public int			 		limitEndMonth;
	public int			 		limitEndDay;
	public int			 		limitYear;

}
