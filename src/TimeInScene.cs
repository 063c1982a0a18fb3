/*
 * Measures real time spent in a scene and reports it once per measured span to Analytics as a
 * duration bucket. Awake starts a span; pausing the app or destroying the object ends it, and
 * resuming starts a new one, each end producing one event for the scene recorded at the span's
 * start.
 */
using UnityEngine;

public class TimeInScene : MonoBehaviour {

    float startTime;
    float endTime;
    float timeInScene;
    /// <summary>
    /// Guards OnDestroy so a span already closed by a pause is not reported again.
    /// </summary>
    bool isSceneActive;
    string scene;

    void Awake() {
        isSceneActive = true;
        startTimer();
    }

    void OnDestroy() {
        if (isSceneActive)
            endTimer();
    }

    void OnApplicationPause(bool pause) {

        if (pause && isSceneActive) {
            isSceneActive = false;
            endTimer();
        }
        else {
            isSceneActive = true;
            startTimer();
        }
    }

    void startTimer() {
        scene = Application.loadedLevelName;
        // Real time since startup keeps counting when Time.timeScale is zero, unlike Time.time.
        startTime = Time.realtimeSinceStartup;
    }

    void endTimer() {
        endTime = Time.realtimeSinceStartup;
        timeInScene = endTime - startTime;
        categorizeTimeForAnalytics();
    }

    /// <summary>
    /// Only drive, gallery, code-breaking and programming scenes are reported; programming splits
    /// into missions or free programming by the GameManager flag as read when the span ends.
    /// </summary>
    void categorizeTimeForAnalytics() {
        string categoryEvent = string.Empty;

        if (scene.Equals("DriveScene"))
            categoryEvent = AnalyticsEvent.time_spent_in_drive;
        else if (scene.Equals("GalleryScene"))
            categoryEvent = AnalyticsEvent.time_spent_in_gallery;
        else if (scene.Equals("CodeBreakingScene"))
            categoryEvent = AnalyticsEvent.time_spent_in_minigame;
        else if (scene.Equals("ProgrammingScene") && ! MonoSingleton<GameManager>.Instance.isMissionMode)
            categoryEvent = AnalyticsEvent.time_spent_in_programming;
        else if (scene.Equals("ProgrammingScene") && MonoSingleton<GameManager>.Instance.isMissionMode)
            categoryEvent = AnalyticsEvent.time_spent_in_missions;

        // Any other scene leaves the event empty and nothing is sent.
        if (categoryEvent.Equals(string.Empty))
            return;

        // Buckets are inclusive upper bounds in seconds: 10.0 counts as zero to ten, 45 seconds
        // falls to thirty-one to sixty, 200 to three to five minutes.
        if (timeInScene <= 10)
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(categoryEvent, AnalyticsAttribute.time_spent, AnalyticsValue.zero_to_ten_seconds);
        else if (timeInScene <= 30)
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(categoryEvent, AnalyticsAttribute.time_spent, AnalyticsValue.eleven_to_thirty_seconds);
        else if (timeInScene <= 60)
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(categoryEvent, AnalyticsAttribute.time_spent, AnalyticsValue.thirtyone_to_sixty_seconds);
        else if (timeInScene <= 180)
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(categoryEvent, AnalyticsAttribute.time_spent, AnalyticsValue.one_to_three_mins);
        else if (timeInScene <= 300)
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(categoryEvent, AnalyticsAttribute.time_spent, AnalyticsValue.three_to_five_mins);
        else if (timeInScene <= 600)
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(categoryEvent, AnalyticsAttribute.time_spent, AnalyticsValue.five_to_ten_mins);
        else if (scene.Equals("ProgrammingScene")) {
            // Only ProgrammingScene spans over ten minutes get a further split at thirty minutes;
            // other scenes stop at more than ten minutes.
            if (timeInScene <= 1800)
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(categoryEvent, AnalyticsAttribute.time_spent, AnalyticsValue.ten_to_thirty_mins);
            else
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(categoryEvent, AnalyticsAttribute.time_spent, AnalyticsValue.more_than_thirty_mins);
        }
        else
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(categoryEvent, AnalyticsAttribute.time_spent, AnalyticsValue.more_than_ten_mins);
    }
}
