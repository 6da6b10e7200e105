/*
 * Fills a character bio panel and highlights how two characters match. Populate writes one
 * Character's name, gender and attraction icons, job, birthday, hobbies, preference colour
 * swatches, personality traits, job stars and horoscope into the NGUI widgets, and hides or locks
 * the parts the player has not yet unlocked through Progression. Compare then tints labels and
 * shows green backings where the judge and target share values, and EmptyCompare returns all of
 * those to their neutral look. FlashBackings, ScaleJobSexuality and StopFlashing drive colour and
 * scale tweens on the backings, and StopFlashing runs first so only the newly requested backing
 * animates.
 */
using UnityEngine;


public class Bio : MonoBehaviour {

	public BioTabs bioTabs;
	
	public Animation bioAnim;
	
	public UILabel characterName;
	
	public UISprite genderSprite;
	public UISprite sexualitySprite;
	
	public UILabel stereoType;
	
	public UILabel occupation;
	
	public UISprite[] jobStars;
	
	public UILabel vipLabel;
	
	public UILabel birthday;
	
	public UISprite horoscopeSprite;
	
	public UISprite realPlayerSprite;
	
	public UISprite badHabitSprite;
	public UISprite guiltyPleasureSprite;
	
	public UILabel[] hobby;
	
	public UILabel guiltyPleasure;
	public UILabel badHabit;
	
	public UISprite[] personality;
	
	public UISprite[] preferences;
	
	public UISprite[] preferenceBackings;
	
	public UISprite[] backings;
	public UISprite[] personalityBackings;
	
	public TweenColor[] flashTweens;
	public TweenScale[] bounceTweens;
	
	public UISprite[] interestBackings;
	
	public UISprite jobBacking;

    /// <summary>
    /// Tint given to hobby, job and personal labels that match during a compare.
    /// </summary>
    public Color matchingBioElementColor = Color.green;
    /// <summary>
    /// Neutral label colour that every compare reset restores; on the first Start it is replaced by
    /// the colour the first hobby label has in the scene.
    /// </summary>
    private Color originalBioElementColor = Color.white;
	
	/// <summary>
	/// Guards the one-time colour capture, because Start can run both from Unity and from Populate.
	/// </summary>
	private bool isInitialised = false;

    /// <summary>
    /// Populate calls this directly, so the colour is captured even if Unity has not run Start yet.
    /// The flag stops a later call from reading hobby[0] after a compare has turned it green, which
    /// would make the match colour the "original" one.
    /// </summary>
    private void Start() {
        if (!isInitialised) {
			originalBioElementColor = hobby[0].color;
            isInitialised = true;
        }
    }

    public void Hide() {
        NGUITools.SetActive(this.gameObject, false);
    }
	
	/// <summary>
	/// The object is activated first so the tab switch and the opening animation run on a live
	/// object; every Show starts on the first tab.
	/// </summary>
	public void Show () {
		NGUITools.SetActive(this.gameObject, true);
		bioTabs.TabOne();
		
		bioAnim.Play();
	}

