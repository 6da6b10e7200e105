/*
 * Holds one avatar id with its last-use time and writes or reads it as "id=time" text, formatting
 * and parsing the time with current-culture rules.
 */
using System;
using System.Text;

public class UsedAvatarInformationEntry
{

	public string id;
	public DateTime lastUsedDateTime;
	
	//constructor
	public UsedAvatarInformationEntry ()
	{
	}
	
	
	public void Export( StringBuilder sb ){
		sb.Append( id );
		sb.Append( "=");
		sb.Append( lastUsedDateTime.ToString() );
	}
	
	public void Import( string s ){
		string[] components = s.Split( '=' );
		id = components[ 0 ];
		lastUsedDateTime = DateTime.Parse( components[ 1 ] );
	}
	
}
