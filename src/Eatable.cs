/*
 * Food or water pickup that pulses in size and pays rewards that grow with its current scale.
 * Awake wires the RigidMono interaction and hide events, and hiding only deactivates the object,
 * so a spawner can reuse it. Animals of at least minAnimal collect it; a Water object touching it
 * can turn it into one to three copies of another prefab.
 */
using UnityEngine;

public class Eatable : RigidMono
{
    public float XpMaxReward = 1f;
    public float WaterMaxReward;
    public RigidMono changeOnWaterCollide;
    public float XPReward
    {
        get
        {
            // Mathf.Lerp clamps t = scale.y − 1 to [0,1], so the reward is 1 at scale 1 or below
            // and XpMaxReward at scale 2. For example, scale 1.5 with XpMaxReward 5 gives 3.
            return XpMaxReward > 0 ? Mathf.Lerp(1, XpMaxReward, transform.localScale.y - 1) : 0;
        }
    }
    public float WaterReward
    {
        get
        {
            return WaterMaxReward > 0 ? Mathf.Lerp(1, WaterMaxReward, transform.localScale.y - 1) : 0;
        }
    }
    public AnimalType minAnimal = AnimalType.Mouse;

    private Vector3 desiredScale = Vector3.one;

    public override void Awake()
    {
        base.Awake();
        onInteractWith += InteractWith;
        onHide += delegate { gameObject.SetActive(false); };
        // Lerp between 1 and a positive maximum is always positive, so the item is tagged Water
        // exactly when WaterMaxReward > 0.
        gameObject.tag = WaterReward > 0 ? MyData.WATER_TAG : MyData.FOOD_TAG;
    }

    void OnEnable()
    {
        transform.localScale = Vector3.zero;
    }

    void Update()
    {
        // Grows toward desiredScale at a deltaTime rate. Once it is within 0.1, the target flips
        // between 1 and 2, so after growing in from zero the item keeps pulsing.
        if ((transform.localScale - desiredScale).magnitude > 0.1f)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, desiredScale, Time.deltaTime);
        }
        else
        {
            desiredScale = desiredScale == Vector3.one * 2 ? Vector3.one : Vector3.one * 2;
        }
    }

    void InteractWith(RigidMono other)
    {
        switch (other.type)
        {
            case iType.Animal:
                Animal a = other.GetComponent<Animal>();
                // The enum order of AnimalType decides which animals may eat this item.
                if (a != null && a.type >= minAnimal)
                {
                    // XP is the scaled reward truncated to int, so 2.9 gives 2. Water adds the
                    // full WaterMaxReward, whatever the scale.
                    a.XP += (int)XPReward;
                    a.Water += WaterMaxReward;
                    Hide();
                }
                break;
            case iType.Water:
                if (changeOnWaterCollide != null)
                {
                    other.Hide();
                    // The integer Random.Range excludes its upper bound, so this loop makes 1, 2
                    // or 3 copies.
                    for (int i = UnityEngine.Random.Range(1, 4); i > 0; i--)
                    {
                        Instantiate(changeOnWaterCollide, transform.position + UnityEngine.Random.insideUnitSphere, Quaternion.identity);
                    }
                    Hide();
                }
                break;
        }
    }
}