	/// <summary>
	/// Writes every displayed field from one character. It runs Start first so
	/// originalBioElementColor is set before any later compare, and it refreshes which tab buttons
	/// are available.
	/// </summary>
	public void Populate(Character character) {
        Start();
        bioTabs.Populate();
        
        // Facebook friends show their custom name rather than the generated one.
        if (character.facebookFriend) {
        	characterName.text = character.customFirstName+" "+character.customLastName;
        }
        else {
			characterName.text = character.firstName+" "+character.lastName;
        }
        
        // genderNumber 0 gives the male icon; any other value gives the female icon.
        if(character.genderNumber == 0) {
        	genderSprite.spriteName = "male";
        }
        else {
        	genderSprite.spriteName = "female";
        }
        
        // likesNumber 0 shows male, 1 shows female, and any other value shows both genders.
        if(character.likesNumber == 0) {
        	sexualitySprite.spriteName = "male"; 
        }
        else if(character.likesNumber == 1) {
        	sexualitySprite.spriteName = "female";
        }
        else {
        	sexualitySprite.spriteName = "both_gender";
        }
        
        // Resizes both icons to the native size of their newly assigned sprites.
        genderSprite.MakePixelPerfect();
        sexualitySprite.MakePixelPerfect();

        stereoType.text = character.stereotypeText;
        
        occupation.text = character.occupation;
        
        // The month name comes from a text table keyed by "#months" plus the month number, so
        // month 3 reads the key "#months3". The result looks like "<month> 14 - <horoscope text>".
        birthday.text = (string)ConversationData.englishText["#months"+character.birthdayMonth]
        				+" "+character.birthdayDay+" - "+character.horoscopeText;

        hobby[0].text = character.hobby1;
        hobby[1].text = character.hobby2;
        hobby[2].text = character.hobby3;
        
        // The text needs both the character's own reveal flag and the global unlock; if either is
        // missing, a row of question marks hides it.
        if (character.revealGP && Progression.guiltyPleasuresUnlocked)
        {
        	guiltyPleasure.text = character.guiltyPleasure;
        }
        else {
        	guiltyPleasure.text = " ? ? ? ? ? ";
        }
        
        if (character.revealBH && Progression.badHabitsUnlocked)
        {
        	badHabit.text = character.badHabit;	
        }
        else {
        	badHabit.text = " ? ? ? ? ? ";
        }

        // The icons follow only the global unlocks, not whether this character's values are
        // revealed.
        SetGuiltyPleasuresLocked(!Progression.guiltyPleasuresUnlocked);
        SetBadHabitsLocked(!Progression.badHabitsUnlocked);
        
        // Real players get a badge: Facebook friends a shrunken Facebook icon, other real players
        // an online icon, and generated characters no badge.
        if(character.realAvatar) {
        	if(character.facebookFriend) {
        		realPlayerSprite.spriteName = "facebook";
        		realPlayerSprite.MakePixelPerfect();
        		// Scale is set after MakePixelPerfect so the shrink is applied on top of the
        		// pixel-perfect size instead of being replaced by it.
        		realPlayerSprite.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
        	}
        	else {
	        	realPlayerSprite.spriteName = "online";
        		realPlayerSprite.MakePixelPerfect();
        	}
        	
        	NGUITools.SetActive(realPlayerSprite.gameObject, true);
        }
        else {
        	NGUITools.SetActive(realPlayerSprite.gameObject, false);
        }
        
        // A preference of 0 hides the swatch. Otherwise the second entry of the chosen colour row
        // must be an "r/g/b" string of 0–255 values, and each value is divided by 255 to fit
        // Unity's 0–1 colour range, so "255/128/0" gives (1, 0.502, 0).
        if(character.eyeColourPreference != 0)
        {
        	string[] cols 				 = CharacterData.colour_eyes[character.eyeColourPreference][1].Split(char.Parse("/"));
        
        	float r 					 = float.Parse(cols[0])/255;
        	float g						 = float.Parse(cols[1])/255;
        	float b						 = float.Parse(cols[2])/255;
        
        	preferences[0].color 		 = new Color(r, g, b);
	        NGUITools.SetActive(preferences[0].gameObject, true);
        }
        else {
        	NGUITools.SetActive(preferences[0].gameObject, false);
        }
        
        // Uses the same 0-hides rule and "r/g/b" parsing as the eye swatch, with the lookup in the
        // colour_hair_female table.
        if(character.hairColourPreference != 0)
        {
	        string[] hcols 				 = CharacterData.colour_hair_female[character.hairColourPreference][1].Split(char.Parse("/"));
	        
	        float r1 					 = float.Parse(hcols[0])/255;
	        float g1					 = float.Parse(hcols[1])/255;
	        float b1					 = float.Parse(hcols[2])/255;
	        
	        preferences[1].color 		 = new Color(r1, g1, b1);
	        NGUITools.SetActive(preferences[1].gameObject, true);
        }
        else {
        	NGUITools.SetActive(preferences[1].gameObject, false);
        }

        FillPersonality(character);
        FillJobStars(character);
        FillHoroscope(character);
    }
	
