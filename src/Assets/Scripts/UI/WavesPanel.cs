/*
 * Shows the countdown to the next wave and the wave counter. It subscribes in Awake to two Spawner
 * events and to CurrentWaveController's wave-ended event, and Update ticks the countdown each
 * frame.
 */
using TMPro;
using UnityEngine;

public class WavesPanel : MonoBehaviour
{
    public Spawner spawner;
    public TextMeshProUGUI waveInfoText;
    public TextMeshProUGUI wavesCounterText;

    private int numbOfWaves;
    /// <summary>
    /// -1 means no countdown is running; Update only counts down while this is positive.
    /// </summary>
    private float timeUntilNextWave = -1;

    private void Awake()
    {
        numbOfWaves = spawner.numbOfWaves;
        spawner.SetTimeToSpawnWaveEvent += SetTimeToSpawnWaveEvent;
        spawner.waveStartSpawningEvent += WaveStartSpawningEvent;
        SingletonMonobehaviour<CurrentWaveController>.Instance.OnWaveEndedEvent += OnWaveEnded;
        UpdateWaveCounterText();
    }

    private void Update()
    {
        if (timeUntilNextWave > 0)
        {
            timeUntilNextWave -= Time.deltaTime;
            SetTimerText(timeUntilNextWave);
        }
    }

    private void SetTimeToSpawnWaveEvent(float timeToSpawn)
    {
        timeUntilNextWave = timeToSpawn;
        SetTimerText(timeToSpawn);
    }

    private void WaveStartSpawningEvent(Direction direction, int numberOfZombiesInWave)
    {
        // Zeroing stops Update from overwriting the message with timer text.
        timeUntilNextWave = 0;
        waveInfoText.text = "Enemies are comming!";
        UpdateWaveCounterText();
    }

    private void SetTimerText(float timeToSet)
    {
        waveInfoText.text = $"Next wave in: {timeToSet:F1}";
    }

    public void OnWaveEnded()
    {
        UpdateWaveCounterText();
    }

    public void UpdateWaveCounterText()
    {
        // Reads the current wave and total straight from the spawner each time it is called.
        wavesCounterText.text = $"Wave: {spawner.currWave}/{spawner.numbOfWaves}";
    }
}
