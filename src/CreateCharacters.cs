/*
 * Builds and maintains the bar's shared character pools, held in static fields on Top: a client
 * and candidate pair, a database list of characters to match against, and a lobby queue of
 * clients. MakeDatabase tops the database up to Progression.databaseSize and picks each newcomer's
 * gender, sexuality and stereotype to even out what the list already holds. MakeLobby calls
 * MakeDatabase when the database is short, then fills the queue to Top.queueSize with clients
 * built to suit a drawn database character, rejecting draws that would unbalance the queue.
 * RemoveDatabaseCharacters and KittyDateCheck thin the database so later calls refill it. Star
 * ratings come from percentage rows in ConversationData.star_rating_appearance_scoring, capped by
 * Progression.maxJobStarRating, which MakeDatabase sets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/*
 creation of Client, Database and Lobby for the Bar
*/
public class CreateCharacters : MonoBehaviour
{
    // this is the % liklihood during a new day, that a client(male or female) is gay
    private static readonly int gayPercentage = 40;

    /// <summary>
    /// Replaces Top.client and Top.candidate with fresh random characters, resetting each with the
    /// data for its own role right after it is generated.
    /// </summary>
    public static void MakeClientAndCandidate()              // create instances and their random properties
    {
        Top.client = ScriptableObject.CreateInstance<Character>();
        Top.client.NewRandomCharacter();
        Top.client.ResetClientData();
        Top.candidate = ScriptableObject.CreateInstance<Character>();
        Top.candidate.NewRandomCharacter();
        Top.candidate.ResetCandidateData();
    }

    /// <summary>
    /// The list is created here when absent, so this also serves as the first build. Only the
    /// shortfall is generated: with databaseSize 20 and 17 entries, three characters are added,
    /// each flagged newCharacter.
    /// </summary>
    public static void MakeDatabase(bool resetData)
    {
        if (Top.databaseList == null)
        {
            Top.databaseList = new List<Character>();
        } //make dbaseList

        // 3*,4 and 5 star characters come into effect at specific times
        if (Player.CombinedLevel() >= int.Parse(ConversationData.star_rating_appearance_scoring[2][6]))
        {
            // The three checks run in rising order, so the highest threshold reached (column 6 of
            // rows 2, 3 and 4) decides the value; if none is reached, maxJobStarRating keeps
            // whatever value it had.
            Progression.maxJobStarRating = 1;
        }
        if (Player.CombinedLevel() >= int.Parse(ConversationData.star_rating_appearance_scoring[3][6]))
        {
            Progression.maxJobStarRating = 2;
        }
        if (Player.CombinedLevel() >= int.Parse(ConversationData.star_rating_appearance_scoring[4][6]))
        {
            Progression.maxJobStarRating = 3;
        }

        // Runs databaseSize minus the current count times, so a full or oversized list gets
        // nothing. CreateDatabaseCharacter reads Top.databaseList, so each new character is
        // balanced against those added before it in this loop.
        for (int i = Progression.databaseSize - Top.databaseList.Count; i > 0; i--)     //add characters to dbaseList
        {
            Character dbaseChar = CreateDatabaseCharacter();
            dbaseChar.newCharacter = true;
            Top.databaseList.Add(dbaseChar);
        }
        if (resetData)
        {
            // Indexes 0 to databaseSize - 1, which the fill loop above guarantees exist; only
            // isGenerated entries are reset.
            for (int i = 0; i < Progression.databaseSize; i++)
            {
                if (Top.databaseList[i].isGenerated)
                {
                    Top.databaseList[i].ResetCandidateData();
                }
            }
        }
    }

