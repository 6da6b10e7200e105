/*
 * Plays a conversation one table row at a time, filling each line's text from the current client
 * and candidate. NewConversation stores the row table and the GameObject that drives it, and the
 * driver passes a row index to NextLine. NextLine picks the speaker's bubble and voice suffix,
 * plays the animation, shows the text as speech or thought, and may queue a kitty message.
 * NextButton hides the bubbles, then either asks the driver for its next line or shows the queued
 * kitty message first. State is static, and the animation calls start coroutines on instance, so
 * Awake must run before any line is played.
 */
using UnityEngine;
using System.Collections;
	
	public class MiniConvTools : MonoBehaviour {
		/// <summary>
		/// Set in Awake. ShowNextButton coroutines run on this component, and HideNextButton stops
		/// them through it.
		/// </summary>
		public static MiniConvTools instance;

		/// <summary>
		/// NextButton sends the "NextLine" message to this object with SendMessage, so the driver
		/// needs a method of that name.
		/// </summary>
		private static GameObject dialogTarget;
		
		/// <summary>
		/// Rows are indexed by the number passed to NextLine. The columns used are 0 dialog hash, 1
		/// speaker ("client" or "candidate"), 2 animation suffix, 3 "speech" or "thought", and 4
		/// kitty hash, which may be empty.
		/// </summary>
		static string[][] dialogArray;
		
		/// <summary>
		/// When false, HideAll leaves candidateBubble alone.
		/// </summary>
		public static bool candidatePresent = true;
		
		public static CharacterBody clientBody;
		public static CharacterBody candidateBody;
		public static SpeechBubble clientBubble;
		public static SpeechBubble candidateBubble;
		
		public static VocalTools vocalTools;
		
		public static UIButton nextButton;
		
		public static bool inConversation = true;
		/// <summary>
		/// Line sets this when a kitty message wins its chance roll. NextButton then shows
		/// kittyLine with kittyExpression instead of advancing, and clears the flag.
		/// </summary>
		private static bool showKittyNext = false;
		private static string kittyLine = string.Empty;
		private static string kittyExpression = string.Empty;
		
		public static string lastCandidateName = string.Empty;
		
		void Awake () {
			instance = this;
		}
		
		/// <summary>
		/// Only stores the table reference and the driver object; nothing plays until the driver
		/// calls NextLine.
		/// </summary>
		public static void NewConversation(ref string[][] dArray, GameObject dTarget) {
			inConversation = true;
			dialogArray = dArray;
			dialogTarget = dTarget;
		}
		
		public static void HideAll () {
			Top.Kitty.ForceHide(false);
			clientBubble.Hide();
			if (candidatePresent == true) {
				candidateBubble.Hide();
			}
		}
		
		
		public void NextButton () {
			
			HideAll();
			
			// With a kitty message queued, this press only shows it and clears the flag, so the
			// driver's next line plays on the following press.
			if (showKittyNext == false) {
				
				dialogTarget.SendMessage("NextLine");
				  
				} else {
				
				KittyMessageUI msgUI = KittyMessageUI.MakeHUD();
				msgUI.position = KittyMessageScreenPosition.TopCenter;
				Top.Kitty.ShowMessage(kittyLine, kittyExpression, msgUI);
				showKittyNext = false;
				  
				}
		}
		
		public static void NextLine (int lineNumber) {
			
				// Hidden at the start of every line; AnimClient or AnimCandidate brings it back
				// after the delay in ShowNextButton.
				NGUITools.SetActive(nextButton.gameObject, false);
			
				string[] dialogRow = dialogArray[lineNumber];
				
				string character = dialogRow[1];
				string thought = dialogRow[3];
				string dialogHash = dialogRow[0];
				// Column 2 holds only a suffix: a suffix S names the clip characterAnim_S.
				string animationName = "characterAnim_" + dialogRow[2];
				string kittyHash = dialogRow[4];
				
				Line(character, thought, dialogHash, animationName, kittyHash);
			
		}
		
		/// <summary>
		/// Defaults to the client's bubble and voice. A speaker that is neither "client" nor
		/// "candidate" therefore shows in the client's bubble with the client's voice suffix, and
		/// no animation or vocal is started for it.
		/// </summary>
		private static void Line (string character, string thought, string dialogHash, string animationName, string kittyHash) {
			
				SpeechBubble sb = clientBubble;
				int speechVoice = Top.client.speechVoice;
				
				if (character == "client") {
					sb = clientBubble;
					speechVoice = Top.client.speechVoice;
				} else if (character == "candidate") {
					sb = candidateBubble;
					speechVoice = Top.candidate.speechVoice;
				}
				
				// Voices 0 to 3 map to suffixes a to d, which are appended to the dialog hash to
				// select that voice's wording; for example, voice 2 turns hash H into Hc. Any
				// other voice leaves the hash unchanged.
				string spriteIndexString = string.Empty;
				//client lingo
				if (speechVoice == 0) {
					spriteIndexString = "a";
				} else if (speechVoice == 1) {
					spriteIndexString = "b";
				} else if (speechVoice == 2) {
					spriteIndexString = "c";
				} else if (speechVoice == 3) {
					spriteIndexString = "d";
				}
				
				if (character == "client") {
					AnimClient(animationName);
				} else
				if (character == "candidate") {
					AnimCandidate(animationName);
				}
				
				dialogHash += spriteIndexString;
				
				// A column value other than "speech" or "thought" logs an error and shows no text.
				if (thought == "speech") {
					sb.NextLine(DialogLine(dialogHash));
				} else
				if (thought == "thought") {
					sb.NextThought(DialogLine(dialogHash));
				} else {
					Debug.LogError("Error in spreadsheet Thought/Speech column:" + thought);
				}
				
				// A hash missing from kittyDictionary only logs a warning; the roll below runs
				// only for hashes that are present.
				if (!string.IsNullOrEmpty(kittyHash)) {
					if (ConversationData.kittyDictionary.ContainsKey(kittyHash) == false) {
						Debug.LogWarning("Tried to play kitty hash " + kittyHash + " but it does not exist in kitty dictionary.");
					}
					//Random chance
					if (kittyHash != string.Empty && ConversationData.kittyDictionary.ContainsKey(kittyHash)) {
						
						float chance = 0f;
						
						// Column 2 of the kitty row is the frequency: a single value means chance
						// 1, and a fraction such as "1/4" means chance 0.25. Column 3 is the
						// expression shown with the message.
						string frequencyFraction = ConversationData.kitty_introduction[(int)ConversationData.kittyDictionary[kittyHash]][2];
						string expression = ConversationData.kitty_introduction[(int)ConversationData.kittyDictionary[kittyHash]][3];
						
						// With kitty powers the chance stays 0, so the message is queued only if
						// the roll below returns exactly 0.
						if (Top.client.IsKittyPowers() == false) {
							string[] fractionSets = frequencyFraction.Split("/"[0]);
							if (fractionSets.Length == 1) {
								chance = 1f;
							} else {
								chance = (float.Parse(fractionSets[0])/float.Parse(fractionSets[1]));
							}
						}
						
						//6 options for kitty
						
						int random = UnityEngine.Random.Range(0,6);
						// Random.Range(0,6) with int bounds returns 0 to 5, so one of the six
						// variant suffixes a to f is always appended.
						if (random == 0) {
							kittyHash += "a";
						} else
						if (random == 1) {
							kittyHash += "b";
						} else
						if (random == 2) {
							kittyHash += "c";
						} else
						if (random == 3) {
							kittyHash += "d";
						} else 
						if (random == 4) {
							kittyHash += "e";
						} else 
						if (random == 5) {
							kittyHash += "f";
						}
						
						// kittyLine takes the variant's text whether or not the roll succeeds, and
						// an empty text skips the roll. A roll at or below chance queues the
						// message for the next NextButton press.
						if ((kittyLine = DialogLine(kittyHash)) != string.Empty) {
							float rand = UnityEngine.Random.Range(0f,1f);
							if (rand <= chance) {
								showKittyNext = true;
								kittyExpression = expression;
							}
						}
					}
					
				}
		}
		
		/// <summary>
		/// Fetches the text for dialogHash and swaps each @ placeholder for client or candidate
		/// data. Placeholders absent from the text are left as they are, and each Replace returns a
		/// new string.
		/// </summary>
		private static string DialogLine (string dialogHash) {
			string line = ConversationData.englishText[dialogHash] as string;
			
				//THIS MUST BE THE FIRST LINE OF STRINGS REPLACED!!!
			
				///CLIENT NAMES ARE SET
				if (Top.client.facebookFriend == true) {
					// When facebookFriend is true, the custom names are used instead of the
					// default ones; the same rule applies to the candidate below.
					line = line.Replace("@ClientFirstName", Top.client.customFirstName);
					line = line.Replace("@ClientLastName", Top.client.customLastName);
				} else {
					line = line.Replace("@ClientFirstName", Top.client.firstName);
					line = line.Replace("@ClientLastName", Top.client.lastName);
				}
				
				///CANDIDATE NAMES ARE SET
				if (Top.candidate.facebookFriend == true) {
					line = line.Replace("@CandidateFirstName", Top.candidate.customFirstName);
					line = line.Replace("@CandidateLastName", Top.candidate.customLastName);
				} else {
					line = line.Replace("@CandidateFirstName", Top.candidate.firstName);
					line = line.Replace("@CandidateLastName", Top.candidate.lastName);
				}
				
				line = line.Replace("@lastcandidatename", lastCandidateName);
				
				// Column 16 of the occupation's row is its article, placed before the occupation
				// name.
				string clientOccupationArticle = CharacterData.occupations[(int)CharacterData.occupationDictionary[Top.client.occupation]][16];
				line = line.Replace("@ClientOccupation", clientOccupationArticle + " " + Top.client.occupation);
				
				// likesText "Men" picks #lobby03 and "Women" picks #lobby04; any other value,
				// including empty, picks #lobby05.
				if (Top.client.likesText == "Men") {
					line = line.Replace("@ClientInterestedIn", ConversationData.englishText["#lobby03"] as string);
				} else
				if (Top.client.likesText == "Women") {
					line = line.Replace("@ClientInterestedIn", ConversationData.englishText["#lobby04"] as string);
				} else {
					line = line.Replace("@ClientInterestedIn", ConversationData.englishText["#lobby05"] as string);
				}
				
				// The key is "#stereo0" followed by stereotypeNumber, so 3 gives #stereo03. The
				// word's first character then chooses #article02 if it is a vowel, otherwise
				// #article01.
				string stereotypeWord = ConversationData.englishText["#stereo0" + Top.client.stereotypeNumber] as string;
				string stereotypeArticle = string.Empty;
					
				if (ToolBox.CharIsVowel(stereotypeWord[0])) {
					stereotypeArticle = ConversationData.englishText["#article02"] as string;
				} else {
					stereotypeArticle = ConversationData.englishText["#article01"] as string;
				}
				
				stereotypeArticle += " " + stereotypeWord;
				
				// @ClientStereotypeArticle must be replaced before @ClientStereotype, which is its
				// prefix. The other order would leave "Article" after the stereotype word.
				line = line.Replace("@ClientStereotypeArticle", stereotypeArticle);
				line = line.Replace("@ClientStereotype", stereotypeWord);
											
				line = line.Replace("@ClientHobby1", Top.client.hobby1);
				line = line.Replace("@ClientHobby2", Top.client.hobby2);
				line = line.Replace("@ClientHobby3", Top.client.hobby3);
										
				line = line.Replace("@ClientGP", Top.client.guiltyPleasure);
				line = line.Replace("@ClientBH", Top.client.badHabit);
									
				// The eye colour name comes from column 0 of the preferred colour's row, followed
				// by #lobby07. Hair works the same way with colour_hair_female and #lobby06.
				string lookingForEyes = (CharacterData.colour_eyes[Top.client.eyeColourPreference][0] as string) + " " + ConversationData.englishText["#lobby07"] as string;
				line = line.Replace("@ClientEyePreference", lookingForEyes);
				
				string lookingForHair = (CharacterData.colour_hair_female[Top.client.hairColourPreference][0] as string) + " " + ConversationData.englishText["#lobby06"] as string;
				line = line.Replace("@ClientHairColourPreference", lookingForHair);
			
				
				///client personality term
				if (Progression.personalityConversationsUnlocked == true) {
					string[] personalityStrings = new string[5];
					int personalityIndex = 0;
					
					if (Progression.conversationsUnlocked.Contains(8) == true) {
						if (Top.client.pActive == true) {
							personalityStrings[personalityIndex++] = ConversationData.englishText["#perscat01"] as string;
						} else {
							personalityStrings[personalityIndex++] = ConversationData.englishText["#perscat02"] as string;
						}
					}
					if (Progression.conversationsUnlocked.Contains(9) == true) {
						if (Top.client.pControl == true) {
							personalityStrings[personalityIndex++] = ConversationData.englishText["#perscat03"] as string;
						} else {
							personalityStrings[personalityIndex++] = ConversationData.englishText["#perscat04"] as string;
						}
					}
					if (Progression.conversationsUnlocked.Contains(10) == true) {
						if (Top.client.pIntro == true) {
							personalityStrings[personalityIndex++] = ConversationData.englishText["#perscat05"] as string;
						} else {
							personalityStrings[personalityIndex++] = ConversationData.englishText["#perscat06"] as string;
						}
					}
					if (Progression.conversationsUnlocked.Contains(11) == true) {
						if (Top.client.pOld == true) {
							personalityStrings[personalityIndex++] = ConversationData.englishText["#perscat07"] as string;
						} else {
							personalityStrings[personalityIndex++] = ConversationData.englishText["#perscat08"] as string;
						}
					}
					if (Progression.conversationsUnlocked.Contains(12) == true) {
						if (Top.client.pRom == true) {
							personalityStrings[personalityIndex++] = ConversationData.englishText["#perscat09"] as string;
						} else {
							personalityStrings[personalityIndex++] = ConversationData.englishText["#perscat10"] as string;
						}
					}
					
					// Numbered placeholders beyond personalityIndex stay in the text unreplaced.
					for (int i = 0; i < personalityIndex; i++) {
						string toReplace = string.Format("@ClientPers{0}", i+1);
						line = line.Replace(toReplace, personalityStrings[i]);
					}
				}
				
			return line;
		}
		
		/// <summary>
		/// Stopping first makes Play start the new clip fresh. The next button reappears through
		/// ShowNextButton, and the vocal plays only when vocalTools is set.
		/// </summary>
		public static void AnimClient (string animation) {
			if (clientBody.charAnim.anim.isPlaying) {
				clientBody.charAnim.anim.Stop();
			}
			clientBody.charAnim.anim.Play(animation);
			
				instance.StartCoroutine(ShowNextButton());
			
			if (vocalTools != null) {
				vocalTools.PlayClient(animation);
			}
			
		}
		
		/// <summary>
		/// Queues after the current clip without stopping it and, unlike AnimClient, starts no
		/// next-button coroutine or vocal.
		/// </summary>
		public static void AnimClientQueued (string animation) {
			clientBody.charAnim.anim.PlayQueued(animation);
		}
		
		/// <summary>
		/// Same steps as AnimClient, applied to the candidate's body and vocal.
		/// </summary>
		public static void AnimCandidate (string animation) {
			if (candidateBody.charAnim.anim.isPlaying) {
				candidateBody.charAnim.anim.Stop();
			}
			candidateBody.charAnim.anim.Play(animation);
		
				instance.StartCoroutine(ShowNextButton());
			
			if (vocalTools != null) {
				vocalTools.PlayCandidate(animation);
			}
		}
		
		public static void AnimCandidateQueued (string animation) {
			candidateBody.charAnim.anim.PlayQueued(animation);
		}
		
		/// <summary>
		/// StopAllCoroutines cancels any pending ShowNextButton on instance so the button stays
		/// hidden; it also stops every other coroutine running on that component.
		/// </summary>
		public static void HideNextButton () {
			instance.StopAllCoroutines();
			NGUITools.SetActive(nextButton.gameObject, false);
		}
		
		/// <summary>
		/// Waits half a second after an animation starts before re-enabling the next button.
		/// </summary>
		public static IEnumerator ShowNextButton () {
			yield return new WaitForSeconds(0.5f);
			NGUITools.SetActive(nextButton.gameObject, true);
		}
	}
