/*
 * Breaks a boss into an ordered list of parts, one part per full health pool. When accumulated
 * damage brings health to zero, the next part in parts_array is marked destroyed: health refills,
 * explosion particles are attached to the part, and the part is darkened. The third part also
 * notifies the parent object. Once every part is used, further damage only lowers health.
 */
using UnityEngine;

[System.Serializable]
public class boss_parts : MonoBehaviour 
{
    public GameObject particle_explosion = null;
 
    public float health = 100;
 
    public GameObject[] parts_array;

    private Vector3 moveDirection = Vector3.zero;
    private float roll;
    private Vector3 start_position = Vector3.zero;

    private bool alive;


    private float max_health = 100;
    private int destroyed_parts_cnt = 0;


	// Use this for initialization
	public virtual void Awake() 
    {
         start_position = transform.position;

        alive = true;

        // The inspector health value becomes the pool that refills for each part.
        max_health = health;
	}


    public virtual void OnSpawn()
    {
        alive = true;
    }

	public virtual void OnCollisionEnter(Collision collisionInfo)
    {
        if (!alive)
            return;

    }
	
	// Update is called once per frame
    public virtual void Update()
    {
        if (!alive)
            return;
    }


    //---upgrades---
    public virtual void OnDamage(float damage)
    {
        if (!alive)
            return;

        health -= damage;

        // Once destroyed_parts_cnt reaches the array length, health keeps dropping and nothing
        // else happens.
        if (health <= 0 && destroyed_parts_cnt < parts_array.Length)
        {
            GameObject part_tr = parts_array[destroyed_parts_cnt];


            // Excess damage is discarded: health 100 hit for 130 becomes -30, then refills to 100.
            health = max_health;


            if (particle_explosion)
            {
                GameObject obj = (GameObject)Instantiate(particle_explosion, part_tr.transform.position, Quaternion.identity);
                obj.particleEmitter.emit = true;

                // Parenting keeps the emitted particles attached to the destroyed part as it
                // moves.
                obj.transform.parent = part_tr.transform;
            }


            //---boss bridge explosion---
            if (destroyed_parts_cnt == 2)
                transform.parent.gameObject.SendMessage("OnObjectDestroyed", part_tr);

            
            // Dark grey tint marks the part as destroyed.
            part_tr.renderer.material.color = new Color(0.2f, 0.2f, 0.2f, 1);

            destroyed_parts_cnt++;
        }

    }


    public virtual void Main() { }
}
