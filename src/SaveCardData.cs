///////////////////////////////////////////////////////////////////////////////
/// One owned card in SaveSystemDataEntity.cardDataList.
///////////////////////////////////////////////////////////////////////////////
public class SaveCardData {
	/// <summary>
	/// id is numeric text ("000"); Work parses it with int.Parse. max is the count, 0..99.
	/// </summary>
	public string			id;
	public int				max;
	public bool				newCard;		// Not yet seen in the collection.
}
