/*
 * Drives a crane character that moves an aim marker around itself and lifts blocks out of the
 * world or drops them back. A button press lowers the claw to pick up at the aim, drops a carried
 * block there, or plays a fake pickup when the spot is outside the play area or under another
 * character. These actions are coroutine chains, lowerCrane → grabBlock → liftCrane and dropBlock
 * → openCrane → liftCrane, that share isLiftingBlock as a busy flag. While that flag is set, new
 * presses, movement, turning and aim steering are held back. Each frame Update also steps the IK
 * leg targets and moves the crane.
 */
using UnityEngine;
using System.Collections;

public class CraneCharacter : Character
{
    public GameObject craneBase;
    public GameObject claw;
    public GameObject[] claws;
    public GameObject aim;

    public GameObject body;
    public GameObject IKScripts;
    public GameObject extendCrane;

    public GameObject wheel1;
    public GameObject wheel2;
    public GameObject wheel3;

    public GameObject jumpMan;

    /// <summary>
    /// Created in Start and kept about 2.3 above the aim by UpdateAim; followObject returns it, so
    /// followers track the aim point rather than the crane body.
    /// </summary>
    private GameObject _followObject;

    public GameObject[] legTargets;
    public GameObject[] IKNodes;

    Vector3[] legStartPositions;
    /// <summary>
    /// World-space goal for each leg target; targets move toward it at 20 units per second.
    /// </summary>
    Vector3[] lerpPositions;

    GameObject carriedBlock;

    /// <summary>
    /// Busy flag: set when a pickup, fake pickup or drop begins, and cleared only by liftCrane or
    /// fakePickup.
    /// </summary>
    bool isLiftingBlock = false;

    Vector3 craneStartLocalPosition;

    /// <summary>
    /// Resting claw height; liftCrane raises the claw until it is above this.
    /// </summary>
    float clawYPosition;

    float timeSinceStopped = 0;
    /// <summary>
    /// Index of the leg stepped next during idle stepping, cycling 0 to 3.
    /// </summary>
    int lastLegOut = 0;

    /// <summary>
    /// Reset to 0 on every active frame; once 4 seconds pass inactive, idle stepping stops and the
    /// IK objects are disabled.
    /// </summary>
    float timeSinceActive;

    StretchManIndicator indicator;

    /// <summary>
    /// Angle in radians of the aim on its 2.5-unit circle around the crane.
    /// </summary>
    float aimAngle;

    private float timeSinceTurnSoundPlayed;

    LevelStart levelStart;

    void Awake()
    {
        // Looked up by name; levelStart stays null when no such object exists, and UpdateLegs
        // allows for that.
        GameObject levelStartObject = GameObject.Find("LevelStart");
        if (levelStartObject != null)
        {
            levelStart = levelStartObject.GetComponent<LevelStart>();
        }
    }

    // Use this for initialization
    void Start()
    {

        // Must run first, since later steps and Update rely on the cached controller and
        // indicator.
        Initialize();

        _followObject = new GameObject();

        legStartPositions = new Vector3[legTargets.Length];
        lerpPositions = new Vector3[legTargets.Length];
        craneStartLocalPosition = extendCrane.transform.localPosition;
        clawYPosition = claw.transform.position.y;

        for (int i = 0; i < legTargets.Length; i++)
        {
            GameObject legTarget = legTargets[i];
            legStartPositions[i] = legTarget.transform.localPosition;
            lerpPositions[i] = legTarget.transform.position;

            // Unparented so the feet stay planted in world space while the body moves.
            legTarget.transform.parent = null;
        }

        // A 2 x 9 x 2 box centred 4.5 up spans the crane from the ground to a height of 9.
        bounds.size = new Vector3(2, 9, 2);
        bounds.center = Vector3.up * 4.5f;

        GameObject indicatorObject = (GameObject)Instantiate(Resources.Load("Characters/StretchManIndicator", typeof(GameObject)));

        indicator = indicatorObject.AddComponent<StretchManIndicator>();
        indicatorObject.SetActive(false);


        Block fakeBlock = new Block();
        // The crane starts out carrying a block whose type is the world's current colour plus one,
        // placed 1.3 below the claw.
        fakeBlock.type = (byte)(World.Instance.currentColor + 1);
        AddBlockToCrane(claw.transform.position + 1.3f * Vector3.down, fakeBlock);

        aim.SetActive(false);
    }

