/*
 * Turns comma-separated text assets into static lookup tables at startup, and keeps one instance
 * alive across scene loads. Awake splits each asset into rows on newline. GetData then splits the
 * rows into columns and counts them up to the first row that starts with three commas. Appearance,
 * hobby and job tables then pass through MakePersonalityLists, which builds one weighted pick list
 * per personality column. Speech tables pass through MakeSpeechLists, which indexes rows by their
 * own line number and score, and the date score table passes through MakeScoreList. All results
 * sit in static fields, so they are filled once, by the first instance's Awake, and stay in place
 * for the rest of the run.
 */
using UnityEngine;

public class ReadSpreadsheets : MonoBehaviour 
{
    // This class reads in the data spreadsheets and turns them into usable information

    public static ReadSpreadsheets Instance; //Global

    /// <summary>
    /// Every one of these assets must be assigned, because Awake reads .text from each of them in
    /// turn. A missing asset throws NullReferenceException at that point and leaves every table
    /// after it unset.
    /// </summary>
    public TextAsset firstNameData;
    public TextAsset surnameData;
    public TextAsset clothesTypeData;
    public TextAsset clothesFrontData;
    public TextAsset glassesTypeData;
    public TextAsset glassesColourData;
    public TextAsset eyeTypeData;
    public TextAsset pupilColourData;
    public TextAsset hairTypeData;
    public TextAsset hairColourData;
    public TextAsset eyebrowData;
    public TextAsset beardData;
    public TextAsset skinColourData;
    public TextAsset faceData;
    public TextAsset noseData;
    public TextAsset earData;
    public TextAsset mouthData;
    public TextAsset lipColourData;
    public TextAsset makeupData;
    public TextAsset geekyData;
    public TextAsset normalData;
    public TextAsset outgoingData;
    public TextAsset geekyJobData;
    public TextAsset normalJobData;
    public TextAsset outgoingJobData;
    public TextAsset dateData;
    public TextAsset countryData;
    public TextAsset genderSpeechData;
    public TextAsset hairLengthSpeechData;
    public TextAsset hairColourSpeechData;
    public TextAsset beardSpeechData;
    public TextAsset eyeSpeechData;
    public TextAsset jobSpeechData;
    public TextAsset venueSpeechData;
    public TextAsset hobby1SpeechData;
    public TextAsset hobby2SpeechData;
    public TextAsset hobby3SpeechData;
    public TextAsset dateEndSpeechData;
    public TextAsset runAwaySpeechData;
    public TextAsset menuMiniGameData;
    public TextAsset dateScoreData;
    public TextAsset postdateCommentsData;
    public TextAsset postdateKittyData;

    /// <summary>
    /// Each table is kept in three forms: the raw rows from the newline split, the same rows split
    /// on commas with the header row still at index 0, and the row count from GetData. The name,
    /// surname, venue, country and clothes-front tables are exposed only in this split form.
    /// </summary>
    private string[] firstNameRows;
    /// <summary>
    /// Slots past numberOfFirstNames stay null after a ',,,' marker row, so readers must stay below
    /// that count.
    /// </summary>
    public static string[][] firstNameInfo;
    public static int numberOfFirstNames;
    private string[] surnameRows;
    public static string[][] surnameInfo;
    public static int numberOfSurnames;
    private string[] dateVenueRows;
    public static string[][] dateVenueInfo;
    public static int numberOfDateVenues;
    private string[] countryRows;
    public static string[][] countryInfo;
    public static int numberOfcountries;
    private string[] clothesFrontRows;
    public static string[][] clothesFrontInfo;
    public static int numberOfClothesFrontRows;

    private string[] clothesTypeRows;
    private string[][] clothesTypeInfo;
    private int numberOfClothesRows;
    /// <summary>
    /// Indexed [personality, slot, column]. For personality p, slots run from 0 up to
    /// numberOfClothesTypes[p], and each slot holds the first six columns of one source row.
    /// </summary>
    public static string[,,] clothesType;
    public static int[] numberOfClothesTypes;

    private string[] glassesTypeRows;
    private string[][] glassesTypeInfo;
    private int numberOfGlassesRows;
    public static string[,,] glassesType;
    public static int[] numberOfGlassesTypes;

    private string[] glassesColourRows;
    private string[][] glassesColourInfo;
    private int numberOfGlassesColourRows;
    public static string[,,] glassesColour;
    public static int[] numberOfGlassesColours;

