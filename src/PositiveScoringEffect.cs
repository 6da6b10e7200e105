/*
 * Plays a celebration burst of heart and star particles scaled by a level. Play clamps the level
 * to 1 to 4. ConfigureHearts then sets size, speed and counts for that level and starts the
 * hearts. ConfigureStars starts the stars only at level 4 and stops them below it.
 */
using UnityEngine;

public class PositiveScoringEffect : MonoBehaviour
{

    public  UIParticles heartParticles;
    public UIParticles starParticles;

    public void Play(int level)
    {
        // Clamps the level, e.g. 0 becomes 1 and 7 becomes 4, so the switches below always match a
        // case.
        if (level < 1)
            level = 1;
        else if (level > 4) {
            level = 4;
        }

        ConfigureHearts(level);
        ConfigureStars(level);
    }

    private void ConfigureHearts(int level)
    {
        switch (level) {
            case 1:
                heartParticles.minSize = 0.4f;
                heartParticles.maxSize = 0.6f;
                heartParticles.speed = 180f;
                heartParticles.particlesPerSecond = 10;
                heartParticles.particlesToSpawn = 5;
                break;
            case 2:
                heartParticles.minSize = 0.5f;
                heartParticles.maxSize = 0.75f;
                heartParticles.speed = 200f;
                heartParticles.particlesPerSecond = 20;
                heartParticles.particlesToSpawn = 10;
                break;
            case 3:
                // Levels 3 and 4 share size and speed and differ only in how many hearts are
                // emitted and how fast.
                SetupHighScoringHearts();
                heartParticles.particlesPerSecond = 20;
                heartParticles.particlesToSpawn = 16;
                break;
            case 4:
                SetupHighScoringHearts();
                heartParticles.particlesPerSecond = 36;
                heartParticles.particlesToSpawn = 24;
                break;
        }

        // The 35 to 145 degree arc is centred on 90 degrees.
        heartParticles.spawnAngleMin = 35f;
        heartParticles.spawnAngleMax = 145f;
        heartParticles.Play();
    }

    private void SetupHighScoringHearts()
    {
        heartParticles.minSize = 0.75f;
        heartParticles.maxSize = 1.0f;
        heartParticles.speed = 220f;
    }

    private void ConfigureStars(int level)
    {
        switch (level) {
            case 1:
            case 2:
            case 3:
                // Stars are stopped explicitly so a burst from an earlier level 4 call does not
                // continue at lower levels.
                starParticles.Stop();
                break;
            case 4:
                starParticles.spawnAngleMin = 35f;
                starParticles.spawnAngleMax = 145f;
                starParticles.Play();
                break;
        }
    }
}
