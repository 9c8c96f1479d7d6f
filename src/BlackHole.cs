/*
 * Pulls every free-floating space object toward this object each frame with inverse-square
 * gravity, then checks which of them touch its collider. Held inventory items are skipped. A
 * touching ship starts its death sequence. Any other touching object is moved to a fixed far-off
 * point and stopped, but stays in the shared list.
 */
using UnityEngine;

public class BlackHole : MonoBehaviour
{
    public Collider2D aCollider2D;



    private void Awake()
    {

        aCollider2D = GetComponent<Collider2D>();

    }

    private void LateUpdate()
    {
        foreach (SpaceObject spaceObject in GameManager.instance.spaceObjects)
        {
            
            if (GameManager.instance.inventory.IsItemInInventory(spaceObject)) continue;

            Vector3 direction = transform.position - spaceObject.transform.position;
            Vector3 normalised = direction.normalized;
            float distance = direction.magnitude;

            float distanceSquared = distance * distance;


            // The pull falls off as one over distance squared and is scaled by two GameManager
            // tuning values. At 100 units, the velocity added this frame is 1/10000 of their
            // product, along the direction to the hole.
            spaceObject.velocity += normalised / distanceSquared * GameManager.instance.blackHoleGravity * GameManager.instance.gravityMultipler;
        }


        CheckCollisions();
    }


    private void CheckCollisions()
    {
        foreach (SpaceObject spaceObject in GameManager.instance.spaceObjects)
        {

            if (aCollider2D.IsTouching(spaceObject.aCollider2D))
            {
                // HIT
                if (spaceObject is Ship)
                {
                    Ship ship = spaceObject.GetComponent<Ship>();

                    ship.BlackHoleDeath();
                }
                else
                {
                    // Other objects get destroyed

                    spaceObject.transform.position = new Vector3(-999999f, 0, 0);

                    spaceObject.velocity = Vector3.zero;
                }
            }
        }


    }
}