    /// <summary>
    /// Builds one database character whose stereotype is the unlocked one least represented in the
    /// current database. Example: unlocked stereotypes 2, 5 and 7 appearing 4, 1 and 3 times sort
    /// to 5 first, so 5 is used; ties land in whatever order List.Sort leaves them, since it is not
    /// stable. At least one stereotype must be unlocked, or index 0 throws.
    /// </summary>
    private static Character CreateDatabaseCharacter()
    {
        Character databaseCharacter = ScriptableObject.CreateInstance<Character>();

        List<IntPair> stereotypePairList = new List<IntPair>(); //tie stereotypes with how many times they appear in the database

        for (int i = 0; i < Progression.stereotypesUnlocked.Count; i++)
        {
            IntPair pair = new IntPair();
            pair.value = Progression.stereotypesUnlocked[i];

            for (int j = 0; j < Top.databaseList.Count; j++)
            {
                if (Top.databaseList[j].stereotypeNumber == pair.value)
                {
                    pair.score++;
                }
            }
            stereotypePairList.Add(pair);
        }
        stereotypePairList.Sort(CompareIntPair);

        int sexuality = GetDatabaseSexuality();
        int gender = 0;
        int likes = 0;
        // Maps the 0–3 code from GetDatabaseSexuality: codes 0 and 1 give gender 0, codes 2 and 3
        // give gender 1; even codes pass 0 and odd codes pass 1 to GetSexualityOrBi, which turns
        // it into 2 one time in twenty.
        switch (sexuality)
        {
            case (0):
                gender = 0;
                likes = GetSexualityOrBi(0);
                break;
            case (1):
                gender = 0;
                likes = GetSexualityOrBi(1);
                break;
            case (2):
                gender = 1;
                likes = GetSexualityOrBi(0);
                break;
            case (3):
                gender = 1;
                likes = GetSexualityOrBi(1);
                break;
        }
        int starRating = GetStarRating();
        // At player level 1 the character is built locally. Above that, an OnlineCharacter
        // component is added to Top.go and fills databaseCharacter through GetDatabaseCharacter
        // with the same gender, stereotype, sexuality and star rating.
        if (Player.level == 1)
        {
            databaseCharacter.NewSpecificCharacter(gender, stereotypePairList[0].value, likes, starRating);
        }
        else
        {
            OnlineCharacter onlineChar = Top.go.AddComponent<OnlineCharacter>();
            onlineChar.GetDatabaseCharacter(databaseCharacter, gender, stereotypePairList[0].value, likes, starRating, false, true);
        }// Create New Character based on above values
        // The entry time set here is what FindOldDatabaseCharacter later compares to pick the
        // oldest character for removal.
        SetCharacterTimes(databaseCharacter);
        return databaseCharacter;
    }

    /// <summary>
    /// Makes at most four removals, one per gender and sexuality pair, so each slice of the
    /// database loses at most its oldest eligible member. With removeClientPreference true,
    /// characters that would suit the current client are removed as well.
    /// </summary>
    public static void RemoveDatabaseCharacters(bool removeClientPreference)
    {
        RemoveDatabaseCharacterType(0, 0, removeClientPreference);   //Boys Straight
        RemoveDatabaseCharacterType(0, 1, removeClientPreference);   //Boys Gay
        RemoveDatabaseCharacterType(1, 0, removeClientPreference);   //Girls Straight
        RemoveDatabaseCharacterType(1, 1, removeClientPreference);   //Girls Gay
    }

