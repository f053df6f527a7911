/*
 * Covers scene and menu handling. An unknown scene name leaves the menu in place and prints the
 * load error, while a known level replaces the menu with its missions. Saved volume prefs reach
 * the Musica and Effetti sources, and the cursor shows only in the menu. Escape pauses, and a
 * failure raised while paused waits until resume. A height lowered in Livello1 reads zero after
 * Livello2 loads.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadingALevelShowsItsMissions_AndAnUnknownSceneStaysInTheMenu()
    {
        var play = new Play();
        // SceneManager.LoadScene puts the old objects back when nothing is built for the name, so
        // Btn_Livello1 is still listed.
        string output = play.Run("load Nowhere", "show");
        Assert.Contains("Scene 'Nowhere' couldn't be loaded", output);
        Assert.Contains("Btn_Livello1/Text", output);
        // Loading a real level destroys the menu objects, so Btn_Livello1 must be gone from the
        // dump.
        output = play.Run("load Livello1", "show");
        Assert.Contains("Missione/Missione1: 1) Taglia l'erba di 2 terreni", output);
        Assert.Contains("Missione/Missione2: 2) Rastrella 2 terreni", output);
        Assert.DoesNotContain("Btn_Livello1/Text", output);
    }

    [Fact]
    public void VolumesFollowTheSavedSettings()
    {
        // The prefs are set before any load; Musica keeps 0.4 across the level load, and Effetti
        // takes 0.7.
        var play = new Play("pref MusicVolume 0.4", "pref SFXVolume 0.7");
        Assert.Equal(0.4f, Play.Get<AudioSource>("Musica").volume);
        play.Run("load Livello2");
        Assert.Equal(0.4f, Play.Get<AudioSource>("Musica").volume);
        Assert.Equal(0.7f, Play.Get<AudioSource>("Effetti").volume);
    }

    [Fact]
    public void CursorShowsInTheMenuOnly()
    {
        var play = new Play();
        Assert.Contains("cursor visible: True", play.Run("show"));
        Assert.Contains("cursor visible: False", play.Run("load Livello1", "show"));
    }

    [Fact]
    public void EscapeOpensThePauseMenu_TheFailureWaits_AndReturnMenuClearsIt()
    {
        // Escape both sets controllerPauseState and deactivates the player object.
        var play = new Play("load Livello1", "press Escape");
        var player = Play.Get<FirstPersonAIO>("FirstPerson-AIO");
        Assert.True(player.controllerPauseState);
        Assert.False(player.gameObject.activeSelf);
        Assert.Contains("Btn_Resume/Text", play.Run("show"));

        play.Run("click Btn_Resume");
        Assert.True(player.gameObject.activeSelf);
        Assert.False(player.controllerPauseState);

        play.Run("press Escape");
        // mission_failed is set directly while paused; the failure camera stays off until
        // Btn_Resume, then shows, and the player remains inactive.
        Play.Get<AttivaMenu>("GestoreMenu").mission_failed = true;
        play.Run("wait 0.1");
        Assert.False(Play.Get<Camera>("CameraMissionFailed").gameObject.activeSelf);
        play.Run("click Btn_Resume");
        Assert.True(Play.Get<Camera>("CameraMissionFailed").gameObject.activeSelf);
        Assert.False(player.gameObject.activeSelf);

        // Btn_Menu clears the flag, shows CameraMenu and hides Btn_Resume.
        play.Run("click Btn_Menu");
        Assert.False(Play.Get<AttivaMenu>("GestoreMenu").mission_failed);
        Assert.True(Play.Get<Camera>("CameraMenu").gameObject.activeSelf);
        Assert.False(Play.Get<Transform>("Btn_Resume").gameObject.activeSelf);
    }

    [Fact]
    public void TerrainDugInOneLevelIsRestoredWhenAnotherLoads()
    {
        var play = new Play("load Livello1");
        Assert.Equal(0.1f, Play.Height(480, 270));
        play.Work("Tosaerba", false, "Megafono", "01");
        play.Work("Rastrello", true, "Aiutante", "01");
        // After Tosaerba and Rastrello on plot 01, the height sample at cell (488, 270) drops from
        // 0.1 to 0.08, and it reads 0 once Livello2 has loaded.
        Assert.Equal(0.08f, Play.Height(488, 270));
        play.Run("press Escape", "load Livello2");
        Assert.Equal(0f, Play.Height(488, 270));
    }
}
