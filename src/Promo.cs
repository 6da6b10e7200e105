/*
 * Lays out a grid of randomly generated character bodies, driven by keys or buttons. Every change
 * to count or scale updates its label and rebuilds all characters through GenerateCharacters,
 * which destroys the old bodies and clones prefabBody again. AnimateCharacters plays one randomly
 * chosen clip on all bodies at once.
 */
using UnityEngine;
using System.Collections;

public class Promo : MonoBehaviour {

    #region Variables
    public CharacterBody[] characters;
    public CharacterBody prefabBody;

    public UILabel numberLabel;
    public UILabel scaleLabel;

    public GameObject buttons;

    public float characterWidth = 250f;
    public float characterHeight = 400f;

    public float screenWidth = 1080f;
    public float screenHeight = 720f;

    public int noOfCharacters = 5;
    public int characterLimit = 500;
    public float characterScale = 0.5f;

    #endregion

    #region Built-In Methods

    void Start(){
        numberLabel.text = noOfCharacters + string.Empty;
        scaleLabel.text = characterScale + string.Empty;
        
        // The template stays inactive so only the clones show; each clone is activated after it is
        // built.
        NGUITools.SetActive(prefabBody.gameObject, false);
        
        GenerateCharacters();
    }

    public void Update(){

        if(Input.GetKeyUp("q")){
            NGUITools.SetActive(buttons.gameObject, !NGUITools.GetActive(buttons.gameObject));
        }

        if(Input.GetKeyUp("w")){
            GenerateCharacters();
        }

        if(Input.GetKeyUp("e")){
            AnimateCharacters();
        }

        if(Input.GetKeyUp("r")){
            Reset();
        }

        if(Input.GetKeyUp("right") || Input.GetKeyUp(KeyCode.KeypadPlus)){
            ScaleUp();
        }

        if(Input.GetKeyUp("left") || Input.GetKeyUp(KeyCode.KeypadMinus)){
            ScaleDown();
        }

        if(Input.GetKeyUp("up")){
            NumberUp();
        }

        if(Input.GetKeyUp("down")){
            NumberDown();
        }
    }

    #endregion

    #region Public Methods

    public void GenerateCharacters(){

        float xAdjust = characterWidth * characterScale;
        float yAdjust = characterHeight * characterScale;

        int thisColumn = 0;
        int thisRow = 0;

        float thisX = 0f;
        float thisY = 0f;

        float thisScale = characterScale;

        foreach(CharacterBody body in characters){
            DestroyImmediate(body.gameObject);
        }

        // The array is replaced, so after a rebuild it holds exactly noOfCharacters new bodies.
        characters = new CharacterBody[noOfCharacters];

        for(int a = 0; a < noOfCharacters; a++){

            // Wraps to a new row once the column count reaches half the screen width divided by
            // the scaled width. With the defaults that is 540 / 125 = 4.32, so the row breaks when
            // the column reaches 5.
            if(thisColumn >= ((screenWidth * 0.5f) / (characterWidth * characterScale))){
                thisColumn = 0;
                thisRow++;
            }

            switch(thisRow){
                case 0:
                    thisY = 0f;
                break;
                default:
                    // Rows alternate below and above the first. With a scaled height of 200,
                    // integer division puts row 1 at -200, row 2 at +200 and row 3 at -400.
                    if(thisRow % 2 != 0){
                        thisY = -(yAdjust * ((thisRow + 1) / 2));
                    }
                    else{
                        thisY = (yAdjust * (thisRow / 2));
                    }
                break;
            }

            // Even indices go right, and odd ones advance the column and go left, so at scale 0.5
            // the x positions run 0, -125, 125, -250, 250.
            if(a % 2 == 0){
                thisX = xAdjust * thisColumn;
            }
            else{
                thisColumn++;

                thisX = -xAdjust * thisColumn;
            }
            
            characters[a] = Instantiate(prefabBody) as CharacterBody;

            // Clones are parented where the template sits, so they land in the same panel and
            // share its local coordinates.
            characters[a].gameObject.transform.parent = prefabBody.gameObject.transform.parent;
            characters[a].gameObject.transform.localScale = new Vector3(thisScale, thisScale, 1f);
            characters[a].gameObject.transform.localPosition = new Vector3(thisX, thisY, 0f);
            characters[a].gameObject.name = (a + 1) + string.Empty;

            // Each body gets its own random Character before GenerateCharacter builds its look
            // from it.
            characters[a].character = ScriptableObject.CreateInstance<Character>();
            characters[a].character.NewRandomCharacter();
            characters[a].GenerateCharacter();
            
            NGUITools.SetActive(characters[a].gameObject, true);
        }
    }

    public void NumberUp(){
        noOfCharacters++;

        if(noOfCharacters > characterLimit){
            noOfCharacters = characterLimit;
        }

        numberLabel.text = noOfCharacters + string.Empty;

        GenerateCharacters();
    }

    public void NumberDown(){
        noOfCharacters--;

        if(noOfCharacters < 1){
            noOfCharacters = 1;
        }

        numberLabel.text = noOfCharacters + string.Empty;
        
        GenerateCharacters();
    }

    /// <summary>
    /// Steps of 0.05, clamped here to at most 1 and in ScaleDown to at least 0.05; the F2 format
    /// hides float drift in the label.
    /// </summary>
    public void ScaleUp(){
        characterScale += 0.05f;

        if(characterScale > 1f){
            characterScale = 1f;
        }

        scaleLabel.text = characterScale.ToString("F2") + string.Empty;

        GenerateCharacters();
    }

    public void ScaleDown(){
        characterScale -= 0.05f;

        if(characterScale < 0.05f){
            characterScale = 0.05f;
        }

        scaleLabel.text = characterScale.ToString("F2") + string.Empty;

        GenerateCharacters();
    }

    public void AnimateCharacters(){
        
        // Picks a clip index from the first body and looks up that clip's name there, then plays
        // the name on every body, so all bodies need clips with the same names. Random.Range with
        // ints excludes the upper bound, so the index stays inside the list.
        int animationNumber = Random.Range(0, characters[0].charAnim.anim.GetClipCount());
        
        ArrayList animationList = new ArrayList();
     
        foreach  (AnimationState state in characters[0].charAnim.anim){
            animationList.Add(state.name);
        }
        
        foreach(CharacterBody body in characters){
            body.charAnim.anim.Play((string)animationList[animationNumber]);
        }
    }

    public void Reset(){
        // Restores the fixed defaults of scale 0.5 and five characters, not any values set in the
        // inspector.
        characterScale = 0.5f;
        noOfCharacters = 5;

        numberLabel.text = noOfCharacters + string.Empty;
        scaleLabel.text = characterScale.ToString("F2") + string.Empty;

        GenerateCharacters();
    }

    #endregion
}
