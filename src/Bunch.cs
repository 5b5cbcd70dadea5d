/*
 * Spawns food items from one prefab into two pools and keeps recycling them. On enable, two
 * coroutines each fill their own list one clone at a time, with a random pause between clones, and
 * park every clone under this object at zero scale. After that, each loop wakes at random
 * intervals and reactivates the first inactive clone in its list. Work respawns items on the ring
 * around this object given by RandomPos, while SceneWork respawns them at random points on the
 * level grid through LevelManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bunch : MonoBehaviour
{
    /// <summary>
    /// Distance from this object's position at which RandomPos places items.
    /// </summary>
    [Range(1, 5)]
    public float Radius;
    public RigidMono itemPrefab;
    public int maxItems = 10;
    public int maxSceneItems = 10;
    public float spawnDelay = 1f;

    /// <summary>
    /// Pool that Work fills and refills; its items respawn on the ring around this object.
    /// </summary>
    public List<Eatable> items = new List<Eatable>();
    /// <summary>
    /// Pool that SceneWork fills and refills; its items respawn anywhere on the level grid.
    /// </summary>
    public List<Eatable> sceneItems = new List<Eatable>();

    private void OnEnable()
    {
        // The two loops run side by side. If OnEnable runs again, the fill phases skip ahead once
        // their lists already hold the maximum.
        StartCoroutine(Work());
        StartCoroutine(SceneWork());
    }

    private IEnumerator SceneWork()
    {
        // preparation. all items will wait here
        while (sceneItems.Count < maxSceneItems)
        {
            Eatable clone = Instantiate(itemPrefab, RandomPos(), Quaternion.identity) as Eatable;
            clone.transform.SetParent(transform);
            clone.transform.localScale = Vector3.zero;
            clone.name = itemPrefab.name;
            sceneItems.Add(clone);

            // The pause is drawn from [0.5 × spawnDelay, 1.5 × spawnDelay], so a spawnDelay of 1
            // gives 0.5 to 1.5 seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(spawnDelay - spawnDelay / 2f,
                       spawnDelay + spawnDelay / 2f));
        }

        // work forever
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(spawnDelay - spawnDelay / 2f,
                        spawnDelay + spawnDelay / 2f));

            // An eaten Eatable deactivates itself, so an inactive entry is free for reuse; at most
            // one item comes back per pause.
            RigidMono newOne = sceneItems.Find(r => !r.gameObject.activeSelf);

            if (newOne != null)
            {
                // Zero scale makes the item grow back in through Eatable.Update instead of popping
                // up at full size.
                newOne.transform.localScale = Vector3.zero;
                newOne.transform.position = LevelManager.Instance.GetRandomPos();
                newOne.gameObject.SetActive(true);
            }
        }
    }

    IEnumerator Work()
    {
        // preparation. all items will wait here
        while (items.Count < maxItems)
        {
            Eatable clone = Instantiate(itemPrefab, RandomPos(), Quaternion.identity) as Eatable;
            clone.transform.SetParent(transform);
            clone.transform.localScale = Vector3.zero;
            clone.name = itemPrefab.name;
            items.Add(clone);

            yield return new WaitForSeconds(UnityEngine.Random.Range(spawnDelay - spawnDelay / 2f,
                        spawnDelay + spawnDelay / 2f));
        }

        // work forever
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(spawnDelay - spawnDelay / 2f,
                        spawnDelay + spawnDelay / 2f));

            RigidMono newOne = items.Find(r => !r.gameObject.activeSelf);

            if (newOne != null)
            {
                newOne.transform.localScale = Vector3.zero;
                newOne.transform.position = RandomPos();
                newOne.gameObject.SetActive(true);
            }
        }
    }

    public Vector3 RandomPos()
    {
        // Normalizing the random vector puts the point on the edge of the circle, not inside it.
        // For example, with Radius 2 and this object at (3,0), every point is exactly 2 units from
        // (3,0), and z is kept from the transform.
        return transform.position + (Vector3)(UnityEngine.Random.insideUnitCircle.normalized * Radius);
    }
}
