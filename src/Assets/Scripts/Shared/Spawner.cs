/*
 * Runs the wave loop. A coroutine waits out the pre-wave delay, picks a random spawning platform
 * and announces the wave. A repeating invoke then spawns one zombie per interval until the wave's
 * quota is met. Each zombie is registered with CurrentWaveController, whose wave-ended event
 * brings control back here to start the next wave or to report that all waves are beaten.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(SpawnerPlatformsSetup))]
public class Spawner : MonoBehaviour
{
    public WorldGenerator worldGenerator;

    [Header("General")]
    [Space(10f)]
    public int numbOfWaves = 10;
    public int numbOfZombiesFirstWave = 5;
    public int zombiesIncrement = 5;
    public int zombieLimit = 200;
    [HideInInspector]
    public int currWave = 1;

    [Header("Zombies")]
    [Space(10f)]
    public GameObject zombieToSpawn;

    [Header("Time properties")]
    [Space(10f)]
    public float timeToFirstWave;
    private bool firstWave = true;
    public float timeBetweenWavesSeconds = 60f;
    public float timeBetweenZombieSpawn = 0.2f;
    public float maxWaveTime = 60f;
    private float angleSpawnPointShiftIt = 40f;

    #region Local variables

    private SpawningPlatform[] spawningPlatforms;
    private SpawningPlatform selectedPlatform;

    // number of zombie to spawn in current Wave
    private int zombieSpawnedInWave;
    // number of zombies to spawn per wave
    private int zombieToSpawnInWave;

    private Vector3 spawnPointShift;

    #endregion

    #region Events
    public event Action<Direction, int> waveStartSpawningEvent;
    public event Action<float> SetTimeToSpawnWaveEvent;
    public event Action OnPlayerDefeatedAllWaves;
    #endregion

    private void Start()
    {
        // Hooks up the wave controller and passes it this spawner's time limit before the first
        // wave is announced.
        waveStartSpawningEvent += CurrentWaveController.Instance.WaveStartSpawning;
        CurrentWaveController.Instance.maxWaveTime = maxWaveTime;
        CurrentWaveController.Instance.OnWaveEndedEvent += OnWaveEnded;

        // The array is taken by reference, so entries that SpawnerPlatformsSetup later writes into
        // it are seen here.
        spawningPlatforms = GetComponent<SpawnerPlatformsSetup>().spawningPlatforms;

        zombieToSpawnInWave = numbOfZombiesFirstWave;

        // shift to other side
        spawnPointShift = Vector3.right * 2f;

        StartCoroutine("SpawnWave");
    }

    private IEnumerator SpawnWave()
    {
        // Calculate time to next wave and call event
        float timeUntilNewWave = firstWave ? timeToFirstWave : timeBetweenWavesSeconds;
        SetTimeToSpawnWaveEvent?.Invoke(timeUntilNewWave);

        yield return new WaitForSeconds(timeUntilNewWave);

        firstWave = false;

        zombieSpawnedInWave = 0;

        // Next(0, Length) yields 0 to Length-1, so with 4 platforms any of the four can be chosen.
        int randomDirectionIndex = worldGenerator.GetRandom.Next(0, spawningPlatforms.Length);
        selectedPlatform = spawningPlatforms[randomDirectionIndex];

        waveStartSpawningEvent?.Invoke(selectedPlatform.direction, zombieToSpawnInWave);

        // start spawning zombies for next n seconds
        InvokeRepeating("SpawnOneZombieOnPlatform", 0f, timeBetweenZombieSpawn);
    }

    private void SpawnOneZombieOnPlatform()
    {
        var zombie = Instantiate(zombieToSpawn);
        // Each spawn rotates the offset by 40 degrees about the up axis. Zombies therefore land on
        // a circle of radius 2 around the platform middle, and the pattern repeats every 9
        // zombies.
        spawnPointShift = Quaternion.AngleAxis(angleSpawnPointShiftIt, Vector3.up) * spawnPointShift;
        Vector3 spawnPoint = selectedPlatform.MiddleOfPlatform + spawnPointShift;
        zombie.transform.position = spawnPoint;
        // Warp moves the NavMeshAgent itself to the spawn point; setting only the transform would
        // leave the agent's position behind.
        zombie.GetComponent<NavMeshAgent>().Warp(spawnPoint);
        zombie.GetComponent<UnitStats>().onDeathEvent += CurrentWaveController.Instance.OnWaveZombieDeath;
        CurrentWaveController.Instance.waveZombies.Add(zombie.GetComponent<UnitStats>());
        zombieSpawnedInWave++;
        // Once the quota is reached, spawning stops and the next quota grows. With a first wave of
        // 5 and an increment of 5, waves get 5, 10, 15 and so on, capped at zombieLimit.
        if (zombieSpawnedInWave == zombieToSpawnInWave)
        {
            CancelInvoke("SpawnOneZombieOnPlatform");

            zombieToSpawnInWave += zombiesIncrement;
            if(zombieToSpawnInWave > zombieLimit)
            {
                zombieToSpawnInWave = zombieLimit;
            }
        }

        
    }

    private void OnWaveEnded()
    {
        // With numbOfWaves 10, wave 10 ending gives 11 > 10, so the all-waves-defeated event fires
        // instead of another wave.
        if(currWave + 1 > numbOfWaves)
        {
            OnPlayerDefeatedAllWaves?.Invoke();
        }
        else
        {
            currWave++;
            StartCoroutine("SpawnWave");
        }
    }
}
