/*
 * Raises OnWaveEndedEvent when the wave's time limit passes or when the remaining zombie count
 * reaches zero. WaveStartSpawning sets the counts and the start time. totalZombiesInWave also acts
 * as the running flag: zeroing it stops the timeout check.
 */
using System;
using System.Collections.Generic;

public class CurrentWaveController : SingletonMonobehaviour<CurrentWaveController>
{
    public List<UnitStats> waveZombies = new List<UnitStats>();
    public int totalZombiesInWave = 0;
    public int zombiesRemaining = 0;

    public float maxWaveTime = 30f;
    private float waveSpawnStartTime = -1f;

    public event Action OnWaveEndedEvent;

    private void Update()
    {
        if(totalZombiesInWave > 0 && (UnityEngine.Time.timeSinceLevelLoad - waveSpawnStartTime) >= maxWaveTime)
        {
            foreach (UnitStats unitStat in waveZombies)
            {
                // Unhooks the death handler, so zombies that outlive the wave no longer decrement
                // the next wave's count.
                unitStat.onDeathEvent -= OnWaveZombieDeath;
            }
            waveZombies.Clear();
            OnWaveEndedEvent?.Invoke();
            totalZombiesInWave = 0;
        }
    }

    public void WaveStartSpawning(Direction direction, int numberOfZombiesInWave)
    {
        totalZombiesInWave = numberOfZombiesInWave;
        zombiesRemaining = totalZombiesInWave;
        waveSpawnStartTime = UnityEngine.Time.timeSinceLevelLoad;
    }

    public void OnWaveZombieDeath()
    {
        zombiesRemaining--;
        if (zombiesRemaining <= 0)
        {
            OnWaveEndedEvent?.Invoke();
            totalZombiesInWave = 0;
        }
    }
}
