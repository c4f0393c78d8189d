/*
 * Switches the scene's backdrop among four themes and keeps both wave animators matching it. Awake
 * replaces each prefab field with a hidden instance, so later calls only toggle objects instead of
 * creating them. SetBackground hides the one shown before, shows the chosen one, and gives the
 * player and enemy wave animators the same controller.
 */
using UnityEngine;

public class BackgroundManager : Singleton<BackgroundManager>
{
    public GameObject blueBackground;
    public GameObject orangeBackground;
    public GameObject redBackground;
    public GameObject nightBackground;

    public RuntimeAnimatorController blueWave;
    public RuntimeAnimatorController orangeWave;
    public RuntimeAnimatorController redWave;
    public RuntimeAnimatorController nightWave;

    GameObject currentBackground;

    public Animator currentPCWaveAnimator;
    public Animator currentEnemyWaveAnimator;

    /// <summary>
    /// This must run before SetBackground is used: afterwards the four fields point at scene
    /// instances, not prefabs.
    /// </summary>
    private void Awake()
    {
        blueBackground = Instantiate(blueBackground);
        orangeBackground = Instantiate(orangeBackground);
        redBackground = Instantiate(redBackground);
        nightBackground = Instantiate(nightBackground);

        blueBackground.SetActive(false);
        orangeBackground.SetActive(false);
        redBackground.SetActive(false);
        nightBackground.SetActive(false);
    }

    public void SetBackground(BackgroundType newBackground)
    {
        // Null on the first call, when nothing is shown yet.
        if (currentBackground)
        {
            currentBackground.SetActive(false);
        }

        switch (newBackground)
        {
            case BackgroundType.Blue:
                currentBackground = blueBackground;
                currentBackground.SetActive(true);
                currentPCWaveAnimator.runtimeAnimatorController = blueWave;
                currentEnemyWaveAnimator.runtimeAnimatorController = blueWave;
                break;
            case BackgroundType.Orange:
                currentBackground = orangeBackground;
                currentBackground.SetActive(true);
                currentPCWaveAnimator.runtimeAnimatorController = orangeWave;
                currentEnemyWaveAnimator.runtimeAnimatorController = orangeWave;
                break;
            case BackgroundType.Red:
                currentBackground = redBackground;
                currentBackground.SetActive(true);
                currentPCWaveAnimator.runtimeAnimatorController = redWave;
                currentEnemyWaveAnimator.runtimeAnimatorController = redWave;
                break;
            case BackgroundType.Night:
                currentBackground = nightBackground;
                currentBackground.SetActive(true);
                currentPCWaveAnimator.runtimeAnimatorController = nightWave;
                currentEnemyWaveAnimator.runtimeAnimatorController = nightWave;
                break;
            // An unlisted value hides the old background but leaves the animators unchanged, with
            // currentBackground still pointing at the hidden object.
            default:
                break;
        }
    }
}
