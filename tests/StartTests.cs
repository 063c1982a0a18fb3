/*
 * Launches the app on a fresh device, checks the defaults it stores, then saves progress and mute
 * and relaunches to confirm they are read back. A second case covers a device language with no
 * translation. Each case sets the fake device language and prefs before calling Launch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : AppTest
{
    [Fact]
    public void FirstStartThenReturningUserWithStoredLanguage()
    {
        // A device culture that writes dates day-first.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // Under de-DE a date is written day-first, so the stored first-played time must read back
        // correctly under a culture other than the invariant one.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        GameManager game = Launch();
        System.DateTime firstPlayed = game.firstDateTimePlayed;
        Assert.Equal(1.22f, PlayerPrefs.GetFloat("AppVersion"));
        Assert.True(PlayerPrefs.HasKey("FirstUseOnDevice"));
        Assert.Equal("english", game.GetAppLanguage());
        Assert.Equal("english", LocalizationManager.Instance.currentLanguage);
        Assert.Equal(40, game.missions.Count(m => m != null));
        Assert.Equal(6, game.savedPrograms.Count);
        Assert.Equal(1, Prime31.Localytics.sessionsStarted);
        Assert.Equal(1f, AudioListener.volume);
        game.SetCurrentMission(5);
        game.SetIsMissionSuccessful(true);
        PlayerPrefsX.SetBool("MuteSetting", true);
        PlayerPrefs.Save();

        Restart();
        // This applies only to the second launch, where the language stored on the first launch
        // must win over the device language.
        Application.systemLanguage = SystemLanguage.German;
        game = Launch();
        Assert.Equal("english", LocalizationManager.Instance.currentLanguage);
        Assert.Equal(5, game.GetLastMissionCompleted());
        // Having completed mission 5 unlocks the light-flash block but leaves Delay locked.
        Assert.True(game.GetBlockInfo(BlockID.ExpLightFlash).isAvailable);
        Assert.False(game.GetBlockInfo(BlockID.Delay).isAvailable);
        Assert.Equal(0f, AudioListener.volume);
        // Only whole seconds survive the round trip: a time 3,456,789 ticks past its last whole
        // second is expected back with those ticks dropped.
        Assert.Equal(firstPlayed.AddTicks(-(firstPlayed.Ticks % System.TimeSpan.TicksPerSecond)), game.firstDateTimePlayed);
        System.Globalization.CultureInfo.CurrentCulture = culture;
    }

    [Fact]
    public void FirstStartOnUnsupportedDeviceLanguageStoresEnglish()
    {
        // Arabic has no translation, so English is stored, and the unknown name below is refused
        // while English stays.
        Application.systemLanguage = SystemLanguage.Arabic;
        GameManager game = Launch();
        Assert.Equal("english", PlayerPrefs.GetString("AppLanguage"));
        game.SetAppLanguage("klingon");
        Assert.Equal("english", game.GetAppLanguage());
    }
}
