/*
 * Exercises Bobo and Ugh, the two player characters, by stepping the game through the GameTest
 * helpers, with a key held where one is given. After each run of frames the tests check positions,
 * velocities, animator parameters, spawned objects and component flags. Some tests run the full
 * game through Start or StartPlaying. Others build a small scene with Pair, whose extra callback
 * adds the objects under test, and use Thing and Clip for plain colliding objects and silent
 * one-second clips. Several tests call state behaviours and action methods directly and then step
 * frames to see the effects that come later.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests : GameTest
{
    // Bobo and Ugh on a floor in the sandbox, built as a scene with what the test adds.
    static void Pair(System.Action<GameObject, GameObject> extra = null)
    {
        Scene(() =>
        {
            Levels.BuildManagers(true);
            Levels.MakeCamera("Main Camera", new Vector3(0, 4, -8)).gameObject.AddComponent<CameraController>();
            // The floor is a 40 by 40 box, one unit thick and centred at y -0.5, so its top is at
            // y 0, where Bobo (origin) and Ugh (x 2) stand.
            Levels.Make("Floor", null, new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
            // Gives the scene the ContextualInputHint RawImage, the object the lever test reads
            // the hint texture from.
            Levels.Make("ContextualInputHint").AddComponent<RawImage>();
            // One Particles prefab fills both particle slots of each character, and the fart test
            // counts its clones under Bobo.
            var particles = Host.Prefab(new GameObject("Particles"));
            var bobo = Levels.Player<BoboActionController>("Bobo", Vector3.zero, 80, particles, particles);
            var ugh = Levels.Player<UghActionController>("Ugh", new Vector3(2, 0, 0), 40, particles, particles);
            // Each follow controller targets the other character, so whichever one is inactive
            // trails the active one.
            bobo.GetComponent<PlayerFollowController>().Target = ugh;
            ugh.GetComponent<PlayerFollowController>().Target = bobo;
            // extra runs last, after both characters exist, so it can wire new objects to either
            // of them.
            if (extra != null) extra(bobo, ugh);
        });
    }

    /// <summary>
    /// Makes a named, unparented object at a world position with a box collider and a mesh
    /// renderer, for the rocks, buttons and barriers the tests add.
    /// </summary>
    static GameObject Thing(string name, Vector3 position)
    {
        var go = Levels.Make(name, null, position);
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// 44100 samples on one channel at 44100 Hz make a one-second, non-streamed clip, enough to
    /// create the audio objects the tests find by name.
    /// </summary>
    static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

    [Fact]
    public void TheActivePlayerWalksRelativeToTheCameraSlowerInTheAirAndNotTooFarFromThePartner()
    {
        StartPlaying();
        Frames(50); // the camera slides onto Bobo
        var bobo = GameObject.Find("Bobo").transform;
        var animator = bobo.GetComponent<Animator>();
        // The camera forward is flattened to the ground, so the expected path of W does not depend
        // on the camera's pitch.
        Vector3 forward = Camera.main.transform.forward;
        forward.y = 0;
        Vector3 start = bobo.position;

        // The physics step takes the last frame's input: 11 frames make 10 steps.
        Frames(11, KeyCode.W);
        // 10 steps of 0.081 along the flat forward make 0.81, and the Speed parameter reports the
        // same 0.081 per step.
        Assert.True(Vector3.Distance(start + forward.normalized * 0.81f, bobo.position) < 0.001f);
        Assert.Equal(0.081f, animator.GetFloat("Speed"), 4);
        Assert.True(animator.GetBool("IsGrounded"));

        bobo.position += Vector3.up;
        start = bobo.position;
        // Only 10 frames here, because W was already held on the previous frame, so the first step
        // already walks. 0.648 over 10 steps is 0.0648 a step, which is 0.8 of the ground speed.
        Frames(10, KeyCode.W);
        Assert.Equal(0.648f, Vector3.Distance(start, bobo.position), 3);
        Assert.False(animator.GetBool("IsGrounded"));

        // 20 from Ugh (higher up, so he stays): only steps closing in.
        GameObject.Find("Ugh").transform.position = bobo.position + forward.normalized * 20 + Vector3.up * 3;
        Frames(1);
        start = bobo.position;
        Frames(10, KeyCode.S);
        // S would take Bobo further from Ugh, so he does not move at all.
        Assert.Equal(start, bobo.position);

        Frames(10, KeyCode.W);
        // W closes in on Ugh and is allowed: Bobo covers more than 0.5 in 10 frames.
        Assert.True(Vector3.Distance(start, bobo.position) > 0.5f);
    }

    [Fact]
    public void SpaceOnTheGroundJumpsWithASoundAndThePartnerReplaysTheJumpWhereItWasMade()
    {
        Start();
        // 130 frames carry the intro through to the menu, where Space starts play.
        Frames(130);
        Frames(1, KeyCode.Space);
        var bobo = GameObject.Find("Bobo");
        var ugh = GameObject.Find("Ugh");
        var body = bobo.GetComponent<Rigidbody>();
        // Adding a jump clip lets the jump create the AudioObject Jump that is checked below.
        bobo.GetComponent<PlayerMovementController>().JumpAudioClips.Add(Clip("Jump"));
        // Not in the first half second of play.
        Frames(5);
        Frames(1, KeyCode.Space);
        // Six frames into play, Space leaves Bobo at rest. At one 1/50 s step a frame, half a
        // second is 25 frames, which the next 25 frames pass.
        Assert.Equal(Vector3.zero, body.velocity);

        Frames(25);
        // A force of 200 per unit mass over a 0.02 s step gives 200 × 0.02 = 4 on y.
        Frames(1, KeyCode.Space);
        // JumpForce 200 * mass, for a 1/50 s step.
        Assert.Equal(4f, body.velocity.y, 3);
        Assert.NotNull(GameObject.Find("AudioObject Jump"));
        var queued = ugh.GetComponent<PlayerFollowController>().ActionList;
        // Ugh queues the jump as one action at the spot Bobo jumped from, which Bobo still
        // occupies in that frame.
        Assert.Equal(bobo.transform.position, Assert.Single(queued).position);

        Frames(1);
        // VerticalSpeed reaches the animator one frame later.
        Assert.Equal(4f, bobo.GetComponent<Animator>().GetFloat("VerticalSpeed"), 3);

        Frames(30);
        // Within 30 frames Ugh has walked to the spot and replayed the jump: his queue is empty,
        // he is rising and he is within 1 of Bobo.
        Assert.Empty(queued);
        Assert.True(ugh.GetComponent<Rigidbody>().velocity.y > 0);
        Assert.True(Vector3.Distance(bobo.transform.position, ugh.transform.position) < 1);

        // In the air Space does nothing.
        bobo.transform.position += Vector3.up;
        Frames(1);
        Frames(1, KeyCode.Space);
        Assert.Equal(4f, body.velocity.y, 3);
    }

    [Fact]
    public void FartOrBurpAttackHitAndDeathAreTheCharactersActions()
    {
        // The rock sits beside Bobo, within reach of his attacks.
        Pair((bobo, ugh) => Thing("Rock", new Vector3(0.8f, 0.5f, -1.2f)).AddComponent<DestroyableRock>());
        var bobo = GameObject.Find("Bobo");
        var animator = bobo.GetComponent<Animator>();
        var action = bobo.GetComponent<BoboActionController>();
        action.FarticlesOffset = new Vector3(0, 1, 0.5f);
        action.AttackAudioclips.Add(Clip("Attack"));
        // Seeding Random makes the Fart or Burp choice repeat from run to run, and the range check
        // below still allows 2 to 8 farts out of 10.
        Random.InitState(6);
        // Counts Particles clones parented directly to Bobo, one for each fart.
        System.Func<int> particles = () => Object.FindObjectsOfType<Transform>().Count(t => t.parent == bobo.transform && t.name == "Particles(Clone)");

        int farts = 0;
        for (int i = 0; i < 10; i++)
        {
            Frames(1, KeyCode.F);
            // The empty frame releases F, so the next press starts a new action.
            Frames(1);
            Assert.Contains(animator.currentState, "Fart Burp");
            if (animator.currentState == "Fart") farts++;
        }
        Assert.InRange(farts, 2, 8);
        Assert.Equal(farts, particles());
        // Behind: the model's back faces forward.
        Assert.Equal(bobo.transform.position + Vector3.up + bobo.transform.forward * 0.5f, bobo.transform.GetChild(0).position);

        // Q alternates sides, AttackRight and then AttackLeft after a released frame, and the two
        // attacks leave the rock at 1 health point.
        Frames(1, KeyCode.Q);
        Assert.Equal("AttackRight", animator.currentState);
        Assert.NotNull(GameObject.Find("AudioObject Attack"));
        Frames(1);
        Frames(1, KeyCode.Q);
        Assert.Equal("AttackLeft", animator.currentState);
        Assert.Equal(1, GameObject.Find("Rock").GetComponent<DestroyableRock>().HealthPoints);

        // Health starts at 10: a hit of 4 leaves 6, and a hit of 7 takes it to -1, which kills.
        action.GetHit(4);
        Assert.Equal(6f, action.Health);
        Assert.True(animator.GetBool("IsGettingHitTrigger"));
        action.GetHit(7);
        Assert.True(action.IsDead && animator.GetBool("IsDead"));
        // After this hit on a dead Bobo there is one Particles child more than the farts made.
        // Revive plus one frame restores 10 health, clears IsDead and removes that child.
        action.GetHit(1);
        Assert.Equal(farts + 1, particles());
        action.Revive();
        Frames(1);
        Assert.Equal(10f, action.Health);
        Assert.False(animator.GetBool("IsDead"));
        Assert.Equal(farts, particles());
    }

    [Fact]
    public void ShiftSwitchesControlTheCameraSlidesOverAndThePartnerFollows()
    {
        StartPlaying();
        var bobo = GameObject.Find("Bobo").transform;
        var ugh = GameObject.Find("Ugh").transform;
        var cam = Camera.main.transform;
        int switches = 0;
        // Counts OnPlayerSwitched events, and one Shift press must raise exactly one.
        PlayerManager.instance.OnPlayerSwitched += sender => switches++;

        Frames(1, KeyCode.LeftShift);
        Assert.Equal(1, switches);
        Assert.False(bobo.GetComponent<PlayerInputController>().IsControllable);
        Frames(3);
        // Three frames after the switch the camera still points more than 1 degree off Ugh, and 60
        // more bring it within 0.1 degree, so the camera slides rather than cuts.
        Assert.True(Vector3.Angle(cam.forward, ugh.position - cam.position) > 1);
        Frames(60);
        Assert.True(Vector3.Angle(cam.forward, ugh.position - cam.position) < 0.1f);
        // Close by, Bobo turns to face Ugh.
        Assert.True(Vector3.Angle(-bobo.forward, ugh.position - bobo.position) < 1);

        // Ugh, now active, walks right for 150 frames while Bobo follows and ends between 9.5 and
        // 10.5 from him.
        Frames(150, KeyCode.D);
        Assert.InRange(Vector3.Distance(bobo.position, ugh.position), 9.5f, 10.5f);
    }

    [Fact]
    public void AnInteractableInReachShowsItsHintAndETogglesTheLever()
    {
        StartPlaying();
        var lever = GameObject.Find("EndLever");
        var toggle = lever.GetComponent<Lever>();
        var hint = GameObject.Find("ContextualInputHint").GetComponent<RawImage>();
        var highlight = new Material();
        // Gives the lever a highlight material that the test can look for in the renderer's
        // material list.
        lever.GetComponent<Interactable>().HighlightMaterial = highlight;

        Frames(1);
        // On the first frame the lever is already in reach: the hint shows the texture named
        // Interaction and the highlight joins the lever's materials.
        Assert.Equal("Interaction", hint.texture.name);
        Assert.Contains(highlight, lever.GetComponent<MeshRenderer>().materials);

        // 30 frames of W take Bobo out of reach, so the hint clears, the highlight is removed and
        // E has no effect.
        Frames(30, KeyCode.W);
        Assert.Null(hint.texture);
        Assert.DoesNotContain(highlight, lever.GetComponent<MeshRenderer>().materials);
        Frames(1, KeyCode.E);
        Assert.False(toggle.Activated);

        // 30 frames of S walk back into reach, and E then turns the lever on.
        Frames(30, KeyCode.S);
        Frames(1, KeyCode.E);
        Assert.True(toggle.Activated);
    }

    [Fact]
    public void EPushesAButtonInReachAndUghOpensABarrierHisUnitsCover()
    {
        Pair((bobo, ugh) =>
        {
            var button = Thing("Button", new Vector3(0, 0.5f, -1.2f));
            // Setting character ties the button to Bobo, and the barrier below is tied to Ugh.
            button.AddComponent<Interactable>().character = bobo.GetComponent<PlayerSuperController>();
            var push = button.AddComponent<Button>();
            push.ActiveRepresentation = Levels.Make("ButtonOn", button.transform);
            push.NotActiveRepresentation = Levels.Make("ButtonOff", button.transform);
            var barrier = Thing("Barrier", new Vector3(2, 0.5f, -1.2f));
            barrier.AddComponent<Interactable>().character = ugh.GetComponent<PlayerSuperController>();
            var open = barrier.AddComponent<AlienBarrier>();
            // The barrier needs 2 of Ugh's energy units.
            open.EnergyNeeded = 2;
            open.OpenRepresenation = Levels.Make("BarrierOpen", barrier.transform);
            open.ClosedRepresentation = Levels.Make("BarrierClosed", barrier.transform);
        });
        var ugh = GameObject.Find("Ugh").GetComponent<UghActionController>();
        var barrier = GameObject.Find("Barrier").GetComponent<AlienBarrier>();

        Frames(1);
        // E between two plain frames pushes the button, and after the next frame only its ButtonOn
        // representation is found.
        Frames(1, KeyCode.E);
        Frames(1);
        Assert.True(GameObject.Find("Button").GetComponent<Button>().Activated);
        Assert.True(GameObject.Find("ButtonOn") != null && GameObject.Find("ButtonOff") == null);

        // With 1 unit, fewer than the 2 needed, Shift to Ugh and then E leave the barrier
        // unactivated.
        ugh.AddPentachoronUnits(1);
        Frames(1, KeyCode.LeftShift);
        Frames(1, KeyCode.E);
        Assert.False(barrier.Activated);
        Assert.True(GameObject.Find("BarrierOpen") != null && GameObject.Find("BarrierClosed") == null);
        // Adding 2 makes 3 units, so E now activates the barrier and spends 2, leaving the 1
        // asserted below.
        ugh.AddPentachoronUnits(2);
        Frames(1);
        Frames(1, KeyCode.E);
        Assert.True(barrier.Activated);
        Assert.True(GameObject.Find("BarrierOpen") == null && GameObject.Find("BarrierClosed") != null);
        Assert.Equal(1, ugh.PentachoronUnits);
    }

    [Fact]
    public void TheMagnetBoltShowsWhenTooFarApartSwapsEndsOnASwitchAndClearsWhenClose()
    {
        Pair((bobo, ugh) =>
        {
            var link = Levels.Make("MagnetLink");
            link.AddComponent<LineRenderer>();
            var bolt = link.AddComponent<MagnetVisualizer>();
            bolt.NodeA = bobo;
            bolt.NodeB = ugh;
            bolt.WorldOffset = Vector3.up;
            // Behind Bobo, away from Ugh.
            Levels.Make("Wall", null, new Vector3(-3, 0, 0)).AddComponent<BoxCollider>().size = new Vector3(1, 40, 40);
            link.AddComponent<MagneticLink>().IndicationThreshold = 2;
        });
        var line = Object.FindObjectOfType<LineRenderer>();
        var ugh = GameObject.Find("Ugh").transform;

        // At the starting distance of 2, two frames leave the line off.
        Frames(2);
        Assert.False(line.enabled);
        // Higher up, so Ugh stays.
        ugh.position = new Vector3(13, 1.5f, 0);
        // Seeding Random makes the bolt's points repeat between runs.
        Random.InitState(1);
        Frames(2);
        Assert.True(line.enabled);
        // Point 0 is NodeA, Bobo at the origin, raised by WorldOffset.
        Assert.Equal(Vector3.up, line.GetPosition(0));
        // The ray is cast toward Ugh.
        Assert.True(line.GetPosition(9).x > 0);

        Frames(1, KeyCode.LeftShift);
        // Switching to Ugh makes him NodeA, so the bolt's ends swap.
        Assert.Same(ugh.gameObject, line.GetComponent<MagnetVisualizer>().NodeA);

        ugh.position = new Vector3(5, 1.5f, 0);
        // At 5 apart, the line is off again two frames later.
        Frames(2);
        Assert.False(line.enabled);
    }

    [Fact]
    public void PullingUpCarriesUghAndDropsHimAfterwardsAndThrowOrCutsceneSetAHeldUghDown()
    {
        Pair();
        var bobo = GameObject.Find("Bobo");
        var ugh = GameObject.Find("Ugh");
        var animator = bobo.GetComponent<Animator>();
        var pullUp = ScriptableObject.CreateInstance<PullUpStateBehaviour>();
        var clip = new AnimatorStateInfo(0, 1f);
        // Set by hand so the test can see OnStateExit clear it.
        animator.SetBool("IsPullingUp", true);

        var ughBody = ugh.GetComponent<Rigidbody>();
        // Entering the state makes Bobo kinematic and driven by root motion, blocks input, and
        // parents a kinematic Ugh to Bobo.
        pullUp.OnStateEnter(animator, clip, 0);
        Assert.True(bobo.GetComponent<Rigidbody>().isKinematic && animator.applyRootMotion);
        Assert.False(InputManager.instance.InputAllowed);
        Assert.True(ugh.transform.parent == bobo.transform && ughBody.isKinematic);
        // The climb lifts Bobo, and Ugh rides along.
        float height = ugh.transform.position.y;
        // Ugh's height follows the 0.5 lift because he is Bobo's child, and after 51 frames input
        // is allowed again while he is still attached.
        bobo.transform.position += Vector3.up * 0.5f;
        Frames(51);
        Assert.Same(bobo.transform, ugh.transform.parent);
        Assert.Equal(height + 0.5f, ugh.transform.position.y, 3);
        Assert.True(InputManager.instance.InputAllowed);

        // Exiting hands Bobo back to physics and clears IsPullingUp, but Ugh stays attached for
        // another 10 frames and is let go with upward velocity within 20.
        pullUp.OnStateExit(animator, clip, 0);
        Assert.False(bobo.GetComponent<Rigidbody>().isKinematic || animator.applyRootMotion || animator.GetBool("IsPullingUp"));
        Frames(10);
        Assert.Same(bobo.transform, ugh.transform.parent);
        Frames(10);
        Assert.True(ugh.transform.parent == null && !ughBody.isKinematic && ughBody.velocity.y > 0);

        // Ugh above does not hang on.
        ugh.transform.position = bobo.transform.position + Vector3.up * 2;
        // With Ugh 2 above Bobo, entering the state does not attach him.
        pullUp.OnStateEnter(animator, clip, 0);
        Assert.Null(ugh.transform.parent);

        // Carried: the throw clears the flag; a cutscene's start sets Ugh down beside Bobo.
        animator.SetBool("IsCarryingCompanion", true);
        ScriptableObject.CreateInstance<ThrowCompanionStateBehaviour>().OnStateEnter(animator, clip, 0);
        Assert.False(animator.GetBool("IsCarryingCompanion"));
        animator.SetBool("IsCarryingCompanion", true);
        // HangOnBobo attaches Ugh again. Entering CutsceneState then puts him one unit to Bobo's
        // right, detached, under physics again and no longer carried.
        ugh.GetComponent<UghActionController>().HangOnBobo(bobo, true);
        GameLogic.game.changeState(new CutsceneState());
        Assert.Equal(bobo.transform.position + bobo.transform.right, ugh.transform.position);
        Assert.False(ugh.transform.parent != null || ughBody.isKinematic || animator.GetBool("IsCarryingCompanion"));
    }

    [Fact]
    public void WalkAwayStayHalfOpenAndFootstepStatesDoTheirPart()
    {
        var step = Clip("Step");
        var dust = Host.Prefab(new GameObject("Dust"));
        var blocker = Host.Prefab(new GameObject("Blocker"));
        blocker.AddComponent<BoxCollider>();
        Pair((bobo, ugh) =>
        {
            var bench = Levels.Make("Bench", null, new Vector3(-3, 0, 0));
            bench.AddComponent<Animator>();
            // The bench walks 3 units along z, from (-3, 0, 0) to (-3, 0, 3), and its child Model
            // receives the objects that StayHalfOpen adds.
            bench.AddComponent<WalkAwayToPosition>().TargetPosition = new Vector3(-3, 0, 3);
            Levels.Make("Model", bench.transform);
        });
        var animator = GameObject.Find("Bench").GetComponent<Animator>();
        var walker = animator.GetComponent<WalkAwayToPosition>();
        var clip = new AnimatorStateInfo();

        // Leaving the WalkAway state starts the walk, which is still active after 50 frames and
        // finished, exactly on target, after 150.
        ScriptableObject.CreateInstance<WalkAwayBehaviour>().OnStateExit(animator, clip, 0);
        Frames(50);
        Assert.True(walker.Active);
        Frames(100);
        Assert.False(walker.Active);
        Assert.True(walker.TargetPosition == walker.transform.position);

        var halfOpen = ScriptableObject.CreateInstance<StayHalfOpenBehaviour>();
        halfOpen.crouchTriggerObject = blocker;
        halfOpen.boboPreventCollider = blocker;
        // Entering adds two children to the model, one for each of the two fields, both set to the
        // Blocker prefab. Exiting removes them, which shows only a frame later.
        halfOpen.OnStateEnter(animator, clip, 0);
        var model = animator.transform.GetChild(0);
        Assert.Equal(2, model.childCount);
        halfOpen.OnStateExit(animator, clip, 0);
        Frames(1);
        Assert.Equal(0, model.childCount);

        var footsteps = ScriptableObject.CreateInstance<FootstepBehaviour>();
        footsteps.TimeSteps.AddRange(new[] { 0.2f, 0.7f });
        footsteps.FootstepAudioClips.Add(step);
        footsteps.ParticlePrefabs.Add(dust);
        footsteps.OnStateEnter(animator, clip, 0);
        // Steps fall at 0.2 and 0.7 of each loop. The loop times 0.1, 0.3, 0.5, 0.8, 0.1, 0.3,
        // 0.6, 0.8 cross 0.2 at 0.3 and 1.3 and cross 0.7 at 0.8 and 1.8, making four steps, each
        // with one Step sound and one Dust clone.
        foreach (float t in new[] { 0.1f, 0.3f, 0.5f, 0.8f, 1.1f, 1.3f, 1.6f, 1.8f })
            footsteps.OnStateUpdate(animator, new AnimatorStateInfo(t, 1), 0);
        Assert.Equal(4, Object.FindObjectsOfType<AudioSource>().Count(s => s.clip == step));
        Assert.Equal(4, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Dust(Clone)"));
    }
}