    private static void RemoveDatabaseCharacterType(int genderNumber, int sexualityNumber, bool removeClientPreference)
    {
        // A null result means no character of this type qualifies, and nothing is removed.
        Character oldCharacter = FindOldDatabaseCharacter(genderNumber, sexualityNumber);
        if (oldCharacter != null)
        {
            // Unless removeClientPreference forces it, a character that
            // CheckDBCharacterCanBeRemoved finds compatible with Top.client stays in the database.
            if (CheckDBCharacterCanBeRemoved(oldCharacter) || removeClientPreference)
            {
                Debug.Log("Removed character " + oldCharacter.name + " of gender " + genderNumber + " of sexuality " + sexualityNumber);
                Top.databaseList.Remove(oldCharacter);
                // The removed character is handed to a new OnlineCharacter component for upload
                // after it leaves the local list.
                OnlineCharacter onlineChar = Top.go.AddComponent<OnlineCharacter>();
                onlineChar.UploadDatabaseCharacter(oldCharacter);
                if (oldCharacter.realAvatar)
                {
                    // For a real avatar, the used-avatar entry for its onlineID is stamped with
                    // the current UTC time; a missing entry is skipped.
                    UsedAvatarInformationEntry usedInfo = Progression.usedAvatarInfo.GetEntry(oldCharacter.onlineID);
                    if (usedInfo != null)
                    {
                        
                        usedInfo.lastUsedDateTime = DateTime.UtcNow;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Returns the database character with the earliest characterEnterDateTime among those of the
    /// given gender whose sexualityNumber matches or is 2. Top.candidate, any UnremovableCandidate
    /// and any character named by a queued client are excluded. Returns null when none qualify;
    /// starting from DateTime.MaxValue lets any earlier entry time win the first comparison.
    /// </summary>
    private static Character FindOldDatabaseCharacter(int genderNumber, int sexuality)
    {
        Character result = null;
        DateTime enterDateTime = DateTime.MaxValue;
        for (int i = 0; i < Top.databaseList.Count; i++)
        {
            if (Top.databaseList[i] != Top.candidate && Top.databaseList[i].genderNumber == genderNumber) //Don't remove candidate, and only of same gender (boy/girl)
            {
                if (Top.databaseList[i].sexualityNumber == sexuality || Top.databaseList[i].sexualityNumber == 2) //Only of the right sexuality or bi sexual
                {
                    if (!Top.databaseList[i].UnremovableCandidate()) //Are there any characters of the right type available to remove?
                    {
                        if (Top.databaseList[i].characterEnterDateTime < enterDateTime)
                        {
                            // Queue entries store their match as first and last name joined by a
                            // space, so the same string is built here; a character that a queued
                            // client is waiting for is never chosen.
                            bool inQueue = false; //Always remove oldest, but check if they are in queue incase they match client
                            for (int k = 0; k < Top.queueList.Count; k++)
                            {
                                string firstAndLast = Top.databaseList[i].firstName + " " + Top.databaseList[i].lastName;
                                if (Top.queueList[k].clientDatabaseMatchingCharacter == firstAndLast)
                                {
                                    inQueue = true;
                                }
                            }
                            if (!inQueue)
                            {
                                enterDateTime = Top.databaseList[i].characterEnterDateTime;
                                result = Top.databaseList[i];
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns false only when the client and the character attract each other both ways, with
    /// likesNumber 2 accepting either gender. Example: a client of gender 0 liking 1 and a
    /// character of gender 1 liking 2 gives false, so that character stays; a character of gender 0
    /// in the same case gives true.
    /// </summary>
    private static bool CheckDBCharacterCanBeRemoved(Character character)
    {
        if (Top.client.likesNumber == 2 || Top.client.likesNumber == character.genderNumber)
        {
            if (character.likesNumber == 2 || character.likesNumber == Top.client.genderNumber)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// When every database character has candidateBadDate set, six are removed at random from the
    /// shrinking list, so the list falls below databaseSize and the next MakeLobby call rebuilds
    /// the shortfall through MakeDatabase.
    /// </summary>
    public static void KittyDateCheck()
    {
        bool goodDateAvailable = false;
        for (int i = 0; i < Top.databaseList.Count; i++)
        {
            if (!Top.databaseList[i].candidateBadDate)
            {
                goodDateAvailable = true;
                break;
            }
        }
        if (!goodDateAvailable)
        {
            for (int i = 0; i < 6; i++)
            {
                int random = UnityEngine.Random.Range(0, Top.databaseList.Count);
                Top.databaseList.RemoveAt(random);
            }
        }
    }

    // Create Lobby of Characters for the Bar
    public static void MakeLobby()
    {
        // A missing or short database is built first, with resetData true, because lobby clients
        // are drawn to fit database characters.
        if (Top.databaseList == null || Top.databaseList.Count < Progression.databaseSize)
        {
            MakeDatabase(true);
        }
        if (Top.queueList == null)
        {
            Top.queueList = new List<Character>();
        }

        // Only the very first lobby, before any match is made and with an empty queue, gets one
        // perfect client; the flag is cleared after the first character, so the rest are ordinary.
        bool makeFirstPerfect = false;
        if (Top.Stats.GetStatValue("Matches Made") == 0 && Top.queueList.Count == 0)
        {
            makeFirstPerfect = true;
        }
        // Adds queueSize minus the current count; each CreateLobbyCharacter call sees the clients
        // already added, and its balancing rules depend on them.
        for (int i = Top.queueSize - Top.queueList.Count; i > 0; i--)
        {
            Character lobbyChar = CreateLobbyCharacter(makeFirstPerfect);
            Top.queueList.Add(lobbyChar);
            makeFirstPerfect = false;
        }
        for (int i = 0; i < Top.queueSize; i++) // reset all level up elements, such as portrait parts added by the player
        {
            // Indexes up to queueSize, relying on the fill loop having brought the queue to at
            // least that size.
            if (Top.queueList[i].isGenerated)
            {
                Top.queueList[i].ResetClientData();
            }
        }

    }

    /// <summary>
    /// Draws a database character for the new client to be matched with, then builds the client to
    /// suit it. The draw repeats until one passes every rule below. It comes first from the
    /// stereotypes most in surplus in the database over the queue.
    /// </summary>
    private static Character CreateLobbyCharacter(bool makePerfect)
    {
        Character clientChar = ScriptableObject.CreateInstance<Character>();
        Character dataChar = null;
        string firstAndLast = null;

        //Create loadout with sex stereotype
        int[] balanceArray = new int[10];

        // balanceArray holds the database count minus the queue count for each stereotype, so
        // stereotypeNumber must be 0–9. Example: a stereotype appearing five times in the database
        // and twice in the queue scores 3; if that is the highest score, only that stereotype's
        // database characters enter the first pool.
        for (int i = 0; i < Top.databaseList.Count; i++)
        {
            balanceArray[Top.databaseList[i].stereotypeNumber] += 1;
        }

        for (int i = 0; i < Top.queueList.Count; i++)
        {
            balanceArray[Top.queueList[i].stereotypeNumber] -= 1;
        }

        int max = 0;
        for (int i = 0; i < balanceArray.Length; i++)
        {
            max = Mathf.Max(max, balanceArray[i]);
        }

        List<Character> tempDataList = new List<Character>();
        for (int i = 0; i < Top.databaseList.Count; i++)
        {
            if (balanceArray[Top.databaseList[i].stereotypeNumber] == max)
            {
                tempDataList.Add(Top.databaseList[i]);
            }
        }

        int howMany = 0;
        // On the draw numbered maxIterations the pool widens to the whole database, once; the loop
        // itself has no limit and ends only when a draw passes. With a pool of 3, the widening
        // happens on the 6th draw.
        int maxIterations = tempDataList.Count*2;
        while (true)
        {
            howMany++;
            if (howMany == maxIterations)
            {
                tempDataList = Top.databaseList;
                Debug.Log("Making new client : Using whole database");
            }

            int random = UnityEngine.Random.Range(0, tempDataList.Count);
            dataChar = tempDataList[random];
            firstAndLast = dataChar.firstName + " " + dataChar.lastName;

            // charInList marks a character some queued client is already matched to; it is checked
            // last, so a draw rejected for that reason still went through the dice rolls below.
            bool charInList = false;
            for (int i = 0; i < Top.queueList.Count; i++)
            {
                Character queueChar = Top.queueList[i];
                if (queueChar != null && queueChar.clientDatabaseMatchingCharacter == firstAndLast)
                {
                    charInList = true;
                    break;
                }
            }
            // A perfect first client must come from a database character with sexualityNumber 0.
            if (makePerfect && dataChar.sexualityNumber != 0)
            {
                continue;
            }
            // With one client queued, a draw with non-zero sexuality survives only on a roll of
            // 0–30, 31 rolls in 100.
            if (Top.queueList.Count == 1 && dataChar.sexualityNumber != 0)
            {
                int dieRoll = UnityEngine.Random.Range(0, 100);
                if (dieRoll > 30)
                {
                    continue;
                }
            }
            if (Top.queueList.Count == 1)
            {
                // Rejects a draw with non-zero sexuality whose gender equals that of a queued
                // client who also has non-zero sexuality; with two queued clients, both are
                // checked.
                if (dataChar.sexualityNumber != 0 && Top.queueList[0].sexualityNumber != 0 && dataChar.genderNumber == Top.queueList[0].genderNumber) // force first candidate to be male or female, else continue.
                {
                    continue;
                }
            }
            else if (Top.queueList.Count == 2)
            {
                if (dataChar.sexualityNumber != 0 && Top.queueList[0].sexualityNumber != 0 && dataChar.genderNumber == Top.queueList[0].genderNumber)  // force candidate to be opposite gender to gay first candidate, else continue.
                {
                    continue;
                }
                if (dataChar.sexualityNumber != 0 && Top.queueList[1].sexualityNumber != 0 && dataChar.genderNumber == Top.queueList[1].genderNumber)  // force candidate to be opposite gender to gay second candidate, else continue.
                {
                    continue;
                }
                // On rolls 0–14 the only remaining block is a queue whose two clients both have
                // non-zero sexuality. Otherwise, the draw must not like a gender both queued
                // clients share (nor like both, code 2). It must also not repeat a sexuality both
                // queued clients share, and 2 is rejected too.
                int dieRoll = UnityEngine.Random.Range(0, 100);
                if (dieRoll < 15)
                {
                    Debug.Log("Making new client : Relaxed balancing");
                    if (Top.queueList[0].sexualityNumber != 0 && Top.queueList[1].sexualityNumber != 0) //% chance to make any sexuality, just not gay-gay 
                    {
                        continue;
                    }
                }
                else
                {
                    if (Top.queueList[0].genderNumber == Top.queueList[1].genderNumber)
                    {
                        if (dataChar.likesNumber == Top.queueList[0].genderNumber || dataChar.likesNumber == 2)
                        {
                            continue;
                        } // only create character that likes different gender to 2 gay first candidates
                    }
                    if (Top.queueList[0].sexualityNumber == Top.queueList[1].sexualityNumber)
                    {
                        if (dataChar.sexualityNumber == Top.queueList[0].sexualityNumber || dataChar.sexualityNumber == 2)
                        {
                            continue;
                        } // only create differntly-sexualit character from  2 first candidates of the same sexuality
                    }
                }
            }
            // Only a draw that passed every rule and is not already matched by a queued client
            // ends the loop.
            if (!charInList)
            {
                break;          // If no reason to continue, break out of while loop
            }
        }
        clientChar.clientDatabaseMatchingCharacter = firstAndLast;
        int gender = 0;
        int likes = 0;

        // For codes 0 and 1, the client takes the gender the database character likes and that
        // character's sexuality value. For code 2, a coin flip picks the gender: flip 0 with a
        // gender-0 database character gives gender 0 and likes 1, and with a gender-1 one gives
        // gender 0 and likes 0.
        switch (dataChar.likesNumber)  // make the gender the databse character likes, with the same sexuality
        {
            case (0):
            case (1):
                gender = dataChar.likesNumber;
                likes = dataChar.sexualityNumber;
                break;
            default:
                int rand2 = UnityEngine.Random.Range(0, 2);
                if (rand2 == 0)
                {
                    gender = 0;
                    if (dataChar.genderNumber == 0)
                    {
                        likes = 1;
                    }
                    else
                    {
                        likes = 0;
                    }
                }
                else
                {
                    gender = 1;
                    if (dataChar.genderNumber == 0)
                    {
                        likes = 0;
                    }
                    else
                    {
                        likes = 1;
                    }
                }
                break;
        }
        int starRating = GetStarRating();
        // The perfect client is built locally, tuned to dataChar by MakePerfectMatch.MakeMatch and
        // then timed. Other clients go through OnlineCharacter, with likes passed through
        // GetSexualityOrBi for a one-in-twenty chance of 2.
        if (makePerfect)
        {
            clientChar.NewSpecificCharacter(gender, dataChar.stereotypeNumber, likes, starRating);
            MakePerfectMatch.MakeMatch(clientChar, dataChar);
            SetCharacterTimes(clientChar);
        }
        else
        {
            OnlineCharacter onlineChar = Top.go.AddComponent<OnlineCharacter>();
            onlineChar.GetDatabaseCharacter(clientChar, gender, dataChar.stereotypeNumber, GetSexualityOrBi(likes), starRating, true, true);
        }
        return clientChar;
    }

    // called when the bar closes for the night
    public static void ClearLobby()
    {
        // Empties only the queue; the database keeps its characters.
        Top.queueList.Clear();
    }

    // called when the Date after Kitty Adeline's bad date
    public static void MakeLobbyKitty()
    {
        // Appends one generated character to the queue, outside the balancing in
        // CreateLobbyCharacter and regardless of queueSize.
        KittyGenerator kittyGenerator = new KittyGenerator();
        Character kittyChar = kittyGenerator.GenerateKittyCharacter();
        Top.queueList.Add(kittyChar);
    }

    public static void SetCharacterTimes(Character character)
    {
        // only loses patience after certains date and time has passed

        TimeSpan waitTime = TimeSpan.FromHours(4);
        // The wait shrinks as successLevel rises: 1 gives 4 hours, 2 gives 3, 3 gives 2, 4 gives
        // 1, and any other value keeps 4. Example: successLevel 3 entering at 20:00 UTC walks out
        // at 22:00 UTC.
        switch (character.successLevel)
        {
            case (1):
                waitTime = TimeSpan.FromHours(4);
                break;
            case (2):
                waitTime = TimeSpan.FromHours(3);
                break;
            case (3):
                waitTime = TimeSpan.FromHours(2);
                break;
            case (4):
                waitTime = TimeSpan.FromHours(1);
                break;
        }
        character.characterEnterDateTime = DateTime.UtcNow;
        character.clientWalkoutDateTime = DateTime.UtcNow + waitTime;
    }

    /// <summary>
    /// Returns a code 0–3 for CreateDatabaseCharacter: 0 is gender 0 with sexualityNumber 0, 1 is
    /// gender 0 with 1, 2 is gender 1 with 0, and 3 is gender 1 with 1.
    /// </summary>
    private static int GetDatabaseSexuality()
    {
        //This determines what sexuality of DB character to create based on what already exists in the DB

        List<IntPair> sexPairList = new List<IntPair>();

        IntPair bsPair = new IntPair(0);
        IntPair bgPair = new IntPair(1);
        IntPair gsPair = new IntPair(2);
        IntPair ggPair = new IntPair(3);

        sexPairList.Add(bsPair);
        sexPairList.Add(bgPair);
        sexPairList.Add(gsPair);
        sexPairList.Add(ggPair);

        // A character with sexualityNumber 2 counts toward both codes of its gender.
        for (int i = 0; i < Top.databaseList.Count; i++)
        {
            Character dbChar = Top.databaseList[i];
            if (dbChar.genderNumber == 0)
            {
                if (dbChar.sexualityNumber == 0)
                {
                    bsPair.score++;
                }
                else if (dbChar.sexualityNumber == 1)
                {
                    bgPair.score++;
                }
                else if (dbChar.sexualityNumber == 2)
                {
                    bsPair.score++;
                    bgPair.score++;
                }
            }
            else if (dbChar.genderNumber == 1)
            {
                if (dbChar.sexualityNumber == 0)
                {
                    gsPair.score++;
                }
                else if (dbChar.sexualityNumber == 1)
                {
                    ggPair.score++;
                }
                else if (dbChar.sexualityNumber == 2)
                {
                    gsPair.score++;
                    ggPair.score++;
                }
            }
        }

        bool tooFewCounts = false;

        // While any of the four counts is below 3, the least-filled code is returned outright,
        // with ties in List.Sort order.
        for (int i = 0; i < 4; i++)
        {
            if (sexPairList[i].score < 3)
            {
                tooFewCounts = true;
                break;
            }
        }
        if (tooFewCounts) //If too early to balance, just try to even out number of sexualities
        {
            sexPairList.Sort(CompareIntPair);
            return sexPairList[0].value;
        }

        // checkDiff is databaseSize / 6 in integer division, so 30 gives 5. A roll below
        // gayPercentage chooses the sexuality-1 pair, otherwise the sexuality-0 pair. Within the
        // chosen pair, a gender gap above checkDiff returns the smaller side; otherwise a coin
        // flip picks the gender.
        int checkDiff = (int)Mathf.Floor(Progression.databaseSize / 6);

        bool makeStraight = true;

        int roll1 = UnityEngine.Random.Range(0, 100);
        if (roll1 < gayPercentage)
        {
            makeStraight = false;
        }

        int roll2 = UnityEngine.Random.Range(0, 2);

        if (makeStraight)
        {
            // Example: counts of 12 for gender 0 and 5 for gender 1 differ by 7, which is above 5,
            // so 2 is returned to add a gender-1 character.
            if (Mathf.Abs(gsPair.score - bsPair.score) > checkDiff) //check too many straight charas?
            {
                print("Too many straights, balancing");
                if (bsPair.score > gsPair.score)
                {
                    return 2;
                }
                return 0;
            }
            else
            {
                if (roll2 == 0)
                {
                    return 0;
                }
                return 2;
            }
        }
        else
        {
            if (Mathf.Abs(ggPair.score - bgPair.score) > checkDiff)                   //check too many gay charas?
            {
                print ("Too many gays, balancing");
                if (bgPair.score > ggPair.score)
                {
                    return 3;
                }
                return 1;
            }
            else
            {
                if (roll2 == 0)
                {
                    return 1;
                }
                return 3;
            }
        }
    }

    /// <summary>
    /// Returns 0–3 from cumulative percentages in rows 1–4 of star_rating_appearance_scoring, read
    /// in the column given by Player.reputationLevel 1–5, or column 0 for any other level.
    /// </summary>
    static int GetStarRating()
    {
        //This determines what star rating a DB character must be

        int[] starRatingPercentages = new int[4];

        int scoringLevel = 0;

        switch (Player.reputationLevel)
        {
            case (1):
                scoringLevel = 1;
                break;
            case (2):
                scoringLevel = 2;
                break;
            case (3):
                scoringLevel = 3;
                break;
            case (4):
                scoringLevel = 4;
                break;
            case (5):
                scoringLevel = 5;
                break;
        }
        for (int i = 0; i < 4; i++)
        {
            starRatingPercentages[i] = int.Parse(ConversationData.star_rating_appearance_scoring[1 + i][scoringLevel]);
        }

        // Ratings above maxJobStarRating are folded down from the top. Example: 40/30/20/10 with
        // maxJobStarRating 1 becomes 40/30/30/0, then 40/60/0/0; a roll of 0–39 then gives 0 and
        // 40–99 gives 1.
        if (Progression.maxJobStarRating < 3)
        {
            starRatingPercentages[2] += starRatingPercentages[3];  // take 5*'s percentage and add it to 4* as no 5* exist yet
            starRatingPercentages[3] = 0;
        }
        if (Progression.maxJobStarRating < 2)
        {
            starRatingPercentages[1] += starRatingPercentages[2];   // take 4*'s percentage and add it to 3* as no 4* exist yet 
            starRatingPercentages[2] = 0;
        }
        if (Progression.maxJobStarRating < 1)
        {
            starRatingPercentages[0] += starRatingPercentages[1];   // take 3*'s percentage and add it to 2* as no 3* exist yet 
            starRatingPercentages[1] = 0;
        }

        // A roll not covered by the first three cumulative sums falls through to 3.
        int random = UnityEngine.Random.Range(0, 100);
        if (random < starRatingPercentages[0])
        {
            return 0;
        }
        else if (random < starRatingPercentages[0] + starRatingPercentages[1])
        {
            return 1;
        }
        else if (random < starRatingPercentages[0] + starRatingPercentages[1] + starRatingPercentages[2])
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    /// <summary>
    /// Returns 2 on a roll of 0 out of 0–19, a 1-in-20 chance; otherwise the given value is
    /// returned unchanged.
    /// </summary>
    static int GetSexualityOrBi(int sexuality) //Unlikely small chance of bi-sexual
    {
        int roll = UnityEngine.Random.Range(0, 20);

        if (roll == 0)
        {
            return 2;
        }
        else
        {
            return sexuality;
        }
    }

    /// <summary>
    /// value holds a stereotype or sexuality code, and score counts the database characters that
    /// count toward it.
    /// </summary>
    public class IntPair
    {
        public int value;
        public int score;
        public IntPair()
        {

        }
        public IntPair(int value)
        {
            this.value = value;
        }
    }

    /// <summary>
    /// Orders by ascending score, so after Sort, index 0 holds the smallest count.
    /// </summary>
    static int CompareIntPair(IntPair pair1, IntPair pair2)
    {
        if (pair1.score > pair2.score)
        {
            return 1;
        }
        if (pair1.score < pair2.score)
        {
            return -1;
        }
        return 0;
    }
}//end of class