    private string[] eyesTypeRows;
    private string[][] eyesTypeInfo;
    private int numberOfEyeRows;
    public static string[,,] eyesType;
    public static int[] numberOfEyeTypes;

    private string[] pupilColourRows;
    /// <summary>
    /// Public and static, unlike most split-row arrays here, so the raw pupil rows can also be read
    /// outside this class.
    /// </summary>
    public static string[][] pupilColourInfo;
    private int numberOfPupilRows;
    public static string[,,] pupilColour;
    public static int[] numberOfPupilColours;

    private string[] hairTypeRows;
    private string[][] hairTypeInfo;
    private int numberOfHairTypeRows;
    public static string[,,] hairType;
    public static int[] numberOfHairTypes;

    private string[] hairColourRows;
    public static string[][] hairColourInfo;
    private int numberOfHairColourRows;
    public static string[,,] hairColour;
    public static int[] numberOfHairColours;

    private string[] eyebrowRows;
    private string[][] eyebrowInfo;
    private int numberOfEyebrowRows;
    public static string[,,] eyebrowType;
    public static int[] numberOfEyebrowTypes;

    private string[] beardRows;
    private string[][] beardInfo;
    private int numberOfBeardRows;
    public static string[,,] beardTypes;
    public static int[] numberOfBeardTypes;

    private string[] skinColourRows;
    private string[][] skinColourInfo;
    private int numberOfSkinColourRows;
    public static string[,,] skinColour;
    public static int[] numberOfSkinColours;

    private string[] lipColourRows;
    private string[][] lipColourInfo;
    private int numberOfLipColourRows;
    public static string[,,] lipColour;
    public static int[] numberOfLipColours;

    private string[] faceRows;
    private string[][] faceInfo;
    private int numberOfFaceRows;
    public static string[,,] faceTypes;
    public static int[] numberOfFaceTypes;

    private string[] noseRows;
    private string[][] noseInfo;
    private int numberOfNoseRows;
    public static string[,,] noseTypes;
    public static int[] numberOfNoseTypes;

    private string[] mouthRows;
    private string[][] mouthInfo;
    private int numberOfMouthRows;
    public static string[,,] mouthTypes;
    public static int[] numberOfMouthTypes;

    private string[] earRows;
    private string[][] earInfo;
    private int numberOfEarRows;
    public static string[,,] earTypes;
    public static int[] numberOfEarTypes;

    private string[] makeupRows;
    private string[][] makeupInfo;
    private int numberOfMakeupRows;
    public static string[,,] makeupTypes;
    public static int[] numberOfMakeupTypes;

    private string[] geekyRows;
    private string[][] geekyInfo;
    private int numberOfGeekyPrefs;
    public static string[,,] geekyHobbies;
    public static int[] numberOfGeekyHobbies;

    private string[] normalRows;
    private string[][] normalInfo;
    private int numberOfNormalPrefs;
    public static string[,,] normalHobbies;
    public static int[] numberOfNormalHobbies;

    private string[] outgoingRows;
    private string[][] outgoingInfo;
    private int numberOfOutgoingPrefs;
    public static string[,,] outgoingHobbies;
    public static int[] numberOfOutgoingHobbies;

    private string[] geekyJobRows;
    private string[][] geekyJobInfo;
    private int numberOfGeekyJobRows;
    public static string[,,] geekyJobs;
    public static int[] numberOfGeekyJobs;

    private string[] outgoingJobRows;
    private string[][] outgoingJobInfo;
    private int numberOfOutgoingJobRows;
    public static string[,,] outgoingJobs;
    public static int[] numberOfOutgoingJobs;

    private string[] normalJobRows;
    private string[][] normalJobInfo;
    private int numberOfNormalJobRows;
    public static string[,,] normalJobs;
    public static int[] numberOfNormalJobs;

    private string[] genderSpeechRows;
    private string[][] genderSpeechInfo;
    private int numberOfGenderSpeechRows;
    /// <summary>
    /// Indexed [line number, score, column], using the values in each row's first two cells.
    /// Combinations that no row supplies stay null.
    /// </summary>
    public static string[,,] genderSpeech;
    /// <summary>
    /// Holds the line number of the last data row, not a count of rows.
    /// </summary>
    public static int noOfGenderLines;

