/*
 * Exercises standalone effect components in the running scene. Each test builds bare GameObjects,
 * attaches a component, sets its fields and activates it. It then advances time with Engine.Step
 * or Engine.Frame and checks lights, transforms, materials, UI text or spawned objects. Off
 * creates objects inactive, because Unity defers Awake and OnEnable of added components until
 * activation, so fields assigned first are seen on wake. Send calls a Unity message handler by
 * reflection, whether it is private or public. Values sampled from curves and easing are checked
 * with ranges or a precision, not exact equality.
 */
using System.Reflection;
using DigitalRuby.ThunderAndLightning;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The effects, each on an object of its own in the running scene.</summary>
public class EffectTests
{
    /// <summary>An inactive object: components added to it get their fields before they wake.</summary>
    static GameObject Off(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static void Send(Component target, string message)
    {
        // Looks up a parameterless instance method by name under either visibility and invokes it
        // with no arguments.
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, null);
    }

    [Fact]
    public void LightningFlashesFadesThundersAndBolts()
    {
        Play.Start();
        GameObject go = Off("Storm");
        Lightning lightning = go.AddComponent<Lightning>();
        // Interval 1, duration 1, a linear 0-to-1 curve and an end intensity of 8.
        lightning.targetLight = go.AddComponent<Light>();
        lightning.Interval = 1;
        lightning.Duration = 1;
        lightning.endIntensity = 8;
        lightning.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        go.SetActive(true);
        Engine.Step(1.5f);
        // At 1.5 s the flash sits halfway through its 1 s duration: 0.5 on the curve times 8 gives
        // 4, inside 3 to 5.
        Assert.InRange(lightning.targetLight.intensity, 3, 5);
        // Toggling the object off and on restarts the cycle: at 1.75 s the curve reads 0.75, and
        // 0.75 times 8 gives 6, inside 5 to 7.
        go.SetActive(false);
        go.SetActive(true);
        Engine.Step(1.75f);
        Assert.InRange(lightning.targetLight.intensity, 5, 7);

        GameObject sky = Off("Sky");
        Light flash = sky.AddComponent<Light>();
        AudioSource thunder = sky.AddComponent<AudioSource>();
        LightningTweened tweened = sky.AddComponent<LightningTweened>();
        tweened.SoundClips = new[] { new AudioClip() };
        LightningFieldScript field = Off("Field").AddComponent<LightningFieldScript>();
        // Bounds centred 50 up with size 20 by 10 by 20, so bolts must fall within x and z of -10
        // to 10 and y of 45 to 55.
        field.FieldBounds = new Bounds(new Vector3(0, 50, 0), new Vector3(20, 10, 20));
        field.Light = new GameObject("FieldLight").AddComponent<Light>();
        field.gameObject.SetActive(true);
        // Before any tween drives the field, a frame leaves its light switched off.
        Engine.Frame();
        Assert.False(field.Light.enabled);
        tweened.LightningVisual = new LightningBoltPrefabScriptBase[] { field };
        sky.SetActive(true);
        // About a second after the sky wakes, the field's light is on, placed at the bounds
        // centre, with an intensity near 3.
        Engine.Step(1.05f);
        Assert.True(field.Light.enabled);
        Assert.Equal(new Vector3(0, 50, 0), field.Light.transform.position);
        Assert.InRange(field.Light.intensity, 2.8f, 3.2f);
        // After 20 s the flash has dropped below its start intensity and a thunder clip is
        // playing.
        Engine.Step(20);
        Assert.True(flash.intensity < tweened.StartIntensity);
        Assert.True(thunder.isPlaying);
        // A tweened strike with no clips or visuals assigned must run a second without throwing.
        LightningTweened rain = Off("Rain").AddComponent<LightningTweened>();
        rain.gameObject.AddComponent<Light>();
        rain.gameObject.SetActive(true);
        Engine.Step(1.05f);
        Assert.Empty(Engine.Exceptions);

        LightningBoltParameters bolt = new LightningBoltParameters();
        // A bolt built from default parameters must have both its ends inside the field bounds.
        field.CreateLightningBolt(bolt);
        Assert.True(field.FieldBounds.Contains(bolt.Start) && field.FieldBounds.Contains(bolt.End));
    }

