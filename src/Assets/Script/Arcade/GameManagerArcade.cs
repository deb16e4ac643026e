/*
 * Runs the arcade round. It lays out a 9 by 9 grid of cells and, on a timer, spawns enemy waves
 * along one edge of a band around the player's cell. It also tracks experience and level for the
 * on-screen text. MiniQuad reports the player's cell through SetPosPlayer, and dying enemies call
 * GiveExp.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class GameManagerArcade : MonoBehaviour
{
    public GameObject[,] miniQuad;
    public List<GameObject> miniQuadList;


    [System.NonSerialized] public int x;
    [System.NonSerialized] public int y;


    // Spawn position
    private int spawnXMin;
    private int spawnXMax;
    private int spawnYMin;
    private int spawnYMax;

    // Pos 
    private int posX;
    private int posY; 

    // Enemy
    public GameObject enemyBasic;


    // Wave
    private int enemyToSpawn;
    private float elapsedTime;
    private float spawnInterval;
    private int waveSpawned;


    // To set pos Player 
    public PlayerArcade player;

    // Exp 
    private int exp;
    private int expToLevelUp; 
    private int level; 

    // UI 
    public TextMeshProUGUI textLevel; 
    public TextMeshProUGUI textExp; 
    public TextMeshProUGUI textExpToLevelUp;


    void Start()
    {
        // i % 9 is the column and i / 9 the row, so list entry 10 lands at (1, 1); the list must
        // hold at most 81 cells.
        miniQuad = new GameObject[9, 9];

        for(int i = 0; i < miniQuadList.Count; i++)
        {
            MiniQuad mini = miniQuadList[i].GetComponent<MiniQuad>();

            mini.x = (i % 9);
            mini.y = (i / 9);

            miniQuad[(i % 9), (i / 9)] = miniQuadList[i];
        }

        enemyToSpawn = 5;
        spawnInterval = 15;

        waveSpawned = 0;
        // Starting the timer equal to the interval makes the first wave spawn on the first Update.
        elapsedTime = 15;

        exp = 0;
        level = 0;

        expToLevelUp = 20;

        SetUIExpLevel();
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;

        if(elapsedTime >= spawnInterval)
        {
            elapsedTime = 0;

            SpawnEnemy(enemyToSpawn);
        }
    }

    public void SetPosPlayer(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    private void SpawnEnemy(int nbEnemyToSpawn)
    {
        // The band reaches three cells from the player and is clamped to the grid; a player at
        // column 1 gives columns 0 to 4.
        spawnXMin = (x - 3 >= 0 ? x - 3 : 0);
        spawnXMax = (x + 3 < 9  ? x + 3 : 8);
        spawnYMin = (y - 3 >= 0 ? y - 3 : 0);
        spawnYMax = (y + 3 < 9  ? y + 3 : 8);

        // One side is chosen for the whole wave. 0 and 2 fix the row at the band's minimum or
        // maximum, 1 and 3 fix the column at its maximum or minimum, and each enemy then gets a
        // random position along that side.
        int randomNumber = UnityEngine.Random.Range(0, 4);

        switch(randomNumber)
        {
            case 0: posY = spawnYMin; break; 
            case 1: posX = spawnXMax; break; 
            case 2: posY = spawnYMax; break; 
            case 3: posX = spawnXMin; break; 
        }

        for(int i = 0; i < nbEnemyToSpawn; i++)
        {
            
            switch(randomNumber)
            {
                // Integer Random.Range excludes its upper bound, so positions run from the minimum
                // up to one below the maximum.
                case 0: posX = UnityEngine.Random.Range(spawnXMin, spawnXMax);  break; 
                case 1: posY = UnityEngine.Random.Range(spawnYMin, spawnYMax);  break; 
                case 2: posX = UnityEngine.Random.Range(spawnXMin, spawnXMax);  break; 
                case 3: posY = UnityEngine.Random.Range(spawnYMin, spawnYMax);  break; 
            }

            Vector3 spawnPosition = new Vector3(miniQuad[posX, posY].transform.position.x, miniQuad[posX, posY].transform.position.y, -1);

            Instantiate(enemyBasic, spawnPosition, Quaternion.identity);
        }

        waveSpawned++;

        SetWave();
        
    }

    private void SetWave()
    {
        enemyToSpawn = 5 + waveSpawned / 4;

        if(spawnInterval > 5)
        {
            // Integer division keeps the cuts small. Over waves one to seven the interval goes 15,
            // 14, 13, 11, 9, 6, then floors at 5, while the enemy count rises by one every four
            // waves.
            spawnInterval = Mathf.Max(spawnInterval - waveSpawned / 2, 5);  
        }
    }

    public void GiveExp(int expGiven) 
    {
        exp += expGiven;

        textExp.text = exp.ToString();

        if(exp >= expToLevelUp)
        {
            level++;

            // Only one level is gained per call. With 25 exp against 20 after 3 waves, the level
            // rises, 5 exp carries over and the next threshold becomes 50.
            exp = exp % expToLevelUp;
            expToLevelUp += 10 * waveSpawned;
        }

        SetUIExpLevel();
    }

    private void SetUIExpLevel() 
    {
        textExpToLevelUp.text = expToLevelUp.ToString();
        textExp.text = exp.ToString();

        textLevel.text = level.ToString();
    } 
}
