/*
 * Moves the camp player toward the last clicked world point and keeps the camera centred on it
 * within fixed bounds. Both stop while a UI is open, and the camera stays still inside the
 * sorcerer room. Any collision cancels the current move.
 */
using UnityEngine;

public class PlayerCamp : MonoBehaviour
{
    public Camera mainCamera;

    // Pour les deplacements 
    private Vector3 positionCible;
    private bool deplacementEnCours;
  
    public float vitesseDeplacement = 5f;

    // UIn if in UI 
    [System.NonSerialized] public bool inUI = false;

    // Pour checker si on est dans la base sorcier 
    [System.NonSerialized] public bool inRoom = false; 

    private void Update()
    {
        if (!inUI)
        {
            Move();

            if(!inRoom) // Si on est pas dans la room sorcier 
            {
                CameraFollow();
            }
        }
    }

    private void CameraFollow()
    {
        Vector3 PosCam = new Vector3(transform.position.x, transform.position.y, mainCamera.transform.position.z);

        // The camera centre is clamped to x in [-10.5, 10.5] and y in [-6.5, 6.5]; a player at x
        // 12 leaves the camera at 10.5.
        if (transform.position.x > 10.5f)
        {
            PosCam.x = 10.5f;
        }
        else if (transform.position.x < -10.5f)
        {
            PosCam.x = -10.5f;
        }

        if (transform.position.y > 6.5f)
        {
            PosCam.y = 6.5f;
        }
        if(transform.position.y < -6.5f)
        {
            PosCam.y = -6.5f;
        }

        mainCamera.transform.position = PosCam;
    }

    private void Move()
    {
        if (Input.GetMouseButtonDown(0))
        {
            positionCible = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Copying the player's z keeps the target on the player's plane, so distance and
            // direction ignore the camera's depth.
            positionCible.z = transform.position.z;

            deplacementEnCours = true; 
        }

        if(deplacementEnCours)
        {
            Vector3 direction = (positionCible - transform.position).normalized;

            float distance = vitesseDeplacement * Time.deltaTime;

            // Snapping when within one frame's step stops the player on the target instead of
            // overshooting it.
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
        deplacementEnCours = false;
    }
}
