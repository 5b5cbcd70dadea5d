/*
 * Drives the player's Animal from joystick input and wires its events to the game. Being hidden
 * plays a death effect and triggers game over. A tier change recolours the AI outlines, and XP or
 * water changes refresh the UI.
 */
using UnityEngine;

[RequireComponent(typeof(Animal))]
public class Player : MonoBehaviour
{
    public Animal animal { get; private set; }
    // Use this for initialization
    void Awake()
    {
        animal = GetComponent<Animal>();
    }

    // Use this for initialization
    void Start()
    {
        // Start runs only once per component, so these handlers are not added again when the
        // player respawns through Reset.
        animal.rigidMon.onHide += delegate
        {
            Particles.Instance.PlayAt(transform.position, animal.type);
            LevelManager.Instance.GameOver();
            gameObject.SetActive(false);
        };

        animal.onAnimalChanged += delegate (AnimalType a) { LevelManager.Instance.UpdateAIOutlines(a); };
        animal.onXpChanged += delegate (int w) { Ui.Instance.UpdatePlayer(animal); };
        animal.onWaterChanged += delegate (float w) { Ui.Instance.UpdatePlayer(animal); };
        animal.SetOutline(Color.clear);
        LevelManager.Instance.UpdateAIOutlines(animal.type);
    }

    // Update is called once per frame
    void Update()
    {
        // Normalizing gives the same speed in every direction; a zero input stays zero.
        animal.Move(new Vector2(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical")).normalized);
    }

    public void Reset()
    {
        // Respawns away from other animals with zero XP and full water.
        transform.position = LevelManager.Instance.GetSpawnPos();
        animal.XP = 0;
        animal.Water = 100;
    }
}
