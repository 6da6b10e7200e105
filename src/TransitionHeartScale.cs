/*
 * Builds a 4×4 grid of hearts from the prefab, grows them to `maxSize` for the in-transition and
 * shrinks them to zero for the out-transition. Hearts start animating in the order given by
 * `animateArray`, two more every 0.075 seconds. When the most recently started heart reaches its
 * limit, `TransitionFinished` fires and the stage returns to None. `Reset` must run before
 * `TransitionIn`, since it zeroes the scales and sets `animationIndex` to 0; `TransitionOut`
 * switches to shrinking and starts from index 1.
 */
using UnityEngine;

public class TransitionHeartScale : MonoBehaviour
{
    public TransitionEventHandler TransitionFinished;

    public GameObject heartPrefab;
    public GameObject uiParent;
    public Vector2 startPosition;
    public Vector2 distance;
    
    /// <summary>
    /// Filled row by row, so index = row × 4 + column.
    /// </summary>
    private GameObject[] hearts = new GameObject[16];
    /// <summary>
    /// The order in which hearts start animating, taken two entries at a time; its 16 entries name
    /// each heart once.
    /// </summary>
    private int[] animateArray = { 1, 7, 8, 14, 0, 6, 9, 15, 3, 4, 11, 12, 2, 5, 10, 13 };

    private float nextIndexTimer = 0.0f;
    private TransitionStage stage = TransitionStage.None;
    private const float maxSize = 9.0f;
    private const float scaleSpeed = 20.0f;

    /// <summary>
    /// How many leading entries of `animateArray` are currently animating.
    /// </summary>
    private int animationIndex = 1;
    private bool reverse = false;
    private bool initialised = false;

    private void Awake()
    {
        if (initialised == false) Init();
    }

    private void Update()
    {
        if (stage != TransitionStage.None)
        {
            if (animationIndex < animateArray.Length)
            {
                nextIndexTimer += Time.deltaTime;
                if (nextIndexTimer > 0.075f)
                {
                    // The clamp holds the index at 16. From 0 it takes eight ticks, about 0.6
                    // seconds, to start every heart. From 1 it goes 1, 3, 5 … 15, then 16.
                    animationIndex = Mathf.Clamp(animationIndex + 2, 0, animateArray.Length);
                    nextIndexTimer = 0.0f;
                }
            }

            for (int i = 0; i < animationIndex; i++)
            {
                Vector3 currentScale = hearts[animateArray[i]].transform.localScale;
                if (reverse == false)
                {
                    if (currentScale.x < maxSize)
                    {
                        // At 20 per second, a heart grows from 0 to 9 in 0.45 seconds, so a full
                        // in-transition takes roughly 0.6 + 0.45 ≈ 1.05 seconds.
                        currentScale.x = currentScale.x + (scaleSpeed * Time.deltaTime);
                        currentScale.y = currentScale.y + (scaleSpeed * Time.deltaTime);
                    }
                    else
                    {
                        currentScale.x = maxSize;
                        currentScale.y = maxSize;

                        // Completion is checked only on the most recently started heart. Since all
                        // hearts change at the same speed, it reaches its limit last.
                        if (i == animationIndex - 1)
                        {
                            if (TransitionFinished != null)
                            {
                                TransitionFinished(TransitionStage.In);                                
                            }

                            // Setting the stage to None stops `Update` from touching the hearts,
                            // so they keep their final scales.
                            stage = TransitionStage.None;
                        }
                    }
                }
                else
                {
                    // A heart can dip below zero for one frame before this branch clamps it back
                    // to 0.
                    if (currentScale.x > 0)
                    {
                        currentScale.x = currentScale.x - (scaleSpeed * Time.deltaTime);
                        currentScale.y = currentScale.y - (scaleSpeed * Time.deltaTime);
                    }
                    else
                    {
                        currentScale.x = 0;
                        currentScale.y = 0;

                        if (i == animationIndex - 1)
                        {
                            if (TransitionFinished != null)
                            {
                                TransitionFinished(TransitionStage.Out);
                            }

                            stage = TransitionStage.None;
                        }
                    }
                }

                hearts[animateArray[i]].transform.localScale = currentScale;
            }
        }
    }

    public void Reset()
    {
        if (initialised == false) Init();
        SetHeartPositions();
        for (int i = 0; i < hearts.Length; i++)
        {
            hearts[i].transform.localScale = Vector3.zero;
        }

        animationIndex = 0;
        nextIndexTimer = 0.0f;
        reverse = false;
    }

    public void TransitionIn()
    {
        stage = TransitionStage.In;
    }

    public void TransitionOut()
    {
        stage = TransitionStage.Out;
        reverse = true;
        // Starting at 1 makes the first heart in the order shrink immediately, with no
        // 0.075-second wait.
        animationIndex = 1;
    }

    private void Init()
    {
        // The grid is created only once; later resets just reposition and rescale it.
        CreateHearts();

        // prefab is used to make other instances
        NGUITools.SetActive(heartPrefab, false);
        initialised = true;
    }

    private void CreateHearts()
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                int index = i * 4 + j;
                hearts[index] = NGUITools.AddChild(uiParent, heartPrefab);
                hearts[index].transform.localPosition = new Vector3(startPosition.x + (distance.x * j),
                                                                    startPosition.y + (distance.y * i),
                                                                    0.0f);
                hearts[index].transform.localScale = Vector3.zero;
            }
        }
    }

    private void SetHeartPositions()
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                int index = i * 4 + j;
                hearts[index].transform.localPosition = new Vector3(startPosition.x + (distance.x * j),
                                                                    startPosition.y + (distance.y * i),
                                                                    0.0f);
            }
        }
    }
}