    private string[] hairLengthSpeechRows;
    private string[][] hairLengthSpeechInfo;
    private int numberOfHairLengthSpeechRows;
    public static string[,,] hairLengthSpeech;
    public static int noOfHairLengthLines;

    private string[] hairColourSpeechRows;
    private string[][] hairColourSpeechInfo;
    private int numberOfHairColourSpeechRows;
    public static string[,,] hairColourSpeech;
    public static int noOfHairColourLines;

    private string[] beardSpeechRows;
    private string[][] beardSpeechInfo;
    private int numberOfBeardSpeechRows;
    public static string[,,] beardSpeech;
    public static int noOfBeardLines;

    private string[] eyeSpeechRows;
    private string[][] eyeSpeechInfo;
    private int numberOfEyeSpeechRows;
    public static string[,,] eyeSpeech;
    public static int noOfEyeLines;

    private string[] jobSpeechRows;
    private string[][] jobSpeechInfo;
    private int numberOfJobSpeechRows;
    public static string[,,] jobSpeech;
    public static int noOfJobLines;

    private string[] venueSpeechRows;
    private string[][] venueSpeechInfo;
    private int numberOfVenueSpeechRows;
    public static string[,,] venueSpeech;
    public static int noOfVenueLines;

    private string[] hobby1SpeechRows;
    private string[][] hobby1SpeechInfo;
    private int numberOfHobby1SpeechRows;
    public static string[,,] hobby1Speech;
    public static int noOfHobby1Lines;

    private string[] hobby2SpeechRows;
    private string[][] hobby2SpeechInfo;
    private int numberOfHobby2SpeechRows;
    public static string[,,] hobby2Speech;
    public static int noOfHobby2Lines;

    private string[] hobby3SpeechRows;
    private string[][] hobby3SpeechInfo;
    private int numberOfHobby3SpeechRows;
    public static string[,,] hobby3Speech;
    public static int noOfHobby3Lines;

    private string[] dateEndSpeechRows;
    private string[][] dateEndSpeechInfo;
    private int numberOfDateEndSpeechRows;
    public static string[,,] dateEndSpeech;
    public static int noOfDateEndLines;

    private string[] runAwaySpeechRows;
    private string[][] runAwaySpeechInfo;
    private int numberOfRunAwaySpeechRows;
    public static string[,,] runAwaySpeech;
    public static int noOfRunAwayLines;

    private string[] menuMiniGameRows;
    public static string[][] menuMiniGameInfo;
    /// <summary>
    /// Unlike the other counts this is an instance field, so it lives on the surviving instance
    /// rather than on the class.
    /// </summary>
    public int numberOfMenuMiniGameRows;

    private string[] dateScoreRows;
    private string[][] dateScoreInfo;
    private int numberOfDateScoreRows;
    /// <summary>
    /// [row, 0] and [row, 1] hold columns 3 and 4 of that spreadsheet row as floats. Row 0 stays
    /// zero.
    /// </summary>
    public static float[,] dateScore;

    private string[] postDateCommentsRows;
    public static string[][] postDateCommentsInfo;
    public int numberOfPostDateCommentsRows;

    private string[] postDateKittyRows;
    public static string[][] postDateKittyInfo;
    public int numberOfPostDateKittyRows;

