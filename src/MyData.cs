/*
 * Shared constants and helpers: tags and layer masks, colours, AI nicknames, the player name and
 * scores stored in PlayerPrefs, and the XP tables. The XP tables map XP to an animal tier, give
 * each tier's XP threshold, and give a body size that grows with XP inside a tier. GetAnimal and
 * GetAnimalRequiredXP share the same threshold values, so they must be changed together.
 */
using UnityEngine;

public static class MyData
{
    public static string[] NickNames = new string[] {    "Tessa Quill", "Bram Holloway", "Ivy Marchetti", "Otto Renfield", "Celia Dunmore",
                                                "Hollis Vane", "ВАМ КОПЭЦ", "MURDERER", "_xloi_99", "M&M", "Pikachu", "Gummy BEAR", "Rover", "SamRivo", "developer",
                                                "f8f", "im gonna die", "yeeah", "qwerty", "123456aindi", "chupakabra", "lad;", "janny", "Michael", "Sorry :(", "Angry :>|",
                                                "me :D", "what a f****", "what does the fox say?", "Nyux :)", "mika", "Alik", "Kharabakh", "Pakistan !", "Kiko","Messi",
                                                "Ronaldo 07", "Torres", "FCB", "real madrid", "meet me", "call 911", "Frensys", "Dead Pool", "Iron Tank", "Phunk", "Speedy",
                                                "Lady 2000", "Chopra 10", "King 98", "B.B. 1993", "Jonnye B. Good", "Rokc & Roll", "Kids 54"};

    public const string ANIMAL_TAG = "Animal";
    public const string FOOD_TAG = "Food";
    public const string WATER_TAG = "Water";
    /// <summary>
    /// Converts the layer index into a single-bit mask; for example, layer 8 becomes 256.
    /// </summary>
    public static LayerMask FOOD_LAYER { get { return 1 << LayerMask.NameToLayer(FOOD_TAG); } }
    public static LayerMask WATER_LAYER { get { return 1 << LayerMask.NameToLayer(WATER_TAG); } }
    public static LayerMask OBSTACLE_LAYER { get { return 1 << LayerMask.NameToLayer("Obstacle"); } }
    public static string PlayerName
    {
        // Falls back to the default string when no name has been saved yet.
        get { return PlayerPrefs.GetString("PlayerName", "MOB iO"); }
        set { PlayerPrefs.SetString("PlayerName", value); }
    }
    public static Color dangerColor
    {
        get { return new Color(1, 0, 0, 0.5f); }
    }
    public static Color eatableColor
    {
        get { return new Color(0, 1, 0, 0.5f); }
    }
    public static Color whiteAlpha
    {
        get { return new Color(1, 1, 1, 0); }
    }

    /// <summary>
    /// The setter writes only a value above the stored high score, so lower scores are dropped.
    /// </summary>
    public static int highScore { get { return PlayerPrefs.GetInt("hsc", 0); } set { if (value > highScore) PlayerPrefs.SetInt("hsc", value); } }
    /// <summary>
    /// Zero or negative scores are never stored.
    /// </summary>
    public static int lastScore { get { return PlayerPrefs.GetInt("lstSC", 0); } set { if (value > 0) PlayerPrefs.SetInt("lstSC", value); } }

    /// <summary>
    /// Lower bounds are inclusive: 59 XP is Mouse and 60 is Rabbit.
    /// </summary>
    public static AnimalType GetAnimal(int XP)
    {
        if (XP < 60)
            return AnimalType.Mouse;
        if (XP < 350)
            return AnimalType.Rabbit;
        if (XP < 1400)
            return AnimalType.Pig;
        if (XP < 4000)
            return AnimalType.Fox;
        if (XP < 16000)
            return AnimalType.Crocodile;
        return AnimalType.Dragon;
    }

    public static Vector3 GetAnimalSize(AnimalType _type, int _xp)
    {
        // Position of the XP between this tier's threshold and the next, clamped to [0,1]. For
        // example, Pig at 875 XP gives InverseLerp(350, 1400, 875) = 0.5, so the size is 0.75 +
        // 0.5 × 0.3 = 0.9.
        float lerpVal = Mathf.InverseLerp(GetAnimalRequiredXP((int)_type), GetAnimalRequiredXP((int)_type + 1), _xp);
        Vector3 maxSize = Vector3.one * 0.5f;
        Vector3 minSize = Vector3.one * 0.5f;

        switch (_type)
        {
            case AnimalType.Mouse:
                minSize = Vector3.one * 0.5f;
                maxSize = Vector3.one * 0.6f;
                break;
            case AnimalType.Rabbit:
                minSize = Vector3.one * 0.6f;
                maxSize = Vector3.one * 0.75f;
                break;
            case AnimalType.Pig:
                minSize = Vector3.one * 0.75f;
                maxSize = Vector3.one * 1.05f;
                break;
            case AnimalType.Fox:
                minSize = Vector3.one * 1.05f;
                maxSize = Vector3.one * 1.5f;
                break;
            case AnimalType.Crocodile:
                minSize = Vector3.one * 1.5f;
                maxSize = Vector3.one * 2.05f;
                break;
            case AnimalType.Dragon:
                minSize = Vector3.one * 2.05f;
                maxSize = Vector3.one * 2.5f;
                break;
        }
        return Vector3.Lerp(minSize, maxSize, lerpVal);
    }

    public static int GetAnimalRequiredXP(int _animalType)
    {
        switch (_animalType)
        {
            // Index 6 returns 64000, which serves as the upper bound when the size of the highest
            // tier is interpolated.
            case 0: return 0;
            case 1: return 60;
            case 2: return 350;
            case 3: return 1400;
            case 4: return 4000;
            case 5: return 16000;
            case 6: return 64000;
            // Negative indices return 0 and indices above 6 return 16000 × 4 × 2 × 2 = 256000.
            default: return _animalType < 0 ? 0 : _animalType > 6 ? 16000 * 4 * 2 * 2 : 0;
        }
    }

    public static string RandomName
    {
        get { return NickNames[Random.Range(0, NickNames.Length)]; }
    }

    /// <summary>
    /// Rotates counterclockwise by the given degrees; for example, (1,0) rotated by 90 gives about
    /// (0,1). The vector is a struct, so the caller's value is left unchanged and the rotated copy
    /// is returned.
    /// </summary>
    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

        float tx = v.x;
        float ty = v.y;
        v.x = (cos * tx) - (sin * ty);
        v.y = (sin * tx) + (cos * ty);
        return v;
    }
}
