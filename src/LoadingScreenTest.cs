/*
 * Spawns a heart prefab as a child every 0.35 seconds at a random x between -400 and 400 and y =
 * -320, recording each one. Each time the object is enabled, it destroys the recorded hearts and
 * starts spawning again.
 */
using UnityEngine;

using System.Collections;

public class LoadingScreenTest : MonoBehaviour
{
    public GameObject loadingScreenHeartPrefab;

    /// <summary>
    /// Only grows while spawning; it is emptied solely by `RemoveAllHearts`.
    /// </summary>
    private BetterList<GameObject> heartList = new BetterList<GameObject>();

    private void OnEnable()
    {
        RemoveAllHearts();
        StartCoroutine(SpawnNewHeart());
    }

    private IEnumerator SpawnNewHeart()
    {
        // Runs until the coroutine is stopped, which Unity does when this GameObject is
        // deactivated.
        while (true)
        {
            GameObject go = NGUITools.AddChild(gameObject, loadingScreenHeartPrefab);
            go.transform.localPosition = new Vector3(UnityEngine.Random.Range(-400.0f, 400.0f), -320.0f, 0.0f);
            NGUITools.SetActive(go, true);

            heartList.Add(go);

            yield return new WaitForSeconds(0.35f);
        }
    }

    private void RemoveAllHearts()
    {
        for (int i = 0; i < heartList.size; ++i)
        {
            Destroy(heartList[i]);
        }

        heartList.Clear();
    }
}
