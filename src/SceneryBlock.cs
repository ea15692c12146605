/*
 * On activation, each object in spawnList is shown or hidden independently, each kept with
 * probability spawnRate.
 */
using UnityEngine;

public class SceneryBlock : MonoBehaviour
{
    public GameObject[] spawnList;
    public float width = 16f;
    [Range(0f, 1f)]
    public float spawnRate = 1f;

    public void OnActivate()
    {
        if (spawnList.Length > 0)
        {
            foreach (GameObject item in spawnList)
            {
                float randomF = Random.Range(0f, 1f);
                // Random.Range with floats includes 1, so a rate of 1 shows almost always, 0
                // always hides, and 0.25 shows about a quarter of the items.
                if (spawnRate > randomF)
                {
                    item.SetActive(true);
                }
                else {
                    item.SetActive(false);
                }
            }
        }
    }
}
