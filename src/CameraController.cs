/*
 * Each physics step moves the camera according to a cyclic view option, updates a smoke flag from
 * a cyclic style option, and tints the exhaust sprite and sets smoke emission from the player
 * body's speed. View and style are OptionSelectors whose changed flag triggers one-time setup.
 * View 0 rides on the ship and turns the navigator overlay on; higher views trail the ship at
 * growing distances and turn it off. The toggle methods only advance a selector, and the effect
 * follows in the next FixedUpdate.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public GameObject player;
    public Rigidbody playerBody;
    public SpriteRenderer playerExhaust;
    public ParticleSystem playerSmoke;
    public HudControls hucon;

    private Color engineColor = Color.white;
    private float engineAngle = 0f;
    /// <summary>
    /// Distance the trailing camera tries to keep from the ship.
    /// </summary>
    private float distTarget;
    private bool emissionActive;
    public GameObject[] viewGobs;
    public GameObject[] styleGobs;
    private OptionSelector view = new OptionSelector();
    private OptionSelector style = new OptionSelector();

    private float moveSpeedMax = 20f;
    private float moveSpeedScale = 0.08f;


    // Use this for initialization
    void Start () {
        // reset marks both selectors as changed, so the first FixedUpdate runs the setup for view
        // 0 and style 0.
        view.reset(0, viewGobs);
        style.reset(0, styleGobs);
    }

    void FixedUpdate()
    {
        doViewStateEvents();
        doStyleStateEvents();

        doEngineEffectGlow();
        doEngineEffectSmoke();
    }

    // 👀

    public void toggleViewMode()
    {
        view.increment();
    }

    private void doViewStateEvents()
    {
        float distance = 0f;
        Vector3 posFacts = Vector3.zero;
        Vector3 direction = Vector3.zero;
        Vector3 positionMove = Vector3.zero;
        Transform ship = player.transform;

        // Camera takes the position and rotation of the ship.
        if (view.value == 0)
        {
            if(view.changed)
            {
                distTarget = 0f;
                hucon.setOverlayNavigator(true);
            }
            transform.position = ship.position;
            transform.rotation = ship.rotation;
        }
        // Camera is behind the ship and flies follwing ship in distance.
        if (view.value >= 1)
        {
            if(view.changed)
            {
                // Views 1 to 3 trail at 2, 5 and 12.5 units.
                if (view.value == 1) distTarget = 2f;
                if (view.value == 2) distTarget = 5f;
                if (view.value == 3) distTarget = 12.5f;

                // Only a switch from view 0 to view 1 snaps the camera; with distTarget 2 it lands
                // 1 unit behind and 0.25 above the ship. Every other switch glides from where the
                // camera is.
                if (view.value == 1 && 
                    view.value0 == 0)   
                {
                    transform.position = player.transform.position - 
                                        (player.transform.forward * 0.5f - 
                                        player.transform.up * 0.125f) * distTarget;
                }
                hucon.setOverlayNavigator(false);
            }
            Vector3 v1 = ship.position - transform.position;
            distance = v1.magnitude;
            direction = (ship.position - transform.position).normalized;
            // The camera closes only the distance beyond distTarget, capped at 20 and scaled by
            // 0.08: 7 units away with target 2 moves 0.4 per step. Nearer than the target, it
            // stays put.
            posFacts = direction * Mathf.Clamp(distance - distTarget, 0f, moveSpeedMax) * moveSpeedScale;
            positionMove = transform.position + posFacts;
            transform.position = positionMove;
            transform.LookAt(ship);
        }

        // Clearing the flag here makes the setup above run only once per change.
        view.changed = false;
    }

    // 🎨

    public void toggleStyleMode()
    {
        style.increment();
    }

    private void doStyleStateEvents()
    {
        if (style.changed)
        {
            // Clean style, no smoke effect on player ship.
            if (style.value == 0)
            {
                // Style 0 disables smoke; style 1 enables it.
                emissionActive = false;
            }
            // Smoked style, engine motion is marked with smoke effect.
            if (style.value == 1)
            {
                emissionActive = true;
            }
        }
    }

    // ⚙

    private void doEngineEffectGlow()
    {
        SpriteRenderer pe = playerExhaust;
        Rigidbody pb = playerBody;
        float pe_r = pb.velocity.magnitude;
        // Speed is normalized so 5 units per second and above counts as full.
        float pe_m = Mathf.Clamp(pe_r / 5f, 0f, 1f);
        float pe_a = engineAngle;

        Color c = engineColor;

        // Alpha rises from 0.35 at rest to 1.15 at full speed.
        c.a = 0.35f + pe_m * 0.8f;

        c.r = 0.25f + pe_m * 1f;
        // Green and blue pulse with the sine of engineAngle, which advances 0.1 per step.
        c.g = pe_m * (0.7f + Mathf.Sin(pe_a) * 0.3f);
        c.b = pe_m * (0.3f + Mathf.Sin(pe_a) * 0.15f);

        pe.color = c;

        engineAngle = pe_a + 0.1f;
    }

    private void doEngineEffectSmoke()
    {
        ParticleSystem pe = playerSmoke;
        Rigidbody pb = playerBody;
        float pe_r = pb.velocity.magnitude;
        float pe_m = Mathf.Clamp(pe_r / 5f, 0f, 1f);
        float m = 0f;

        if(emissionActive)
        {
            // Smoke only starts at 0.6 of full, i.e. speed 3; the rate then runs from 3.6 up to 10
            // at full speed.
            if(pe_m < 0.6f)
            {
                m = 0f;
            }
            if(pe_m >= 0.6f)
            {
                m = pe_m * pe_m * 10f;
            }
        }
        pe.emissionRate = m;
    }
    
}
