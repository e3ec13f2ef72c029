/*
 * Tracks the player's hit points, starting from maxHealth. TakeDamage subtracts damage unless
 * GodMode is on; once health reaches zero or below, die stays true and Die disables the movement
 * script and the child PlayerShooting script and shows the death panel. Turret calls TakeDamage
 * when its ray hits the player.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    [SerializeField]
    int maxHealth;
    [HideInInspector]
    public int currentHealth;

    CharacterMovementScript player;
    PlayerShooting playerShooting;

    public GameObject deathPanel;
    [HideInInspector]
    public bool GodMode;

    public bool die;

    void Start()
    {
        currentHealth = maxHealth;
        player = transform.GetComponent<CharacterMovementScript>();
        playerShooting = GetComponentInChildren<PlayerShooting>();
        deathPanel.SetActive(false);
    }
    public void TakeDamage(int damage)
    {
        if (!GodMode)
        {
            currentHealth -= damage;
            Debug.Log(currentHealth);

            if (currentHealth <= 0)
            {
                die = true;
            }
            Die();
        }
    }

    void Die()
    {
        if (die)
        {
            player.enabled = false;
            playerShooting.enabled = false;
            deathPanel.SetActive(true);
        }
    }
}
