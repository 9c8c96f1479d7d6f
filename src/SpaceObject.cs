/*
 * Base for every moving thing. It keeps a per-step velocity that FixedUpdate adds straight to the
 * position, spins slowly at a random rate, registers itself in GameManager's list at Start, and
 * spawns its minimap icon as a child. Objects held in the inventory and a dead ship do not move.
 * Ejected objects are briefly exempt from pickup, and DestroyAfterDelay unregisters and destroys
 * an object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceObject : MonoBehaviour
{
    public Vector3 velocity;

    public Vector2 startingVelocity;

    public MinimapIcon icon;

    public Collider2D aCollider2D;

    public bool hasRecentlyBeenEjected;

    public float ejectForce;

    public float rotationSpeed;



    protected virtual void Awake()
    {
        velocity = new Vector3(startingVelocity.x, startingVelocity.y);

        aCollider2D = GetComponent<Collider2D>();

        // Spin is 0.5 to 1 degree per fixed step, with an even chance of either direction.
        rotationSpeed = Random.Range(0.5f, 1f);
        if (Random.value < 0.5f)
        {
            rotationSpeed = -rotationSpeed;
        }
    }

    private void Start()
    {
        // Needs GameManager.instance and its list, both set in GameManager.Awake.
        GameManager.instance.spaceObjects.Add(this);



        // Spawn minimap icon

        GameObject minimapObject = Instantiate(GameManager.instance.icon);
        minimapObject.transform.parent = transform;
        minimapObject.transform.localPosition = Vector3.zero;

        icon = minimapObject.GetComponent<MinimapIcon>();
    }

    protected void FixedUpdate()
    {
        if (GameManager.instance.inventory.IsItemInInventory(this))
            return;

        if (this is Ship)
        {
            if (GetComponent<Ship>().isDead)
            {
                return;
            }
        }


        // Velocity is in units per fixed step and is not scaled by time, so 2 on x moves 2 units
        // each step.
        transform.position += velocity;

        GentlyRotate();
    }

    protected virtual void GentlyRotate()
    {
        transform.Rotate(new Vector3(0, 0, rotationSpeed));
    }





    public void RegisterAsEjected()
    {
        hasRecentlyBeenEjected = true;

        StartCoroutine(DelayUnregisteringAsEjected());
    }
    private IEnumerator DelayUnregisteringAsEjected()
    {
        // Four seconds of immunity to pickup by the ship.
        yield return new WaitForSeconds(4f);

        hasRecentlyBeenEjected = false;
    }

    public IEnumerator DestroyAfterDelay()
    {
        yield return new WaitForSeconds(3f);

        // Removed from the list before being destroyed, so loops over spaceObjects do not reach a
        // destroyed object.
        GameManager.instance.spaceObjects.Remove(this);

        Destroy(gameObject);
    }
}
