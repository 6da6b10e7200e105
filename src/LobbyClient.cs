/*
 * Drives one client slot in the lobby. Populate sets the job-success stars and the real-player
 * badge from body.character. Once the Lobby accepts the slot, Pressed makes that character
 * Top.client, plays the selected animation and fills a speech template with name, occupation and
 * liked gender, setting the sexuality sprite to match. UnSelected stops the animation and resets
 * the expression and gaze. Every method reads body.character, so it must be assigned before
 * Populate or Pressed runs.
 */
using UnityEngine;

public class LobbyClient : MonoBehaviour
{
	public Lobby lobby;
	public CharacterBody body;
	public SpeechBubble bubble;
	
	public UISprite sexualitySprite;
	public UISprite realPlayerSprite;
	public UISprite[] jobStarsSpeech;
	public UILabel vipLabel;
	
	public UISprite progressBarForegroundSprite;
	public UILabel patienceBarLabel;
	public UIProgressBar patienceProgressBar;
	public GameObject patienceGameObject;
	
	/// <summary>
	/// Holds column 16 of the occupation row, read on each accepted press; "a" stays until the
	/// first press passes lobby.Selected.
	/// </summary>
	string occupationArticle = "a";
	
	public void Populate()
	{
		FillJobStars(jobStarsSpeech);
		
		// Real avatars show the "facebook" sprite at a fixed 0.6 scale for friends and otherwise
		// the "online" sprite at its pixel-perfect size; the badge is hidden for all other
		// characters.
		if(body.character.realAvatar == true)
		{
			if(body.character.facebookFriend == true)
			{
				realPlayerSprite.spriteName = "facebook";
				realPlayerSprite.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
			}
			else
			{
				realPlayerSprite.spriteName = "online";
				realPlayerSprite.MakePixelPerfect();
			}
			
			NGUITools.SetActive(realPlayerSprite.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(realPlayerSprite.gameObject, false);
		}
	}
	
	public void Pressed()
	{
		// Nothing changes unless lobby.Selected(this) returns true.
		if(lobby.Selected(this))
		{
			Top.client = body.character;
			body.charAnim.anim.Play("characterAnim_selected");
			int articleIndex = 16;
			// occupationDictionary turns the occupation name into a row index of the occupations
			// table.
			occupationArticle = (CharacterData.occupations[(int)CharacterData.occupationDictionary[body.character.occupation]][articleIndex]);
			string lobbyClientSelectionText = ConversationData.englishText["#lobby02"] as string;
			
			// This branch uses the #lobby08 text with no placeholder replacement and always shows
			// the both-gender sprite.
			if(body.character.IsKittyPowers() == true)
			{
				lobbyClientSelectionText = ConversationData.englishText["#lobby08"] as string;
				
				sexualitySprite.spriteName = "both_gender";
			}
			else
			{				
				// Facebook friends are named with customFirstName and everyone else with
				// firstName.
				if(body.character.facebookFriend == true)
				{
					lobbyClientSelectionText = lobbyClientSelectionText.Replace("@ClientFirstName", body.character.customFirstName);
				}
				else
				{
					lobbyClientSelectionText = lobbyClientSelectionText.Replace("@ClientFirstName", body.character.firstName);
				}
				
				// The article and occupation are joined by one space, e.g. "a" and "Chef" give "a
				// Chef".
				lobbyClientSelectionText = lobbyClientSelectionText.Replace("@ClientOccupation", occupationArticle + " " + body.character.occupation );
				// Any likesText other than "Men" or "Women" gets the #lobby05 phrase and the
				// both-gender sprite.
				if(body.character.likesText == "Men")
				{
					lobbyClientSelectionText = lobbyClientSelectionText.Replace("@ClientInterestedIn", ConversationData.englishText["#lobby03"] as string);
					
					sexualitySprite.spriteName = "male";
				}
				else if(body.character.likesText == "Women")
				{
					lobbyClientSelectionText = lobbyClientSelectionText.Replace("@ClientInterestedIn", ConversationData.englishText["#lobby04"] as string);
					
					sexualitySprite.spriteName = "female";
				}
				else
				{
					lobbyClientSelectionText = lobbyClientSelectionText.Replace("@ClientInterestedIn", ConversationData.englishText["#lobby05"] as string);
					
					sexualitySprite.spriteName = "both_gender";
				}
			}
			
			sexualitySprite.MakePixelPerfect();
			bubble.NextLine(lobbyClientSelectionText);
		}
	}
	
	public void UnSelected()
	{
		// The reset is skipped when the slot has no character.
		if(body.character != null)
		{
			body.charAnim.anim.Stop();
			body.charAnim.ChangeExpression("default player");
			body.charAnim.LookAtPlayer();	
		}
	}
	
	private void FillJobStars(UISprite[] jobStars)
	{
		// Levels 1 to 3 fill that many of the three stars and hide the VIP label; level 4 fills
		// all three and shows the label. Any other value only logs an error, so the sprites and
		// label keep their previous state, though MakePixelPerfect still runs. The array needs at
		// least three entries.
		switch(body.character.successLevel)
		{
		case 1:
			NGUITools.SetActive(vipLabel.gameObject, false);
			jobStars[0].spriteName = "star";
			jobStars[1].spriteName = "star_empty";
			jobStars[2].spriteName = "star_empty";
			break;
		case 2:
			NGUITools.SetActive(vipLabel.gameObject, false);
			jobStars[0].spriteName = "star";
			jobStars[1].spriteName = "star";
			jobStars[2].spriteName = "star_empty";
			break;
		case 3:
			NGUITools.SetActive(vipLabel.gameObject, false);
			jobStars[0].spriteName = "star";
			jobStars[1].spriteName = "star";
			jobStars[2].spriteName = "star";
			break;
		case 4:
			NGUITools.SetActive(vipLabel.gameObject, true);
			jobStars[0].spriteName = "star";
			jobStars[1].spriteName = "star";
			jobStars[2].spriteName = "star";
			break;
		default:
			Debug.LogError("error with success level");
			break;
		}
		
		jobStars[0].MakePixelPerfect();
		jobStars[1].MakePixelPerfect();
		jobStars[2].MakePixelPerfect();
	}
}
