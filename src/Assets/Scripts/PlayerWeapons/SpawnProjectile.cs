/*
 * Fires projectiles from this object while the left mouse button is held, at most attackSpeed
 * shots per second. Each shot aims where the camera ray through the cursor meets the y = 0 plane.
 * It spawns one unit above this object's position and is turned level toward that point.
 */
using UnityEngine;

public class SpawnProjectile : MonoBehaviour
{
    public GameObject projectileToSpawn;

    [Range(0.1f, 60.0f)]
    public float attackSpeed;
    float nextAttacktime;

    GameObject player;
    Camera camera;

    // Start is called before the first frame update
    void Start()
    {
        player = this.gameObject;
        camera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // nextAttacktime starts at 0, so the first shot fires at once; later shots are
            // 1/attackSpeed seconds apart, e.g. attackSpeed 4 gives 0.25 s.
            if (Time.time >= nextAttacktime)
            {
                Vector3 mousePosition = Input.mousePosition;
                Ray ray = camera.ScreenPointToRay(mousePosition);
                Plane plane = new Plane(Vector3.up, Vector3.zero);

                // If the ray misses the plane, no shot fires and the timer is not advanced, so the
                // next frame tries again.
                if (plane.Raycast(ray, out float distance))
                {
                    var projectile = Instantiate(projectileToSpawn, player.transform.position, Quaternion.identity);
                    // The upward offset is applied after spawning, and the aim below keeps this
                    // raised height.
                    projectile.transform.position += Vector3.up;
                    var target = ray.GetPoint(distance);
                    projectile.transform.LookAt(new Vector3(target.x, projectile.transform.position.y, target.z));
                    projectile.GetComponent<Projectile>().playerAttack = true;
                    nextAttacktime = Time.time + 1.0f / attackSpeed;
                }
            }
        }
    }
}
