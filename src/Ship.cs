/*
 * The player's ship, a SpaceObject that moves by the shared velocity step and adds its own
 * behaviour each fixed step. It faces along its actual displacement and burns fuel for thrust
 * along that facing while the engines are on. It picks up touching objects into free inventory
 * slots. After BlackHoleDeath it shrinks and slides into the black hole, then shows the end panel.
 * Ejecting a held item pushes the ship the opposite way, and engine state drives the animator bool
 * and engine sound together.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ship : SpaceObject
{
    private Vector3 previousPosition;
    /// <summary>
    /// Unit vector of the last step's movement. Thrust and eject directions use it rather than any
    /// input.
    /// </summary>
    public Vector3 direction;


    public Animator animator;

    public Toggle enginesToggle;
    private bool isEngineOn;

    public float engineThrustAmount;

    public float fuelAmount;
    public float fuelDepletionSpeed;

    public float blackHoleDeathSpeed;

    private bool isDeathFinished;



    private bool isEscaped;

    private float deathProgress;
    private Vector3 deathStartPosition;
    private Vector3 deathEndPosition;

    private TrailRenderer trail;


    public bool isDead { get; private set; }



    protected override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();
        trail = GetComponent<TrailRenderer>();
    }

    /// <summary>
    /// Hides the base FixedUpdate. base.FixedUpdate first applies velocity unless the ship is dead,
    /// and facing is then read from the new position.
    /// </summary>
    private new void FixedUpdate()
    {
        base.FixedUpdate();


        UpdateFacing();

        ApplyEngineThrust();

        CheckCollisions();


        // Each fixed step adds blackHoleDeathSpeed to progress, so at 0.02 the shrink takes 50
        // steps. Scale falls from 1 to 0 while position moves linearly from the death point to the
        // hole's centre. The pop sound and end panel fire once, when progress reaches 1, and
        // isDeathFinished then stops this block.
        if (isDead && !isDeathFinished)
        {

            deathProgress += blackHoleDeathSpeed;
            if (deathProgress >= 1f)
            {
                deathProgress = 1f;
                isDeathFinished = true;

                SoundManager.instance.PlayBlackHolePop();

                GameManager.instance.endPanel.BlackHole();

                
            }

            transform.localScale = new Vector3(1-deathProgress, 1 - deathProgress, 1);
            transform.position = Vector3.Lerp(deathStartPosition, deathEndPosition, deathProgress);
        }

    }

    private void LateUpdate()
    {

        // Velocity is held at zero while dead. Base movement is skipped then, and the death lerp
        // sets the position.
        if (isDead) velocity = Vector3.zero;
    }

    public void RefreshTrail()
    {
        // Trail start width grows with zoom: 4, 5 and 6 for levels 1 to 3.
        if (GameManager.instance.cameraControl.zoomLevel == 1) trail.startWidth = 4f;
        if (GameManager.instance.cameraControl.zoomLevel == 2) trail.startWidth = 5f;
        if (GameManager.instance.cameraControl.zoomLevel == 3) trail.startWidth = 6f;

        trail.endWidth = 1f;
    }






    public void BlackHoleDeath()
    {

        isDead = true;

        deathStartPosition = transform.position;

        // The hole's position is read only now, so the slide ends where the hole was at the moment
        // of death.
        deathEndPosition = GameManager.instance.blackHole.transform.position;

    }
    protected override void GentlyRotate()
    {
        // Override to no-op
    }

    private void UpdateFacing()
    {
        if (isDead) return;

        // This is the displacement since the previous fixed step. If the ship has not moved,
        // direction is zero and the angle reads 0.
        Vector3 movementDirection = transform.position - previousPosition;
        direction = movementDirection.normalized;

        // Rotate the object based on the direction
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        // Saved after rotating so the next step measures only that step's movement. Before the
        // first step it is the origin.
        previousPosition = transform.position;
    }

    private void ApplyEngineThrust()
    {
        if (!isEngineOn) return;

        // Fuel drops by fuelDepletionSpeed every fixed step the engine is on, so 100 fuel at 0.05
        // lasts 2000 steps. At zero it is clamped and the animation and sound switch off, though
        // isEngineOn stays true.
        fuelAmount -= fuelDepletionSpeed;
        if (fuelAmount <= 0)
        {
            fuelAmount = 0;
            RefreshEngineAnimation();
        }
        else
        {
            // Apply thrust in the direction the ship is facing
            ApplyThrust(engineThrustAmount);
        }

        GameManager.instance.engine.RefreshFuelStatus();

    }

    private void ApplyThrust(float force)
    {
        velocity += direction * force;
    }
    private void ApplyReverseThrust(float force)
    {
        velocity -= direction * force;
    }

    public void EjectObjectForward()
    {
        EjectObject(true);
    }

    public void EjectObjectBackward()
    {
        EjectObject(false);
    }

    private void EjectObject(bool isForward)
    {
        // Needs a selected slot, and the eject buttons are only shown while one is set. The object
        // is taken from the inventory before the slot is cleared, because RemoveItem nulls
        // slot.spaceObject.
        SpaceObject spaceObject = GameManager.instance.inventory.RemoveFromInventory(GameManager.instance.inventory.selectedSlot.spaceObject);

        if (spaceObject is Cat)
        {
            SoundManager.instance.PlayEjectCat();
        }
        else 
        { 
            SoundManager.instance.PlayEject();
        }
        
        GameManager.instance.inventory.selectedSlot.RemoveItem();
        GameManager.instance.inventory.SetSelectedInventorySlot(null);

        spaceObject.transform.position = transform.position;
        // Marks it as ejected for four seconds, so CheckCollisions does not pick it straight back
        // up at the ship's position.
        spaceObject.RegisterAsEjected();

        // Recoil is a tenth of the item's ejectForce, opposite to the throw: forward ejects slow
        // the ship along its facing and backward ejects speed it up. With ejectForce 10, the
        // ship's velocity changes by 1 along direction while the item moves at 5 ahead or 4
        // behind.
        if (isForward)
        {
            ApplyReverseThrust(spaceObject.ejectForce * .1f);

            spaceObject.velocity = direction * 5f;
        }
        else
        {
            ApplyThrust(spaceObject.ejectForce * .1f);

            spaceObject.velocity = -(direction * 4f);
        }

    }

    public void EnginesOn()
    {
        isEngineOn = true;
        RefreshEngineAnimation();
    }
    public void EnginesOff()
    {
        isEngineOn = false;
        RefreshEngineAnimation();
    }
    public void EnginesToggle()
    {
        // Reads the toggle's current value rather than flipping the flag.
        isEngineOn = enginesToggle.isOn;
        RefreshEngineAnimation();
    }
    private void RefreshEngineAnimation()
    {
        // With no fuel, the animation and sound are off whatever isEngineOn says.
        if (fuelAmount <= 0)
        {
            animator.SetBool("isEngine", false);
            SoundManager.instance.StopEngineSound();
        }
        else
        {
            animator.SetBool("isEngine", isEngineOn);

            if (isEngineOn) SoundManager.instance.StartEngineSound();
            else            SoundManager.instance.StopEngineSound();
        }
    }

    private void CheckCollisions()
    {
        if (aCollider2D.IsTouching(GameManager.instance.blackHole.aCollider2D))
        {
            EnterBlackHole();
        }


        foreach (SpaceObject spaceObject in GameManager.instance.spaceObjects)
        {
            // Items ejected in the last four seconds and items already held are skipped.
            if (spaceObject.hasRecentlyBeenEjected) continue;

            if (GameManager.instance.inventory.items.Contains(spaceObject))
            {
                continue;
            }

            if (aCollider2D.IsTouching(spaceObject.aCollider2D))
            {

                // The first touching object goes into the first empty slot, is added to the
                // inventory and plays its sound, and then the check ends, so at most one pickup
                // happens per step. If every slot is full, the object is left floating and the
                // next object is checked.
                foreach (InventorySlot slot in GameManager.instance.inventorySlots)
                {
                    if (slot.IsOccupied())
                    {
                        continue;
                    }

                    slot.SetItem(spaceObject);

                    GameManager.instance.inventory.AddToInventory(spaceObject);

                    if (spaceObject is Cat)
                    {
                        SoundManager.instance.PlayCollectCat();
                    }
                    else
                    {
                        SoundManager.instance.PlayCollect();
                    }

                    return;
                }
            }
        }
    }





    private void EnterBlackHole()
    {
    }


}
