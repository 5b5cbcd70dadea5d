/*
 * Floats a health bar over one Animal on screen. Connect binds it and subscribes Show to health
 * changes. Update then follows the animal, eases the slider and fades the bar out five seconds
 * after the last change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class AnimalToUI : MonoBehaviour
{
    public Slider hpSlider;
    private CanvasGroup canvasGroup;
    private Animal animal;
    private float alpha;
    private float showTime;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        // Starts hidden and ignores input; the 0–100 range matches Animal.Health's clamp.
        canvasGroup.alpha = 0;

        hpSlider.minValue = 0;
        hpSlider.maxValue = 100;
    }

    public void Connect(Animal _animal)
    {
        animal = _animal;
        animal.onHealthChanged += Show;
        gameObject.name = animal.name + "_UI";
    }

    public void Show(float val)
    {
        // Any health change makes the bar fully visible and keeps it so for five seconds. Update
        // then fades it toward alpha.
        canvasGroup.alpha = 1;
        showTime = 5;
    }

    void Update()
    {
        transform.localScale = Vector3.one;

        // Before Connect, or once the animal is destroyed, the bar stays invisible.
        if (animal == null)
        {
            canvasGroup.alpha = 0;
            return;
        }

        if (showTime > 0)
        {
            alpha = 1;
            showTime -= Time.deltaTime;
        }
        else
            alpha = 0;

        hpSlider.value = Mathf.Lerp(hpSlider.value, animal.Health, Time.deltaTime * 5);
        canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, alpha, Time.deltaTime * 5);

        // Above the animal by its current scale, converted to screen space by the main camera.
        Vector3 ps = animal.transform.position + Vector3.up * animal.transform.localScale.y;
        transform.position = Camera.main.WorldToScreenPoint(ps);
    }
}