    public override void willDeactivateCharacter()
    {
        base.willDeactivateCharacter();
        aim.SetActive(false);
        indicator.gameObject.SetActive(false);
    }

    public override void willBecomeActive()
    {
        base.willBecomeActive();
        aim.SetActive(true);
        IKScripts.SetActive(true);
    }

    public override GameObject followObject()
    {
        return _followObject;
    }

    public override void ButtonPressed(bool pressed)
    {
        // Releases are ignored, and so are presses while a chain is running.
        if (pressed == false || isLiftingBlock == true)
        {
            return;
        }

        // The invalid-spot check comes first, so a carried block is never dropped onto another
        // character. The flag is set here because fakePickup does not set it itself.
        if (!positionIsValid(aim.transform.position))
        {
            isLiftingBlock = true;
            StartCoroutine(fakePickup());
        }
        else if (carriedBlock == null)
        {
            StartCoroutine(lowerCrane());
        }
        else
        {
            StartCoroutine(dropBlock());
        }
    }

    bool positionIsValid(Vector3 position)
    {
        // this is here to make up for the fact that blockCoordinatesForWorldPosition are not using the same conversion as obstacle colliders
        // dont ask me why
        if (position.x > 30.5f || position.z > 30.5f || position.x < -29.5f || position.z < -29.5f)
        {
            return false;
        }

        position = World.Instance.blockCoordinatesForWorldPosition(position);

        // Any character standing over the converted cell makes the spot invalid.
        if (characterHeightAtPosition(position) > 0)
        {
            return false;
        }

        return true;
    }

    float characterHeightAtPosition(Vector3 position)
    {
        // Shifts to the cell centre and casts upward. Each other character's box is re-centred on
        // its position, and the first box hit in list order gives its HeadHeight.
        position.x += 0.5f;
        position.z += 0.5f;

        Ray ray = new Ray(position, Vector3.up);

        Debug.DrawRay(position, Vector3.up, UnityEngine.Color.blue, 2);

        foreach (Character character in allCharacters)
        {
            if (character == this)
                continue;

            Bounds b = character.bounds;
            b.center = character.transform.position;

            if (b.IntersectRay(ray))
            {
                return character.HeadHeight();
            }
        }

        return 0;
    }

    IEnumerator fakePickup()
    {

        Vector3 position = claw.transform.position;
        float returnY = position.y;

        Vector3 p = aim.transform.position;
        p.y = 0;

        // The claw goes down to at least y 1, or to a blocking character's head, and one unit
        // higher when carrying. Example: no character and a carried block gives 2.
        float targetY = Mathf.Max(1, characterHeightAtPosition(p));

        if (carriedBlock != null)
        {
            targetY++;
        }

        float speed = 12;

        AudioManager.Play("craneLower");

        while (position.y > targetY)
        {
            // Moves at 12 units per second both down and up.
            position.y -= speed * Time.deltaTime;
            claw.transform.position = position;
            yield return new WaitForEndOfFrame();
        }

        AudioManager.Play("minorError");
        AudioManager.Play("craneRise");

        while (position.y < returnY)
        {
            position.y += speed * Time.deltaTime;
            claw.transform.position = position;
            yield return new WaitForEndOfFrame();
        }

        // Snaps back to the exact start height, since the last upward step can overshoot.
        position.y = returnY;
        claw.transform.position = position;

        isLiftingBlock = false;
    }

