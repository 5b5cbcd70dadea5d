using UnityEngine;

[RequireComponent(typeof(Animal))]
public class Ai : MonoBehaviour
{
    public Animal animal { get; private set; }
    public float sight = 6;
    private Vector2 roamTarget;

    void Awake()
    {
        animal = GetComponent<Animal>();
        roamTarget = LevelManager.Instance.GetRandomPos();

        // When the AI is hidden, it plays the death effect and comes back as a new AI; it stays
        // active.
        animal.rigidMon.onHide += delegate
        {
            Particles.Instance.PlayAt(transform.position, animal.type);
            LevelManager.Instance.NewAi(this);
        };
    }

    // Flees the nearest bigger animal in sight, else chases the nearest smaller one, else roams.
    void Update()
    {
        Animal bigger = null, smaller = null;
        foreach (Animal other in LevelManager.Instance.GetInRange(animal, sight))
        {
            if (!other.gameObject.activeInHierarchy)
                continue;
            if (other.type > animal.type && (bigger == null || Closer(other, bigger)))
                bigger = other;
            else if (other.type < animal.type && (smaller == null || Closer(other, smaller)))
                smaller = other;
        }

        if (bigger != null)
        {
            animal.Accelerate();
            animal.Move(transform.position - bigger.transform.position);
        }
        else if (smaller != null)
            animal.Move(smaller.transform.position - transform.position);
        else
        {
            if (Vector2.Distance(transform.position, roamTarget) < 1)
                roamTarget = LevelManager.Instance.GetRandomPos();
            animal.Move(roamTarget - (Vector2)transform.position);
        }
    }

    bool Closer(Animal a, Animal b)
    {
        return Vector2.Distance(a.transform.position, transform.position) < Vector2.Distance(b.transform.position, transform.position);
    }
}
