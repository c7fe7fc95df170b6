using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////
/// Character save data (Work.characterData).
///////////////////////////////////////////////////////////////////////////////
/// <summary>
/// Both lists are empty, not null, after new; Ci and DebugMenu fill them right away.
/// </summary>
public class SaveCharacterDataEntity {
	public bool							updated;												// Set before each save.
	public string						useChatacterId;											// Selected cat id, type*10 + slot.
	public List<CharacterDataEntity>	characterDataList	= new List<CharacterDataEntity>();	// One per cat.
	public List<CharacterLevelEntity>	characterLevelList	= new List<CharacterLevelEntity>();	// One per type.
}
