/*
 * Homing projectile. Initialisation binds it to one enemy and its damage, and only after that does
 * Update turn and move it toward the enemy's current position each frame. On arrival it applies
 * the damage, spawns a short-lived explosion and destroys itself.
 */
using UnityEngine;

public class FireBallArcade : MonoBehaviour
{
    // Cible 
    private EnemyArcade enemy;

    // Pour les rotation 
    private bool isReady = false;
    private Vector3 posTarget;

    private int damage;

    private GameObject enemyGo;
    public GameObject fireExplosion;
    public float speedBullet;

    public void Initialisation(GameObject target, int _damage)
    {   
        enemy = target.GetComponent<EnemyArcade>();
        enemyGo = target;

        damage = _damage;

        // Reserves the damage against the enemy's fictive life at launch, before the hit lands.
        enemy.fictiveLife -= damage;

        posTarget = enemy.gameObject.transform.position;

        isReady = true;
    }

    private void Update()
    {
        if(isReady)
        {
            RotateTowardsEnemy();
            Move();
        }
    }

    private void RotateTowardsEnemy()
    {
        if(enemy != null)
        {
            Vector3 direction = (enemyGo.transform.position - transform.position).normalized;

            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            // A target straight to the right gives an Atan2 angle of 0, so the z rotation becomes
            // 180.
            transform.rotation = Quaternion.Euler(0, 0, angle + 180);
        }
    }

    private void Move()
    {
        Vector3 direction = (enemyGo.transform.position - transform.position).normalized; 
        float distance = speedBullet * Time.deltaTime; 

        if (Vector3.Distance(transform.position, enemyGo.transform.position) <= distance) // Si l'ennemi est atteint on lui fait des dégâts 
        {
            // When the remaining gap is no more than one frame's step, snapping onto the enemy
            // avoids overshooting and circling around it.
            transform.position = enemyGo.transform.position;

            if(enemy != null)
            {
                enemy.TakeDamage(damage);
            }

            Destroy(Instantiate(fireExplosion, transform.position, Quaternion.identity), 0.25f);

            Destroy(gameObject);
        }

        else
        {
            transform.position += direction * distance;
        }
    }
}
