/*
 * Scene-wide coordinator, found through a cached lookup. It creates the hidden player and the AI
 * animals, registers every animal in allControllers, and answers spatial queries: random grid
 * points, spawn points away from other animals, nearest animal and animals in range. It also sets
 * AI outline colours relative to the player and runs the game-over sequence.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LevelManager : MonoBehaviour
{

    private static LevelManager m_instance;

    public static LevelManager Instance
    {
        get
        {
            // Looks the scene object up only while the cache is empty or destroyed; later calls
            // return the cached instance.
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(LevelManager)) as LevelManager;

                if (!m_instance)
                {
                    Debug.LogError("There needs to be one active LevelManager script on a GameObject in your scene.");
                }
            }

            return m_instance;
        }
    }

    public Player player;
    public int gridRadius = 50;
    public int aiCount = 20;

    public List<Animal> allControllers = new List<Animal>();
    public List<Ai> ais = new List<Ai>();

    public Vector2 GetSpawnPos()
    {
        // Best-of-sampling: up to 20 more random points are tried, keeping whichever is farthest
        // from its nearest animal, and the search stops early once that distance reaches 20. With
        // no animals registered, the first point is used.
        int tries = 20;
        Vector3 pos = GetRandomPos();
        Animal nearest = GetNearest(pos);
        if (nearest == null)
            return pos;
        float distance = Vector3.Distance(nearest.transform.position, pos);

        while (tries > 0 && distance < 20)
        {
            tries--;
            Vector3 otherPos = GetRandomPos();
            Animal otherNearest = GetNearest(otherPos);
            if (otherNearest == null)
                continue;
            float otherDist = Vector3.Distance(otherNearest.transform.position, otherPos);
            if (otherDist > distance)
            {
                pos = otherPos;
                distance = otherDist;
            }
        }
        return pos;
    }

    public Vector2 GetRandomPos()
    {
        // The int overload of Random.Range excludes the maximum, so with gridRadius 50 the
        // coordinates are whole numbers from -50 to 49.
        return new Vector2(Random.Range(-gridRadius, gridRadius), Random.Range(-gridRadius, gridRadius));
    }

    public List<Animal> GetInRange(Animal contr, float distance)
    {
        List<Animal> res = new List<Animal>();
        for (int i = 0; i < allControllers.Count; i++)
        {
            // The distance test is strict and the queried animal itself is excluded.
            if (Vector3.Distance(allControllers[i].transform.position, contr.transform.position) < distance && allControllers[i] != contr)
                res.Add(allControllers[i]);
        }
        return res;
    }

    public Animal GetNearest(Vector3 pos)
    {
        if (allControllers.Count == 0)
            return null;

        float distance = float.MaxValue;
        Animal res = null;
        for (int i = 0; i < allControllers.Count; i++)
        {
            // The distance is measured in 2D. Animals closer than 0.1 are skipped, which also
            // leaves out an animal standing exactly on pos.
            float otherDist = Vector2.Distance(allControllers[i].transform.position, pos);

            if (otherDist > 0.1f && otherDist < distance)
            {
                distance = otherDist;
                res = allControllers[i];
            }
        }
        return res;
    }

    void Start()
    {
        // The player animal is created before the AIs because NewAi reads player.animal.type for
        // outline colours; it stays hidden until InitPlayer.
        player = NewController(MyData.PlayerName, GetSpawnPos()).gameObject.AddComponent<Player>();
        player.gameObject.SetActive(false);
        for (int i = 0; i < aiCount; i++)
        {
            NewAi();
        }
    }

    public void InitPlayer()
    {
        player.gameObject.name = MyData.PlayerName;
        player.gameObject.SetActive(true);
        player.Reset();
        PanelManager.Inst.OpenPanel(PanelManager.Inst.GetByName("GamePlay"), false);
    }

    public void UpdateAIOutlines(AnimalType _type)
    {
        // An AI of a higher type than the player is outlined as danger, a lower type as eatable,
        // and the same type gets no outline.
        foreach (Ai ai in LevelManager.Instance.ais)
        {
            if (ai.animal.type > _type)
                ai.animal.SetOutline(MyData.dangerColor);
            else
                if (ai.animal.type < _type)
                ai.animal.SetOutline(MyData.eatableColor);
            else
                ai.animal.SetOutline(Color.clear);
        }
    }

    /// <summary>
    /// A passed AI is reused and moved to a fresh spawn point; otherwise a new animal with an Ai
    /// component is created.
    /// </summary>
    public Ai NewAi(Ai ai = null)
    {
        if (ai != null)
            ai.transform.position = GetSpawnPos();

        Ai newAi = ai == null ? NewController(MyData.RandomName, GetSpawnPos()).gameObject.AddComponent<Ai>() : ai;
        int rnd = UnityEngine.Random.Range(0, 100);
        // The starting XP is the threshold of the chosen type. Mouse is forced while mice are
        // under 20% of aiCount and Rabbit while rabbits are under 10%. Otherwise rnd picks Mouse
        // 40%, Rabbit 25%, Pig 15%, Fox 12%, Crocodile 4%, Dragon 4%. For example, rnd 70 with 30%
        // mice and 15% rabbits gives Pig.
        newAi.animal.XP = TypeSpawnedPerc(AnimalType.Mouse) < 20 || rnd < 40 ? MyData.GetAnimalRequiredXP((int)AnimalType.Mouse)
                            : TypeSpawnedPerc(AnimalType.Rabbit) < 10 || rnd < 65 ? MyData.GetAnimalRequiredXP((int)AnimalType.Rabbit)
                                : rnd < 80 ? MyData.GetAnimalRequiredXP((int)AnimalType.Pig)
                                    : rnd < 92 ? MyData.GetAnimalRequiredXP((int)AnimalType.Fox)
                                        : rnd < 96 ? MyData.GetAnimalRequiredXP((int)AnimalType.Crocodile)
                                            : MyData.GetAnimalRequiredXP((int)AnimalType.Dragon);
        newAi.animal.Water = 100;
        newAi.animal.SetOutline(
            player.animal.type > newAi.animal.type ? MyData.eatableColor : player.animal.type < newAi.animal.type ? MyData.dangerColor : Color.clear);

        // Reused AIs are already listed, so they are not added twice.
        if (!ais.Contains(newAi))
            ais.Add(newAi);

        return newAi;
    }

    float TypeSpawnedPerc(AnimalType _type)
    {
        List<Ai> t = ais.FindAll(a => a.animal.type == _type);
        // The share of the planned AI count, not of the current list: with aiCount 20 and 3 mice,
        // this gives 15.
        return t == null ? 0 : 100f / aiCount * t.Count;
    }

    public Animal NewController(string name, Vector2 pos = new Vector2(), Quaternion rot = new Quaternion())
    {
        // Loads the animal prefab from Resources under Prefabs/Animal; every animal made here is
        // registered for the spatial queries.
        Animal clone = Instantiate(Resources.Load<Animal>(Path.Combine("Prefabs", "Animal")), pos, rot);
        clone.name = name;
        allControllers.Add(clone);
        return clone;
    }

    public void GameOver()
    {
        GoogleAnalytics.Client.SendEventHit("Gameplay", "GameOver", string.Empty, -1, false);
        PanelManager.Inst.CloseAll();
        // Invoke finds the method by name, so renaming OpenGameOverPanel breaks the call silently.
        // The 2-second wait leaves time between closing the panels and opening the game-over
        // panel.
        Invoke("OpenGameOverPanel", 2);
    }

    void OpenGameOverPanel()
    {
        PanelManager.Inst.OpenPanel(PanelManager.Inst.GetByName("GameOver"), false);
        AppodealAD.inst.ShowAdWithDelay(0.8f);
    }
}
