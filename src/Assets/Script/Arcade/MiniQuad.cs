/*
 * Each grid cell tracks which enemies are inside it. As a trigger, it takes an entering enemy over
 * from its previous cell and picks how that enemy steers. An entering player instead updates the
 * manager's and the player's cell coordinates.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniQuad : MonoBehaviour
{
    [System.NonSerialized] public GameManagerArcade gameManager;
    [System.NonSerialized] public int x; 
    [System.NonSerialized] public int y; 

    [System.NonSerialized] public List<EnemyArcade> listEnemy = new List<EnemyArcade>(); 

    private void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManagerArcade>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.GetComponent<EnemyArcade>() != null)
        {
            // Removing the enemy from its previous cell first keeps each enemy in only one cell's
            // list at a time.
            if(collision.GetComponent<EnemyArcade>().miniQuad != null) 
            {
                collision.GetComponent<EnemyArcade>().miniQuad.listEnemy.Remove(collision.GetComponent<EnemyArcade>());
            }
                
            listEnemy.Add(collision.gameObject.GetComponent<EnemyArcade>()); 

            // Near means strictly within three cells on both axes. With the player at (4, 4), a
            // cell at (6, 4) switches the enemy to homing, while (7, 4) fixes a one-time heading
            // toward the player.
            if (gameManager.x - 3 < x && x < gameManager.x + 3 && gameManager.y - 3 < y && y < gameManager.y + 3 )
            {
                collision.gameObject.GetComponent<EnemyArcade>().accurateFollow = true;
                collision.gameObject.GetComponent<EnemyArcade>().miniQuad = this;
            }
            else // Distance Far 
            {
                Vector3 posTarget = new Vector3(x, y, -1);
                collision.gameObject.GetComponent<EnemyArcade>().SetDirection(posTarget);
                collision.gameObject.GetComponent<EnemyArcade>().miniQuad = this;
            }
        }

        else if (collision.gameObject.GetComponent<PlayerArcade>() != null)
        {
            gameManager.SetPosPlayer(x, y);

            PlayerArcade player = collision.gameObject.GetComponent<PlayerArcade>();

            player.x = x;
            player.y = y;
        }
    }
}
