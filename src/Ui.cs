using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.Events;
using UnityEngine.UI;

public class Ui : MonoBehaviour {

	private static Ui m_instance;

	public Slider waterSlider;
	public Slider xpSlider;
	public Text waterText;
	public Text xpText;

	public InputField nameInput;

	[Space]
	public AnimalToUI animalToUIEtalon;
	public List<AnimalToUI> animalUIs;

	float xp, water;

	public static Ui Instance {
		get {
			// If m_instance hasn't been set yet, we grab it from the scene!
			// This will only happen the first time this reference is used.
			if (m_instance == null) {
				m_instance = GameObject.FindObjectOfType(typeof(Ui)) as Ui;

				// If the scene does not contain the object instance then an error is logged.
				if (m_instance == null) {
					Debug.LogError("There needs to be one active Ui script on a GameObject in your scene.");
				}
			}
			return m_instance;
		}
	}

	public void UpdatePlayer (Animal player) {
		xp = player.XP;
		water = player.Water;
		xpSlider.minValue = MyData.GetAnimalRequiredXP((int)player.type);
		// The bar spans the current type's required XP to the next type's, so it shows progress
		// within the current stage only.
		xpSlider.maxValue = MyData.GetAnimalRequiredXP((int)player.type + 1);

		if (water <= 30) { // LOW
			waterText.color = Color.red;
			waterText.text = "LOW water";
		}
		else {
			waterText.color = Color.white;
			waterText.text = "Water";
		}

		// Text changes only while xp is below the Dragon requirement; otherwise it keeps its last
		// value.
		if (xp < MyData.GetAnimalRequiredXP((int)AnimalType.Dragon))
			xpText.text = string.Format("{0} XP ( {1} XP Next Animal '{2}')"
				, xp
				, MyData.GetAnimalRequiredXP((int)player.type + 1)
				, MyData.GetAnimal(MyData.GetAnimalRequiredXP((int)player.type + 1)));
	}

	public void Accelerate_CLICK () {
		if (LevelManager.Instance.player != null)
		{
			LevelManager.Instance.player.animal.Accelerate();
		}
	}

	void Awake () {
		nameInput.text = MyData.PlayerName;
		nameInput.onValueChanged.AddListener((s)=>{
			MyData.PlayerName = s;
		});
	}

	void Update () {
		// Lerp clamps its factor to 1, so the bars ease toward the targets and snap there once a
		// frame lasts 0.2 seconds.
		xpSlider.value = Mathf.Lerp(xpSlider.value, xp, Time.deltaTime*5);
		waterSlider.value = Mathf.Lerp(waterSlider.value, water, Time.deltaTime*5);
	}

	public void ConnectAnimal (Animal animal) {
		var newui = Instantiate(animalToUIEtalon, Vector3.zero, Quaternion.identity);
		// Sharing the template's parent keeps each clone in the same UI container.
		newui.transform.SetParent(animalToUIEtalon.transform.parent);
		newui.Connect(animal);
		animalUIs.Add(newui);
	}
}
