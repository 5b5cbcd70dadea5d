/// <summary>
/// What a RigidMono is, which decides how touching it works.
/// </summary>
public enum iType
{
    Animal,
    Food,
    Water,
    Hole
}