    IEnumerator lowerCrane()
    {
        isLiftingBlock = true;

        bool done = false;

        AudioManager.Play("craneLower");

        // The target cell is fixed once when lowering starts.
        Vector3 blockPosition = World.Instance.blockCoordinatesForWorldPosition(aim.transform.position);


        while (done == false)
        {
            // Descends at 8 units per second.
            claw.transform.position = claw.transform.position + Vector3.down * Time.smoothDeltaTime * 8;

            int height = World.Instance.blockHeightForPosition(aim.transform.position);

            // Steers the base and extension only when the aim's column holds blocks.
            if (height > 0)
            {
                LerpTowardsTarget();
            }

            if (blockPosition.y > -1)
            {
                // The claw stops 1.35 above the cell and tries to remove the block there.
                if (claw.transform.position.y <= blockPosition.y + 1.35f)
                {
                    Block block = World.Instance.removeBlockAtPosition(aim.transform.position);

                    // Only a type above 0 is carried; otherwise the crane lifts with an empty
                    // claw.
                    if (block.type > 0)
                    {
                        // Cell coordinates are corners, so adding 0.5 centres the block in the
                        // cell.
                        blockPosition.x += 0.5f;
                        blockPosition.z += 0.5f;

                        AudioManager.Play("craneGrab");

                        AddBlockToCrane(blockPosition, block);
                        aim.SetActive(false);
                        // The claws, opened by the last drop, close on the block, then the crane lifts.
                        StartCoroutine(grabBlock(carriedBlock));
                        break;
                    }

                    StartCoroutine(liftCrane());
                    break;
                }
            }

            // Floor stop: if no block was reached, the claw turns back at y 0.6.
            if (claw.transform.position.y <= 0.6f)
            {
                StartCoroutine(liftCrane());
                break;
            }

            yield return new WaitForEndOfFrame();

        }
    }

    void AddBlockToCrane(Vector3 position, Block b)
    {
        carriedBlock = ObjectPool.instance.GetObjectForType("CraneBlock", false);
        carriedBlock.transform.position = position;

        carriedBlock.transform.parent = claw.transform;
        carriedBlock.GetComponent<CraneBlock>().height = 8;
        carriedBlock.GetComponent<CraneBlock>().block = b;
    }

    IEnumerator liftCrane()
    {
        AudioManager.Play("craneRise");

        // Rises at 8 units per second; the end of every chain except fakePickup clears the busy
        // flag and shows the aim.
        while (claw.transform.position.y <= clawYPosition)
        {
            claw.transform.position = claw.transform.position + Vector3.up * Time.smoothDeltaTime * 8;
            yield return new WaitForEndOfFrame();
        }

        isLiftingBlock = false;
        aim.SetActive(true);
    }

    IEnumerator grabBlock(GameObject block)
    {
        AudioManager.Play("craneGrab");

        // Closes the claws from -27 to 0 degrees at 180 degrees per second, which takes about 0.15
        // s.
        float angle = -27;

        while (angle <= 0)
        {
            angle += Time.smoothDeltaTime * 180;
            foreach (GameObject c in claws)
            {
                Vector3 rotation = c.transform.localRotation.eulerAngles;
                rotation.z = angle;
                c.transform.localRotation = Quaternion.Euler(rotation);
            }
            yield return new WaitForEndOfFrame();
        }

        StartCoroutine(liftCrane());
    }

    IEnumerator elevateBlock(GameObject block)
    {
        isLiftingBlock = true;

        aim.SetActive(false);

        // Scales local x and y by 0.95 per frame while z stays unchanged. Example: y of 2 needs 59
        // frames to fall to 0.1 or below.
        while (Mathf.Abs(block.transform.localPosition.y) > 0.1f)
        {
            Vector3 position = block.transform.localPosition;
            position.y *= 0.95f;
            position.x *= 0.95f;
            block.transform.localPosition = position;

            yield return new WaitForEndOfFrame();
        }
        aim.SetActive(true);

        isLiftingBlock = false;
    }

    IEnumerator openCrane()
    {
        float angle = 0;

        // Opens the claws to -27 degrees, so the next grabBlock closes them from there; it then
        // pauses 0.2 s before lifting.
        while (angle > -27)
        {
            angle -= Time.smoothDeltaTime * 180;
            foreach (GameObject c in claws)
            {
                Vector3 rotation = c.transform.localRotation.eulerAngles;
                rotation.z = angle;
                c.transform.localRotation = Quaternion.Euler(rotation);
            }
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.2f);

        StartCoroutine(liftCrane());
    }

