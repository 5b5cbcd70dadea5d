/*
 * Tests the pop-up, the particle effects and the saved scores on a built scene. SpeciesTests needs
 * no scene and only calls MyData's static XP and size tables. A pop-up keeps only the callbacks of
 * its latest Show call, and the close button runs its callback once. An effect reuses a free
 * system or restarts the first one. A ParticleAnim plays once and reports when the play ends. The
 * saved scores filter the values written to them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The pop-up, the effects and the saved scores.
/// </summary>
public class PartsTests : SceneTest
{
    [Fact]
    public void APopUpShowsTheAskedChildAndTextAndAnswers()
    {
        PopUp popUp = PopUp.Instance;
        bool? answer = null;

        popUp.ShowNewConfirm("Quit?", a => answer = a);
        // A confirm pop-up shows the panel and the confirm child and hides the OK child. The OK
        // variant does the reverse.
        Assert.True(popUp.PopUpPanel.activeSelf && popUp.ConfirmChild.activeSelf && !popUp.OkConfirmChild.activeSelf);
        Assert.Equal("Quit?", popUp.PopUpTextLabel.text);
        popUp.Click_Confirm(false);
        Assert.False(answer);
        Assert.False(popUp.PopUpPanel.activeSelf);

        popUp.ShowNewOKConfirm("Done", a => answer = a);
        Assert.True(popUp.OkConfirmChild.activeSelf && !popUp.ConfirmChild.activeSelf);
        popUp.Click_Ok(true);
        Assert.True(answer);
    }

    [Fact]
    public void ANewPopUpOrTheCloseButtonDropsTheOldCallbacks()
    {
        PopUp popUp = PopUp.Instance;
        int confirms = 0, closes = 0;
        popUp.ShowNewConfirm("First", a => confirms++, () => closes++);
        // Showing again with no callbacks replaces the first pop-up's callbacks, so neither the
        // confirm click nor the close click reaches them.
        popUp.ShowNewConfirm("Second");
        popUp.Click_Confirm(true);
        popUp.Click_ClosePopUp();
        Assert.Equal(0, confirms + closes);

        popUp.ShowNewOKConfirm("Third", null, () => closes++);
        popUp.Click_ClosePopUp();
        // The second close finds no callback left, so closes stays at 1.
        popUp.Click_ClosePopUp();
        Assert.Equal(1, closes);
    }

    [Fact]
    public void AnEffectPlaysOnAFreeSystemElseRestartsTheFirst()
    {
        Particles particles = Particles.Instance;
        ParticleSystem first = particles.fox[0], second = new GameObject("Fox Effect 2").AddComponent<ParticleSystem>();
        particles.fox.Add(second);

        particles.PlayAt(new Vector3(1, 0, 0), AnimalType.Fox);
        particles.PlayAt(new Vector3(2, 0, 0), AnimalType.Fox);
        Assert.True(first.isPlaying && second.isPlaying);
        // Both fox systems are still playing, so the third play moves the first one to x = 3 and
        // leaves the second at x = 2.
        particles.PlayAt(new Vector3(3, 0, 0), AnimalType.Fox);

        Assert.Equal(3, first.transform.position.x);
        Assert.Equal(2, second.transform.position.x);
    }

    [Fact]
    public void AParticleAnimPlaysOnceDetachedAndCallsBack()
    {
        var effect = new GameObject("Effect");
        // The effect starts with a parent, so the check that its parent is null shows that
        // PlayOnce detaches it.
        effect.transform.SetParent(new GameObject("Holder").transform);
        ParticleAnim anim = effect.AddComponent<ParticleAnim>();
        anim.particles = effect.AddComponent<ParticleSystem>();
        int calls = 0;

        anim.PlayOnce(new Vector3(5, 0, 0), a => calls++);
        // This call comes while the first play is still running, so it is ignored: the effect
        // stays at x = 5 and only the first callback runs.
        anim.PlayOnce(new Vector3(9, 0, 0), a => calls += 10);
        Assert.True(effect.transform.parent == null && anim.particles.isPlaying);
        Assert.Equal(5, effect.transform.position.x);
        // 1.2 seconds is longer than the default duration of 1, so the play ends and the callback
        // has run by this point.
        Run(1.2f);

        Assert.Equal(1, calls);
    }

    [Fact]
    public void TheHighScoreOnlyRisesAndTheLastScoreSkipsZero()
    {
        MyData.highScore = 50;
        // Writing a lower highScore leaves 50 in place, and writing a lastScore of 0 leaves the
        // previous 30.
        MyData.highScore = 20;
        MyData.lastScore = 30;
        MyData.lastScore = 0;

        Assert.Equal(50, MyData.highScore);
        Assert.Equal(30, MyData.lastScore);
    }
}

/// <summary>
/// The species table in MyData.
/// </summary>
public class SpeciesTests
{
    [Fact]
    public void SpeciesThresholdsAndTheEndsOfTheXpTable()
    {
        int[] thresholds = { 60, 350, 1400, 4000, 16000 };
        for (int i = 0; i < thresholds.Length; i++)
        {
            // One XP below each threshold still gives the lower species, and the threshold itself
            // gives the next one. For example, 59 gives species 0 and 60 gives species 1.
            Assert.Equal((AnimalType)i, MyData.GetAnimal(thresholds[i] - 1));
            Assert.Equal((AnimalType)(i + 1), MyData.GetAnimal(thresholds[i]));
            Assert.Equal(thresholds[i], MyData.GetAnimalRequiredXP(i + 1));
        }
        // Species indices outside the table keep going: -1 gives 0, and past 16000 each step
        // multiplies by 4, so 6 gives 64000 and 7 gives 256000.
        Assert.Equal(0, MyData.GetAnimalRequiredXP(-1));
        Assert.Equal(64000, MyData.GetAnimalRequiredXP(6));
        Assert.Equal(256000, MyData.GetAnimalRequiredXP(7));
    }

    [Fact]
    public void SizeGrowsWithinASpeciesAndCarriesOnAcross()
    {
        Assert.Equal(0.9f, MyData.GetAnimalSize(AnimalType.Pig, 875).x, 0.001f);
        // Size is continuous across a species change: a Mouse at 59 XP is as big as a Rabbit at
        // 60.
        Assert.Equal(MyData.GetAnimalSize(AnimalType.Mouse, 59).x, MyData.GetAnimalSize(AnimalType.Rabbit, 60).x, 0.01f);
        // An XP far past the Mouse range still gives 0.6.
        Assert.Equal(0.6f, MyData.GetAnimalSize(AnimalType.Mouse, 1000).x, 0.001f);
        Assert.Equal(2.5f, MyData.GetAnimalSize(AnimalType.Dragon, 64000).x, 0.001f);
    }
}
