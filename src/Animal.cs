/*
 * Runs one creature. Update swaps skins, drains Water, regains Health and eases its scale toward a
 * size from MyData.GetAnimalSize, while outside code calls Move and Accelerate. Water, Health and
 * XP raise change events only on a real change, and each XP assignment also recomputes type.
 * Collisions arrive through the RigidMono onInteractWith event wired in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(RigidMono))]
public class Animal : MonoBehaviour
{
    public System.Action<int> onXpChanged;
    public System.Action<float> onHealthChanged;
    public System.Action<float> onWaterChanged;
    public System.Action<AnimalType> onAnimalChanged;


    public TextMesh textMesh;
    private RigidMono hole;
    [SerializeField] private AnimalType _type;
    [HideInInspector]
    public RigidMono rigidMon;
    public SpriteRenderer outline;
    public List<SpriteRenderer> animalSkins, attackSkins;

    /// <summary>
    /// The setter ignores the assigned value and derives the type from XP, then leaves only the
    /// skin at that type's index active, so animalSkins must follow AnimalType order.
    /// </summary>
    public AnimalType type
    {
        get { return _type; }

        set
        {
            _type = MyData.GetAnimal(this.XP);

            if (onAnimalChanged != null)
                onAnimalChanged(_type);

            foreach (SpriteRenderer spr in animalSkins)
                spr.gameObject.SetActive(false);
            animalSkins[(int)_type].gameObject.SetActive(true);
        }
    }

    #region fields
    private float m_Water = 100;
    public float Water
    {
        get { return m_Water; }

        set
        {
            // Clamped to 0–100, and reaching zero hides the creature through rigidMon.
            value = Mathf.Clamp(value, 0, 100);

            if (m_Water != value)
            {
                m_Water = value;

                if (m_Water <= Mathf.Epsilon)
                    rigidMon.Hide();

                if (onWaterChanged != null)
                    onWaterChanged(m_Water);
            }
        }
    }

    private float m_Health = 100;

    public float Health
    {
        get { return m_Health; }

        set
        {
            // Same rule as Water: clamp to 0–100, notify only on change, hide at zero.
            value = Mathf.Clamp(value, 0, 100);

            if (m_Health != value)
            {
                m_Health = value;

                if (m_Health <= Mathf.Epsilon)
                    rigidMon.Hide();

                if (onHealthChanged != null)
                    onHealthChanged(m_Health);
            }
        }
    }

    public float moveSpeed = 2;

    private int _xp;

    public int XP
    {
        get { return _xp; }
        set
        {
            if (_xp != value)
            {
                _xp = value;

                if (onXpChanged != null)
                    onXpChanged(_xp);
            }

            // Runs even when XP is unchanged, so each assignment refreshes type and skin.
            this.type = MyData.GetAnimal(_xp);
        }
    }
    #endregion

    void Awake()
    {
        gameObject.tag = MyData.ANIMAL_TAG;
        rigidMon = GetComponent<RigidMono>();
        // Each XP change is offered to the leaderboard under this object's name, and OnDisable
        // removes that name.
        onXpChanged += (int xp) =>
        {
            if (LeaderBoard.Instance != null)
                LeaderBoard.Instance.TryAddScoreToTopTable(this.name, xp);
        };
        rigidMon.onInteractWith += InteractWith;
    }

    void Start()
    {
        Ui.Instance.ConnectAnimal(this);
        this.OnEnable();
    }

    void OnEnable()
    {
        if (textMesh == null)
            textMesh = GetComponentInChildren<TextMesh>();
        textMesh.text = gameObject.name;
    }

    private float lastAccelTime;

    public void Accelerate()
    {
        // A boost needs speed settled to 3 or less, more than 15 water and 3 seconds since the
        // last boost; it costs 3 water, and Update eases speed back toward 2.9.
        if (moveSpeed <= 3 && Water > 15 && Time.time > lastAccelTime + 3)
        {
            lastAccelTime = Time.time;
            moveSpeed = 16;
            Water -= 3;
        }
    }

    void InteractWith(RigidMono other)
    {
        switch (other.type)
        {
            case iType.Animal:
                Animal otherAn = other.GetComponent<Animal>();

                if (otherAn != null && otherAn.type < this.type)
                {
                    // Only a higher type hurts a lower one. XP moves by integer division: 450 XP
                    // and 2.88 damage gives 4 * 2 = 8 XP taken and gained.
                    float damage = Mathf.Clamp(Random.Range(150, 200) * Time.deltaTime, 1, 100);
                    otherAn.Health -= damage;
                    this.XP += (otherAn.XP / 100) * (int)damage;
                    otherAn.XP -= (otherAn.XP / 100) * (int)damage;
                }
                break;

            case iType.Food:
            case iType.Water:
                other.Interact(rigidMon);
                break;
            case iType.Hole:
                // Kept so Update can shrink this creature while it stays within 0.9 units of the
                // hole.
                hole = other;
                break;
        }
    }

    void OnDisable()
    {
        if (LeaderBoard.Instance != null)
            LeaderBoard.Instance.RemoveNameFromTable(this.name);
    }

    void Update()
    {
        // Looks 3 units along transform.up; facing food or water shows the attack skin.
        var hit = Physics2D.Raycast(transform.position, transform.up, 3);

        if (hit.collider != null && (hit.collider.CompareTag(MyData.FOOD_TAG) || hit.collider.CompareTag(MyData.WATER_TAG)))
        {
            animalSkins[(int)type].enabled = false;
            attackSkins[(int)type].enabled = true;
        }

        else
        {
            animalSkins[(int)type].enabled = true;
            attackSkins[(int)type].enabled = false;
        }

        // Drains 0.5 per second, 30% of that below 20, tripled for a Dragon: a Dragon at 10 water
        // loses 0.45 per second.
        Water -= Time.deltaTime * .5f * (Water < 20 ? .3f : 1) * (type == AnimalType.Dragon ? 3 : 1);
        Health += Time.deltaTime * 2;
        moveSpeed = Mathf.Lerp(moveSpeed, 2.9f, Time.deltaTime * 10);

        Vector3 scl = MyData.GetAnimalSize(this.type, this.XP);

        if (hole != null)
        {
            // Near the hole the target scale is zero and the collider is off; farther away the
            // collider returns and the hole is forgotten.
            if (Vector2.Distance(transform.position, hole.transform.position) < .9f)
            {
                scl = Vector3.zero;
                rigidMon.collider.enabled = false;
            }
            else
            {
                rigidMon.collider.enabled = true;
                hole = null;
            }
        }

        transform.localScale = Vector3.Lerp(transform.localScale, scl, Time.deltaTime * 20);

		OutlineAnim();
    }

    Vector3 desiredScale = Vector3.one, minOutlineSize = Vector3.one, maxOutlineSize = new Vector3(1.15f, 1.15f, 1.15f);

	void OutlineAnim()
	{
		// Once within 0.01 of its target, the outline target flips between 1 and 1.15, so it
		// pulses.
		if ((outline.transform.localScale - desiredScale).magnitude > .01f)
			outline.transform.localScale = Vector3.Lerp(outline.transform.localScale, desiredScale, Time.deltaTime * 5);
		else
			desiredScale = desiredScale == minOutlineSize ? maxOutlineSize : minOutlineSize;
	}

    void LateUpdate()
    {
        // Keeps the label below the body by its current scale and upright whatever the body's
        // rotation.
        textMesh.transform.position = transform.position - Vector3.up * transform.localScale.y;
        textMesh.transform.rotation = Quaternion.identity;
    }

    public void Move(Vector2 direction)
    {
        direction = direction.normalized;
        rigidMon.rigid.velocity = Vector2.Lerp(rigidMon.rigid.velocity, direction * moveSpeed, Time.deltaTime * 3);

        // The -90 turns transform.up, the facing the raycast uses, toward the movement direction,
        // covering half the remaining turn per call.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg) - 90), .5f);
    }

    public void SetOutline(Color col)
    {
        outline.color = col;
    }
}
