/*
 * Moves along its forward axis at speed units per second, adding each step's length to the
 * distance travelled, and destroys itself once that reaches maxDistance. On a trigger hit, it
 * damages a UnitStats on the other side and destroys itself. A player shot hits non-players, and a
 * non-player shot hits players.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float speed;
    public float damage;
    public float maxDistance = 20.0f;

    public bool playerAttack = false;

    float distance;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(distance >= maxDistance)
        {
            Destroy(this.gameObject);
            return;
        }

        // With zero or negative speed the projectile never moves, so distance never grows and
        // range never destroys it.
        if (speed > 0.0f)
        {
            var velocity = transform.forward * speed * Time.deltaTime;
            distance += velocity.magnitude;
            transform.position += velocity;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var unitStats = other.GetComponent<UnitStats>();
        if(unitStats != null && playerAttack != unitStats.isPlayer)
        {
            unitStats.TakeDamage(damage);
           
            Destroy(this.gameObject);
        }
    }
}
