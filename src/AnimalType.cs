/// <summary>
/// The species in growth order; MyData.GetAnimalRequiredXP and Animal.animalSkins index by it.
/// </summary>
public enum AnimalType
{
    Mouse,
    Rabbit,
    Pig,
    Fox,
    Crocodile,
    Dragon
}
