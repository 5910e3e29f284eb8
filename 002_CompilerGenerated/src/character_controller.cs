/*
 * Moves the player character through a forward-scrolling basketball run. Each physics step pushes
 * it along z and steers it sideways from the keyboard axis or setMoveHit. When a jump, dunk, spin
 * or fall is pending, it is interpolated from a start position toward a target plane or a target
 * transform. The current clip of the body, head and ball PackedSprites acts as the state machine
 * that decides ball placement, UI game state and sounds, while other objects call the public
 * methods such as performJump, performDunkP1/P2, ShootBasket, PassBall and performFancyFootwork.
 * Trigger hits with opponents and obstacles start timed foul or trip penalties, and shared score,
 * lanes and bumpers live in static_variables. Start must run before FixedUpdate because it caches
 * every transform and clip used there.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Character_controller : MonoBehaviour
{
    /// <summary>
    /// Sets defaults before Start runs. CurXplane 1000 is the same value doPositionCheck restores
    /// when a jump lands, and LanePointer 4 is the index performDunkP1 reads from the sorted lane
    /// array.
    /// </summary>
    public Character_controller()
    {
        // The forward step per frame is tmpFrameRate / speedDiv, so a larger divisor means slower
        // running.
        speedDiv = 300;
        LanePointer = 4;
        Distractors = (Array)new object[0];
        CurXplane = 1000f;
        fancyLanes = (Array)new object[0];
        // Read only here, so later changes to static_variables.CurrentFrameRate do not change this
        // character's forward step.
        tmpFrameRate = static_variables.CurrentFrameRate;
        // Extra z added every running step on top of tmpFrameRate / speedDiv; penalties set it to
        // 0 and steering lowers it to 0.22 until the character is grounded again.
        defSpeedInc = 0.36f;
        // Divides the elapsed time of an interpolation segment: at 1 a segment takes one second,
        // at 0.66 it takes 0.66 s.
        slerpMod = 1f;
    }

    public virtual void Start()
    {
        SpeedTrail.renderer.enabled = false;
        inSpeed = false;
        audioLibrary = MainCamera.GetComponent(typeof(Audio_library_script)) as Audio_library_script;
        sfxPlayer =
            GameObject.Find("sfx_Player").GetComponent(typeof(sfx_controller)) as sfx_controller;
        BallS = InteractiveBall.FindChild("ball_s");
        Character = transform;
        CharacterS = Character.FindChild("body");
        CharacterS2 = Character.FindChild("head");
        DropBones = Character.FindChild("drop_bones").GetComponent("ParticleSystem") as ParticleSystem;
        // The lanes are sorted right after lookup so that performDunkP1 can pick a fixed index
        // from them.
        static_variables.Lanes = (Array) GameObject.FindGameObjectsWithTag("Lane");
        static_variables.Lanes = static_variables.sortLanes(static_variables.Lanes);
        static_variables.Bumpers = (Array) GameObject.FindGameObjectsWithTag("bumper");
        Distractors = (Array) GameObject.FindGameObjectsWithTag("dParticles");
        stageParent = Character.parent;
        MainCamera.LookAt(Character.FindChild("focalPoint").transform);
        PrimaryHoop = GameObject.Find("Hoop_end").transform;
        // The referee object is looked up by name only when none was assigned beforehand.
        if (refCam == null)
            refCam = GameObject.Find("Ref_prefab").gameObject;
        // FixedUpdate compares these clip handles by reference against GetCurAnim, so they must
        // come from the same sprite components that later play them.
        ballAnimationScript =
            BallS.GetComponent(typeof(PackedSprite)) as PackedSprite;
        bDribbleAnim = ballAnimationScript.GetAnim("Dribble");
        bDunkAnim = ballAnimationScript.GetAnim("Dunk");
        animatorScript =
            CharacterS.GetComponent(typeof(PackedSprite)) as PackedSprite;
        animatorScript2 =
            CharacterS2.GetComponent(typeof(PackedSprite)) as PackedSprite;
        DribbleAnim = animatorScript.GetAnim("Dribble");
        ShootAnim = animatorScript.GetAnim("Shoot");
        JumpAnim = animatorScript.GetAnim("Jump");
        DunkAnim = animatorScript.GetAnim("Dunk");
        FallAnim = animatorScript.GetAnim("Fall");
        LandAnim = animatorScript.GetAnim("Land");
        StuffedAnim = animatorScript.GetAnim("Dunk_stuffed");
        TripAnim = animatorScript.GetAnim("Trip");
        FakeAnim = animatorScript.GetAnim("FakeDunk");
        fLandAnim = animatorScript.GetAnim("FallLand");
        SpinBAnim = animatorScript.GetAnim("Spin");
        // The head spin comes from the second sprite; FixedUpdate watches its frame to end spins.
        SpinHAnim = animatorScript2.GetAnim("Spin");
        RunAnim = animatorScript.GetAnim("Run");
        DunkSSAnim = animatorScript.GetAnim("Dunk_start_small");
        DunkESAnim = animatorScript.GetAnim("Dunk_end_small");
    }

    /// <summary>
    /// Ignored while a foul or trip penalty is pending. Keeping TargetXplane at the current x makes
    /// the jump straight up, and a nonzero TargetYinc makes the next FixedUpdate interpolate to y
    /// 3. With slerpMod 0.66 the rise completes after 0.66 s, and bumpers stay off while airborne.
    /// </summary>
    public virtual void performJump()
    {
        if (foulTime == 0 && tripTime == 0)
        {
            doingFootwork = true;
            sfxPlayer.PlaySnd(audioLibrary.Jump);
            TargetXplane = Character.position.x;
            TargetYplane = 3f;
            TargetYinc = 1.5f;
            slerpMod = 0.66f;
            static_variables.setBumpers(false);
        }
    }

    /// <summary>
    /// Starts the dunk approach. CameraFollow makes the camera track height, the score gains
    /// dunkStartVal + endValueOffset * CurrentDiffLVL, and speedDiv 600 halves the default-style
    /// forward step.
    /// </summary>
    public virtual void performDunkP1()
    {
        CameraFollow = true;
        static_variables.setBumpers(true);
        static_variables.sScore += static_variables.dunkStartVal +
                                   static_variables.endValueOffset*
                                   static_variables.CurrentDiffLVL;
        speedDiv = 600;
        slerpMod = 0.9f;
        static_variables.CurrentFrameRate = static_variables.DefaultFrameRate;
        TargetYinc = 2.5f;
        TargetYplane = 6.6f;
        // Off-centre players are aimed at lane index 4. TargetXinc is a third of the gap, so from
        // x = 2 to a lane at 0 it becomes -0.667.
        if (Character.position.x != 0)
        {
            LanePointer = 4;
            tmpLane = static_variables.Lanes[LanePointer] as GameObject;
            TargetXplane = tmpLane.transform.position.x;
            TargetXinc = (TargetXplane - Character.position.x)/3;
        }
        sfxPlayer.PlaySnd(audioLibrary.Jump);
        ballAnimationScript.RevertToStatic();
        ballAnimationScript.Clear();
        // When the jump clip is already playing, the ball is tucked in front and any spin is
        // cleared before the dunk continues.
        if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), JumpAnim))
        {
            InteractiveBall.position = new Vector3(Character.position.x,
                Character.position.y - 0.25f, Character.position.z + 0.15f);
            resetFromSpin();
        }
        // Once targetDunkPT is set, FixedUpdate interpolates toward this transform instead of
        // targetPosition.
        targetDunkPT = PrimaryHoop.FindChild("TargetPT").transform;
    }

    /// <summary>
    /// Does nothing while the stuffed clip plays, so a blocked dunk cannot score. Otherwise it
    /// awards dunkEndVal + endValueOffset * CurrentDiffLVL, sets dunked and retargets the hoop's
    /// Dunk_End point.
    /// </summary>
    public virtual void performDunkP2()
    {
        if (!RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), StuffedAnim))
        {
            ballAnimationScript.PlayAnim(bDunkAnim);
            UI_link.setGameState(8);
            static_variables.sScore += static_variables.dunkEndVal +
                                       static_variables.endValueOffset*static_variables.CurrentDiffLVL;
            dunked = true;
            targetDunkPT = PrimaryHoop.FindChild("Dunk_End").transform;
        }
    }

    /// <summary>
    /// Acts only when the jump target is low (below 2.5) or the caller passes inSky, which
    /// FixedUpdate does when the fall-land clip ends. A completed dunk suppresses the Redo screen.
    /// </summary>
    public virtual void performDunkMiss(bool inSky)
    {
        if (TargetYplane < 2.5f || inSky)
            if (!dunked)
            {
                CharacterActive = false;
                UI_link.setDisplay("Redo");
            }
    }

    public virtual void dunkMissSound()
    {
        sfxPlayer.PlaySnd(audioLibrary.DunkFail);
    }

    /// <summary>
    /// Plays the same blocked-dunk fall as an opponent block in OnTriggerEnter, without that path's
    /// z shift. groundPT takes the player's x so the drop is vertical, and the 1000 s foul timer
    /// keeps the foul branch of FixedUpdate running during the fall. Reactivating lets FixedUpdate
    /// move the character until doPositionCheck reaches groundPT and deactivates it.
    /// </summary>
    public virtual void doDunkMissFall()
    {
        sfxPlayer.PlaySnd(audioLibrary.DunkFail);
        InteractiveBall.SendMessage("setLoose");
        animatorScript.PlayAnim(StuffedAnim);
        StartTime = 0;
        TargetYplane = 0;
        TargetYinc = 6.5f;
        targetDunkPT = Bumper_trailer.FindChild("groundPT").transform;
        Vector3 groundPos = targetDunkPT.position;
        groundPos.x = Character.position.x;
        targetDunkPT.position = groundPos;
        foulTime = Time.time + 1000;
        doFoul = true;
        CharacterActive = true;
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Runs all movement and state checks once per physics step; nothing happens in Update.
    /// </summary>
    public virtual void FixedUpdate()
    {
        BallS.LookAt(MainCamera);
        // With CameraFollow set during a dunk, the camera rides 1.75 above the player; otherwise
        // it keeps its own height. In both cases it stays 4.1 behind in z.
        if (CameraFollow)
            MainCamera.position = new Vector3(Character.position.x,
                Character.position.y + 1.75f,
                Character.position.z - 4.1f);
        else
            MainCamera.position = new Vector3(Character.position.x,
                MainCamera.position.y,
                Character.position.z - 4.1f);
        // Keeps the bumper trailer level with the camera in z at a fixed height of 1.75, so its
        // groundPT child used for falls moves with the run.
        Bumper_trailer.position = new Vector3(Bumper_trailer.position.x,
            1.75f,
            MainCamera.position.z);
        float tmpTime, bPX, pPX, pPYp;
        tmpTime = default(float);
        // Sends the elapsed run time to the camera each step until a dunk completes.
        if (gameTime > 0)
        {
            if (!dunked)
            {
                tmpTime = Time.time - gameTime;
                MainCamera.SendMessage("setTime", tmpTime);
            }
        }
        if (CharacterActive)
        {
            TimeOutTime = 0;
            // A stuffed clip clears dunked, so a blocked dunk is never treated as a landed one.
            if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), StuffedAnim))
                dunked = false;
            if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), DribbleAnim))
            {
                // The ball dribble starts at the body's current dribble frame so the two stay in
                // step, and ball frame 4 is the bounce sound cue.
                if (!RuntimeServices.EqualityOperator(ballAnimationScript.GetCurAnim(), bDribbleAnim))
                    ballAnimationScript.PlayAnim(bDribbleAnim, DribbleAnim.GetCurPosition());
                if (bDribbleAnim.GetCurPosition() == 4)
                    playBallBounce();
                // eulerAngles.y lies in 0..360, so any turn of the body puts the ball at -0.55
                // instead of +0.55.
                bPX = 0.55f;
                if (!(CharacterS.eulerAngles.y <= 0))
                    bPX = -0.55f;
                InteractiveBall.position = new Vector3(Character.position.x + bPX,
                    Character.position.y - 0.55f,
                    Character.position.z + 0.15f);
                // Dribbling while above ground switches the body to the jump clip.
                if (!(Character.position.y <= 0))
                    animatorScript.PlayAnim(JumpAnim);
                pPX = -0.666f;
                Vector3 trailPos = SpeedTrail.localPosition;
                trailPos.x = pPX;
                SpeedTrail.localPosition = trailPos;
            }
            // While jumping outside a dunk, game state 11 is shown and the ball is held 0.56 above
            // the character.
            if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), JumpAnim))
            {
                if (!CameraFollow)
                    UI_link.setGameState(11);
                ballAnimationScript.RevertToStatic();
                ballAnimationScript.Clear();
                bPX = 0.25f;
                if (!(CharacterS.eulerAngles.y <= 0))
                    bPX = -0.25f;
                InteractiveBall.position = new Vector3(Character.position.x + bPX,
                    Character.position.y + 0.56f,
                    Character.position.z + 0.15f);
                pPYp = -0.396f;
                Vector3 jumpTrailPos = SpeedTrail.localPosition;
                jumpTrailPos.x = pPYp;
                SpeedTrail.localPosition = jumpTrailPos;
            }
            if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), DunkAnim))
            {
                InteractiveBall.position = new Vector3(Character.position.x,
                    Character.position.y,
                    Character.position.z - 0.35f);
                var particleSystem = PrimaryHoop.FindChild("Particle System").transform;
                var drFX = PrimaryHoop.FindChild("Bone").transform;
                // Frame 3 of the dunk clip fires the hoop reward once. The isPlaying check stops
                // later steps on the same frame from retriggering it, and the bone count is
                // EndDunkBones + EndBoneOffset * CurrentDiffLVL.
                if (DunkAnim.GetCurPosition() == 3 && !particleSystem.particleSystem.isPlaying)
                {
                    var boneAmount = static_variables.EndDunkBones + static_variables.EndBoneOffset*
                                     static_variables.CurrentDiffLVL;
                    drFX.SendMessage("PickedUpAmt", boneAmount);
                    particleSystem.particleSystem.Play();
                    playSwish(2);
                }
            }
            // Foul penalty timer. Until it expires the trip clip is forced (except in a dunk), the
            // speed trail is hidden and state 0 shows. On expiry the character is put back on the
            // ground dribbling, bumpers return and the referee is told the foul is over.
            if (foulTime > 0)
                if (Time.time >= foulTime)
                {
                    if (inSpeed)
                        SpeedTrail.renderer.enabled = true;
                    animatorScript.PlayAnim(DribbleAnim);
                    foulTime = 0;
                    pPX = 0f;
                    Vector3 landPos = Character.position;
                    landPos.y = pPX;
                    Character.position = landPos;
                    static_variables.setBumpers(true);
                    doFoul = false;
                    refCam.transform.SendMessage("doFoul", false);
                }
                else
                {
                    if (inSpeed)
                        SpeedTrail.renderer.enabled = false;
                    if (!RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), TripAnim) &&
                        !CameraFollow)
                        animatorScript.PlayAnim(TripAnim);
                    UI_link.setGameState(0);
                }
            // A neutral spin ends when the head sprite has no clip left; resetFromSpin then clears
            // doNeutral.
            if (doNeutral)
            {
                UI_link.setGameState(0);
                if (RuntimeServices.EqualityOperator(animatorScript2.GetCurAnim(), null))
                    resetFromSpin();
            }
            if (dunked)
                UI_link.setGameState(0);
            // Trip penalty, set one second ahead by an obstacle hit. It mirrors the foul branch
            // but neither snaps height nor signals the referee.
            if (tripTime > 0)
                if (Time.time >= tripTime)
                {
                    if (inSpeed)
                        SpeedTrail.renderer.enabled = true;
                    animatorScript.PlayAnim(DribbleAnim);
                    tripTime = 0;
                    static_variables.setBumpers(true);
                    doTrip = false;
                }
                else
                {
                    if (inSpeed)
                        SpeedTrail.renderer.enabled = false;
                    if (!RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), TripAnim))
                        animatorScript.PlayAnim(TripAnim);
                    UI_link.setGameState(0);
                }
            // Frame 5 of the head spin ends any spin.
            if (RuntimeServices.EqualityOperator(animatorScript2.GetCurAnim(), SpinHAnim) &&
                SpinHAnim.GetCurPosition() >= 5)
                resetFromSpin();
            if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), RunAnim))
                UI_link.setGameState(11);
            updateStep = Time.time;
            // Keyboard steering runs only off mobile; on iPhone and Android, h changes only
            // through setMoveHit.
            if (Application.platform != RuntimePlatform.IPhonePlayer &&
                Application.platform != RuntimePlatform.Android)
            {
                // Pressing opposite to the current drift restarts the ramp.
                if (!(Input.GetAxisRaw("Horizontal") <= 0) && !(h >= 0))
                    pressingTime = 0;
                if (!(Input.GetAxisRaw("Horizontal") >= 0) && !(h <= 0))
                    pressingTime = 0;
                // The ramp starts 0.25 s in, so the first pressed step gives h = ±0.25, half a
                // second later ±0.75, and it is capped at 1.
                if (pressingTime == 0)
                    pressingTime = Time.time - 0.25f;
                // After a second of weak input, the ramp is rebased so it continues from the
                // current |h| instead of jumping to full strength.
                if (!(Mathf.Abs(h) >= 0.76f) && !(updateStep - pressingTime < 1))
                    pressingTime = Time.time - Mathf.Abs(h);
                timeToSlerp = updateStep - pressingTime;
                if (!(timeToSlerp <= 1))
                    timeToSlerp = 1f;
                // h is only overwritten while the axis is held; after release it decays through
                // the 0.78 multiplier in the running branch.
                if (!(Mathf.Abs(Input.GetAxisRaw("Horizontal")) <= 0))
                    h = (Input.GetAxisRaw("Horizontal"))*timeToSlerp;
            }
            // No sideways steering while CurYplane is above 0, i.e. while a jump or fall is in
            // progress.
            if (!(CurYplane <= 0))
                h = 0;
            DoSlerp = false;
            // Pending lane x values from a spin are stored as objects; the first is turned into
            // TargetXplane by string concatenation and parseFloat, and forces interpolation.
            if (fancyLanes.length > 0)
            {
                DoSlerp = true;
                TargetXplane = UnityBuiltins.parseFloat(RuntimeServices.op_Addition(fancyLanes[0],
                    string.Empty));
            }
            // A pending vertical move or a completed dunk forces interpolation. A grounded
            // CurYplane is seeded with TargetYinc, the shadow is hidden and steering is cancelled.
            if (TargetYinc > 0 || dunked)
            {
                if (CurYplane == 0)
                    CurYplane = TargetYinc;
                KeyDown = true;
                Shadow.renderer.enabled = false;
                h = 0;
                DoSlerp = true;
                // During a foul fall the target is pinned back to groundPT each step.
                if (TargetYplane == 0 && doFoul)
                    targetDunkPT = Bumper_trailer.FindChild("groundPT").transform;
            }
            if (DoSlerp)
            {
                // StartTime 0 marks a new segment; doPositionCheck zeroes it when a segment ends
                // so the next one starts from the current position.
                if (StartTime == 0)
                {
                    StartTime = Time.time;
                    // The forward distance of a segment is 1.5 z units, or 0 after a dunk so the
                    // character drops straight down.
                    tmpMoveSpeed = 1.5f;
                    if (dunked)
                        tmpMoveSpeed = 0;
                    // For a spin (two pending lanes) or a low jump, the forward distance equals
                    // the gap to the current opponent, so the move carries the player level with
                    // or past that opponent; with no opponent it stays 1.5.
                    if (CurrentOponent != null && (fancyLanes.length == 2 || (TargetYplane > 0 && TargetYplane < 6f)))
                        tmpMoveSpeed = CurrentOponent.position.z - Character.position.z;
                    targetPosition = new Vector3(TargetXplane,
                        TargetYplane,
                        Character.position.z + tmpMoveSpeed);
                    startPosition = Character.position;
                }
            }
            else
            {
                // Candidate x is the current x plus h * sideSpeed.
                tmpP = Character.position.x + h*static_variables.sideSpeed;
                // |h| at or below 0.24 counts as released and resets the ramp. With the 0.78
                // decay, h = 1 falls to 0.78, 0.61, 0.47, 0.37, 0.29, 0.225, so it is zeroed about
                // six steps after release.
                if (Mathf.Abs(h) <= 0.24f)
                {
                    pressingTime = 0;
                    h = 0;
                }
                if (!(Mathf.Abs(h) <= 0))
                    KeyDown = true;
                // Keeps x within -4..4.
                if (!(tmpP >= -4))
                    tmpP = -4f;
                if (!(tmpP <= 4))
                    tmpP = 4f;
                // During a foul or trip the character cannot move sideways, and each step adds 200
                // to speedDiv. From 300 that gives 500, then 700, so the forward step shrinks to
                // 1/500, then 1/700 of tmpFrameRate.
                if (doFoul || doTrip)
                {
                    tmpP = Character.position.x;
                    KeyDown = false;
                    defSpeedInc = 0;
                    speedDiv += 200;
                }
                if (doNeutral)
                {
                    defSpeedInc = 0;
                    speedDiv += 200;
                }
                // A real sideways move cancels dunk range and adds 100 to speedDiv per step. It
                // also lowers defSpeedInc to 0.22 unless a penalty already zeroed it, so steering
                // slows forward running.
                if (KeyDown)
                    if (tmpP != Character.position.x)
                    {
                        altDunkRange = false;
                        if (defSpeedInc != 0)
                            defSpeedInc = 0.22f;
                        speedDiv += 100;
                    }
                // z advances at once by defSpeedInc + tmpFrameRate / speedDiv; x and y are applied
                // through targetPosition further down.
                tmpMoveSpeed = tmpFrameRate/speedDiv;
                if (dunked)
                {
                    tmpMoveSpeed = 0;
                    defSpeedInc = 0;
                }
                Character.position = new Vector3(Character.position.x,
                    Character.position.y,
                    Character.position.z + defSpeedInc + tmpMoveSpeed);
                targetPosition = new Vector3(tmpP, CurYplane, Character.position.z);
                h *= 0.78f;
            }
            if (Character.position.y == 0 && !Shadow.renderer.enabled)
                Shadow.renderer.enabled = true;
            if (DoSlerp)
            {
                // Segment progress is elapsed time / slerpMod, so with slerpMod 0.66 and 0.33 s
                // elapsed it is 0.5.
                timeToSlerp = ((updateStep - StartTime)/slerpMod);
                if (targetDunkPT != null)
                {
                    // A target transform overrides the planned target each step. While above
                    // ground its progress is scaled by 0.3, turning that 0.5 into 0.15 and
                    // stretching the move.
                    targetPosition = targetDunkPT.position;
                    if (!(TargetYplane <= 0))
                        timeToSlerp *= 0.3f;
                    // After a dunk in the air, progress 2 ends the segment at once and releases
                    // the target transform.
                    if (dunked && !(TargetYplane <= 0))
                    {
                        timeToSlerp = 2;
                        targetDunkPT = null;
                    }
                }
                // Progress past 1 finishes the segment. Vector3.Lerp clamps t to 0..1, so the
                // final position is exactly the target.
                if (!(timeToSlerp <= 1))
                    doPositionCheck();
                Character.position = Vector3.Lerp(startPosition, targetPosition, timeToSlerp);
            }
            else
            {
                // Running without interpolation applies the clamped sideways target directly.
                Character.position = targetPosition;
                KeyDown = false;
                // Only once fully grounded with no vertical move pending are speedDiv and
                // defSpeedInc restored, undoing penalty and steering slowdowns.
                if (TargetYinc == 0 && CurYplane == 0)
                {
                    speedDiv = static_variables.DefaultSpeed;
                    defSpeedInc = 0.36f;
                }
            }
        }
        else
        {
            // Inactivity watchdog: TimeOutTime is cleared on every active step. After 15 s
            // inactive during a started game on the Game display, the Redo screen is shown.
            if (TimeOutTime == 0)
                TimeOutTime = Time.time + 15;
            if (Time.time >= TimeOutTime && !(gameTime <= 0) && UI_link.currDisplay == "Game")
            {
                Debug.Log("!?!Game Frozen 1!?!");
                UI_link.setDisplay("Redo");
            }
            // While inactive, state 11 shows only during the shot or small-dunk clips; otherwise
            // 0.
            if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), ShootAnim) ||
                RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), DunkSSAnim) ||
                RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), DunkESAnim))
                UI_link.setGameState(11);
            else
                UI_link.setGameState(0);
            if (RuntimeServices.EqualityOperator(ballAnimationScript.GetCurAnim(), bDribbleAnim))
            {
                ballAnimationScript.RevertToStatic();
                ballAnimationScript.Clear();
            }
            if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), JumpAnim))
            {
                bPX = 0.25f;
                if (!(CharacterS.eulerAngles.y <= 0))
                    bPX = -0.25f;
                InteractiveBall.position = new Vector3(Character.position.x + bPX,
                    Character.position.y + 0.56f,
                    Character.position.z + 0.15f);
            }
            // Frame 6 of the landing clip after a successful dunk ends the round.
            if (LandAnim.GetCurPosition() == 6)
                UI_link.setDisplay("EndRound");
            // Frame 6 of the fall-land clip after a blocked or fake dunk goes to performDunkMiss
            // with inSky set.
            if (fLandAnim.GetCurPosition() >= 6)
                performDunkMiss(true);
        }
        // Progress watchdog every 15 s during a started game. Zcheck is only set in
        // setCharacterActive, so each check compares against the z at activation and shows Redo
        // unless the character is more than 2 units past it.
        if (Time.time >= ZcheckTime)
            if (gameTime > 0)
                if (UI_link.currDisplay == "Game")
                {
                    var Zdiff = Character.position.z - Zcheck;
                    if (Zdiff > 2)
                        ZcheckTime = Time.time + 15;
                    else
                    {
                        Debug.Log("!?!Game Frozen 2!?!");
                        UI_link.setDisplay("Redo");
                    }
                }
    }

    /// <summary>
    /// Ends an interpolation segment and commits its target as the current planes. A 3-high jump
    /// ends its rise with CurYplane 3, TargetYinc still 1.5 and TargetYplane 0, so the next step
    /// descends. When that ends, CurYplane is 0 with TargetYinc still set, and the landing branch
    /// below resets everything.
    /// </summary>
    private void doPositionCheck()
    {
        StartTime = 0;
        reachedPinacle = true;
        if (reachedPinacle)
        {
            TargetXinc = 0;
            CurXplane = TargetXplane;
            CurYplane = TargetYplane;
            // Targets above 4 (dunk heights) clear TargetYinc here; lower jumps keep it so the
            // landing branch can recognise them.
            if (!(TargetYplane <= 4f))
                TargetYinc = 0;
            // Unless the segment reached 7.5 or more without a dunk, the next target height is the
            // ground.
            if (dunked || !(TargetYplane >= 7.5f))
                TargetYplane = 0;
            // After a dunk, reaching frame 7 or later of the dunk clip starts the fall from 7.5;
            // otherwise the target moves to Dunk_End.
            if (dunked)
                if (targetDunkPT != null &&
                    DunkAnim.GetCurPosition() >= 7)
                {
                    animatorScript.PlayAnim(FallAnim);
                    TargetYinc = 2.5f;
                    CurYplane = 7.5f;
                    targetDunkPT = null;
                }
                else
                {
                    targetDunkPT = PrimaryHoop.FindChild("Dunk_End").transform;
                    UI_link.setGameState(8);
                }
        }
        // Landing: with both height planes at 0 and a jump still recorded, the character dribbles
        // again on the ground with bumpers on. CurXplane is restored to 1000.
        if (CurYplane == 0 && !(TargetYinc <= 0))
        {
            animatorScript.PlayAnim(DribbleAnim);
            Character.position = targetPosition;
            TargetYplane = 0;
            CurYplane = 0;
            TargetYinc = 0;
            CurXplane = 1000f;
            reachedPinacle = false;
            KeyDown = false;
            static_variables.setBumpers(true);
            doingFootwork = false;
        }
        else if (!reachedPinacle)
            KeyDown = false;
        // A dunk that has landed (KeyDown cleared above) plays the landing clip, deactivates the
        // character and advances the level.
        if (dunked && !KeyDown)
        {
            animatorScript.PlayAnim(LandAnim);
            sfxPlayer.PlaySnd(audioLibrary.TakeShot);
            CharacterActive = false;
            static_variables.CurrentLevel++;
        }
        // Reaching the trailer's groundPT after a blocked or fake dunk plays the fall-land clip
        // and deactivates the character; FixedUpdate then waits for its last frame.
        if (targetDunkPT == Bumper_trailer.FindChild("groundPT").transform)
        {
            sfxPlayer.PlaySnd(audioLibrary.TakeShot);
            animatorScript.PlayAnim(fLandAnim);
            CharacterActive = false;
        }
        // With one lane left the spin is over and its flags are cleared. With two, the first is
        // dropped and the second becomes the next target, so a spin from x = 1 goes to 0.25 and
        // then back to 1.
        if (fancyLanes.length == 1)
        {
            fancyLanes = (Array)new object[0];
            KeyDown = false;
            reachedPinacle = false;
            doingFootwork = false;
            static_variables.setBumpers(true);
        }
        if (fancyLanes.length == 2)
        {
            tmpP = UnityBuiltins.parseFloat(RuntimeServices.op_Addition(fancyLanes[1],
                string.Empty));
            fancyLanes = (Array)new[] {tmpP};
        }
    }

    /// <summary>
    /// Starts or resumes control. The first call records gameTime, and a pending segment has its
    /// start time rebased so its progress restarts from zero. The character returns to stageParent,
    /// takes the ball as a child, and the z watchdog starts from here.
    /// </summary>
    public virtual void setCharacterActive(bool inBool)
    {
        Debug.Log("setCharacterActive");
        if (gameTime == 0)
            gameTime = Time.time;
        if (StartTime != 0)
            StartTime = Time.time;
        static_variables.CurrentFrameRate = static_variables.DefaultFrameRate;
        speedDiv = static_variables.DefaultSpeed;
        Character.parent = stageParent;
        CharacterActive = inBool;
        if (doingFootwork)
            doingFootwork = false;
        InteractiveBall.parent = Character;
        Shadow.renderer.enabled = true;
        Zcheck = Character.position.z;
        ZcheckTime = Time.time + 15;
        static_variables.setBumpers(true);
        float tmpPos;
        // After a shot the button controller is told the player receives, and a running character
        // plays the receive clip. Any clip other than the small dunk start resets to ground level
        // dribbling.
        if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), ShootAnim))
            static_variables.BttnCtrlScrpt.setPlayerRecieve();
        else if (!RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), RunAnim))
        {
            if (!RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), DunkSSAnim))
            {
                tmpPos = 0f;
                Vector3 groundPos = Character.position;
                groundPos.y = tmpPos;
                Character.position = groundPos;
                animatorScript.PlayAnim(DribbleAnim);
                ballAnimationScript.RevertToStatic();
                ballAnimationScript.Clear();
            }
        }
        else
            animatorScript.PlayAnim(static_variables.BttnCtrlScrpt.RecieveAnim);
    }

    /// <summary>
    /// Needs a current opponent and no penalty, and deactivates that opponent.
    /// </summary>
    public virtual void performFancyFootwork()
    {
        if (CurrentOponent != null)
            if (foulTime == 0 && tripTime == 0)
            {
                CurrentOponent.SendMessage("deactivate", true);
                static_variables.CurrentFrameRate = static_variables.DefaultFrameRate;
                speedDiv = static_variables.DefaultSpeed;
                doingFootwork = true;
                animatorScript.PlayAnim(SpinBAnim);
                animatorScript2.PlayAnim(SpinHAnim);
                ballAnimationScript.PlayAnim(bDunkAnim);
                // On the ground it spins 0.75 toward the centre and back (x 0 or more goes left,
                // negative goes right), taking 0.3 s per leg. In the air it only awards
                // fancyValue.
                if (TargetYplane == 0)
                {
                    sfxPlayer.PlaySnd(audioLibrary.Spin);
                    reachedPinacle = true;
                    KeyDown = true;
                    tmpP = Character.position.x - 0.75f;
                    if (!(Character.position.x >= 0))
                        tmpP = Character.position.x + 0.75f;
                    fancyLanes = (Array)new[] { tmpP, Character.position.x };
                    slerpMod = 0.3f;
                }
                else
                {
                    static_variables.sScore += static_variables.fancyValue;
                    static_variables.setBumpers(true);
                }
            }
    }

    /// <summary>
    /// FixedUpdate uses this opponent to size jump and spin moves; PassBall clears it.
    /// </summary>
    public virtual void setOponent(Transform inTrans)
    {
        CurrentOponent = inTrans;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEnter:" + other.tag);
        if (other.tag == "Shoot")
            altDunkRange = true;
        // A positive bPZ means the other collider is ahead of the character in z; opponent and
        // obstacle hits count only then.
        float bPZ = other.transform.position.z - Character.position.z;
        if (other.tag == "Oponent")
            if (!doingFootwork)
                if (!(bPZ <= 0))
                {
                    resetFromSpin();
                    // An opponent hit above height 4 is a blocked dunk. The fall target is
                    // groundPT moved to the player's x and 0.1 back in z, with the same long foul
                    // timer as doDunkMissFall.
                    if (!(TargetYplane <= 4f))
                    {
                        Debug.Log(":2:");
                        sfxPlayer.PlaySnd(audioLibrary.DunkFail);
                        InteractiveBall.SendMessage("setLoose");
                        animatorScript.PlayAnim(StuffedAnim);
                        StartTime = 0;
                        TargetYplane = 0;
                        targetDunkPT = Bumper_trailer.FindChild("groundPT").transform;
                        Vector3 groundPos = targetDunkPT.position;
                        groundPos.x = Character.position.x;
                        targetDunkPT.position = groundPos;
                        var groundZ = targetDunkPT.position.z - 0.1f;
                        Vector3 shiftedPos = targetDunkPT.position;
                        shiftedPos.z = groundZ;
                        targetDunkPT.position = shiftedPos;
                        foulTime = Time.time + 1000;
                        other.transform.SendMessage("deactivate", false);
                        doFoul = true;
                    }
                    else if (Character.position.y == 0)
                    {
                        var bPY = 0.2f;
                        Vector3 liftedPos = Character.position;
                        liftedPos.y = bPY;
                        Character.position = liftedPos;
                        static_variables.setBumpers(false);
                        // The foul costs foulValue score and PassBones bones (each kept at 0 or
                        // more) only while dribbling without immunity. An immune hit instead uses
                        // up one FoulCancelAMT, and immunity with its indicator ends when that
                        // reaches 0.
                        if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(),
                            DribbleAnim))
                            if (!FoulImmune)
                            {
                                Debug.Log("FOUL");
                                static_variables.sScore -= static_variables.foulValue;
                                static_variables.sBones -= static_variables.PassBones;
                                DropBones.Play();
                                if (static_variables.sBones < 0)
                                    static_variables.sBones = 0;
                                if (static_variables.sScore < 0)
                                    static_variables.sScore = 0;
                                MainCamera.SendMessage("incFouls");
                                refCam.transform.SendMessage("doFoul", true);
                                sfxPlayer.PlaySnd(audioLibrary.RefWhistle);
                                static_variables.setBumpers(false);
                            }
                            else
                            {
                                static_variables.FoulCancelAMT--;
                                if (static_variables.FoulCancelAMT <= 0)
                                {
                                    FoulImmune = false;
                                    foulImmuneINST.renderer.enabled = false;
                                }
                            }
                        // Any grounded opponent hit, immune or not, starts the 1.5 s foul penalty.
                        sfxPlayer.PlaySnd(audioLibrary.Foul);
                        foulTime = Time.time + 1.5f;
                        animatorScript.PlayAnim(TripAnim);
                        ballAnimationScript.PlayAnim(bDunkAnim);
                        other.transform.SendMessage("deactivate", false);
                        doFoul = true;
                    }
                }
        // A grounded obstacle hit ahead costs tripValue (kept at 0 or more) and starts a
        // one-second trip.
        if (other.tag == "Obstacle")
            if (!(bPZ <= 0))
                if (Character.position.y == 0)
                {
                    resetFromSpin();
                    static_variables.ObstaclesHit++;
                    UI_link.setGameState(8);
                    static_variables.setBumpers(false);
                    static_variables.sScore -= static_variables.tripValue;
                    if (static_variables.sScore < 0)
                        static_variables.sScore = 0;
                    tripTime = Time.time + 1;
                    animatorScript.PlayAnim(TripAnim);
                    ballAnimationScript.PlayAnim(bDunkAnim);
                    doTrip = true;
                }
        // Objects on layer 8 are pickups and are told they were picked up.
        if (other.gameObject.layer == 8)
        {
            sfxPlayer.PlaySnd(audioLibrary.PickupBone);
            other.transform.SendMessage("PickedUp");
        }
        if (other.tag == "Score_up")
            other.transform.parent.SendMessage("ScoreUP");
    }

    /// <summary>
    /// Leaving any trigger clears dunk range, whatever its tag.
    /// </summary>
    public virtual void OnTriggerExit(Collider other)
    {
        altDunkRange = false;
    }

    public virtual void SetInDunkRange()
    {
        altDunkRange = true;
    }

    /// <summary>
    /// Works only while active and without a penalty, and deactivates the character first. With a
    /// Shoot target it dunks when in dunk range and otherwise shoots, handing the ball or the
    /// character to that target and clearing it.
    /// </summary>
    public virtual void ShootBasket(bool actTarg)
    {
        if (CharacterActive)
            if (foulTime == 0 && tripTime == 0)
            {
                if (!RuntimeServices.EqualityOperator(ballAnimationScript.GetCurAnim(), bDribbleAnim))
                    ballAnimationScript.PlayAnim(bDribbleAnim);
                CharacterActive = false;
                UVAnimation curAnim = null;
                float tmpPXpos, dPW;
                Vector3 groundPos;
                if (actTarg)
                {
                    Debug.Log(static_variables.CurrentInteractiveS.tag);
                    if (static_variables.CurrentInteractiveS.tag == "Shoot")
                    {
                        resetFromSpin();
                        static_variables.ShotsMade++;
                        if (altDunkRange)
                        {
                            doingFootwork = true;
                            sfxPlayer.PlaySnd(audioLibrary.Jump);
                            Debug.Log("do dunk");
                            UI_link.setGameState(8);
                            curAnim = DunkSSAnim;
                            altDunkRange = false;
                            Shadow.renderer.enabled = false;
                            tmpPXpos = 0.55f;
                            if (!(CharacterS.eulerAngles.y <= 0))
                                tmpPXpos = -0.55f;
                            InteractiveBall.position = new Vector3(Character.position.x + tmpPXpos,
                                Character.position.y,
                                Character.position.z - 0.35f);
                            static_variables.CurrentInteractiveS.gameObject.SendMessage(
                                "TakeDunker", Character);
                        }
                        else
                        {
                            sfxPlayer.PlaySnd(audioLibrary.TakeShot);
                            Debug.Log("free throw");
                            UI_link.setGameState(5);
                            curAnim = ShootAnim;
                            InteractiveBall.position = new Vector3(Character.position.x,
                                Character.position.y + 0.5f, Character.position.z + 0.15f);
                            static_variables.CurrentInteractiveS.gameObject.SendMessage("TakeBall",
                                InteractiveBall);
                        }
                        static_variables.CurrentInteractiveS = null;
                    }
                }
                else if (!(Character.position.y <= 0) && targetDunkPT != null)
                {
                    Debug.Log(":1:");
                    sfxPlayer.PlaySnd(audioLibrary.DunkFail);
                    static_variables.setBumpers(false);
                    InteractiveBall.SendMessage("setLoose");
                    animatorScript.PlayAnim(FakeAnim);
                    StartTime = 0;
                    TargetYplane = 0;
                    TargetYinc = 6.5f;
                    targetDunkPT = Bumper_trailer.FindChild("groundPT").transform;
                    dPW = Character.position.x;
                    groundPos = targetDunkPT.position;
                    groundPos.x = dPW;
                    targetDunkPT.position = groundPos;
                    foulTime = Time.time + 1000;
                    doFoul = true;
                    CharacterActive = true;
                }
                else if (Character.position.y == 0)
                {
                    sfxPlayer.PlaySnd(audioLibrary.ShotMiss);
                    resetFromSpin();
                    static_variables.ShotsMissed++;
                    static_variables.sScore -= static_variables.missValue;
                    if (static_variables.sScore < 0)
                        static_variables.sScore = 0;
                    curAnim = ShootAnim;
                    InteractiveBall.position = new Vector3(Character.position.x, Character.position.y + 0.5f,
                        Character.position.z + 0.15f);
                    Bumper_trailer.SendMessage("TakeBall", InteractiveBall);
                }
                else
                    CharacterActive = true;
                if (!RuntimeServices.EqualityOperator(curAnim, null))
                    animatorScript.PlayAnim(curAnim);
            }
    }

    /// <summary>
    /// Needs no penalty and a non-null CurrentInteractiveP. It spends one allowed pass, clears the
    /// opponent and the first button's code, and tells the receiver to start receiving.
    /// </summary>
    public virtual void PassBall()
    {
        if (foulTime == 0 && tripTime == 0)
        {
            UI_link.NumAllowedPasses = UI_link.NumAllowedPasses - 1;
            sfxPlayer.PlaySnd(audioLibrary.Pass);
            Debug.Log("pass to teammate");
            Debug.Log(static_variables.CurrentInteractiveP.tag);
            CurrentOponent = null;
            var tmpGO = UI_link.bttnArray[0] as GameObject;
            tmpGO.SendMessage("setCode", string.Empty);
            static_variables.CurrentFrameRate = static_variables.DefaultFrameRate;
            static_variables.CurrentInteractiveP.parent.gameObject.SendMessage("setState",
                "recieving");
            static_variables.CurrentInteractiveP = null;
        }
    }

    /// <summary>
    /// A spin in place is allowed only from grounded, active dribbling with no spin or penalty
    /// running. FixedUpdate ends it through the head clip.
    /// </summary>
    public virtual void neutralFootwork()
    {
        float dPW;
        if (Character.position.y == 0)
            if (CharacterActive)
                if (!doNeutral)
                    if (RuntimeServices.EqualityOperator(animatorScript.GetCurAnim(), DribbleAnim))
                        if (foulTime == 0 && tripTime == 0)
                        {
                            dPW = 0f;
                            Vector3 groundPos = Character.position;
                            groundPos.y = dPW;
                            Character.position = groundPos;
                            sfxPlayer.PlaySnd(audioLibrary.Spin);
                            ballAnimationScript.PlayAnim(bDunkAnim);
                            doNeutral = true;
                            animatorScript.PlayAnim(SpinBAnim);
                            animatorScript2.PlayAnim(SpinHAnim);
                        }
    }

    /// <summary>
    /// Above 0.05 outside a dunk camera, the character is dropped to the ground and the call
    /// repeats, which then takes the dribble path. During a dunk the jump clip is kept. In every
    /// case height ends at 0, the head sprite is cleared and doNeutral is reset.
    /// </summary>
    private void resetFromSpin()
    {
        float dPL, dPW;
        Vector3 dPLt;
        if (Character.position.y > 0.05f || CameraFollow)
            if (CameraFollow)
                animatorScript.PlayAnim(JumpAnim);
            else
            {
                dPL = 0f;
                Vector3 groundPos = Character.position;
                groundPos.y = dPL;
                Character.position = groundPos;
                resetFromSpin();
            }
        else
            animatorScript.PlayAnim(DribbleAnim);
        dPW = 0f;
        dPLt = Character.position;
        dPLt.y = dPW;
        Character.position = dPLt;
        animatorScript2.RevertToStatic();
        animatorScript2.Clear();
        doNeutral = false;
    }

    public virtual void setFoulImmune()
    {
        Debug.Log("set foul immune");
        FoulImmune = true;
    }

    public virtual void holdFoulCancelINST(Transform inTRANS)
    {
        foulImmuneINST = inTRANS;
    }

    /// <summary>
    /// Touch steering with the same ramp as the keyboard path. The sign of inDir picks the
    /// direction, and its size scales h, so inDir 1 held for half a second gives h = 0.75.
    /// </summary>
    public virtual void setMoveHit(int inDir)
    {
        if (CharacterActive)
        {
            updateStep = Time.time;
            if (inDir > 0 && !(h >= 0))
                pressingTime = 0;
            if (inDir < 0 && !(h <= 0))
                pressingTime = 0;
            if (pressingTime == 0)
                pressingTime = Time.time - 0.25f;
            if (!(Mathf.Abs(h) >= 0.76f) && !(updateStep - pressingTime < 1))
                pressingTime = Time.time - Mathf.Abs(h);
            timeToSlerp = updateStep - pressingTime;
            if (!(timeToSlerp <= 1))
                timeToSlerp = 1f;
            h = (inDir)*timeToSlerp;
        }
    }

    /// <summary>
    /// 0 plays the shot sound, 1 a side dunk with its end clip, and 2 the dunk success used by
    /// FixedUpdate; other values do nothing.
    /// </summary>
    public virtual void playSwish(int inDunk)
    {
        Debug.Log("playSwish(" + inDunk + ")");
        if (inDunk == 0)
            sfxPlayer.PlaySnd(audioLibrary.Shot);
        if (inDunk == 1)
        {
            sfxPlayer.PlaySnd(audioLibrary.SideDunk);
            animatorScript.PlayAnim(DunkESAnim);
            ballAnimationScript.PlayAnim(bDunkAnim);
        }
        if (inDunk == 2)
        {
            sfxPlayer.PlaySnd(audioLibrary.DunkSuccess);
            ballAnimationScript.PlayAnim(bDunkAnim);
        }
    }

    private void playBallBounce()
    {
        sfxPlayer.PlaySnd(audioLibrary.Dribble);
    }

    /// <summary>
    /// Only when no pass target is held: Random.Range with integers excludes 3, so one of the three
    /// clips plays with equal chance.
    /// </summary>
    public virtual void TeammateOpen(Transform inTrans)
    {
        if (static_variables.CurrentInteractiveP == null)
        {
            var tmpOpen = UnityEngine.Random.Range(0, 3);
            if (tmpOpen == 0)
                sfxPlayer.PlaySnd(audioLibrary.TeamOpen1);
            else if (tmpOpen == 1)
                sfxPlayer.PlaySnd(audioLibrary.TeamOpen2);
            else if (tmpOpen == 2)
                sfxPlayer.PlaySnd(audioLibrary.TeamOpen3);
        }
    }

    public virtual void RoundStartSND(bool inDream)
    {
        if (inDream)
            sfxPlayer.PlaySnd(audioLibrary.RoundStartD);
        else
            sfxPlayer.PlaySnd(audioLibrary.RoundStart);
    }

    /// <summary>
    /// Once set, the foul and trip branches hide the speed trail while the penalty runs and show it
    /// again afterwards.
    /// </summary>
    public virtual void speedActive()
    {
        inSpeed = true;
        SpeedTrail.renderer.enabled = true;
    }

    public Transform MainCamera;

    public Transform Bumper_trailer;

    public Transform CameraTarget;

    public Transform InteractiveBall;

    public Transform Character;

    public ParticleSystem DropBones;

    public GameObject refCam;

    public Transform Shadow;

    /// <summary>
    /// Selects the active branch of FixedUpdate; most actions set it false to hand control to
    /// animations or other objects.
    /// </summary>
    public bool CharacterActive;

    public int speedDiv;

    private sfx_controller sfxPlayer;

    private Audio_library_script audioLibrary;

    public Game_UI UI_link;

    private Transform CharacterS;

    private Transform CharacterS2;

    private Transform BallS;

    private int LanePointer;

    private Array Distractors;

    private bool KeyDown;

    /// <summary>
    /// Height of the current interpolation target; 0 means the next move ends on the ground.
    /// </summary>
    private float TargetYplane;

    /// <summary>
    /// Nonzero while a vertical move is pending, which keeps FixedUpdate interpolating.
    /// </summary>
    private float TargetYinc;

    /// <summary>
    /// Height reached by the last finished segment; above 0 blocks steering.
    /// </summary>
    private float CurYplane;

    private float TargetXplane;

    private float TargetXinc;

    private float CurXplane;

    private bool reachedPinacle;

    /// <summary>
    /// Time the current segment began; 0 means a new segment starts on the next interpolating step.
    /// </summary>
    private float StartTime;

    /// <summary>
    /// Set by a completed dunk; it zeroes forward motion and leads to the landing clip.
    /// </summary>
    private bool dunked;

    private bool doingFootwork;

    /// <summary>
    /// Set by a Shoot trigger or SetInDunkRange, and cleared by steering, trigger exit or a dunk;
    /// ShootBasket dunks only when it is set.
    /// </summary>
    private bool altDunkRange;

    private Transform stageParent;

    private bool FoulImmune;

    private Transform PrimaryHoop;

    private Transform CurrentOponent;

    /// <summary>
    /// Pending lane x positions for a spin, consumed one per segment by doPositionCheck.
    /// </summary>
    private Array fancyLanes;

    private bool CameraFollow;

    /// <summary>
    /// Time the foul penalty ends, 0 when none; jumps, spins, shots and passes are refused while it
    /// is nonzero.
    /// </summary>
    private float foulTime;

    /// <summary>
    /// Same as foulTime for trips.
    /// </summary>
    private float tripTime;

    private float neutralTime;

    private float TimeOutTime;

    /// <summary>
    /// z at activation, compared every 15 s by the progress watchdog.
    /// </summary>
    private float Zcheck;

    private float ZcheckTime;

    /// <summary>
    /// When set, it overrides the interpolation target each step and is read again at its current
    /// position.
    /// </summary>
    public Transform targetDunkPT;

    private PackedSprite ballAnimationScript;

    private UVAnimation bDribbleAnim;

    private UVAnimation bDunkAnim;

    private PackedSprite animatorScript;

    private PackedSprite animatorScript2;

    private UVAnimation DribbleAnim;

    private UVAnimation ShootAnim;

    private UVAnimation DunkAnim;

    private UVAnimation JumpAnim;

    private UVAnimation DunkSSAnim;

    private UVAnimation DunkESAnim;

    private UVAnimation FallAnim;

    private UVAnimation LandAnim;

    private UVAnimation StuffedAnim;

    private UVAnimation TripAnim;

    private UVAnimation FakeAnim;

    private UVAnimation fLandAnim;

    private UVAnimation SpinBAnim;

    private UVAnimation SpinHAnim;

    private UVAnimation RunAnim;

    public Transform SpeedTrail;

    private bool inSpeed;

    public TextMesh debugTXT;

    private GameObject tmpLane;

    private float tmpFrameRate;

    private float updateStep;

    /// <summary>
    /// Signed steering strength, at most 1 in size, ramped by input and decayed by 0.78 per running
    /// step.
    /// </summary>
    private float h;

    private Vector3 dir;

    private float tmpMoveSpeed;

    private Vector3 targetPosition;

    private Vector3 startPosition;

    private Vector3 center;

    private bool DoSlerp;

    private bool DoCurveSlerp;

    /// <summary>
    /// Shared by the steering ramp and interpolation progress; interpolation overwrites it within
    /// the same step.
    /// </summary>
    private float timeToSlerp;

    private float tmpP;

    private float defSpeedInc;

    private float slerpMod;

    private bool doFoul;

    private bool doTrip;

    public bool doNeutral;

    /// <summary>
    /// Time the current steering ramp is treated as having begun; 0 restarts it.
    /// </summary>
    private float pressingTime;

    /// <summary>
    /// Time of the first activation; 0 until then, which keeps both watchdogs and the run timer
    /// idle.
    /// </summary>
    private float gameTime;

    private Transform foulImmuneINST;
}
