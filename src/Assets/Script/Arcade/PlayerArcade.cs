/*
 * Walks the player toward the last clicked world point and, every half second, fires a fireball at
 * the nearest enemy that still has fictiveLife. It looks first in the grid cell given by x and y,
 * and looks in the neighbouring cells only when that cell holds no enemy. Start fetches the
 * GameManagerArcade whose miniQuad cells carry the enemy lists. Each Update moves first and then
 * runs the shot timer, and both stop while inUI is true. Damage comes off fictiveLife as soon as a
 * shot leaves, so later searches skip an enemy already covered by the shots in flight.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerArcade : MonoBehaviour
{
    // Pour les deplacements 
    private Vector3 positionCible;
    /// <summary>
    /// True from a click until the target is reached or a collision begins.
    /// </summary>
    private bool deplacementEnCours;

    /// <summary>
    /// The grid cell under the player, set outside this class; SearchTarget reads the cell and its
    /// neighbours from them, and its branches treat 0 and 8 as the grid's edges.
    /// </summary>
    [System.NonSerialized] public int x;
    [System.NonSerialized] public int y;
  
    /// <summary>
    /// Units per second; with a frame of 1/60 s, one step is 5/60 ≈ 0.083 units.
    /// </summary>
    public float vitesseDeplacement = 5f;

    // We call manager for minquad list
    public GameManagerArcade manager;

    // UIn if in UI 
    [System.NonSerialized] public bool inUI = false;

    // Shoot 
    private float elapsedTime;
    private float ShootBasicInterval; 

    private int damage = 100;

    // FireBall
    public GameObject fireBall; 

    private void Start()
    {
        // Overwrites any value set on the field, so an active object named GameManager must exist
        // when Start runs.
        manager = GameObject.Find("GameManager").GetComponent<GameManagerArcade>();

        // Starting above ShootBasicInterval makes the first Update try a shot at once instead of
        // after 0.5 s.
        elapsedTime = 2.0f;
        ShootBasicInterval = 0.5f; 
    }

    private void Update()
    {
        if (!inUI)
        {
            Move();

            elapsedTime += Time.deltaTime;

            // The timer resets whether or not a target is found, so the search runs once per
            // interval and any time past 0.5 s is dropped.
            if (elapsedTime >= ShootBasicInterval)
            {
                elapsedTime = 0;

                EnemyArcade target = SearchTarget();
                
                if(target != null && target.gameObject != null && target.fictiveLife > 0)
                {
                    // Life drops when the shot leaves, not when it lands: an enemy at 150 falls to
                    // 50 and can be shot again, then to -50, after which GetClosestEnemy skips it.
                    target.fictiveLife -= damage;

                    GameObject GoFireBall = Instantiate(fireBall, transform.position, Quaternion.identity);

                    GoFireBall.GetComponent<FireBallArcade>().Initialisation(target.gameObject, 1);
                }
            }

        }
    }
    private void Move()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // With a mouse z of 0 the point takes the camera's z, so z is reset to the player's;
            // otherwise the walk would also head toward the camera plane.
            positionCible = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            positionCible.z = transform.position.z;

            // A new click replaces the target mid-walk.
            deplacementEnCours = true; 
        }

        if(deplacementEnCours)
        {
            Vector3 direction = (positionCible - transform.position).normalized;

            float distance = vitesseDeplacement * Time.deltaTime;

            // Within one step the player is placed exactly on the target: with 0.05 units left and
            // a step of 0.083, the walk ends this frame.
            if ((Vector3.Distance(transform.position, positionCible) <= distance))
            {
                transform.position = positionCible;

                deplacementEnCours = false;
            }
            else
            {
                transform.position += direction * distance;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision stops the walk where the player stands; trigger contacts, such as those
        // with the grid's quads, do not come here.
        deplacementEnCours = false;
    }

    /// <summary>
    /// Neighbours are searched only when the own cell's list is empty, so a cell that holds only
    /// enemies with no fictiveLife left gives null even when a neighbour holds a living one.
    /// </summary>
    private EnemyArcade SearchTarget()
    {
        
        List<EnemyArcade> enemyList = new List<EnemyArcade>();

        if (manager.miniQuad[x, y].GetComponent<MiniQuad>().listEnemy.Count > 0)
        {
            EnemyArcade closestEnemy = GetClosestEnemy(manager.miniQuad[x, y].GetComponent<MiniQuad>().listEnemy);

            if(closestEnemy != null)
            {
                return closestEnemy;
            }
        }
        else if (x != 0 && y != 0 && x != 8 && y != 8) // Dans la map at all 
        {
            enemyList.AddRange(manager.miniQuad[x - 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x - 1, y + 1].GetComponent<MiniQuad>().listEnemy);

            enemyList.AddRange(manager.miniQuad[x + 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x + 1, y + 1].GetComponent<MiniQuad>().listEnemy);

            enemyList.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);

            if(enemyList.Count > 0)
            {
                return GetClosestEnemy(enemyList);
            }
        }
        else if ((x == 0 && y == 0) || (x == 0 && y == 8))
        {
            if (y == 0) // en bas a gauche 
            {
                enemyList.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
                enemyList.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
                enemyList.AddRange(manager.miniQuad[x + 1, y + 1].GetComponent<MiniQuad>().listEnemy);
                if (enemyList.Count > 0)
                {
                    return GetClosestEnemy(enemyList);
                }
            }
            else if (y == 8) // en haut a gauche 
            {
                enemyList.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
                enemyList.AddRange(manager.miniQuad[x + 1, y - 1].GetComponent<MiniQuad>().listEnemy);
                enemyList.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);
                if (enemyList.Count > 0)
                {
                    return GetClosestEnemy(enemyList);
                }
            }
        }
        else if ((x == 8 && y == 0) || (x == 8 && y == 8))
        {
            if (y == 0) // droite bas 
            {
                enemyList.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
                enemyList.AddRange(manager.miniQuad[x - 1, y + 1].GetComponent<MiniQuad>().listEnemy);
                enemyList.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
                if (enemyList.Count > 0)
                {
                    return GetClosestEnemy(enemyList);
                }
            }
            else if (y == 8) // droite Haut 
            {
                enemyList.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
                enemyList.AddRange(manager.miniQuad[x - 1, y - 1].GetComponent<MiniQuad>().listEnemy);
                enemyList.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);
                if (enemyList.Count > 0)
                {
                    return GetClosestEnemy(enemyList);
                }
            }
        }
        else if(y == 0 && x != 0 && x != 8)
        {
            enemyList.AddRange(manager.miniQuad[x - 1, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x + 1, y + 1].GetComponent<MiniQuad>().listEnemy);

            enemyList.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
            if (enemyList.Count > 0)
            {
                return GetClosestEnemy(enemyList);
            }
        }
        else if(y == 8 && x != 0 && x != 8)
        {
            enemyList.AddRange(manager.miniQuad[x - 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x + 1, y - 1].GetComponent<MiniQuad>().listEnemy);

            enemyList.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);

            if (enemyList.Count > 0)
            {
                return GetClosestEnemy(enemyList);
            }
        }
        else if (x == 0 && y != 0 && y != 8)
        {
            enemyList.AddRange(manager.miniQuad[x + 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x + 1, y + 1].GetComponent<MiniQuad>().listEnemy);

            enemyList.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);

            if (enemyList.Count > 0)
            {
                return GetClosestEnemy(enemyList);
            }
        }
        else if(x == 8 && y != 0 && y != 8)
        {
            enemyList.AddRange(manager.miniQuad[x - 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x - 1, y + 1].GetComponent<MiniQuad>().listEnemy);

            enemyList.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemyList.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);

            if (enemyList.Count > 0)
            {
                return GetClosestEnemy(enemyList);
            }
        }

        // Si on a pas return quelque choses

        return null; 
    }

    /// <summary>
    /// Keeps the nearest enemy by 3D distance among those with fictiveLife above zero; the strict
    /// &lt; keeps the first of equal distances; gives null when the list is empty or no enemy is
    /// alive.
    /// </summary>
    private EnemyArcade GetClosestEnemy(List<EnemyArcade> enemyList)
    {
        if(enemyList.Count > 0)
        {
            EnemyArcade closestEnemy = null;
            float closestDistance = Mathf.Infinity;

            foreach(EnemyArcade enemy in enemyList)
            {
                if(enemy.fictiveLife > 0)
                {
                    float distance = Vector3.Distance(transform.position, enemy.transform.position);

                    if (distance < closestDistance)
                    {
                        closestEnemy = enemy;
                        closestDistance = distance;
                    }
                }
            }
            return closestEnemy;
        }
        return null;
    }
}
