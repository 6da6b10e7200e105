using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Holds used avatar entries in insertion order and keeps at most one entry per id when filled
/// through AddEntry.
/// </summary>
public class UsedAvatarInformation
{		
	private List<UsedAvatarInformationEntry> usedAvatars = new List<UsedAvatarInformationEntry>();
	
	//constructor
	public UsedAvatarInformation ()
	{
	}
	
	//adds a new avatarEntry unless one with the same ID already exists
	public void AddEntry(UsedAvatarInformationEntry entry){

		bool foundEntry = false;
		
		// Matching is by id only, so adding an id that is already present keeps the old entry and
		// its date.
		for( int i = 0; i < usedAvatars.Count; i ++ ){
			if( usedAvatars[ i ].id == entry.id ){
				foundEntry = true;
			}
		}
		
		if( foundEntry == false){
			usedAvatars.Add( entry );
		}
	}
	
	//removes the entry from the avatar list
	public void RemoveEntry(UsedAvatarInformationEntry entry){
		// Entries are compared by reference, so a different object with the same id is not
		// removed.
		if( usedAvatars.Contains( entry ) )
		{
			usedAvatars.Remove( entry );
		}
	}
	
	//returns the avatar entry with the corresponding id, or null if it doesnt exist.
	public UsedAvatarInformationEntry GetEntry(string id){
		for( int i = 0; i < usedAvatars.Count; i ++ ){
			if( usedAvatars[ i ].id == id ){
				return usedAvatars[ i ];
			}
		}
		return null;
	}
	
	//returns true if the list contains the avatar id, false if it doesnt
	public bool ContainsID(string id){
		for( int i = 0; i < usedAvatars.Count; i ++ ){
			if( usedAvatars[ i ].id == id ){
				return true;
			}
		}
		return false;
	}
	
	public string ExportToString(){
		StringBuilder sb = new StringBuilder();
		
		// Every entry is followed by a comma, so two entries give "a=d1,b=d2," and Import skips
		// the trailing empty piece.
		for( int i = 0; i < usedAvatars.Count; i ++ ){
			usedAvatars[ i ].Export( sb );
			sb.Append( "," );
		}
		return sb.ToString();
	}
	
	public void Import( string str){
		// Import replaces the whole list and does not apply the id check of AddEntry.
		usedAvatars.Clear();
		string[] splitString = str.Split( ","[0] );
		
		for( int i = 0; i < splitString.Length; i ++ ){
			if( !string.IsNullOrEmpty( splitString[ i ] ) ){
				UsedAvatarInformationEntry entry = new UsedAvatarInformationEntry();
				entry.Import( splitString[ i ] );
				usedAvatars.Add( entry );
			}
		}
	}
}