    void Awake () {
        // A second copy, such as one in a scene loaded later, is destroyed at once and skips all
        // loading, so the static tables are built only once.
        if (Instance) {
            DestroyImmediate(gameObject);
        } else {
            Instance = this;
            // Keeps this object across scene loads, so Instance stays valid for the rest of the
            // run.
            DontDestroyOnLoad(this);
            // "\n"[0] is the newline character. A trailing newline in the asset gives a final
            // empty row, which GetData still counts unless a ',,,' row comes before it.
            firstNameRows = firstNameData.text.Split("\n"[0]);
            firstNameInfo = new string[firstNameRows.Length][];
            // The jagged array is sized to the full row count before GetData runs, because GetData
            // writes into the array it is given.
            GetData(firstNameRows, firstNameInfo, out numberOfFirstNames);

            surnameRows = surnameData.text.Split("\n"[0]);
            surnameInfo = new string[surnameRows.Length][];
            GetData(surnameRows, surnameInfo, out numberOfSurnames);

            dateVenueRows = dateData.text.Split("\n"[0]);
            dateVenueInfo = new string[dateVenueRows.Length][];
            GetData(dateVenueRows, dateVenueInfo, out numberOfDateVenues);

            countryRows = countryData.text.Split("\n"[0]);
            countryInfo = new string[countryRows.Length][];
            GetData(countryRows, countryInfo, out numberOfcountries);

            clothesFrontRows = clothesFrontData.text.Split("\n"[0]);
            clothesFrontInfo = new string[clothesFrontRows.Length][];
            GetData(clothesFrontRows, clothesFrontInfo, out numberOfClothesFrontRows);

            // From here, the split rows feed MakePersonalityLists. Its third argument is both how
            // many leading columns are copied and where the weight columns start; its fourth is
            // how many weight columns there are. For clothes, columns 0–5 are copied and columns
            // 6–11 hold the weights for personalities 0–5.
            clothesTypeRows = clothesTypeData.text.Split("\n"[0]);
            clothesTypeInfo = new string[clothesTypeRows.Length][];
            GetData(clothesTypeRows, clothesTypeInfo, out numberOfClothesRows);
            MakePersonalityLists(clothesTypeInfo, numberOfClothesRows, 6, 6, out clothesType, out numberOfClothesTypes);

            glassesTypeRows = glassesTypeData.text.Split("\n"[0]);
            glassesTypeInfo = new string[glassesTypeRows.Length][];
            GetData(glassesTypeRows, glassesTypeInfo, out numberOfGlassesRows);
            MakePersonalityLists(glassesTypeInfo, numberOfGlassesRows, 3, 6, out glassesType, out numberOfGlassesTypes);

            glassesColourRows = glassesColourData.text.Split("\n"[0]);
            glassesColourInfo = new string[glassesColourRows.Length][];
            GetData(glassesColourRows, glassesColourInfo, out numberOfGlassesColourRows);
            // Glasses colours have two data columns, with their weights in columns 2 and 3.
            MakePersonalityLists(glassesColourInfo, numberOfGlassesColourRows, 2, 2, out glassesColour, out numberOfGlassesColours);

            eyesTypeRows = eyeTypeData.text.Split("\n"[0]);
            eyesTypeInfo = new string[eyesTypeRows.Length][];
            GetData(eyesTypeRows, eyesTypeInfo, out numberOfEyeRows);
            MakePersonalityLists(eyesTypeInfo, numberOfEyeRows, 2, 2, out eyesType, out numberOfEyeTypes);

            pupilColourRows = pupilColourData.text.Split("\n"[0]);
            pupilColourInfo = new string[pupilColourRows.Length][];
            GetData(pupilColourRows, pupilColourInfo, out numberOfPupilRows);
            // Three data columns and two weight columns, so the weights sit in columns 3 and 4.
            MakePersonalityLists(pupilColourInfo, numberOfPupilRows, 3, 2, out pupilColour, out numberOfPupilColours);

            hairTypeRows = hairTypeData.text.Split("\n"[0]);
            hairTypeInfo = new string[hairTypeRows.Length][];
            GetData(hairTypeRows, hairTypeInfo, out numberOfHairTypeRows);
            // Columns 0–3 are copied and columns 4–9 hold the six personality weights.
            MakePersonalityLists(hairTypeInfo, numberOfHairTypeRows, 4, 6, out hairType, out numberOfHairTypes);
            
            hairColourRows = hairColourData.text.Split("\n"[0]);
            hairColourInfo = new string[hairColourRows.Length][];
            GetData(hairColourRows, hairColourInfo, out numberOfHairColourRows);
            MakePersonalityLists(hairColourInfo, numberOfHairColourRows, 3, 6, out hairColour, out numberOfHairColours);
            
            eyebrowRows = eyebrowData.text.Split("\n"[0]);
            eyebrowInfo = new string[eyebrowRows.Length][];
            GetData(eyebrowRows, eyebrowInfo, out numberOfEyebrowRows);
            MakePersonalityLists(eyebrowInfo, numberOfEyebrowRows, 2, 2, out eyebrowType, out numberOfEyebrowTypes);

            beardRows = beardData.text.Split("\n"[0]);
            beardInfo = new string[beardRows.Length][];
            GetData(beardRows, beardInfo, out numberOfBeardRows);
            MakePersonalityLists(beardInfo, numberOfBeardRows, 4, 6, out beardTypes, out numberOfBeardTypes);
            
            skinColourRows = skinColourData.text.Split("\n"[0]);
            skinColourInfo = new string[skinColourRows.Length][];
            GetData(skinColourRows, skinColourInfo, out numberOfSkinColourRows);
            MakePersonalityLists(skinColourInfo, numberOfSkinColourRows, 3, 2, out skinColour, out numberOfSkinColours);

            faceRows = faceData.text.Split("\n"[0]);
            faceInfo = new string[faceRows.Length][];
            GetData(faceRows, faceInfo, out numberOfFaceRows);
            MakePersonalityLists(faceInfo, numberOfFaceRows, 2, 2, out faceTypes, out numberOfFaceTypes);

            noseRows = noseData.text.Split("\n"[0]);
            noseInfo = new string[noseRows.Length][];
            GetData(noseRows, noseInfo, out numberOfNoseRows);
            MakePersonalityLists(noseInfo, numberOfNoseRows, 4, 2, out noseTypes, out numberOfNoseTypes);

            mouthRows = mouthData.text.Split("\n"[0]);
            mouthInfo = new string[mouthRows.Length][];
            GetData(mouthRows, mouthInfo, out numberOfMouthRows);
            MakePersonalityLists(mouthInfo, numberOfMouthRows, 3, 2, out mouthTypes, out numberOfMouthTypes);
            
            lipColourRows = lipColourData.text.Split("\n"[0]);
            lipColourInfo = new string[lipColourRows.Length][];
            GetData(lipColourRows, lipColourInfo, out numberOfLipColourRows);
            MakePersonalityLists(lipColourInfo, numberOfLipColourRows, 3, 6, out lipColour, out numberOfLipColours);

            earRows = earData.text.Split("\n"[0]);
            earInfo = new string[earRows.Length][];
            GetData(earRows, earInfo, out numberOfEarRows);
            MakePersonalityLists(earInfo, numberOfEarRows, 2, 2, out earTypes, out numberOfEarTypes);
            
            makeupRows = makeupData.text.Split("\n"[0]);
            makeupInfo = new string[makeupRows.Length][];
            GetData(makeupRows, makeupInfo, out numberOfMakeupRows);
            MakePersonalityLists(makeupInfo, numberOfMakeupRows, 5, 6, out makeupTypes, out numberOfMakeupTypes);

            geekyRows = geekyData.text.Split("\n"[0]);
            geekyInfo = new string[geekyRows.Length][];
            GetData(geekyRows, geekyInfo, out numberOfGeekyPrefs);
            MakePersonalityLists(geekyInfo, numberOfGeekyPrefs, 2, 2, out geekyHobbies, out numberOfGeekyHobbies);
            
            normalRows = normalData.text.Split("\n"[0]);
            normalInfo = new string[normalRows.Length][];
            GetData(normalRows, normalInfo, out numberOfNormalPrefs);
            MakePersonalityLists(normalInfo, numberOfNormalPrefs, 2, 2, out normalHobbies, out numberOfNormalHobbies);

            outgoingRows = outgoingData.text.Split("\n"[0]);
            outgoingInfo = new string[outgoingRows.Length][];
            GetData(outgoingRows, outgoingInfo, out numberOfOutgoingPrefs);
            MakePersonalityLists(outgoingInfo, numberOfOutgoingPrefs, 2, 2, out outgoingHobbies, out numberOfOutgoingHobbies);

            geekyJobRows = geekyJobData.text.Split("\n"[0]);
            geekyJobInfo = new string[geekyJobRows.Length][];
            GetData(geekyJobRows, geekyJobInfo, out numberOfGeekyJobRows);
            // Jobs use a single weight column, column 2, so each job table has only level 0.
            MakePersonalityLists(geekyJobInfo, numberOfGeekyJobRows, 2, 1, out geekyJobs, out numberOfGeekyJobs);

            normalJobRows = normalJobData.text.Split("\n"[0]);
            normalJobInfo = new string[normalJobRows.Length][];
            GetData(normalJobRows, normalJobInfo, out numberOfNormalJobRows);
            MakePersonalityLists(normalJobInfo, numberOfNormalJobRows, 2, 1, out normalJobs, out numberOfNormalJobs);

            outgoingJobRows = outgoingJobData.text.Split("\n"[0]);
            outgoingJobInfo = new string[outgoingJobRows.Length][];
            GetData(outgoingJobRows, outgoingJobInfo, out numberOfOutgoingJobRows);
            MakePersonalityLists(outgoingJobInfo, numberOfOutgoingJobRows, 2, 1, out outgoingJobs, out numberOfOutgoingJobs);

            // Speech tables go through MakeSpeechLists instead. Its fourth argument is the highest
            // line number and its fifth the highest score; both are used directly as array bounds.
            genderSpeechRows = genderSpeechData.text.Split("\n"[0]);
            genderSpeechInfo = new string[genderSpeechRows.Length][];
            GetData(genderSpeechRows, genderSpeechInfo, out numberOfGenderSpeechRows);
            MakeSpeechLists(genderSpeechInfo, numberOfGenderSpeechRows, out genderSpeech, 4, 2, out noOfGenderLines);
            // Gender/Orientation differs in that there's no personality type column. Instead there's a column for what pref the character has

            hairLengthSpeechRows = hairLengthSpeechData.text.Split("\n"[0]);
            hairLengthSpeechInfo = new string[hairLengthSpeechRows.Length][];
            GetData(hairLengthSpeechRows, hairLengthSpeechInfo, out numberOfHairLengthSpeechRows);
            MakeSpeechLists(hairLengthSpeechInfo, numberOfHairLengthSpeechRows, out hairLengthSpeech, 4, 6, out noOfHairLengthLines);
           
            hairColourSpeechRows = hairColourSpeechData.text.Split("\n"[0]);
            hairColourSpeechInfo = new string[hairColourSpeechRows.Length][];
            GetData(hairColourSpeechRows, hairColourSpeechInfo, out numberOfHairColourSpeechRows);
            MakeSpeechLists(hairColourSpeechInfo, numberOfHairColourSpeechRows, out hairColourSpeech, 4, 6, out noOfHairColourLines);

            beardSpeechRows = beardSpeechData.text.Split("\n"[0]);
            beardSpeechInfo = new string[beardSpeechRows.Length][];
            GetData(beardSpeechRows, beardSpeechInfo, out numberOfBeardSpeechRows);
            MakeSpeechLists(beardSpeechInfo, numberOfBeardSpeechRows, out beardSpeech, 2, 2, out noOfBeardLines);
        
            eyeSpeechRows = eyeSpeechData.text.Split("\n"[0]);
            eyeSpeechInfo = new string[eyeSpeechRows.Length][];
            GetData(eyeSpeechRows, eyeSpeechInfo, out numberOfEyeSpeechRows);
            MakeSpeechLists(eyeSpeechInfo, numberOfEyeSpeechRows, out eyeSpeech, 2, 2, out noOfEyeLines);

            jobSpeechRows = jobSpeechData.text.Split("\n"[0]);
            jobSpeechInfo = new string[jobSpeechRows.Length][];
            GetData(jobSpeechRows, jobSpeechInfo, out numberOfJobSpeechRows);
            MakeSpeechLists(jobSpeechInfo, numberOfJobSpeechRows, out jobSpeech, 3, 5, out noOfJobLines);

            venueSpeechRows = venueSpeechData.text.Split("\n"[0]);
            venueSpeechInfo = new string[venueSpeechRows.Length][];
            GetData(venueSpeechRows, venueSpeechInfo, out numberOfVenueSpeechRows);
            // Venue lines go up to 2 and scores up to 3. Any row outside either bound throws
            // IndexOutOfRangeException, and the rest of Awake does not run.
            MakeSpeechLists(venueSpeechInfo, numberOfVenueSpeechRows, out venueSpeech, 2, 3, out noOfVenueLines);

            hobby1SpeechRows = hobby1SpeechData.text.Split("\n"[0]);
            hobby1SpeechInfo = new string[hobby1SpeechRows.Length][];
            GetData(hobby1SpeechRows, hobby1SpeechInfo, out numberOfHobby1SpeechRows);
            MakeSpeechLists(hobby1SpeechInfo, numberOfHobby1SpeechRows, out hobby1Speech, 3, 5, out noOfHobby1Lines);

            hobby2SpeechRows = hobby2SpeechData.text.Split("\n"[0]);
            hobby2SpeechInfo = new string[hobby2SpeechRows.Length][];
            GetData(hobby2SpeechRows, hobby2SpeechInfo, out numberOfHobby2SpeechRows);
            MakeSpeechLists(hobby2SpeechInfo, numberOfHobby2SpeechRows, out hobby2Speech, 3, 5, out noOfHobby2Lines);

            hobby3SpeechRows = hobby3SpeechData.text.Split("\n"[0]);
            hobby3SpeechInfo = new string[hobby3SpeechRows.Length][];
            GetData(hobby3SpeechRows, hobby3SpeechInfo, out numberOfHobby3SpeechRows);
            MakeSpeechLists(hobby3SpeechInfo, numberOfHobby3SpeechRows, out hobby3Speech, 3, 5, out noOfHobby3Lines);

            dateEndSpeechRows = dateEndSpeechData.text.Split("\n"[0]);
            dateEndSpeechInfo = new string[dateEndSpeechRows.Length][];
            GetData(dateEndSpeechRows, dateEndSpeechInfo, out numberOfDateEndSpeechRows);
            MakeSpeechLists(dateEndSpeechInfo, numberOfDateEndSpeechRows, out dateEndSpeech, 2, 3, out noOfDateEndLines);
            
            runAwaySpeechRows = runAwaySpeechData.text.Split("\n"[0]);
            runAwaySpeechInfo = new string[runAwaySpeechRows.Length][];
            GetData(runAwaySpeechRows, runAwaySpeechInfo, out numberOfRunAwaySpeechRows);
            MakeSpeechLists(runAwaySpeechInfo, numberOfRunAwaySpeechRows, out runAwaySpeech, 2, 3, out noOfRunAwayLines);
            
            // Date score rows are parsed into floats rather than into weighted lists.
            dateScoreRows = dateScoreData.text.Split("\n"[0]);
            dateScoreInfo = new string[dateScoreRows.Length][];
            GetData(dateScoreRows, dateScoreInfo, out numberOfDateScoreRows);
            MakeScoreList(dateScoreInfo, numberOfDateScoreRows, out dateScore);

            postDateCommentsRows = postdateCommentsData.text.Split("\n"[0]);
            postDateCommentsInfo = new string[postDateCommentsRows.Length][];
            // Post-date comments, the menu mini-game and the kitty table are only split into
            // columns; their counts are instance fields.
            GetData(postDateCommentsRows, postDateCommentsInfo, out numberOfPostDateCommentsRows);
            
            menuMiniGameRows = menuMiniGameData.text.Split("\n"[0]);
            menuMiniGameInfo = new string[menuMiniGameRows.Length][];
            GetData(menuMiniGameRows, menuMiniGameInfo, out numberOfMenuMiniGameRows);

            postDateKittyRows = postdateKittyData.text.Split("\n"[0]);
            postDateKittyInfo = new string[postDateKittyRows.Length][];
            GetData(postDateKittyRows, postDateKittyInfo, out numberOfPostDateKittyRows);


        }
    }

