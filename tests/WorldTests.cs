/*
 * Tests what animals meet in the level, using items taken from the Food and Water bunches through
 * BunchOf. Most cases move an item onto the player or another animal, step one frame so the
 * contact is handled, and check XP, water, health or what is shown. The bunch and hole cases run
 * the engine for a second or more. Timed effects are checked by stepping frames.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What animals meet in the level: food, water, each other and holes.
/// </summary>
public class WorldTests : SceneTest
{
    [Fact]
    public void FoodGivesXpByItsSizeAndWaterGivesWater()
    {
        Animal player = PlayAlone();
        Eatable food = BunchOf(iType.Food).items[0], water = BunchOf(iType.Water).items[0];
        // Food at scale 2 is worth 5 XP, and it is hidden once eaten.
        food.transform.localScale = Vector3.one * 2;
        food.transform.position = player.transform.position;
        Engine.Step(1 / 60f);
        Assert.Equal(5, player.XP);
        Assert.False(food.gameObject.activeSelf);

        player.Water = 50;
        water.transform.localScale = Vector3.one;
        water.transform.position = player.transform.position;
        Engine.Step(1 / 60f);
        // Water at scale 1 adds 20 water (50 becomes 70) and gives no XP.
        Assert.Equal(70, player.Water, 0.1f);
        Assert.Equal(5, player.XP);
    }

    [Fact]
    public void FoodPaysByItsPulseAndNothingBelowItsMinimumSpecies()
    {
        Animal player = PlayAlone();
        Eatable food = BunchOf(iType.Food).items[0];
        foreach ((float scale, float reward) in new[] { (0.5f, 1f), (1.5f, 3f), (2f, 5f) })
        {
            food.transform.localScale = Vector3.one * scale;
            // The reward follows the scale: 0.5 gives 1, 1.5 gives 3 and 2 gives 5.
            Assert.Equal(reward, food.XPReward, 0.001f);
        }

        // The player starts as a Mouse, below Rabbit, so the food stays and no XP is given.
        food.minAnimal = AnimalType.Rabbit;
        food.transform.position = player.transform.position;
        Engine.Step(1 / 60f);
        Assert.True(food.gameObject.activeSelf);
        Assert.Equal(0, player.XP);
    }

    [Fact]
    public void BunchesBringHiddenItemsBackOnTheRingOrAnywhereOnTheGrid()
    {
        SendAisAway();
        Bunch bunch = BunchOf(iType.Food);
        foreach (Bunch b in new[] { bunch, BunchOf(iType.Water) })
            b.maxItems = b.maxSceneItems = 1;
        Eatable ringItem = bunch.items[0], sceneItem = bunch.sceneItems[0];
        ringItem.Hide();
        sceneItem.Hide();

        Run(3.5f);

        Assert.True(ringItem.gameObject.activeSelf && sceneItem.gameObject.activeSelf);
        // The ring item comes back 3 units from its bunch. The scene item comes back on
        // whole-number coordinates from -15 to 14.
        Assert.Equal(3, Vector2.Distance(ringItem.transform.position, bunch.transform.position), 0.01f);
        Vector3 spot = sceneItem.transform.position;
        Assert.True(spot.x == Math.Round(spot.x) && spot.y == Math.Round(spot.y));
        Assert.InRange(spot.x, -15, 14);
        Assert.InRange(spot.y, -15, 14);
    }

    [Fact]
    public void FoodTouchingWaterTurnsIntoOneToThreeNewItems()
    {
        Eatable food = BunchOf(iType.Food).items[0], water = BunchOf(iType.Water).items[0];
        food.transform.localScale = water.transform.localScale = Vector3.one;
        // Food and water of the same size overlap for one frame, and both are hidden.
        food.transform.position = water.transform.position;

        Engine.Step(1 / 60f);

        Assert.False(food.gameObject.activeSelf || water.gameObject.activeSelf);
        // The overlap makes from one to three new items named "Wet Food".
        Assert.InRange(UnityEngine.Object.FindObjectsOfType<Eatable>().Count(e => e.name == "Wet Food"), 1, 3);
    }

    [Fact]
    public void XpDecidesSpeciesSkinSizeAndOutlinesAndFoodAheadShowsTheAttackSkin()
    {
        Animal player = PlayAlone();
        Ais[0].animal.XP = 0;
        Ais[1].animal.XP = 5000;
        // A 0-XP Mouse gets the eatable outline, a 5000-XP animal (species 4) gets the danger
        // outline and a 400-XP Pig of the player's own species gets none.
        Ais[2].animal.XP = 400;

        player.XP = 400;
        Assert.Equal(AnimalType.Pig, player.type);
        // Of the six skins, only the Pig's at index 2 is shown.
        Assert.Equal(new[] { false, false, true, false, false, false }, player.animalSkins.Select(s => s.gameObject.activeSelf));
        Assert.Equal(MyData.eatableColor, Ais[0].animal.outline.color);
        Assert.Equal(MyData.dangerColor, Ais[1].animal.outline.color);
        Assert.Equal(Color.clear, Ais[2].animal.outline.color);
        Run(1);
        // One second is enough for the scale to reach the Pig size at 400 XP.
        Assert.Equal(MyData.GetAnimalSize(AnimalType.Pig, 400).x, player.transform.localScale.x, 0.01f);
        Assert.True(player.animalSkins[2].enabled && !player.attackSkins[2].enabled);

        Eatable food = BunchOf(iType.Food).items[0];
        food.transform.localScale = Vector3.one;
        // Food 2 units ahead, along the direction the player faces, swaps the Pig's skin for its
        // attack skin.
        food.transform.position = player.transform.position + player.transform.up * 2;
        Engine.Step(1 / 60f);
        Assert.True(player.attackSkins[2].enabled && !player.animalSkins[2].enabled);
    }

    [Fact]
    public void ABiggerAnimalTakesHealthAndXpAndTheHurtOnesBarShowsThenFades()
    {
        SendAisAway();
        Animal pig = Ais[0].animal, rabbit = Ais[1].animal;
        pig.XP = 400;
        // A 400-XP Pig and a 250-XP Rabbit share a spot for one frame. The Rabbit loses health and
        // XP and the Pig gains XP, while the Pig's health is untouched.
        rabbit.XP = 250;
        pig.Health = rabbit.Health = 100;
        pig.transform.position = rabbit.transform.position = new Vector3(0, 40, 0);

        Engine.Step(1 / 60f);

        Assert.True(rabbit.Health < 100 && rabbit.XP < 250 && pig.XP > 400);
        Assert.Equal(100, pig.Health);
        // The health bar is found through each animal UI's private "animal" field.
        CanvasGroup bar = Ui.Instance.animalUIs.First(u => Scene.GetPrivate<Animal>(u, "animal") == rabbit).GetComponent<CanvasGroup>();
        Assert.True(bar.alpha > 0.9f);

        rabbit.transform.position = new Vector3(0, 60, 0);
        float health = rabbit.Health;
        Run(1);
        // Away from the Pig, the Rabbit regains about 2 health per second. Eight seconds later its
        // bar has faded out.
        Assert.Equal(health + 2, rabbit.Health, 0.05f);
        Run(8);
        Assert.True(bar.alpha < 0.05f);
    }

    [Fact]
    public void AHoleHidesAnAnimalUntilItLeaves()
    {
        Animal player = PlayAlone();
        Vector3 hole = UnityEngine.Object.FindObjectsOfType<RigidMono>().First(r => r.type == iType.Hole).transform.position;

        // Half a unit from a hole, within half a second the player shrinks to almost nothing and
        // its collider is disabled.
        player.transform.position = hole + new Vector3(0.5f, 0, 0);
        Run(0.5f);
        Assert.True(player.transform.localScale.x < 0.01f);
        Assert.False(player.rigidMon.collider.enabled);

        player.transform.position = hole + new Vector3(3, 0, 0);
        Run(1);
        Assert.True(player.rigidMon.collider.enabled);
        // Three units away, one second later the collider is back on and the scale is 0.5.
        Assert.Equal(0.5f, player.transform.localScale.x, 0.01f);
    }
}
