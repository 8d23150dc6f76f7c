using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Danger, ambiance, sounds and candles (jobs 16 to 19).
/// </summary>
public class AtmosphereJobTests : Lab
{
    static CrystalBallBehavior Ball => CrystalBallBehavior.Instance;

    [Fact]
    public void NoxRaisesTheOddsSkullsSpawnAndTheMonsterComes()
    {
        Start();
        Grind("BarrelPyrite", 1);
        Do("aim CauldronHolder", "click", "aim PlungerLever", "click", "wait 0.5", "click", "aim", "wait 2");
        Assert.Equal("Nox", Get<CauldronBehavior>("Cauldron").currentElement.name);
        float odds = Ball.odds;
        Do("wait 2");
        Assert.Equal(odds + 3, Ball.odds);
        Do("wait 30", "aim Candle2", "hold 2.2", "wait 2.5", "aim", "wait 30");
        Assert.Equal(3, Ball.skullCount);
        Assert.Equal(3, Object.FindObjectsOfType<HeldObject>().Count(h => h.isSkull));
        Assert.True(Host.Find("Monster").activeSelf);

        // The monster reached the lit candle and snuffed it at once, with no Extinguish.
        CandleBehavior candle = Get<CandleBehavior>("Candle2");
        Assert.True(candle.hasBeenLitOnce);
        Assert.False(candle.isIgnited || candle.isOn);
        Assert.Equal(0, candle.flameLight.intensity);
        Assert.DoesNotContain("extinguish", sounds);
    }

    [Fact]
    public void PureumEmissionLowersTheOdds()
    {
        Start();
        Do("wait 0.1");
        Ball.odds = 30;
        Get<SaltGrid>("SaltGrid").currentElement = GameManager.Instance.pureum;
        Do("aim ShelfBottle1", "click", "aim FurnaceHolder", "click", "aim FurnaceValve", "hold 1.5");
        Assert.Equal("Pureum", Get<FloorGridManager>("FurnaceFloor").emittedElement.name);
        Assert.Equal(20, Ball.odds);

        // Once each 8 s cycle: taking the bottle off mid-merge ends only the merge, and closing and
        // reopening the valve mid-cycle leaves one cycle running.
        Do("aim FurnaceHolder", "click", "wait 7.5");
        Assert.Equal(10, Ball.odds);
        Do("aim FurnaceValve", "hold 1", "hold 1");
        Assert.Equal(0, Ball.odds);
        Do("wait 6");
        Assert.Equal(0, Ball.odds);
    }

    [Fact]
    public void OddsDriveThePostProcessingAndSurgesComeAndGo()
    {
        Start();
        AmbianceManager ambiance = Get<AmbianceManager>("AmbianceManager");
        Do("wait 0.1");
        Ball.odds = 50;
        Do("wait 0.5");
        Assert.Equal(0.5f, ambiance.ppp.chromaticAberration.settings.intensity, 3);
        Assert.Equal(0.45f, ambiance.ppp.vignette.settings.intensity, 3);
        Assert.Equal(0.75f, ambiance.ppp.colorGrading.settings.basic.saturation, 3);

        ambiance.phasingDelay = 1;
        ambiance.maxPhasing = 0;
        Do("wait 0.1");
        ambiance.phasingDelay = 1000;
        Assert.Contains("phasing", sounds);
        // The grain rises from its resting 0.18, at most by phasingMaxGrain (0.5).
        Assert.InRange(ambiance.ppp.grain.settings.intensity, 0.19f, 0.68f);
        Do("wait 1.5");
        Assert.Equal(0.18f, ambiance.ppp.grain.settings.intensity, 3);
        Assert.Equal(0.45f, ambiance.ppp.vignette.settings.intensity, 3);
    }

    [Fact]
    public void SoundsComeFromThePoolAndTheOddsDriveAmbianceAndHeartbeat()
    {
        Start();
        Do("wait 0.1");
        SoundManager.Instance.PlaySound(SoundManager.Instance.valveClick);
        Assert.Equal(49, SoundManager.Instance.receptaclePool.Count);
        Assert.Contains("valveClick", sounds);
        // The 1 s clip at a pitch of 0.9 to 1.1 holds its receptacle at most 1.11 s.
        Do("wait 1.2");
        Assert.Equal(50, SoundManager.Instance.receptaclePool.Count);

        // A roll every other frame: none sounds below the threshold (odds 50), some at maxOdds.
        SoundManager.Instance.randomSoundDelay = 0;
        Ball.odds = 24;
        Do("wait 5");
        Assert.DoesNotContain(sounds, s => s == "creak" || s == "whisper");
        Ball.odds = 100;
        Do("wait 2");
        Assert.Contains(sounds, s => s == "creak" || s == "whisper");

        Ball.odds = 85;
        Do("wait 0.1");
        Assert.Equal(0.2f + Ball.odds * 0.005f, SoundManager.Instance.ambiance.volume, 3);
        Assert.Equal((Ball.odds - 70) * 0.8f / 30, SoundManager.Instance.heartBeat.volume, 3);
    }

    [Fact]
    public void HoldingTheClickLightsACandleWhichDrainsAndTheHintsHide()
    {
        Start();
        CandleBehavior candle = Get<CandleBehavior>("Candle2");
        Do("aim Candle2", "hold 1", "wait 0.1");
        Assert.Equal(0, candle.lightPoints);
        Assert.True(Host.Find("HoldClickHint1").activeSelf);
        // A click while the flame fades in leaves the fade to finish.
        Do("hold 2.2", "click", "wait 2.5");
        Assert.True(candle.isIgnited && candle.canDecrease);
        Assert.Equal(2, candle.flameLight.intensity, 3);
        Assert.False(Host.Find("HoldClickHint1").activeSelf);

        candle.decreasingDelay = 0.02f;
        Do("aim", "wait 5");
        Assert.False(candle.isIgnited);
        Assert.Equal(0, candle.flameLight.intensity);
        Assert.Contains("extinguish", sounds);
    }
}