    [Fact]
    public void SwayingSpinningFollowingAndPulsingLoop()
    {
        Play.Start();
        Sea sea = Off("Sea").AddComponent<Sea>();
        sea.ease = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        // Sea starts at 30 degrees of roll with a linear ease.
        sea.transform.localEulerAngles = new Vector3(0, 0, 30);
        Plateau plateau = new GameObject("Plateau").AddComponent<Plateau>();
        plateau.axis = Plateau.Axis.Y;
        RotateCamera follower = Off("Follower").AddComponent<RotateCamera>();
        follower.rotateToThis = new GameObject("Target").transform;
        follower.rotateToThis.rotation = Quaternion.Euler(0, 45, 0);
        ExclamationTween exclamation = Off("Exclamation").AddComponent<ExclamationTween>();
        LoadingAnimation spinner = Off("Spinner").AddComponent<LoadingAnimation>();
        spinner.image = new GameObject("Circle").AddComponent<Image>();
        foreach (Component c in new Component[] { sea, follower, exclamation, spinner })
            c.gameObject.SetActive(true);

        Engine.Step(0.5f);
        // DeltaAngle turns 0-to-360 Euler readings into signed degrees: the roll is about 28 at
        // 0.5 s and about 32 at 1 s.
        Assert.Equal(28, Mathf.DeltaAngle(0, sea.transform.localEulerAngles.z), 1);
        // The spinner fills linearly, reaching half at 0.5 s and full at 1 s.
        Assert.Equal(0.5f, spinner.image.fillAmount, 1);
        Engine.Step(0.2f);
        // At 0.7 s the exclamation's scale x reads 1.3.
        Assert.Equal(1.3f, exclamation.transform.localScale.x, 2);
        Engine.Step(0.3f);
        Assert.Equal(32, Mathf.DeltaAngle(0, sea.transform.localEulerAngles.z), 1);
        Assert.Equal(1f, spinner.image.fillAmount, 1);
        // Plateau was created active, so across the 1 s stepped it turns about 10 degrees around
        // y.
        Assert.Equal(10, plateau.transform.eulerAngles.y, 0);
        // By 1 s the follower has turned to within 0.1 degree of the target's 45-degree yaw.
        Assert.True(Quaternion.Angle(follower.transform.rotation, follower.rotateToThis.rotation) < 0.1f);

        // While the exclamation is inactive its scale stays frozen.
        exclamation.gameObject.SetActive(false);
        Vector3 scale = exclamation.transform.localScale;
        Engine.Step(0.5f);
        Assert.Equal(scale, exclamation.transform.localScale);
        exclamation.gameObject.SetActive(true);
        // After being re-enabled, it again reads 1.3 at 0.7 s, so the tween restarts from its
        // beginning.
        Engine.Step(0.7f);
        Assert.Equal(1.3f, exclamation.transform.localScale.x, 2);
    }

    [Fact]
    public void MessagesStackAndDieAndTipsShow()
    {
        Play.Start();
        MessageCenter messages = WaveManager.instance.MessageParent;
        // The interface screen is turned on so the messages appear in Play.Screen.
        UIManager.instance.InterfaceScreen.SetActive(true);
        // Messages live 2 s and 1 s, the second posted half a second after the first. At 1 s both
        // are shown, in posting order.
        messages.ShowFeedbackMessage("Headshot!", 2);
        Engine.Step(0.5f);
        messages.ShowFeedbackMessage("Double kill!", 1);
        Engine.Step(0.5f);
        Assert.Contains("Message(Clone): Headshot!\nMessage(Clone): Double kill!\n", Play.Screen);
        Transform first = messages.transform.GetChild(0), second = messages.transform.GetChild(1);
        // Each later message sits lower than the one before it, by exactly spaceBetween.
        Assert.Equal(messages.spaceBetween, first.position.y - second.position.y, 2);

        // At 1.7 s the 1 s message posted at 0.5 s is gone; at 2.2 s the 2 s message is gone too.
        Engine.Step(0.7f);
        Assert.DoesNotContain("Double kill!", Play.Screen);
        Engine.Step(0.5f);
        Assert.DoesNotContain("Headshot!", Play.Screen);
        messages.transform.position = new Vector3(640, 360, 0);
        // With the third argument true, the message ends up 1 to 4 units above the parent in local
        // y after half a second.
        messages.ShowFeedbackMessage("Wave 2", 1, true);
        Engine.Step(0.5f);
        Assert.InRange(messages.transform.GetChild(0).localPosition.y, 1, 4);

        LoadingScreenTip tip = Off("Tip").AddComponent<LoadingScreenTip>();
        tip.textContainer = new GameObject("TipText").AddComponent<Text>();
        // With a single tip in the list, the text shown on activation is that tip.
        tip.LoadingTips.Add("Aim for the head.");
        tip.gameObject.SetActive(true);
        Assert.Equal("Aim for the head.", tip.textContainer.text);
    }