    /// <summary>
    /// Splits each row on commas into rowInfo and reports how many rows were filled. A row starting
    /// with ',,,' marks the end: parsing stops there and that row's index becomes the count. For
    /// rows header, A, B, ',,,', the count is 3 and rowInfo[3] onward stay null. Without such a
    /// row, every row is split and the count is the full length. rowInfo must have at least
    /// rowContents.Length slots.
    /// </summary>
    void GetData(string[] rowContents, string[][] rowInfo, out int numberOfAssets) {

        bool hasEmptyRows = false;
        // This starting value never survives: it is replaced either by the marker row's index or,
        // below, by the full row count.
        numberOfAssets = 100; // This allows us to ignore all the empty rows (before we fill with actual names)

        // This goes through each row from top to bottom (hence Dim1 being numberOfRows)
        for (int rowCounter = 0; rowCounter < rowContents.Length; rowCounter++)
        {
            // A row starting with three commas ends the data even if filled rows follow it; those
            // later rows are never split.
            if (rowContents[rowCounter].StartsWith(",,,"))
            {
                hasEmptyRows = true;
                numberOfAssets = rowCounter; 
                break;
            }
            // Empty cells stay as empty strings, so column positions match the spreadsheet.
            rowInfo[rowCounter] = rowContents[rowCounter].Split(","[0]); // Splits each row into new columns
        }
        if (!hasEmptyRows)
        {
            numberOfAssets = rowContents.Length;
        }
    }
    /// <summary>
    /// Builds, for each personality, a flat list in which each source row appears as many times as
    /// its weight. Picking any index below itemsforPersonality[level] therefore favours rows in
    /// proportion to their weights. Row 0 is skipped as the header. For example, with
    /// firstColumnIndex 2, numberOfPersonalities 2 and a single data row 'A,x,3,0', level 0 gets
    /// three copies of ['A','x'] and level 1 gets none, giving counts {3,0}.
    /// </summary>
    void MakePersonalityLists(string[][] rowInfo, int numberOfRows, int firstColumnIndex, int numberOfPersonalities, out string[,,] personalityList, out int[] itemsforPersonality)
    {   
        // Each level holds at most numberOfRows*4 entries, with the header row counted. For
        // example, 10 rows give 40 slots. If the weights in one column add up to more than that,
        // the copy throws IndexOutOfRangeException.
        personalityList = new string[numberOfPersonalities, numberOfRows*4, firstColumnIndex];
        itemsforPersonality = new int[numberOfPersonalities];
        for (int level = 0; level < numberOfPersonalities; level++)
        {
            // This goes through each row of the row info...
            for (int row = 1; row < numberOfRows; row++)
            {
                // and adds the data to the personality type list. If the proportion is 0, it is never added to a list.
                // while if it is higher, it is added as many times as necessary to reach proportion.
                if (int.Parse(rowInfo[row][(firstColumnIndex + level)]) > 0)
                {
                    // Weight cells must parse as integers: a blank or non-numeric cell makes
                    // int.Parse throw FormatException. Zero and negative weights fail the check
                    // above, so those rows add nothing to that level.
                    for (int proportionCounter = 0; proportionCounter < int.Parse(rowInfo[row][(firstColumnIndex + level)]); proportionCounter++)
                    {
                        for (int columnCounter = 0; columnCounter < firstColumnIndex; columnCounter++)
                        {
                            // Only the descriptive columns are copied; the weight columns
                            // themselves are not kept in the list.
                            personalityList[level, itemsforPersonality[level], columnCounter] = rowInfo[row][columnCounter];
                        }
                        // This count also serves as the next free slot for the level.
                        itemsforPersonality[level]++;
                    }
                }
            }

        }

    }
    /// <summary>
    /// Places each data row in a 3D table at its own line number (column 0) and score (column 1),
    /// copying its first 12 columns. Lookups can then go straight to speechList[line, score,
    /// column]. The first two rows are skipped. When two rows share a line-score pair, the later
    /// row wins. Each data row needs at least 12 columns, or the copy throws
    /// IndexOutOfRangeException.
    /// </summary>
    void MakeSpeechLists(string[][] rowInfo, int numberOfRows, out string[,,] speechList, int totalLines, int maxScore, out int noOfLines)
    {
        int currentLine = 1;
        int currentScore = 0;
        // The fixed number of columns copied per row, which includes the line and score columns
        // themselves.
        int numberOfCharacters = 12;

        // Each size is one larger than its maximum, so line and score values can be used directly
        // as indexes. Index 0 stays empty unless some row gives 0.
        speechList = new string[totalLines + 1, maxScore + 1, numberOfCharacters];
        for (int row = 2; row < numberOfRows; row++)    // Two unused rows right at the beginning
        {
            // Both cells must parse as integers. For example, a row starting '3,1' lands at
            // speechList[3, 1, *].
            currentLine = int.Parse(rowInfo[row][0]);
            currentScore = int.Parse(rowInfo[row][1]);
            for (int counter = 0; counter < numberOfCharacters; counter++)
            {
                speechList[currentLine, currentScore, counter] = rowInfo[row][counter];
            }
        }
        noOfLines = currentLine;
    }
    /// <summary>
    /// Copies columns 3 and 4 of each data row into a float table indexed by row number, so sheet
    /// row n stays at index n.
    /// </summary>
    void MakeScoreList(string[][] rowInfo, int numberOfRows, out float[,] scoreList)
    {
        scoreList = new float[numberOfRows, 2];
        for (int row = 1; row < numberOfRows; row++)    // Avoid the row 0: FloatVals
        {
            for (int column = 0; column < 2; column++)
            {
                // float.Parse uses the current culture, so decimal separators in the sheet must
                // match that culture.
                scoreList[row, column] = float.Parse(rowInfo[row][column + 3]);
            }
        }
    }
}
