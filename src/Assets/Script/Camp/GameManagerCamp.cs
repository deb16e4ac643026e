/*
 * Button handlers for the camp scene: one loads the field scene, the other closes the obelisk
 * panel and gives control back to the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagerCamp : MonoBehaviour
{
    public GameObject obeliskUI;

    public PlayerCamp player; 

    public void GoField()
    {
        SceneManager.LoadScene("FieldScene");
    }

    public void BackCamp()
    {
        player.inUI = false;
        obeliskUI.SetActive(false);
    }
}