    [Fact]
    public void CameraEffectsCullEaseBackShootAndSeeInTheDark()
    {
        Play.Start();
        GameObject eye = Off("Eye");
        Camera cam = eye.AddComponent<Camera>();
        eye.AddComponent<LayerDistance>();
        NightVisionPostProcessScript night = eye.AddComponent<NightVisionPostProcessScript>();
        ShootScript shooter = eye.AddComponent<ShootScript>();
        shooter.PSDustPrefab = new GameObject("Dust").transform;
        BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
        // A unit box centred at z 10 has its near face at z 9.5, in front of the camera at the
        // origin.
        wall.transform.position = new Vector3(0, 0, 10);
        eye.SetActive(true);
        Engine.Frame();

        // LayerDistance sets a cull distance of 30 for the CoverBoxes layer.
        Assert.Equal(30, cam.layerCullDistances[LayerMask.NameToLayer("CoverBoxes")]);
        // The material is a private field, so it is read by reflection to check the shader and the
        // values set on it.
        Material mat = (Material)typeof(NightVisionPostProcessScript).GetField("mat", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(night);
        Assert.Same(night.shader, mat.shader);
        Assert.Equal(16, mat.GetFloat("_LineTiling"));
        Assert.Equal(0.1f, mat.GetFloat("_saturation"));
        NightVisionPostProcessScript blind = Off("Blind").AddComponent<NightVisionPostProcessScript>();
        blind.shader = Shader.Find("Unsupported");
        // A shader marked unsupported must make the component disable itself without throwing.
        blind.shader.isSupported = false;
        blind.gameObject.SetActive(true);
        Engine.Frame();
        Assert.False(blind.enabled);
        Assert.Empty(Engine.Exceptions);

        shooter.ShootWeapon();
        // The shot spawns dust at the hit point on the wall's near face, z 9.5.
        Assert.Contains(Engine.Objects, go => go.name == "Dust(Clone)" && go.transform.position == new Vector3(0, 0, 9.5f));

        GameObject rig = Off("Rig");
        CharacterCamera back = rig.AddComponent<CharacterCamera>();
        back.myRigidbody = rig.AddComponent<Rigidbody>();
        rig.SetActive(true);
        back.transform.localPosition = new Vector3(1, 0, 0);
        back.myRigidbody.velocity = new Vector3(0, 1, 0);
        // In 0.1 s the rig eases from x 1 to about 0.5, and the upward velocity is damped below 1.
        Engine.Step(0.1f);
        Assert.Equal(0.5f, back.transform.localPosition.x, 1);
        Assert.True(back.myRigidbody.velocity.y < 1);
        // From the larger offset (3, 2, 0), a single 0.02 s step brings the rig exactly back to
        // the origin.
        back.transform.localPosition = new Vector3(3, 2, 0);
        Engine.Step(0.02f);
        Assert.Equal(new Vector3(0, 0, 0), back.transform.localPosition);
    }

    [Fact]
    public void CharactersSwitchDetailAnimateFlashAndSpawn()
    {
        Play.Start();
        // SpawnEnemy hands back the new GangMember clone, placed at the origin.
        SpawnManager.instance.SpawnEnemy(out GameObject enemy);
        Assert.Equal("GangMember(Clone)", enemy.name);
        Assert.Equal(Vector3.zero, enemy.transform.position);

        GameObject body = Object.Instantiate(SpawnManager.instance.GetCharacter(0)) as GameObject;
        CharacterGang character = body.GetComponent<CharacterGang>();
        LODCharacter lod = Off("LOD").AddComponent<LODCharacter>();
        lod.myCharacter = character;
        lod.gameObject.SetActive(true);
        // Zoom is turned on before the visibility messages are sent, and becoming visible then
        // shows the high-detail mesh.
        GameManager.instance.player.SetZoomState(true);
        Send(lod, "OnBecameVisible");
        Assert.True(character.HighDetailMesh.gameObject.activeSelf);
        // Becoming invisible swaps to the low-detail mesh and hides the high-detail one.
        Send(lod, "OnBecameInvisible");
        Assert.True(character.LowDetailMesh.gameObject.activeSelf);
        Assert.False(character.HighDetailMesh.gameObject.activeSelf);

        RandomAnimations idle = Off("Idle").AddComponent<RandomAnimations>();
        idle.myAnimator = idle.gameObject.AddComponent<Animator>();
        idle.gameObject.SetActive(true);
        // After about 16 s the idle picker has chosen an animation ID from 0 to 2 and raised
        // startAnimation.
        Engine.Step(16.1f);
        Assert.InRange(idle.myAnimator.GetInteger("animationID"), 0, 2);
        Assert.True(idle.myAnimator.GetBool("startAnimation"));

        WeaponModel gun = new GameObject("Gun").AddComponent<WeaponModel>();
        gun.Muzzle = Off("Flash").transform;
        // Firing shows the muzzle flash, which is hidden again within 0.1 s.
        gun.FireWeapon();
        Assert.True(gun.Muzzle.gameObject.activeSelf);
        Engine.Step(0.1f);
        Assert.False(gun.Muzzle.gameObject.activeSelf);
    }

    [Fact]
    public void AButtonTogglesItsTargetUnlessTheLookoutIsMoving()
    {
        Play.Start();
        ButtonRequestHandler handler = new GameObject("Handler").AddComponent<ButtonRequestHandler>();
        handler.characterSwitch = GameManager.instance.player.switchController;
        GameObject panel = new GameObject("Panel");
        // TurnOnOff toggles the active panel off.
        handler.TurnOnOff(panel.transform);
        Assert.False(panel.activeSelf);
        // While the character switch is in transition, a second call leaves the panel off instead
        // of toggling it back on.
        handler.characterSwitch.inTransition = true;
        handler.TurnOnOff(panel.transform);
        Assert.False(panel.activeSelf);
    }
}
