/*
 * Exercises a NameBadge against a randomly generated player. Start builds the character and
 * Player, then fills the badge. A left click adds 80 XP and a right click adds 7 reputation;
 * either one sets isUpdating, which blocks all input until the badge calls AnimationFinished.
 * Holding A or S changes reputation every frame with no animation. A level change pauses the badge
 * until ResumeLevelUp resumes it one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NameBadgeTesting : MonoBehaviour {

    // Object
    public NameBadge nameBadge;

    // Other
    private bool isUpdating = false;
    /// <summary>
    /// Running reputation for the A and S keys, kept apart from Player.reputationTotal, which gets
    /// its truncated value. Four frames of S from 0 give 0.25, 0.5, 0.75 and 1.0, so the total
    /// reads 0, 0, 0, 1.
    /// </summary>
    private float incrRep = 0;

    void Start () {
        Player.character = ScriptableObject.CreateInstance<Character>();
        Player.character.NewRandomCharacter();
        Player.NewPlayer(string.Empty);
        nameBadge.Populate();
    }

    void Update () {
        if(!isUpdating){
            if(Input.GetMouseButtonDown(0)){
                DoScoreUpdate();
                isUpdating = true;
            }
            else if (Input.GetMouseButtonDown(1)){
                DoRepUpdate();
                isUpdating = true;
            }
            else if(Input.GetKey(KeyCode.A)){
                incrRep = incrRep - 0.25f;
                Player.reputationTotal = (int)incrRep;
                DoRepUpdateNoAnimation();
            }
            else if(Input.GetKey(KeyCode.S)){
                incrRep = incrRep + 0.25f;
                Player.reputationTotal = (int)incrRep;
                DoRepUpdateNoAnimation();
            }
        }
    }

    private void DoScoreUpdate(){
        Player.xpTotal = Player.xpTotal + 80;
        Player.UpdateLevel();
        
        nameBadge.FillScores(false, true);
        nameBadge.LevelChanged = LevelChanged;
        nameBadge.ScoreAnimationFinished = AnimationFinished;
    }

    private void DoRepUpdate(){
        Player.reputationTotal = Player.reputationTotal + 7;
        Player.UpdateReputation();

        nameBadge.FillRepMeter(true);
        nameBadge.ReputationAnimationFinished = AnimationFinished;
    }

    private void DoRepUpdateNoAnimation(){
        Player.UpdateReputation();
        
        nameBadge.FillRepMeter(false);
    }

    private void AnimationFinished(){
        isUpdating = false;
    }

    private void LevelChanged(){
        print("Level Up");
        StartCoroutine(ResumeLevelUp(1f));
    }

    private IEnumerator ResumeLevelUp(float delay){
        yield return new WaitForSeconds(delay);
        nameBadge.ResumeAnimation();
    }

}
