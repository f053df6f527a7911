/*
 * Drives Livello1 through Play commands and reads component state to check feedback. The
 * SoundFirstPerson walk and run sources are checked against W and Shift. The WheelRotation angle
 * and the Particelle sound are checked while Carriola is pushed. Each tool's ParticlesActivator
 * in_use flag is checked as tools are taken, swapped and triggered with Mouse1.
 */
using UnityEngine;
using Xunit;

public class FeedbackTests
{
    [Fact]
    public void FootstepsWalkAndRunWithThePlayersSpeed()
    {
        // Holding W for 0.1 s without Shift must start only the walk source; the tuple checks both
        // flags in one assertion.
        var play = new Play("load Livello1", "hold W", "wait 0.1");
        var steps = Play.Get<SoundFirstPerson>("FirstPerson-AIO");
        Assert.Equal((true, false), (steps.walk.isPlaying, steps.run.isPlaying));
        // With Shift also held both sources play, so run is added to walk and does not replace it.
        play.Run("hold LeftShift", "wait 0.1");
        Assert.Equal((true, true), (steps.walk.isPlaying, steps.run.isPlaying));
        // Releasing both keys must stop both sources within 0.1 s.
        play.Run("release LeftShift", "release W", "wait 0.1");
        Assert.Equal((false, false), (steps.walk.isPlaying, steps.run.isPlaying));
    }

    [Fact]
    public void TheWheelbarrowsWheelsTurnAndItSoundsOnlyWhileItMoves()
    {
        // Carriola is taken with a held Mouse0 and pushed for a full second, which must leave the
        // left wheel's x angle between 90 and 180 degrees.
        var play = new Play("load Livello1", "look Carriola", "hold Mouse0", "hold W", "wait 1");
        var wheel = Play.Get<WheelRotation>("RuotaSinistra").transform;
        var sound = Play.Get<TakeObject>("Carriola").transform.Find("Particelle").GetComponent<ParticlesActivator>().sound;
        Assert.InRange(wheel.eulerAngles.x, 90f, 180f);
        Assert.True(sound.isPlaying);
        play.Run("release W", "wait 1");
        // The angle read one second after W is released must be unchanged half a second later, so
        // the wheel stops with the Carriola.
        float stopped = wheel.eulerAngles.x;
        play.Run("wait 0.5");
        Assert.Equal(stopped, wheel.eulerAngles.x);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void ToolParticlesRunWhileTheToolWorks()
    {
        // Reaches each tool's ParticlesActivator through its Particelle child; Play.Get passes
        // true to FindObjectsOfType, so inactive tools are found too.
        ParticlesActivator Of(string tool) => Play.Get<TakeObject>(tool).transform.Find("Particelle").GetComponent<ParticlesActivator>();
        var play = new Play("load Livello1", "look Tosaerba", "hold Mouse0");
        Assert.True(Of("Tosaerba").in_use && Of("Tosaerba").sound.isPlaying);
        // Setting Tosaerba down before Megafono and taking Insetticida must stop Tosaerba's
        // effects, while Insetticida stays idle until Mouse1 is held.
        play.Run("look Megafono", "release Mouse0", "look Insetticida", "hold Mouse0");
        Assert.False(Of("Tosaerba").in_use || Of("Tosaerba").sound.isPlaying);
        Assert.False(Of("Insetticida").in_use);
        play.Run("hold Mouse1");
        Assert.True(Of("Insetticida").in_use);
        // With Mouse1 held, the grilletto_insetticida child turns to 340 degrees on x, compared to
        // one decimal place.
        Assert.Equal(340f, Of("Insetticida").grilletto_insetticida.transform.localRotation.eulerAngles.x, 1);
        play.Run("release Mouse1", "look Aiutante", "release Mouse0", "look Annaffiatoio", "hold Mouse0");
        // Annaffiatoio is in use as soon as it is held, with no Mouse1, and its ParticleSystem
        // emission is on.
        Assert.True(Of("Annaffiatoio").in_use && Of("Annaffiatoio").GetComponent<ParticleSystem>().emission.enabled);
    }
}
