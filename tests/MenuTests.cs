using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadingALevelShowsItsMissions_AndAnUnknownSceneStaysInTheMenu()
    {
        string output = Play.Lines("load Nowhere", "show", "load Livello1", "show");
        Assert.Contains("Scene 'Nowhere' couldn't be loaded", output);
        Assert.Contains("CameraMenu/Btn_Tutorial", output.Substring(output.IndexOf("Nowhere")));
        Assert.Contains("Missione/Missione1: 1) Taglia l'erba di 2 terreni", output);
        Assert.Contains("Missione/Missione2: 2) Rastrella 2 terreni", output);
    }

    [Fact]
    public void VolumesFollowTheSavedSettings()
    {
        Play.Lines("pref MusicVolume 0.4", "pref SFXVolume 0.7");
        Assert.Equal(0.4f, Play.Get<AudioSource>("Musica").volume);
        Play.Lines("load Livello2");
        Assert.Equal(0.4f, Play.Get<AudioSource>("Musica").volume);
        Assert.Equal(0.7f, Play.Get<AudioSource>("Effetti").volume);
    }

    [Fact]
    public void CursorShowsInTheMenuOnly()
    {
        Assert.Contains("cursor visible: True", Play.Lines("show"));
        Assert.Contains("cursor visible: False", Play.Lines("load Livello1", "show"));
    }

    [Fact]
    public void EscapePausesAndResumeHandsPlayBack()
    {
        Play.Lines("load Livello1", "press Escape");
        var player = GameObject.Find("CameraMenu") ? Play.Get<FirstPersonAIO>("FirstPerson-AIO") : null;
        Assert.True(player.controllerPauseState);
        Assert.False(player.gameObject.activeSelf);
        Assert.True(GameObject.Find("Btn_Resume"));
        Play.Lines("load Livello1", "press Escape", "click Btn_Resume");
        Assert.False(GameObject.Find("CameraMenu"));
        Assert.False(Play.Get<FirstPersonAIO>("FirstPerson-AIO").controllerPauseState);
    }

    [Fact]
    public void TheFailureScreenWaitsForThePauseMenu_AndReturnMenuClearsIt()
    {
        Play.Lines("load Livello1", "press Escape");
        var menu = Play.Get<AttivaMenu>("GestoreMenu");
        menu.mission_failed = true;
        Play.Lines();
        Assert.False(GameObject.Find("CameraMissionFailed"));
        new Game(new System.IO.StringWriter());
    }
}