	/// <summary>
	/// successLevel 1 to 3 fills that many of the three stars, so 2 gives star, star, empty. Level
	/// 4 fills all three and also shows the VIP label.
	/// </summary>
	private void FillJobStars(Character character)
	{
        switch (character.successLevel) {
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

            // Any other level is logged and leaves the stars and VIP label as the previous
            // character left them.
            default:
                Debug.LogError("error with success level:" + character.successLevel);
                break;
        }

        jobStars[0].MakePixelPerfect();
        jobStars[1].MakePixelPerfect();
        jobStars[2].MakePixelPerfect();
    }

    /// <summary>
    /// Each of the five trait slots i depends on conversation 8 + i being unlocked. A locked slot
    /// shows a lock icon, an unlocked but unrevealed slot shows a question mark, and a revealed
    /// slot shows the sprite for whichever side of the trait the character has.
    /// </summary>
    private void FillPersonality(Character character)
	{
        if( !Progression.conversationsUnlocked.Contains(8)){
        	personality[0].spriteName = "locked_icon";
        }
        else if (!character.personalityRevealed[0]) {
            personality[0].spriteName = "Question";
        } else if (character.pActive) {
            personality[0].spriteName = "active";
        } else {
            personality[0].spriteName = "relaxed";
        }
        

        if (!Progression.conversationsUnlocked.Contains(9)) {
            personality[1].spriteName = "locked_icon";
        } else if (!character.personalityRevealed[1]) {
            personality[1].spriteName = "Question";
        } else if (character.pControl) {
            personality[1].spriteName = "control";
        } else {
            personality[1].spriteName = "free";
        }

        if (!Progression.conversationsUnlocked.Contains(10)) {
            personality[2].spriteName = "locked_icon";
        } else if (!character.personalityRevealed[2]) {
            personality[2].spriteName = "Question";
        } else if (character.pIntro) {
            personality[2].spriteName = "introvert";
        } else {
            personality[2].spriteName = "extrovert";
        }
        

        if (!Progression.conversationsUnlocked.Contains(11)) {
            personality[3].spriteName = "locked_icon";
        } else if (!character.personalityRevealed[3]) {
            personality[3].spriteName = "Question";
        } else if (character.pOld) {
            personality[3].spriteName = "oldschool";
        } else {
            personality[3].spriteName = "experimental";
        }
        

        if (!Progression.conversationsUnlocked.Contains(12)) {
            personality[4].spriteName = "locked_icon";
        } else if (!character.personalityRevealed[4]) {
            personality[4].spriteName = "Question";
        } else if (character.pRom) {
            personality[4].spriteName = "romantic";
        } else {
            personality[4].spriteName = "spicy";
        }
        

        personality[0].MakePixelPerfect();
        personality[1].MakePixelPerfect();
        personality[2].MakePixelPerfect();
        personality[3].MakePixelPerfect();
        personality[4].MakePixelPerfect();

        // Runs after the MakePixelPerfect calls so the resize does not undo the 0.8 shrink on lock
        // icons; it checks the sprite name that was just assigned.
        for (int i = 0; i < 5; i++) {
            if (personality[i].spriteName == "locked_icon") {
                personality[i].transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);;
            }
        }
    }
	
	/// <summary>
	/// horoscopeNumber 0 to 11 picks the zodiac sign in order, starting from Aries. Other values
	/// are logged and leave the previous sprite in place.
	/// </summary>
	private void FillHoroscope(Character character)
	{
        switch (character.horoscopeNumber) {
            case 0:
                horoscopeSprite.spriteName = "Horoscope 1/Aries";
                break;
            case 1:
                horoscopeSprite.spriteName = "Horoscope 1/Taurus";
                break;
            case 2:
                horoscopeSprite.spriteName = "Horoscope 1/Gemini";
                break;
            case 3:
                horoscopeSprite.spriteName = "Horoscope 1/Cancer";
                break;
            case 4:
                horoscopeSprite.spriteName = "Horoscope 1/Leo";
                break;
            case 5:
                horoscopeSprite.spriteName = "Horoscope 1/Virgo";
                break;
            case 6:
                horoscopeSprite.spriteName = "Horoscope 1/Libra";
                break;
            case 7:
                horoscopeSprite.spriteName = "Horoscope 1/Scorpio";
                break;
            case 8:
                horoscopeSprite.spriteName = "Horoscope 1/Sagittarius";
                break;
            case 9:
                horoscopeSprite.spriteName = "Horoscope 1/Capricorn";
                break;
            case 10:
                horoscopeSprite.spriteName = "Horoscope 1/Aquarius";
                break;
            case 11:
                horoscopeSprite.spriteName = "Horoscope 1/Pisces";
                break;

            default:
                Debug.LogError("error with horoscope number");
                break;
        }
        horoscopeSprite.MakePixelPerfect();
    }
    
    
    // 0/1 - gender sexuality
    // 2/3 - job related 
    // 4/5 - personal 
    // 6 - vip
    
    public void FlashBackings(int backingNumber) {
    	// Clears every running flash and bounce so only the chosen backing animates.
    	StopFlashing();
   		flashTweens[backingNumber].PlayForward();
   		bounceTweens[backingNumber].PlayForward();
    }
    
    /// <summary>
    /// Bounces entry 6 and both flashes and bounces entry 0, after clearing everything else.
    /// </summary>
    public void ScaleJobSexuality() {
    	StopFlashing();
   		
   		bounceTweens[6].PlayForward();
   		
   		flashTweens[0].PlayForward();
   		bounceTweens[0].PlayForward();
    }

    /// <summary>
    /// PlayForward sets each tween's direction to forward, so ResetToBeginning returns it to its
    /// start state before it is disabled. Each backing also gets its tween's from colour, so none
    /// is left mid-flash. The flash loop runs over backings.Length, so flashTweens needs at least
    /// that many entries.
    /// </summary>
    public void StopFlashing() {
    	for(int i=0; i < backings.Length; i++) {
    		flashTweens[i].PlayForward();
            flashTweens[i].ResetToBeginning();
    		flashTweens[i].enabled = false;
    		backings[i].color = flashTweens[i].from;
    	}
    	
    	for(int i=0; i < bounceTweens.Length; i++) {
    		bounceTweens[i].PlayForward();
            bounceTweens[i].ResetToBeginning();
    		bounceTweens[i].enabled = false;
    	}
    }
    

    /// <summary>
    /// Runs every comparison between judge and target. The personality comparison ignores both and
    /// reads Top.client and Top.candidate instead.
    /// </summary>
    public void Compare(Character judge, Character target) {
        CompareInterests(judge, target);
        ComparePreferences(judge, target);
        ComparePersonality();
        ComparePersonal(judge, target);
        CompareJob(judge, target);
    }

    /// <summary>
    /// Undoes every highlight Compare can set, for when there is no one to compare with.
    /// </summary>
    public void EmptyCompare() {
        EmptyCompareInterests();
        EmptyComparePreferences();
        EmptyPersonalityCompare();
        EmptyComparePersonal();
        EmptyCompareJob();
    }

    /// <summary>
    /// Occupation strings are compared exactly; a match tints the label and shows the job backing.
    /// </summary>
    private void CompareJob(Character judge, Character target) {
        if (judge.occupation == target.occupation) {
            occupation.color = matchingBioElementColor;
            NGUITools.SetActive(jobBacking.gameObject, true);
        }
        else {
            occupation.color = originalBioElementColor;
            NGUITools.SetActive(jobBacking.gameObject, false);
        }
    }

    private void EmptyCompareJob() {
        occupation.color = originalBioElementColor;
        NGUITools.SetActive(jobBacking.gameObject, false);
    }

    /// <summary>
    /// Each of the judge's three hobbies is highlighted in its own slot if it equals any of the
    /// target's three, so judge A, B, C against target C, D, A lights slots 0 and 2. Slots follow
    /// the judge's order, so they line up with the labels only when Populate was given the judge.
    /// Nothing changes unless exactly three interest backings are assigned.
    /// </summary>
    private void CompareInterests(Character judge, Character target) {
        if (interestBackings.Length == 3) {

            if (judge.hobby1 == target.hobby1 ||
                judge.hobby1 == target.hobby2 ||
                judge.hobby1 == target.hobby3) {
                hobby[0].color = matchingBioElementColor;
                NGUITools.SetActive(interestBackings[0].gameObject, true);
            }
            else {
                hobby[0].color = originalBioElementColor;
                NGUITools.SetActive(interestBackings[0].gameObject, false);
            }

            if (judge.hobby2 == target.hobby1 ||
                judge.hobby2 == target.hobby2 ||
                judge.hobby2 == target.hobby3) {
                hobby[1].color = matchingBioElementColor;
                NGUITools.SetActive(interestBackings[1].gameObject, true);
            }
            else {
                hobby[1].color = originalBioElementColor;
                NGUITools.SetActive(interestBackings[1].gameObject, false);
            }

            if (judge.hobby3 == target.hobby1 ||
                judge.hobby3 == target.hobby2 ||
                judge.hobby3 == target.hobby3) {
                hobby[2].color = matchingBioElementColor;
                NGUITools.SetActive(interestBackings[2].gameObject, true);
            }
            else {
                hobby[2].color = originalBioElementColor;
                NGUITools.SetActive(interestBackings[2].gameObject, false);
            }

        }
    }

    /// <summary>
    /// Unlike CompareInterests, this has no length check, so it needs at least three hobby labels
    /// and three interest backings.
    /// </summary>
    private void EmptyCompareInterests() {
        hobby[0].color = originalBioElementColor;
        NGUITools.SetActive(interestBackings[0].gameObject, false);

        hobby[1].color = originalBioElementColor;
        NGUITools.SetActive(interestBackings[1].gameObject, false);

        hobby[2].color = originalBioElementColor;
        NGUITools.SetActive(interestBackings[2].gameObject, false);
    }
    
    
    /// <summary>
    /// The judge's eye and hair colour preferences are checked against the target's actual colours.
    /// Only the backings change; the swatch colours stay as they are.
    /// </summary>
    public void ComparePreferences(Character judge, Character target){
    	if(judge.eyeColourPreference == target.colour_eyes){
    		NGUITools.SetActive(preferenceBackings[0].gameObject, true);
    	}
    	else {
    		NGUITools.SetActive(preferenceBackings[0].gameObject, false);
    	}
    	
    	if(judge.hairColourPreference == target.colour_hair){
    		NGUITools.SetActive(preferenceBackings[1].gameObject, true);
    	}
    	else {
    		NGUITools.SetActive(preferenceBackings[1].gameObject, false);
    	}
    }

    private void EmptyComparePreferences() {
        NGUITools.SetActive(preferenceBackings[0].gameObject, false);
        NGUITools.SetActive(preferenceBackings[1].gameObject, false);
    }
    
    /// <summary>
    /// For each trait slot, the backing ends up visible and green only when the candidate's trait
    /// is revealed, conversation 8 + slot is unlocked, and client and candidate share that trait.
    /// In every other case it ends up hidden.
    /// </summary>
    public void ComparePersonality() {
    		if(Top.candidate.personalityRevealed[0] && Progression.conversationsUnlocked.Contains(8))
    		{
    			NGUITools.SetActive(personalityBackings[0].gameObject, true);
    			
    			if(Top.client.pActive == Top.candidate.pActive)
    			{
	    			personalityBackings[0].color = Color.green;
    			}
    			else {
		    		NGUITools.SetActive(personalityBackings[0].gameObject, false);
    			}
    		}
    		else {
    			NGUITools.SetActive(personalityBackings[0].gameObject, false);
    		}
    		
    		if(Top.candidate.personalityRevealed[1] && Progression.conversationsUnlocked.Contains(9)){
    			NGUITools.SetActive(personalityBackings[1].gameObject, true);
    			
    			if(Top.client.pControl == Top.candidate.pControl)
    			{
    				personalityBackings[1].color = Color.green;
    			}
    			else {
		    		NGUITools.SetActive(personalityBackings[1].gameObject, false);
    			}
    		}
    		else {
	    			NGUITools.SetActive(personalityBackings[1].gameObject, false);
    		}
    		
    		if(Top.candidate.personalityRevealed[2] && Progression.conversationsUnlocked.Contains(10)){
    			NGUITools.SetActive(personalityBackings[2].gameObject, true);
    			
    			if(Top.client.pIntro == Top.candidate.pIntro)
    			{
	    			personalityBackings[2].color = Color.green;
    			}
    			else {
		    		NGUITools.SetActive(personalityBackings[2].gameObject, false);
    			}
    		}
    		else {
	    		NGUITools.SetActive(personalityBackings[2].gameObject, false);
    		}
    		
    		if(Top.candidate.personalityRevealed[3] && Progression.conversationsUnlocked.Contains(11)){
    			NGUITools.SetActive(personalityBackings[3].gameObject, true);
    			
    			if(Top.client.pOld == Top.candidate.pOld)
    			{
    				personalityBackings[3].color = Color.green;
    			}
    			else {
    				NGUITools.SetActive(personalityBackings[3].gameObject, false);
    			}
    		}
    		else {
				NGUITools.SetActive(personalityBackings[3].gameObject, false);
    		}
    		
    		if(Top.candidate.personalityRevealed[4] && Progression.conversationsUnlocked.Contains(12)){
    			NGUITools.SetActive(personalityBackings[4].gameObject, true);
    			
    			if(Top.client.pRom == Top.candidate.pRom)
    			{
    				personalityBackings[4].color = Color.green;
    			}
    			else {
    				NGUITools.SetActive(personalityBackings[4].gameObject, false 	);
    			}
    		}
    		else {
				NGUITools.SetActive(personalityBackings[4].gameObject, false);
    		}
    }

    /// <summary>
    /// Hides every personality backing, however many are assigned.
    /// </summary>
    private void EmptyPersonalityCompare() {
        foreach (UISprite spr in personalityBackings) {
            NGUITools.SetActive(spr.gameObject, false);
        }
    }

    /// <summary>
    /// A personal value matches only if both characters have it revealed and the strings are equal.
    /// Unmatched backings get back their flash tween's start colour, the same colour StopFlashing
    /// leaves them.
    /// </summary>
    public void ComparePersonal(Character judge, Character target) {
        bool matchesGuilty = false;
        bool matchesBad = false;

        if (judge.revealGP && target.revealGP && judge.guiltyPleasure == target.guiltyPleasure) {
            matchesGuilty = true;
        }
        if (judge.revealBH && target.revealBH && judge.badHabit == target.badHabit) {
            matchesBad = true;
        }

        if (matchesGuilty) {
            backings[4].color = Color.green;
            guiltyPleasure.color = matchingBioElementColor;
        }
        else {
            backings[4].color = flashTweens[4].from;
            guiltyPleasure.color = originalBioElementColor;
        }

        if (matchesBad) {
            backings[5].color = Color.green;
            badHabit.color = matchingBioElementColor;
        }
        else {
            backings[5].color = flashTweens[5].from;
            badHabit.color = originalBioElementColor;
        }
    }

    /// <summary>
    /// Restores backings 4 and 5 and both labels exactly as the unmatched branch of ComparePersonal
    /// does.
    /// </summary>
    private void EmptyComparePersonal() {
        backings[4].color = flashTweens[4].from;
        guiltyPleasure.color = originalBioElementColor;

        backings[5].color = flashTweens[5].from;
        badHabit.color = originalBioElementColor;
    }
    
    /// <summary>
    /// The null check lets the panel work when no icon is assigned. A locked icon is halved in
    /// scale after MakePixelPerfect so the resize does not undo it.
    /// </summary>
    private void SetGuiltyPleasuresLocked(bool locked)
    {
        if (guiltyPleasureSprite != null) {
            if (locked) {
                guiltyPleasureSprite.spriteName = "locked_icon";
                guiltyPleasureSprite.MakePixelPerfect();
                guiltyPleasureSprite.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);;
            }
            else {
                guiltyPleasureSprite.spriteName = "guilty_pleasure";
                guiltyPleasureSprite.MakePixelPerfect();
            }
        }
    }
    
    /// <summary>
    /// Works the same way as the guilty pleasure setter, for the bad habit icon.
    /// </summary>
    private void SetBadHabitsLocked(bool locked)
    {
        if (badHabitSprite != null) {
            if (locked) {
                badHabitSprite.spriteName = "locked_icon";
                badHabitSprite.MakePixelPerfect();
            	badHabitSprite.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);;
            }
            else {
                badHabitSprite.spriteName = "bad_habbits";
                badHabitSprite.MakePixelPerfect();
            }
        }
    }
}