    IEnumerator dropBlock()
    {
        yield return new WaitForEndOfFrame();

        Vector3 targetPosition = World.Instance.blockCoordinatesForWorldPosition(aim.transform.position);
        // The target is one cell above the converted aim, centred in x and z.
        targetPosition += Vector3.up;

        targetPosition.x += 0.5f;
        targetPosition.z += 0.5f;

        int height = World.Instance.blockHeightForPosition(aim.transform.position);

        // Stacks taller than 5 refuse the drop before the busy flag is set, so the crane stays
        // fully usable.
        if (height > 5)
        {
            AudioManager.Play("minorError");
            yield break;
        }

        if (height == 0)
        {
            // An empty column drops the block straight onto the ground at y 0.
            targetPosition.y = 0;
        }

        isLiftingBlock = true;

        aim.SetActive(false);

        // Snaps the block's yaw to the nearest 90 degrees, turned at 90 degrees per second.
        // Example: 100 gives round(1.11) × 90 = 90.
        float targetRotationY = Mathf.Round(carriedBlock.transform.rotation.eulerAngles.y / 90) * 90;
        Quaternion toRotation = Quaternion.Euler(0, targetRotationY, 0);

        AudioManager.Play("craneLower");

        while (true)
        {
            LerpTowardsTarget();

            Vector3 move = Vector3.down * Time.smoothDeltaTime * 8;
            claw.transform.position = claw.transform.position + move;
            carriedBlock.transform.rotation = Quaternion.RotateTowards(carriedBlock.transform.rotation, toRotation, Time.smoothDeltaTime * 90);

            Vector3 tmpTarget = targetPosition;
            tmpTarget.y = carriedBlock.transform.position.y;

            // Eases the block horizontally toward the cell centre while it sinks with the claw;
            // the loop ends within 0.1 of the target height.
            carriedBlock.transform.position = Vector3.Lerp(carriedBlock.transform.position, tmpTarget, Time.smoothDeltaTime * 5);

            if (carriedBlock.transform.position.y < targetPosition.y + 0.1f)
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        CraneBlock craneBlock = carriedBlock.GetComponent<CraneBlock>();

        AudioManager.Play("blockPlaced1");

        // After Destroy, Unity's null check on carriedBlock fails, so the next valid press lowers
        // the claw for a pickup instead.
        World.Instance.addBlockAtPosition(aim.transform.position, craneBlock.block);

        Destroy(carriedBlock);

        StartCoroutine(openCrane());
    }

    // Update is called once per frame
    void Update()
    {


        #region IK
        ////////////////////////
        /// IK stuff VISUALS ///
        ///      BEGIN       ///

        // do this at the start of each step
        if (timeSinceActive < 4)
        {
            timeSinceStopped += Time.deltaTime;

            // if idle longer than x start the stepping
            if (timeSinceStopped > 0.5f)
            {

                // Every 0.5 s, one leg in turn gets a goal 1.2 units out from the body,
                // horizontally toward its IK node.
                Vector3 direction = IKNodes[lastLegOut].transform.position - transform.position;
                direction.y = 0;
                direction.Normalize();

                lerpPositions[lastLegOut] = transform.position + direction * 1.2f;

                lastLegOut++;
                if (lastLegOut > 3)
                    lastLegOut = 0;


                timeSinceStopped = 0;

            }

            // move towards target
            for (int i = 0; i < 4; i++)
            {
                // Assumes at least four leg targets and IK nodes.
                legTargets[i].transform.position = Vector3.MoveTowards(legTargets[i].transform.position, lerpPositions[i], 20 * Time.deltaTime);
            }

            timeSinceActive += Time.deltaTime;

            if (timeSinceActive >= 4)
            {
                IKScripts.SetActive(false);
            }
        }


        ///       END        ///
        /// IK stuff VISUALS ///
        ////////////////////////
        #endregion
        AvoidJumpMan();

        if (isActive == false)
        {
            return;
        }

        if (isIdling == true)
        {
            ballRotationSpeed = Vector2.Lerp(ballRotationSpeed, Vector3.zero, Time.deltaTime * 4);
        }

        // Keeps the idle-stepping block running for as long as the crane is active.
        timeSinceActive = 0;

        // Wheels turn in proportion to claw height, so they spin as the claw rises or falls.
        wheel1.transform.localRotation = Quaternion.Euler(0, 0, -claw.transform.position.y * 100);
        wheel2.transform.localRotation = Quaternion.Euler(0, 0, -claw.transform.position.y * 160);
        wheel3.transform.localRotation = Quaternion.Euler(0, 0, -claw.transform.position.y * 160);

        UpdateIndicator();

        if (isLiftingBlock)
        {
            indicator.gameObject.SetActive(false);
            return;
        }

        // The body turns toward the base's yaw less 90 degrees, at 90 degrees per second.
        Quaternion rot = craneBase.transform.rotation * Quaternion.Euler(0, -90, 0);
        body.transform.rotation = Quaternion.RotateTowards
        (
            body.transform.rotation,
            rot,
            90 * Time.smoothDeltaTime
        );

        float dif = rot.eulerAngles.y - body.transform.rotation.eulerAngles.y;

        // The turn sound needs a fast turn, active wheel input, and 2 s of timer; the timer
        // restarts at a random 0 to 1, so repeats come 1 to 2 s apart.
        if (Mathf.Abs(dif) / Time.deltaTime > 10 && timeSinceTurnSoundPlayed > 2 && Mathf.Abs(wheelAngle) > 1)
        {
            timeSinceTurnSoundPlayed = UnityEngine.Random.Range(0, 1.0f);
            AudioManager.Play("craneTurn", UnityEngine.Random.Range(0.8f, 1.0f));
        }

        timeSinceTurnSoundPlayed += Time.deltaTime;

        Vector3 ballRotationMove = new Vector3(ballRotationSpeed.x, 0, ballRotationSpeed.y) * 0.5f;

        //get camera input
        Quaternion camRotation = Quaternion.Euler(0, Camera.main.transform.rotation.eulerAngles.y, 0);

        Vector3 total = camRotation * ballRotationMove;

        total.y = 0;
        total *= Time.smoothDeltaTime;
        // Ball input is halved, rotated by the camera's yaw and capped at 10 units per second.
        // Setting y to minus the height pulls the crane back to y 0.
        total = Vector3.ClampMagnitude(total, 10 * Time.deltaTime);

        total.y = -transform.position.y;

        characterController.Move(total);

        if (isLiftingBlock == false)
        {
            // Slides the extension back toward its start position, undoing LerpTowardsTarget's
            // reach.
            extendCrane.transform.localPosition = Vector3.Lerp(extendCrane.transform.localPosition, craneStartLocalPosition, Time.smoothDeltaTime * 2);
        }

        if (isLiftingBlock == true)
        {
            aim.SetActive(false);
        }
        else
        {
            aim.SetActive(true);
        }

        UpdateLegs();
    }

    void UpdateAim()
    {
        int blockHeight = World.Instance.blockHeightForPosition(aim.transform.position);

        // set the aim at the correct height
        Vector3 pos = aim.transform.position;
        // The aim sits 0.01 above the top of its column.
        pos.y = blockHeight + 0.01f;
        aim.transform.position = pos;

        // update rotate the base to follow the aim while staying within the crane's reach

        Vector3 targetPosition = aim.transform.position;

        // Yaw in degrees from base to target. Example: a target 2 units along +X gives atan2(0,
        // -2) = 180, so yaw -180.
        float angle = -Mathf.Atan2(craneBase.transform.position.z - targetPosition.z, craneBase.transform.position.x - targetPosition.x) * 180 / Mathf.PI;

        craneBase.transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));

