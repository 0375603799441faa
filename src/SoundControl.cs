/*
 * Plays clips picked by index: UI and battle clips by SoundsType value on this object's own
 * source, and enemy shoot, enemy die and turret shoot clips by unit ID as one-shots on the
 * AudioSource the caller passes. Walk sounds are looping AudioSource components added to this
 * object, one per enemy instance ID, and held in walkSources until StopEnemyWalkSound removes
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds. Unit sounds are indexed by unit ID; a clip missing for an ID plays
/// nothing.
/// </summary>
public class SoundControl : MonoBehaviour
{
    public static SoundControl Instance;

    [SerializeField]
    private AudioSource source;
    [SerializeField]
    private AudioClip[] uiSounds, battleSounds;
    [SerializeField]
    private AudioClip[] enemyWalkSounds, enemyShootSounds, enemyDieSounds, turretShootSounds;

    // One looping walk sound per enemy instance.
    private Dictionary<int, AudioSource> walkSources = new Dictionary<int, AudioSource>();

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    /// <summary>
    /// An ID below zero or past the array's end gives null; with three walk clips, unit ID 3 gets
    /// none.
    /// </summary>
    private AudioClip Clip(AudioClip[] clips, int id)
    {
        return id >= 0 && id < clips.Length ? clips[id] : null;
    }

    public void PlayUISounds(SoundsType type)
    {
        PlayOn(source, Clip(uiSounds, (int)type));
    }

    public void PlayBattleSounds(SoundsType type)
    {
        PlayOn(source, Clip(battleSounds, (int)type));
    }

    public void PlayEnemyWalkSound(int unitID, int instanceID)
    {
        AudioClip clip = Clip(enemyWalkSounds, unitID);
        // A repeated call for an instance whose loop is still registered is ignored, so one enemy
        // never stacks two loops.
        if (clip == null || walkSources.ContainsKey(instanceID))
            return;
        AudioSource walk = gameObject.AddComponent<AudioSource>();
        walk.clip = clip;
        walk.loop = true;
        walk.Play();
        walkSources[instanceID] = walk;
    }

    public void StopEnemyWalkSound(int unitID, int instanceID)
    {
        AudioSource walk;
        if (walkSources.TryGetValue(instanceID, out walk))
        {
            walk.Stop();
            // Removing both the component and the key lets that instance ID start a fresh loop
            // later.
            Destroy(walk);
            walkSources.Remove(instanceID);
        }
    }

    public void PlayEnemyShootSound(int unitID, AudioSource unitSource)
    {
        PlayOn(unitSource, Clip(enemyShootSounds, unitID));
    }

    public void PlayEnemyDieSound(int unitID, AudioSource unitSource)
    {
        PlayOn(unitSource, Clip(enemyDieSounds, unitID));
    }

    public void PlayTurretShootSound(int unitID, AudioSource unitSource)
    {
        PlayOn(unitSource, Clip(turretShootSounds, unitID));
    }

    private void PlayOn(AudioSource target, AudioClip clip)
    {
        if (target != null && clip != null)
            target.PlayOneShot(clip);
    }
}
