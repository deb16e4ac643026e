/*
 * Moves an arcade enemy each frame, either straight at the player's live position or along a
 * heading frozen when SetDirection is called. MiniQuad switches between the two as the enemy
 * crosses grid cells. Once life reaches zero, TakeDamage takes the enemy out of its cell's list,
 * pays experience to the game manager and destroys it.
 */
using UnityEngine;

public class EnemyArcade : MonoBehaviour
{
    [System.NonSerialized] public float speed = 2.0f;
    [System.NonSerialized] public bool accurateFollow = false;

    [System.NonSerialized] public int life;
    /// <summary>
    /// Life already promised to fireballs still in flight. FireBallArcade subtracts from it at
    /// launch, while life itself drops only on impact.
    /// </summary>
    [System.NonSerialized] public int fictiveLife;
    private int expGiven;

    [System.NonSerialized] public MiniQuad miniQuad;

    public int x;
    public int y;

    private Vector3 posTarget;
    private Vector3 directionFixe ;

    private GameObject player;
    private GameManagerArcade manager;

    private void Start()
    {
        player = GameObject.Find("Player").gameObject;

        manager = GameObject.Find("GameManager").GetComponent<GameManagerArcade>();

        life = 1;
        fictiveLife = life;
        expGiven = life;
    }

    public void SetDirection(Vector3 posTarget)
    {
        this.posTarget = posTarget;

        directionFixe = (player.transform.position - transform.position).normalized;

        accurateFollow = false;
    }

    private void Update()
    {
        if (accurateFollow)
        {
            Vector3 direction = (player.transform.position - transform.position).normalized;

            transform.Translate(direction * speed * Time.deltaTime);
        }
        else
        {
            transform.Translate(directionFixe * speed * Time.deltaTime);
        }
      }

    public void TakeDamage(int damage)
    {
        life -= damage;

        if(life <= 0)
        {
            miniQuad.listEnemy.Remove(this);

            manager.GiveExp(expGiven);
            Destroy(gameObject);
        }
    }
}