        pos = aim.transform.position;
        pos.y = Mathf.Lerp(_followObject.transform.position.y, pos.y + 2.3f, Time.smoothDeltaTime * 4);
        _followObject.transform.position = pos;
    }

    void AvoidJumpMan()
    {
        if (isLiftingBlock)
            return;

        // Wheel input turns the aim around the circle, scaled by 0.1.
        aimAngle -= wheelAngle * Time.smoothDeltaTime * 0.1f;

        aim.transform.localPosition = new Vector3(2.5f * Mathf.Cos(aimAngle), 3, 2.5f * Mathf.Sin(aimAngle));

        if (jumpMan.transform.position.y > 3)
        {
            Vector3 newAim = aim.transform.position;
            newAim.y = 0;

            Vector3 newJump = jumpMan.transform.position;
            newJump.y = 0;



            if (Vector3.Distance(newAim, newJump) < 1)
            {
                // When the jump character is above y 3 and within 1 unit horizontally, the aim is
                // pushed out to about 1 unit from it, and aimAngle is re-derived so the circle
                // resumes from there.
                aim.transform.position = Vector3.Lerp(aim.transform.position, (newAim - newJump).normalized + newJump, Time.deltaTime * 30);
                aimAngle = Mathf.Atan2(aim.transform.localPosition.z, aim.transform.localPosition.x);
            }
        }

        UpdateAim();
    }

    void UpdateIndicator()
    {
        // update the indicator on position
        Vector3 pos = aim.transform.position;
        // Snaps to whole cells; any block in the surrounding 3 x 3 cells marks the indicator
        // position as valid.
        pos.x = Mathf.Round(pos.x);
        pos.z = Mathf.Round(pos.z);
        pos.y = Mathf.Round(pos.y);

        bool validPosition = false;
        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if (World.Instance.blockHeightForPosition(new Vector3(i, 0, j) + pos) > 0)
                {
                    validPosition = true;
                }
            }
        }

        //Here be dragons
        if (carriedBlock == null && isLiftingBlock == false)
        {
            //fake position is 1 unit above the ground
            pos.y = (aim.transform.position.y - 1);
        }

        // Hidden below 0, at 6 or above, or over another character; otherwise shown with the
        // validity flag.
        if (pos.y < 0 || pos.y >= 6 || positionIsValid(pos) == false)
        {
            validPosition = false;
            indicator.gameObject.SetActive(false);
        }
        else
        {
            indicator.gameObject.SetActive(true);
        }

        indicator.show(validPosition);

        indicator.gameObject.transform.position = pos;
    }

    void UpdateLegs()
    {
        for (int i = 0; i < legTargets.Length; i++)
        {
            GameObject legTarget = legTargets[i];

            float dist = Vector3.Distance(IKNodes[i].transform.position, lerpPositions[i]);

            float charDistance = Vector3.Distance(transform.position, lerpPositions[i]);

            float nodeDist = Vector3.Distance(IKNodes[i].transform.position, lerpPositions[i]);

            // A goal more than 1.55 from its node jumps 2.5 toward the node, with a step sound
            // unless the level-start camera pan is still running.
            if (dist > 1.55f)
            {
                Vector3 direction = IKNodes[i].transform.position - lerpPositions[i];
                direction.y = 0;
                direction.Normalize();

                lerpPositions[i] = lerpPositions[i] + direction * 2.5f;


                if (levelStart && !levelStart.CameraPanDone)
                {
                }
                else
                {
                    AudioManager.Play("craneStep" + UnityEngine.Random.Range(0, 4));
                }
            }
            else if (nodeDist > charDistance)
            {
                Vector3 direction = IKNodes[i].transform.position - this.transform.position;
                direction.y = 0;
                direction.Normalize();

                lerpPositions[i] = lerpPositions[i] + direction * 1.2f;
            }

            legTarget.transform.position = Vector3.MoveTowards(legTarget.transform.position, lerpPositions[i], 20 * Time.deltaTime);
        }
    }

    void LerpTowardsTarget()
    {
        Vector3 targetPosition = World.Instance.blockCoordinatesForWorldPosition(aim.transform.position);

        targetPosition.x += 0.5f;
        targetPosition.z += 0.5f;

        float angle = Mathf.Atan2(craneBase.transform.position.z - targetPosition.z, craneBase.transform.position.x - targetPosition.x) * 180 / Mathf.PI;

        // The base turns toward the cell centre at 140 degrees per second.
        craneBase.transform.rotation = Quaternion.RotateTowards(craneBase.transform.rotation, Quaternion.Euler(new Vector3(0, -angle, 0)), 20 * 7 * Time.smoothDeltaTime);

        targetPosition = World.Instance.blockCoordinatesForWorldPosition(aim.transform.position);

        targetPosition.x += 0.5f;
        targetPosition.z += 0.5f;

        aim.transform.position = targetPosition;
        // The aim snaps to the cell centre, and aimAngle is re-derived so later circling starts
        // from that spot.
        aimAngle = Mathf.Atan2(aim.transform.localPosition.z, aim.transform.localPosition.x);

        Vector3 p = extendCrane.transform.localPosition;

        targetPosition.y = transform.position.y;


        // Reach is the horizontal distance in the crane's local space minus 1.1, and the
        // extension's local x eases toward its negative.
        float distance = Vector3.Distance(transform.InverseTransformPoint(targetPosition), Vector3.zero) - 1.1f;

        /// THIS CHANGES THE SLIDING EXTENDED PART

        p.x = Mathf.Lerp(p.x, -distance, Time.smoothDeltaTime * 20);

        extendCrane.transform.localPosition = p;
    }

    void FixedUpdate()
    {
        if (isActive == false)
            return;

        // Only the active crane refreshes world colliders around itself each physics step.
        World.Instance.UpdateCollidersForPosition(transform.position);
    }
}
